/*
 * Adapts console-style colored writes to an ITextSink that takes System.Drawing colors.
 * WriteColored maps a ConsoleColor to a Color through ToTextBoxColor, sends the text with bold
 * off, and then sets the stored color back to white. SettingsEntry is a separate holder of a name,
 * id, title and description, exposed through get and set methods.
 */
using System;
using System.Drawing;

internal sealed class ColorWriter: IColorWriter
{
    private readonly ITextSink window;
    /// <summary>
    /// Shared between WriteColored and ToTextBoxColor. Because each non-white write resets it
    /// afterward, a White write normally reuses White without any mapping.
    /// </summary>
    private Color _consoleColor = Color.White;
    public ColorWriter(ITextSink window)
    {
        this.window = window;
    }
    public void WriteColored(string value, ConsoleColor color = ConsoleColor.White)
    {
        if (color != ConsoleColor.White)
            ToTextBoxColor(color);
        window.WriteText(value, _consoleColor, false);
        if (color != ConsoleColor.White)
            _consoleColor = Color.White;
    }
    private void ToTextBoxColor(ConsoleColor color)
    {
        switch (color)
            {
                case ConsoleColor.Black: _consoleColor =  Color.Black;     break;
                case ConsoleColor.DarkBlue:_consoleColor = Color.DarkBlue; break;
                case ConsoleColor.DarkGreen: _consoleColor = Color.DarkGreen; break;
                case ConsoleColor.DarkCyan: _consoleColor = Color.DarkCyan;   break;
                case ConsoleColor.DarkRed: _consoleColor = Color.DarkRed; break;
                case ConsoleColor.DarkMagenta: _consoleColor = Color.DarkMagenta; break;
                // DarkYellow maps to Color.Yellow, so DarkYellow and Yellow text look the same.
                case ConsoleColor.DarkYellow: _consoleColor = Color.Yellow; break;
                case ConsoleColor.Gray:   _consoleColor = Color.Gray;  break;
                case ConsoleColor.DarkGray: _consoleColor = Color.DarkGray; break;
                case ConsoleColor.Blue:    _consoleColor = Color.Blue;    break;
                case ConsoleColor.Green:  _consoleColor = Color.Green;  break;
                case ConsoleColor.Cyan: _consoleColor = Color.Cyan;  break;
                case ConsoleColor.Red:  _consoleColor = Color.Red;   break;
                case ConsoleColor.Magenta: _consoleColor = Color.Magenta; break;
                case ConsoleColor.Yellow:   _consoleColor = Color.Yellow;   break;
                case ConsoleColor.White:  _consoleColor = Color.White;  break;
                default:
                    // Values outside the named members, such as (ConsoleColor)99, throw here
                    // before any text is written.
                    throw new ArgumentOutOfRangeException(nameof(color), color, null);
            }
    }
}
/// <summary>
/// Plain mutable holder with no validation; fields stay null or 0 until set.
/// </summary>
internal sealed class SettingsEntry
{
    private string name;

    private int id;

    private string title;

    private string description;

    public SettingsEntry()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string a)
    {
        name = a;
    }

    public int GetId()
    {
        return id;
    }

    public void SetId(int a)
    {
        id = a;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string a)
    {
        title = a;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string a)
    {
        description = a;
    }
}
