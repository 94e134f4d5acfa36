/*
 * Callers using this interface must pass a color; only ColorWriter gives it a default.
 */
using System;

interface IColorWriter
{
    void WriteColored(string value, ConsoleColor color);
}
