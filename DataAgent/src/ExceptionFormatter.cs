using System;
using System.Text;

/// <summary>
/// One line of text for an error: the messages of the exception and of those inside it, AggregateException unwrapped.
/// </summary>
static class ExceptionFormatter {
	public static String getMessage(Exception ex) {
		var text = new StringBuilder();
		for (Exception e = ex; e != null; e = e.InnerException) {
			if (e is AggregateException && e.InnerException != null) {
				continue;
			}
			if (text.Length > 0) {
				text.Append(" ---> ");
			}
			text.Append(e.Message);
		}
		return text.ToString();
	}
}
