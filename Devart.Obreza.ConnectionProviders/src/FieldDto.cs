/*
 * Holds the metadata describing one data-source field, and provides a fluent builder that
 * assembles a filter tree from nested groups and column conditions. The builder keeps a stack of
 * open groups: while any group is open, new items go into the innermost one. Once nothing is open,
 * at most one root filter may exist. The outermost group becomes the result only when EndGroup
 * closes it with items in it. The file also holds the abstract filter base, which carries the
 * negation and disabled flags shared by all filters, and a named parameter expression.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Devart.Obreza.ConnectionProviders
{
  [DebuggerDisplay("Field {Name}")]
  public class FieldDto: ObjectBaseDto
  {
    /// <summary>
    /// Only these four capability flags default to true; every other bool property starts false.
    /// </summary>
    public FieldDto()
    {
      Createable = true;
      Updateable = true;
      Sortable = true;
      Filterable = true;
    }

    /// <summary>
    /// Field data type.
    /// </summary>
    public ProviderDataType DataType { get; set; }

    /// <summary>
    /// Field length. Used only with the String, Binary, or StringFixedLength data type. Set it to 0 or a negative number if the length is unknown.
    /// </summary>
    public int Length { get; set; }

    // for Decimal, VarNumeric
    /// <summary>
    /// Field decimal precision.
    /// </summary>
    public int Precision { get; set; }

    /// <summary>
    /// Field decimal scale.
    /// </summary>
    // for Decimal, Double, Binary, Date, Time, Timestamp
    public int Scale { get; set; }

    // for String, StringFixedLength, Text, NText
    /// <summary>
    /// Field code page. 0 indicates unspecified code page.
    /// </summary>
    public int CodePage { get; set; }

    /// <summary>
    /// Indicates if this field is a part of the primary key.
    /// </summary>
    public bool PrimaryKey { get; set; }

    // The generators ask for the primary key under these names.
    [Newtonsoft.Json.JsonIgnore]
    public bool IsPrimaryKey => PrimaryKey;

    [Newtonsoft.Json.JsonIgnore]
    public bool IsKeyMember => PrimaryKey;

    // A key column the data source fills itself (identity, sequence).
    public bool IsAutoGeneratePK { get; set; }

    // A column the data source computes from the row (checksum, row version).
    public bool IsChecksum { get; set; }

    /// <summary>
    /// Indicates if the field can be Null.
    /// </summary>
    public bool Nullable { get; set; }

    /// <summary>
    /// Indicates that values in this field may not be blank (empty in case of string values).
    /// </summary>
    public bool Required { get; set; }

    /// <summary>
    /// Whether a field can be created.
    /// </summary>
    public bool Createable { get; set; }

    /// <summary>
    /// Whether a field can be updated.
    /// </summary>
    public bool Updateable { get; set; }
    
    /// <summary>
    /// Whether a field can be sorted.
    /// </summary>
    public bool Sortable { get; set; }
    
    /// <summary>
    /// Whether a field can be filtered.
    /// </summary>
    public bool Filterable { get; set; }
    
    /// <summary>
    /// List of allowed field values. Should be presented if Field Data Type has value EnumString otherwise it should be disregarded.
    /// </summary>
    public EnumValueDto[] EnumValues { get; set; }

    /// <summary>
    /// Specifies that field can have multiple values from enum
    /// </summary>
    public bool MultiEnum { get; set; }
    
    /// <summary>
    /// A user-friendly name for this field.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Specifies that this field is a custom one
    /// </summary>
    public bool Custom { get; set; }
    
    /// <summary>
    /// Field data type in the data source.
    /// </summary>
    public string NativeType { get; set; }

    public FieldDto Clone()
    {
      // This is a shallow copy, so EnumValues, NestedColumns and PublicProperties are shared
      // between the original and the clone.
      return (FieldDto)this.MemberwiseClone();
    }

    /// <summary>
    /// Describes a complex type object used in the column.
    /// </summary>
    public FieldDto[] NestedColumns { get; set; }

    public bool IsArray { get; set; }

    /// <summary>
    /// Additional properties for this field
    /// </summary>
    public PropertiesDto PublicProperties { get; set; }
  }

  /// <summary>
  /// Builder for filters.
  /// Use ToFilter method to get the result of the builder's work.
  /// If you started the filter with the StartGroup method - use ToGroup instead.
  /// </summary>
  public sealed class FilterBuilder
  {
    /// <summary>
    /// This is the finished root. It stays null until a condition is added outside any group, or
    /// until the outermost group closes with at least one item.
    /// </summary>
    private FilterDto fFilter;
    /// <summary>
    /// Groups that are still open, with the innermost on top.
    /// </summary>
    private Stack<FilterGroupDto> fGroups = new Stack<FilterGroupDto>();

    public FilterBuilder()
    {
    }

    /// <summary>
    /// Returns the filter built by using FilterBuilder.
    /// </summary>
    public FilterDto ToFilter()
    {
      return fFilter;
    }

    /// <summary>
    /// Returns the filter group built by using FilterBuilder.
    /// </summary>
    public FilterGroupDto ToGroup()
    {
      // A direct cast, so it throws if the root is a single condition rather than a group; it
      // returns null if nothing was built.
      return (FilterGroupDto)fFilter;
    }

    /// <summary>
    /// Starts a filter group with a specified grouping operator.
    /// </summary>
    /// <param name="op">Operator to be used.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder StartGroup(GroupOperator op)
    {
      // Once a root exists, no new group can start, so a builder yields exactly one tree.
      if (fFilter != null)
        throw new InvalidOperationException();
      var group = new FilterGroupDto { Operator = op };
      if (fGroups.Count > 0)
        fGroups.Peek().Items.Add(group);
      fGroups.Push(group);
      return this;
    }

    /// <summary>
    /// Finishes filter group, if any.
    /// </summary>
    /// <returns>Current instance</returns>
    public FilterBuilder EndGroup()
    {
      if (fGroups.Count == 0)
        return this;
      var group = fGroups.Pop();
      // Closing the outermost group: if it is empty, the result stays null.
      if (fGroups.Count == 0)
      {
        if (group.Items.Count > 0)
          fFilter = group;
        return this;
      }
      // An empty nested group is dropped from its parent. For example, StartGroup(And),
      // StartGroup(Or), EndGroup, Binary(...), EndGroup gives an And group holding only the
      // condition.
      if (group.Items.Count == 0)
        fGroups.Peek().Items.Remove(group);
      return this;
    }

    /// <summary>
    /// Adds a binary condition with a specified column, operator, and value to the filter.
    /// </summary>
    /// <param name="column">Column for the binary condition.</param>
    /// <param name="op">Operator for the binary condition.</param>
    /// <param name="value">Value for the binary condition.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder Binary(string column, ConditionOperator op, object value)
    {
      // The provider type is inferred from the value's runtime type; a null value falls back to
      // the default enum member.
      return Binary(column, op, value, value != null ? ProviderDataTypeUtils.TypeToProviderDataType(value.GetType()) : default(ProviderDataType));
    }

    /// <summary>
    /// Adds a binary condition with a specified column, operator, value and data type to the filter.
    /// </summary>
    /// <param name="column">Column for the binary condition.</param>
    /// <param name="op">Operator for the binary condition.</param>
    /// <param name="value">Value for the binary condition.</param>
    /// <param name="providerDataType">Value data type.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder Binary(string column, ConditionOperator op, object value, ProviderDataType providerDataType)
    {
      // The column and value are written both to Expression/Arguments and to the obsolete
      // Field/Values, so readers of either shape see the same condition.
      return AddFilter(new FieldConditionDto
      {
        Operator = op,
        Expression = new ColumnRefDto
        {
          Column = column,
          DataType = providerDataType
        },
        Arguments = new List<ExpressionDto>
        {
          new ConstantDto
          {
            Value = value
          }
        },
        Field = new AliasDto
        {
          Column = column
        },
        Values = new List<object>
        {
          value
        }
      });
    }

    /// <summary>
    /// Adds a binary condition with a specified source, column, operator, and value to the filter.
    /// </summary>
    /// <param name="source">Source for the binary condition.</param>
    /// <param name="column">Column for the binary condition.</param>
    /// <param name="op">Operator for the binary condition.</param>
    /// <param name="value">Value for the binary condition.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder Binary(string source, string column, ConditionOperator op, object value)
    {
      return Binary(source, column, op, value, value != null ? ProviderDataTypeUtils.TypeToProviderDataType(value.GetType()) : default(ProviderDataType));
    }

    /// <summary>
    /// Adds a binary condition with a specified source, column, operator, value and data type to the filter.
    /// </summary>
    /// <param name="source">Source for the binary condition.</param>
    /// <param name="column">Column for the binary condition.</param>
    /// <param name="op">Operator for the binary condition.</param>
    /// <param name="value">Value for the binary condition.</param>
    /// <param name="providerDataType">Value data type.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder Binary(string source, string column, ConditionOperator op, object value, ProviderDataType providerDataType)
    {
      // Same as the column-only overload, but the source is also recorded in both the column
      // reference and the alias.
      return AddFilter(new FieldConditionDto
      {
        Operator = op,
        Expression = new ColumnRefDto
        {
          Source = source,
          Column = column,
          DataType = providerDataType
        },
        Arguments = new List<ExpressionDto>
        {
          new ConstantDto
          {
            Value = value
          }
        },
        Field = new AliasDto
        {
          Column = column,
          Source = source
        },
        Values = new List<object>
        {
          value
        }
      });
    }

    /// <summary>
    /// Adds a unary condition with a specified column and operator to the filter.
    /// </summary>
    /// <param name="column">Column for the unary condition.</param>
    /// <param name="op">Operator to apply to the column.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder Unary(string column, ConditionOperator op)
    {
      // Unary conditions carry no value, so Arguments and Values stay null.
      return AddFilter(new FieldConditionDto
      {
        Operator = op,
        Expression = new ColumnRefDto
        {
          Column = column
        },
        Field = new AliasDto
        {
          Column = column
        }
      });
    }

    /// <summary>
    /// Adds a filter to the set of filters and groups.
    /// </summary>
    /// <param name="filter">Filter to add.</param>
    /// <returns>Current instance</returns>
    public FilterBuilder AddFilter(FilterDto filter)
    {
      // While a group is open, the filter joins the innermost group. Otherwise it becomes the
      // root, and a second top-level filter throws.
      if (fGroups.Count > 0)
        fGroups.Peek().Items.Add(filter);
      else
      {
        if (fFilter != null)
          throw new InvalidOperationException();
        fFilter = filter;
      }
      return this;
    }

    /// <summary>
    /// Merges two groups and treats null as absent, so a null operand returns the other one.
    /// </summary>
    public static FilterGroupDto AppendFilter(FilterGroupDto first, GroupOperator groupOperator, FilterGroupDto second)
    {
      if (first == null)
        return second;
      if (second == null)
        return first;
      // When first already uses the requested operator, second is nested inside it as one item,
      // and first is changed in place. For example, an And group merged with And gains the other
      // group as a child.
      if (first.Operator == groupOperator)
      {
        first.Items.Add(second);
        return first;
      }
      // If the operators differ, both groups are wrapped in a new group, and neither input is
      // modified.
      return new FilterGroupDto
      {
        Operator = groupOperator,
        Items = new List<FilterDto>
        {
          first,
          second
        }
      };
    }
  }

  /// <summary>
  /// Base type for every filter node. Each subclass must implement Clone to copy its own data along
  /// with Not and Disabled.
  /// </summary>
  public abstract class FilterDto: ICloneable
  {
    private FilterType fType;
    private bool fNot;
    private bool fDisabled;

    public abstract object Clone();

    protected FilterDto()
    {
    }

    public FilterType Type
    {
      get { return fType; }
      protected set { fType = value; }
    }

    public bool Not
    {
      get { return fNot; }
      set { fNot = value; }
    }

    public bool Disabled
    {
      get { return fDisabled; }
      set { fDisabled = value; }
    }
  }

  /// <summary>
  /// A named parameter expression. Its type tag is set by the constructor, and Clone copies only
  /// the name.
  /// </summary>
  public class ParameterDto: ExpressionDto
  {
    private string fName;

    public ParameterDto()
    {
      Type = ExpressionType.Parameter;
    }

    public string Name
    {
      get { return fName; }
      set { fName = value; }
    }

    public override object Clone()
    {
      return new ParameterDto
        {
          Name = Name
        };
    }
  }
}
