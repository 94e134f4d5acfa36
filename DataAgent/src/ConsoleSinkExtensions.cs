using System;

/// <summary>
/// AsyncLogger (022_) writes to its console sink with Write; 023_'s IColorWriter names the same call WriteColored.
/// </summary>
static class ConsoleSinkExtensions {
	public static void Write(this IColorWriter sink, String value, ConsoleColor color) => sink.WriteColored(value, color);
}
