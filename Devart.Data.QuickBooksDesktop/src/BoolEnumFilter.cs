namespace Devart.Data.QuickBooksDesktop
{
	/// <summary>
	/// A filter on a boolean column that qbXML takes as one enumerated element: the value written for
	/// true, for false, and for both (the column compared with true and false at once).
	/// </summary>
	internal class BoolEnumFilter : FieldFilter
	{
		public BoolEnumFilter(string tag, string root, string trueValue, string falseValue, string allValue, int order = 0)
			: base(tag, root, QueryFilters.Equals, false, order)
		{
			TrueValue = trueValue;
			FalseValue = falseValue;
			AllValue = allValue;
		}

		public string TrueValue { get; }

		public string FalseValue { get; }

		public string AllValue { get; }
	}
}
