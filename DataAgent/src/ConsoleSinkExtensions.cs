using System;

/// <summary>
/// AsyncLogger (the former 022_part) writes to its console sink with Write; the former 023_part's IColorWriter names the same call WriteColored.
/// </summary>
static class ConsoleSinkExtensions {
	public static void Write(this IColorWriter sink, String value, ConsoleColor color) => sink.WriteColored(value, color);
}
