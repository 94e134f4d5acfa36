using System;

/// <summary>
/// The clock StringResolver mixes into its state; only what StringResolver needs to compile.
/// </summary>
internal static class TickSource {
    public static long gv() {
        return DateTime.UtcNow.Ticks;
    }
}
