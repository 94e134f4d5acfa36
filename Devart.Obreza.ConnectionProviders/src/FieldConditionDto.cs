/*
 * Describes a single condition on one column and can produce an independent copy of it. The
 * constructor marks the instance as a condition filter. The column and value are held both in the
 * newer Expression and Arguments properties and in the obsolete Field and Values properties, and
 * Clone copies both shapes.
 */
using System.Collections.Generic;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders
{
  public class FieldConditionDto: FilterDto
  {
    private ConditionOperator fOperator;
    private AliasDto fField;
    private ExpressionDto fExpression;
    private List<object> fValues;
    private List<ExpressionDto> fArguments;

    public FieldConditionDto()
    {
      // Type has a protected setter on FilterDto, so the subtype's constructor is the only place
      // it is fixed; Clone relies on this rather than copying it.
      Type = FilterType.Condition;
    }

    public ConditionOperator Operator
    {
      get { return fOperator; }
      set { fOperator = value; }
    }

    [System.Obsolete("Use Expression property.")]
    public AliasDto Field
    {
      get { return fField; }
      set { fField = value; }
    }

    public ExpressionDto Expression
    {
      get { return fExpression; }
      set { fExpression = value; }
    }

    [System.Obsolete("Use Arguments property.")]
    public List<object> Values
    {
      get { return fValues; }
      set { fValues = value; }
    }

    public List<ExpressionDto> Arguments
    {
      get { return fArguments; }
      set { fArguments = value; }
    }

    public override object Clone()
    {
      FieldConditionDto returnValue = new FieldConditionDto();
      returnValue.Not = this.Not;
      returnValue.Disabled = this.Disabled;
      returnValue.Operator = this.Operator;
      if (this.Field != null)
        returnValue.Field = (AliasDto)this.Field.Clone();
      if (this.Expression != null)
        returnValue.Expression = (ExpressionDto)this.Expression.Clone();
      if (this.Values != null)
        returnValue.Values = Values.Select(o => o).ToList();
      if (this.Arguments != null)
        returnValue.Arguments = Arguments.Select(o => (ExpressionDto)o.Clone()).ToList();
      return returnValue;
    }
  }
}
