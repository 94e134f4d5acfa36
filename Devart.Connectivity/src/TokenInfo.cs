using System;

namespace Devart.Connectivity
{
	public sealed class TokenInfo
	{
		public string Token;
		public long? Version;

		/// <summary>
		/// Constructor of <see cref="TokenInfo"/>
		/// </summary>
		public TokenInfo(string token, long? version)
		{
			Token = token;
			Version = version;
		}
	}
}
