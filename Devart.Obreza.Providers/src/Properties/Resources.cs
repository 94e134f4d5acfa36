/*
 * Message texts of the provider framework, kept as constants.
 */
namespace Devart.Obreza.Providers.Properties
{
	/// <summary>
	/// The messages of the provider framework.
	/// </summary>
	internal static class Resources
	{
		internal const string InvalidBinaryData = "Invalid binary data.";
		/// <summary>
		/// This and ValueCantBe are a prefix and a suffix: joined around a type name they form one
		/// sentence.
		/// </summary>
		internal const string ValueNotA = "The value is a ";
		internal const string ValueCantBe = " and can't be read as the type asked for.";
		/// <summary>
		/// {0} takes the value's type through string.Format.
		/// </summary>
		internal const string ReadMethoNotSupportedValueType = "Reading a value of type {0} is not supported.";
		internal const string InvalidSchemaArrayNestedSchemaIsNull = "Invalid schema: a nested object or array field has no nested schema.";
		internal const string InvalidSchemaMoreFieldsExpected = "Invalid schema: the data has more fields than the schema.";
	}
}
