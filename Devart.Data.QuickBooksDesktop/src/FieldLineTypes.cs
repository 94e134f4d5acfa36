/*
 * A flags enum naming three line kinds: Note, Line and GroupLine.
 */
using System;

namespace Devart.Data.QuickBooksDesktop
{
	[Flags]
    internal enum FieldLineTypes
	{
		Note,
		Line,
		GroupLine,
	}
}
