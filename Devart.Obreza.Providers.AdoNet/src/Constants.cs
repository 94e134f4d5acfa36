namespace Devart.Obreza.Providers.AdoNet
{
	/// <summary>
	/// Keys and values of the options GetObject is asked with.
	/// </summary>
	internal static class ObjectTypeConstants
	{
		public const string ObjectContentType = "ObjectContentType";
		public const string ObjectsFieldsOnlyName = "FieldsOnly";
		public const string ObjectVolatilityTypeFilter = "ObjectVolatilityTypeFilter";
		public const string VolatileOnly = "VolatileOnly";
		public const string ObjectReadOnlyFilter = "ObjectReadOnlyFilter";
		public const string ReadWriteOnly = "ReadWriteOnly";
	}

	/// <summary>
	/// Names of the columns the provider adds to its results.
	/// </summary>
	internal static class ReservedStringKeyWords
	{
		// The column that carries a row's error message.
		public const string VIRTUAL_TABLE_NAME = SystemColumns.ErrorMessage;
		public const string ROWS_AFFECTED_FIELD_NAME = "RowsAffected";
		public const string ROWS_AFFECTED_COUNT_RETURN_TYPE_FIELD_NAME = "ROWS_AFFECTED_COUNT_RETURN_TYPE";
	}

	internal static class SystemColumns
	{
		public const string ErrorMessage = "ErrorMessage";
	}

	/// <summary>
	/// Messages of the ADO.NET provider.
	/// </summary>
	internal static class DataProviderResources
	{
		public const string StatisticForBatchQueryIsNotSupported = "Statistics are not supported for a batch query.";

		public static string TableDoesNotContainSpecifiedColumn(string table, string column)
		{
			return "Table " + table + " does not contain the column " + column + ".";
		}
	}

	internal static class SR
	{
		public const string QueryModelIsMandatory = "Please specify the query model.";
	}
}
