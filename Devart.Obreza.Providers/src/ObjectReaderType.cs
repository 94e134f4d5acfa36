namespace Devart.Obreza.Providers
{
	/// <summary>
	/// The kind of the root of an object stream.
	/// </summary>
	public enum ObjectReaderType
	{
		None = 0,
		Unknown = 1,
		Scalar = 2,
		Object = 3,
		Array = 4,

		Structure = Object,
		Collection = Array,
		List = Array
	}
}
