using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet
{
	/// <summary>
	/// The join kinds a data source description reports, as the JoinCapabilities bits it carries.
	/// </summary>
	public static class JoinOperation
	{
		public const int InnerJoin = (int)JoinCapabilities.Inner;
		public const int LeftOuterJoin = (int)JoinCapabilities.LeftOuter;
		public const int RightOuterJoin = (int)JoinCapabilities.RightOuter;
		public const int FullOuterJoin = (int)JoinCapabilities.FullOuter;
	}
}
