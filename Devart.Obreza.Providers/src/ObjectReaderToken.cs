namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The token an <see cref="IObjectReader"/> stands on. The files name the same token in several
	/// ways (ObjectStart, StartObject, BeginObject...); the aliases share one value.
	/// </summary>
	public enum ObjectReaderToken
	{
		None = 0,
		ObjectStart = 1,
		ObjectEnd = 2,
		ArrayStart = 3,
		ArrayEnd = 4,
		Value = 5,
		Null = 6,

		StartObject = ObjectStart,
		BeginObject = ObjectStart,
		Object = ObjectStart,
		Root = ObjectStart,
		StartRow = ObjectStart,
		EndObject = ObjectEnd,
		EndRow = ObjectEnd,
		StartArray = ArrayStart,
		BeginArray = ArrayStart,
		Array = ArrayStart,
		EndArray = ArrayEnd,
		EndOfData = ArrayEnd,
		MemberValue = Value,
		Field = Value,
		PrimitiveValue = Value,
		MemberNull = Null,
		NullValue = Null,
		DataSet = Null
	}
}
