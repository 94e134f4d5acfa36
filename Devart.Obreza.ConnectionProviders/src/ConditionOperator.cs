namespace Devart.Obreza.ConnectionProviders 
{
	public enum ConditionOperator 
	{
		Equals,
		NotEquals,
		LessThan,
		LessOrEqual,
		GreaterThan,
		GreaterOrEqual,
		Like,
		NotLike,
		In,
		NotIn,
		IsNull,
		IsNotNull,

		Between,
		NotBetween,
		StartsWith,
		NotStartsWith,
		EndsWith,
		NotEndsWith,

		Is,
		NotIs,

		// Operators the generators name that the list above lacks.
		Contains,
		NotContains,
		IsDateType,
		IsNotDateType,

		// The names the generators use for the operators above.
		Eq = Equals,
		Equal = Equals,
		NotEq = NotEquals,
		NotEqual = NotEquals,
		Less = LessThan,
		Greater = GreaterThan,
		LessThanOrEqual = LessOrEqual,
		StartWith = StartsWith,
		BeginsWith = StartsWith,
		StartWithNot = NotStartsWith,
		NotBeginsWith = NotStartsWith,
		EndWith = EndsWith,
		EndWithNot = NotEndsWith,
		ContainsNot = NotContains
	}
}
