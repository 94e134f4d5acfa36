namespace Devart.Obreza.ConnectionProviders.AdoNet
{
	public static class SQLGeneratorExtensions
	{
		/// <summary>
		/// The SELECT statement of a query model.
		/// </summary>
		public static string GetCommandText(this ISQLGenerator generator, QueryModelDto queryModel)
		{
			return generator.GenerateSelectStatement(queryModel);
		}

		/// <summary>
		/// True for a name that is not quoted and holds a space, such as "sales orders", which callers read as schema then object.
		/// </summary>
		public static bool IsUnquotedWithSpaces(this ISQLGenerator generator, string name)
		{
			return !string.IsNullOrEmpty(name) && !generator.IsQuoted(name) && name.Contains(" ");
		}
	}
}
