namespace Devart.Obreza.Providers.Remote
{
	// Provider creation parameters the remote side reads itself (they are handed on to the provider too).
	internal static class Consts
	{
		// Server side: compress the result parts / size of one result part.
		internal const string ProviderCreateParameterCompress = "RemoteCompress";
		internal const string ProviderCreateParameterBufferSize = "RemoteBufferSize";
	}

	internal static class AccessProperties
	{
		// Client side: compress the parameter parts / size of one parameter part.
		internal const string CompressParameters = "RemoteCompressParameters";
		internal const string ParameterBufferSize = "RemoteParameterBufferSize";
	}
}
