/*
 * Output target for text with a Drawing color and bold flag.
 */
using System.Drawing;

public interface ITextSink
{
    void WriteText(string text, Color color, bool bold);
}
