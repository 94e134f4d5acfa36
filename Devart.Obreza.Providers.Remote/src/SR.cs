/*
 * Message texts for the buffer splitter; the last three are composite format strings that take a
 * type or value name.
 */
namespace Devart.Obreza.Providers.Remote
{
	// The messages of the buffer splitter.
	internal static class SR
	{
		internal const string ArgumentOutOfRange_BufferSizeMusBeGreater = "The buffer size must be greater than zero.";
		/// <summary>
		/// Holds a parameter name rather than a sentence.
		/// </summary>
		internal const string ArgumentNull_Reader = "reader";
		internal const string Argument_StreamPositionExceedsBufferSize = "The stream position exceeds the buffer size.";
		internal const string NotSupported_LargeDataIsNotReady = "Large data is not ready: the reader is on a {0} value.";
		internal const string NotSupported_IncorectType = "The value type {0} is not supported.";
		/// <summary>
		/// {1} comes before {0} in the text, so the arguments are matched by placeholder number,
		/// not by their order in the sentence.
		/// </summary>
		internal const string Exception_IncorrectDataType = "The value of {1} is not of type {0}.";
	}
}
