namespace Devart.Obreza.ConnectionProviders.AdoNet
{
	/// <summary>
	/// The operation codes a change tracking table stores for a row (its tr_operation column).
	/// </summary>
	public static class TrackingAction
	{
		public const string DELETE = "d";
		public const string INSERT = "i";
		public const string UPDATE = "u";
	}
}
