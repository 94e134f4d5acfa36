using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// What input an action takes; the flags of one action are stored as one byte
	/// (see <see cref="ActionParametersTypeExtensions"/>).
	/// </summary>
	[Flags]
	public enum ActionParametersType : byte
	{
		None = 0,
		Simple = 1,
		Dynamic = 2,
		Changes = 4,
		Cache = 8,
		MultiDestination = 16
	}
}
