namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The actions the data providers share; the value is the action's place in the provider's list.
	/// </summary>
	public enum ProviderActionType
	{
		Test = 1,
		GetObjects,
		GetObject,
		GetDataSourceDescription,
		GetReservedWords,
		GenerateCommandText,
		DeriveCommandParameters,
		ExecuteCommand,
		ExecuteQueryModel,
		ExecuteModificationModel,
		Lookup,
		Insert,
		Update,
		Delete,
		SingleInsert,
		SingleUpdate,
		SingleDelete
	}
}
