namespace Devart.Obreza.ConnectionProviders.Models
{
	/// <summary>
	/// The keys of the parameters a connection provider is asked to describe objects with.
	/// </summary>
	public static class ProviderParameterKeys
	{
		public const string IncludeFields = "IncludeFields";
		public const string IncludeParentRelations = "IncludeParentRelations";
		public const string IncludeChildRelations = "IncludeChildRelations";
		public const string IncludeQuotedNames = "IncludeQuotedNames";
		// "FieldsOnly" under this key asks for the fields and no relations.
		public const string ObjectContentType = "ObjectContentType";
		public const string FieldsOnly = "FieldsOnly";
	}

	/// <summary>
	/// The keys of the facts a connection provider adds to the <see cref="ObjectBaseDto.Properties"/> of what it describes.
	/// </summary>
	public static class ObjectPropertyKeys
	{
		public const string QuotedName = "QuotedName";
	}
}
