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
		NotIs
	}
}
