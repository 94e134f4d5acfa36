namespace Devart.Obreza.Providers
{
	/// <summary>
	/// What an action gives back.
	/// </summary>
	public enum ActionResultType
	{
		None = 0,
		Array,
		Scalar,
		SingleRow,
		Number,
		Indicator,
		Complete,
		Statistic,
		AffectedRecordsCount,

		RecordsAffected = AffectedRecordsCount
	}
}
