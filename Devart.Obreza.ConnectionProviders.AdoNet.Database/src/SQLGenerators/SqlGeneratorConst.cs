/*
 * Lists the function names the SQL generators recognise in a query model, one constant per
 * function, so each generator matches FunctionDto.Name against the same strings.
 */
namespace Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators
{
	/// <summary>
	/// Names of the query model's functions, as FunctionDto.Name carries them, that the SQL generators translate.
	/// </summary>
	public static class SqlGeneratorConst
	{
		/// <summary>
		/// Generators compare FunctionDto.Name with these values, so changing a string changes
		/// which function name matches, while renaming a constant does not.
		/// </summary>
		public const string AtanhName = "Atanh";
		public const string AverageName = "Average";
		public const string CeilingName = "Ceiling";
		public const string CountName = "Count";
		public const string CurrentMonthName = "CurrentMonth";
		public const string CurrentYearName = "CurrentYear";
		public const string DayName = "Day";
		public const string HourName = "Hour";
		public const string IndexOfName = "IndexOf";
		/// <summary>
		/// Log and ToText drop the Name suffix the other constants use, but their values are still
		/// the bare function name.
		/// </summary>
		public const string Log = "Log";
		public const string Log1pName = "Log1p";
		public const string Log1pSquareName = "Log1pSquare";
		public const string MaxName = "Max";
		public const string MillisecondName = "Millisecond";
		public const string MinName = "Min";
		public const string MinuteName = "Minute";
		public const string MonthName = "Month";
		public const string NextMonthName = "NextMonth";
		public const string NextYearName = "NextYear";
		public const string NullName = "Null";
		public const string PreviousMonthName = "PreviousMonth";
		public const string PreviousYearName = "PreviousYear";
		public const string QuarterName = "Quarter";
		public const string RoundName = "Round";
		public const string SecondName = "Second";
		public const string SquareName = "Square";
		public const string SquareRootName = "SquareRoot";
		public const string SumName = "Sum";
		public const string ToText = "ToText";
		public const string TodayName = "Today";
		public const string TomorrowName = "Tomorrow";
		public const string TrimName = "Trim";
		public const string TrueName = "True";
		public const string TruncateDateName = "TruncateDate";
		public const string YearName = "Year";
		public const string YesterdayName = "Yesterday";
	}
}
