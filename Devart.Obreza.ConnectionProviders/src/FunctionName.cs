namespace Devart.Obreza.ConnectionProviders 
{
	/// <summary>
	/// Defines internal well-defined function names used by commands on this data source.
	/// </summary>
	public static class FunctionName
	{
		/// <summary>
		/// число
		/// </summary>
		public const string Count = "Count";
		/// <summary>
		/// число уникальных значений
		/// </summary>
		public const string CountDistinct = "CountDistinct";
		/// <summary>
		/// сумма
		/// </summary>
		public const string Sum = "Sum";
		/// <summary>
		/// минимальное значение
		/// </summary>
		public const string Min = "Min";
		/// <summary>
		/// максимальное значение
		/// </summary>
		public const string Max = "Max";
		/// <summary>
		/// среднее значение
		/// </summary>
		public const string Avg = "Avg";
		/// <summary>
		/// стандартное отклонение для выборки
		/// </summary>
		public const string StdDevSamp = "StdDevSamp";
		/// <summary>
		/// стандартное отклонение для генеральной совокупности
		/// </summary>
		public const string StdDevPop = "StdDevPop";
		/// <summary>
		/// дисперсия для выборки
		/// </summary>
		public const string VarSamp = "VarSamp";
		/// <summary>
		/// дисперсия для генеральной совокупности
		/// </summary>
		public const string VarPop = "VarPop";

		/// <summary>
		/// Returns expression as an absolute value.
		/// </summary>
		public const string Abs = "Abs";
		public const string Round = "Round";
		public const string Floor = "Floor";
		public const string Ceiling = "Ceiling";
		/// <summary>
		/// Returns result of operands in a mathematical expression with which the function is called.
		/// </summary>
		public const string Plus = "Plus";
		/// <summary>
		/// Returns result of operands in a mathematical expression with which the function is called.
		/// </summary>
		public const string Minus = "Minus";
		/// <summary>
		/// Returns result of operands in a mathematical expression with which the function is called.
		/// </summary>
		public const string Multiply = "Multiply";
		/// <summary>
		/// Returns result of operands in a mathematical expression with which the function is called.
		/// </summary>
		public const string Divide = "Divide";
		/// <summary>
		/// Returns result of operands in a mathematical expression with which the function is called.
		/// </summary>
		public const string Modulo = "Modulo";
		public const string ToLower = "ToLower";
		public const string ToUpper = "ToUpper";
		/// <summary>
		/// Length of the value.
		/// </summary>
		public const string Length = "Length";
		/// <summary>
		/// Index of the first occurrence of the specified value in the value of another parameter.
		/// </summary>
		public const string IndexOf = "IndexOf";
		public const string Replace = "Replace";
		public const string SubString = "SubString";
		/// <summary>
		/// Removes whitespace symbols from start and/or end of the value.
		/// </summary>
		public const string Trim = "Trim";
		/// <summary>
		/// Returns concatenation of specified values.
		/// </summary>
		public const string Concat = "Concat";
		
		/// <summary>
		/// Current date and time in local timezone.
		/// </summary>
		public const string CurrentDateTime = "CurrentDateTime";
		/// <summary>
		/// Current date and time in UTC.
		/// </summary>
		public const string CurrentUtcDateTime = "CurrentUtcDateTime";

		public const string DayNumber = "DayNumber";
		public const string MonthNumber = "MonthNumber";
		/// <summary>
		/// Current quarter number in the year.
		/// </summary>
		public const string QuarterNumber = "QuarterNumber";
		public const string YearNumber = "YearNumber";

		public const string Hour = "Hour";
		public const string Minute = "Minute";
		public const string Second = "Second";
		public const string FractionalSeconds = "FractionalSeconds";
		/// <summary>
		/// Source date and time truncated to days.
		/// </summary>
		public const string TruncateTime = "TruncateTime";

		/// <summary>
		/// Returns wildcard for a day of local month 
		/// </summary>
		public const string Day = "Day";
		/// <summary>
		/// Returns wildcard for a month of local year
		/// </summary>
		public const string Month = "Month";
		/// <summary>
		/// Returns wildcard for a local quarter of local year
		/// </summary>
		public const string Quarter = "Quarter";
		/// <summary>
		/// Returns wildcard for a year
		/// </summary>
		public const string Year = "Year";

		/// <summary>
		/// Returns wildcard for yesterday
		/// </summary>
		public const string Yesterday = "Yesterday";
		/// <summary>
		/// Returns wildcard for today
		/// </summary>
		public const string Today = "Today";
		/// <summary>
		/// Returns wildcard for tomorrow
		/// </summary>
		public const string Tomorrow = "Tomorrow";
		/// <summary>
		/// Returns wildcard for previous local month
		/// </summary>
		public const string PreviousMonth = "PreviousMonth";
		/// <summary>
		/// Returns wildcard for current local month
		/// </summary>
		public const string CurrentMonth = "CurrentMonth";
		/// <summary>
		/// Returns wildcard for next local month
		/// </summary>
		public const string NextMonth = "NextMonth";
		/// <summary>
		/// Returns wildcard for previous local year
		/// </summary>
		public const string PreviousYear = "PreviousYear";
		/// <summary>
		/// Returns wildcard for current local year
		/// </summary>
		public const string CurrentYear = "CurrentYear";
		/// <summary>
		/// Returns wildcard for next local year
		/// </summary>
		public const string NextYear = "NextYear";

		/// <summary>
		/// Casts operand to specific type 
		/// </summary>
		public const string Cast = "cast";
	}
}
