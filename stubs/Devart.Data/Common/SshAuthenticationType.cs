// Stand-in (not the maker's code): the SSH authentication kinds the connection providers parse. No SSH tunnel is
// served here; the stand-in connections refuse the SSH protocol.
namespace Devart.Common
{
	public enum SshAuthenticationType
	{
		Password,
		PublicKey
	}
}
