using System;
using System.Drawing;

/// <summary>
/// The console as the text sink of ColorWriter (the former 023_part wrote to a LogTextBox window): the text in the console color of the same name.
/// </summary>
sealed class ConsoleTextSink : ITextSink {
	private readonly Object sync = new Object();

	public void WriteText(String text, Color color, Boolean bold) {
		ConsoleColor consoleColor;
		if (!Enum.TryParse(color.Name, out consoleColor)) {
			consoleColor = ConsoleColor.White;
		}
		lock (sync) {
			Console.ForegroundColor = consoleColor;
			Console.Write(text);
			Console.ResetColor();
		}
	}
}
