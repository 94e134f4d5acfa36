/*
 * String constants for the provider gateway: error texts for an unavailable node, an expired
 * provider or a missed deadline, and state texts for a node accepting an execution or its results.
 */
namespace Devart.Obreza.Providers.Remote
{
	// The messages and execution states of the provider gateway.
	internal static class ExceptionDenoter
	{
		internal const string ProviderGatewayUnavailableException = "No node is available for the provider.";
		internal const string ExpiredProviderException = "The provider has expired.";
		internal const string NodeAccept = "Accepted by node";
		internal const string NodeResultsAccept = "Results accepted by node";
		internal const string Exception = "The node did not accept the execution in time.";
	}
}
