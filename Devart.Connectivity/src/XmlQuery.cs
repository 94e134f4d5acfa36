/*
 * Builds XML request text on top of Query in two ways: a write-as-you-go tag API, and placeholders
 * that are resolved when the query is formatted with parameters. The BeginTag family,
 * StartTagBody, the Append methods and EndTag drive a small state machine. A stack records each
 * open tag's full name and the state to return to, and an indent counter grows by two for each
 * open tag. Placeholders added while building are turned into text later by
 * FormatPlaceholderValue, which dispatches on their runtime type, adds XSD type attributes and
 * xsi:nil markers, and drops elements whose values are all null. Every value passes through
 * FormatValue, which XML-escapes the base formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Devart.Connectivity
{
  /// <summary>
  /// A valid build sequence is BeginTag, optional attributes, StartTagBody, child tags or
  /// placeholders, then EndTag. BeginSimpleTag takes attributes and goes straight to EndTag.
  /// BeginTagValue needs StartTagBody and then AppendValue or AppendPlaceholder before EndTag.
  /// </summary>
  public class XmlQuery : Query
  {
    /// <summary>
    /// Current position in the tag grammar; every public append method checks it and throws
    /// InvalidOperationException when called out of order.
    /// </summary>
    private State state;
    /// <summary>
    /// One entry per open tag: its prefixed name, used for the closing tag, and the state that was
    /// current before it opened, restored by EndTag.
    /// </summary>
    private List<KeyValuePair<string, State>> stack;
    /// <summary>
    /// Starts at -2 so the first BeginTagInternal raises it to 0 and the outermost tag gets no
    /// leading spaces; each nested level adds two.
    /// </summary>
    private int indent = -2;

    public XmlQuery()
    {
      state = State.Closed;
      stack = new List<KeyValuePair<string, State>>();
    }

    /// <summary>
    /// Every value written by this class, including attributes and placeholder output, goes through
    /// here, so base formatting is always XML-escaped.
    /// </summary>
    protected override string FormatValue(object value, DbType type, IMetadataArgument mdArg)
    {
      return ShimUtils.EscapeXmlDataString(base.FormatValue(value, type, mdArg), true);
    }

    /// <summary>
    /// Type checks run from most to least specific: DependentSimpleXmlValuePlaceholder must be
    /// tested before its base SimpleXmlValuePlaceholder, or its condition would be ignored. Types
    /// without a branch, such as NodeArrayPlaceholder, fall through to the base formatting.
    /// </summary>
    protected override string FormatPlaceholderValue(Placeholder placeholder, IParameters parameters)
    {
      if (placeholder is XmlTagPlaceholder)
        return FormatXmlTagPlaceholder((XmlTagPlaceholder) placeholder, parameters, "");
      if (placeholder is DependentSimpleXmlValuePlaceholder)
      {
        var dependentPlaceholder = (DependentSimpleXmlValuePlaceholder) placeholder;
        // Both sides of the condition are formatted with ConditionType, so they are compared as
        // escaped text. For example, a parameter value 1 and a ConditionValue 1 match even if one
        // is boxed as a different numeric type, as long as both format the same.
        string conditionValue = FormatValue(parameters[dependentPlaceholder.ConditionParameterIndex].Value, dependentPlaceholder.ConditionType, dependentPlaceholder.MetadataArgument);
        string dependentValue = FormatValue(dependentPlaceholder.ConditionValue, dependentPlaceholder.ConditionType, dependentPlaceholder.MetadataArgument);
        string currentValue = FormatValue(parameters[placeholder.Index].Value, placeholder.MetadataArgument.DbType, placeholder.MetadataArgument);

        // Without Not, this is true when the condition matches and, if UseConditionValue is set,
        // CurrentConditionValue equals the formatted current value. With Not, it is true when the
        // condition differs or, with UseConditionValue, the current value differs.
        // CurrentConditionValue is compared with object.Equals against formatted text, so it must
        // be supplied as that string.
        bool isDependentConditionSatisfied = 
          (!dependentPlaceholder.Not && string.Equals(conditionValue, dependentValue) && (!dependentPlaceholder.UseConditionValue || (dependentPlaceholder.UseConditionValue && Equals(dependentPlaceholder.CurrentConditionValue, currentValue)))) || 
          (dependentPlaceholder.Not && (!string.Equals(conditionValue, dependentValue) || (dependentPlaceholder.UseConditionValue && !Equals(dependentPlaceholder.CurrentConditionValue, currentValue))));

        if (isDependentConditionSatisfied)
          return FormatSimpleXmlValuePlaceholder(dependentPlaceholder, parameters);
        // When the condition fails, UseDefault writes the default in place of the real value;
        // otherwise the element is omitted entirely.
        if (dependentPlaceholder.UseDefault)
        {
          if (dependentPlaceholder.DefaultValue == null || dependentPlaceholder.DefaultValue is DBNull)
            return string.Format("<{0} xsi:nil=\"true\" />", dependentPlaceholder.TagName);
          else
            return string.Format("<{0} xsi:type=\"{1}\">{2}</{0}>", dependentPlaceholder.TagName, GetFieldXmlTypeName(placeholder.MetadataArgument), FormatValue(dependentPlaceholder.DefaultValue, placeholder.MetadataArgument.DbType, placeholder.MetadataArgument));
        }
        return string.Empty;
      }
      if (placeholder is SimpleXmlValuePlaceholder)
        return FormatSimpleXmlValuePlaceholder((SimpleXmlValuePlaceholder) placeholder, parameters);
      if (placeholder is QueryPlaceholder)
        return ((QueryPlaceholder) placeholder).Query.Format(parameters).ToString();
      if (placeholder is NodePlaceholder)
        return FormatNodePlaceholder((NodePlaceholder) placeholder, parameters);
      if (placeholder is CustomNodePlaceholder)
      {
        return ((CustomNodePlaceholder)placeholder).Format(parameters);
      }
      if (placeholder is ComplexNullablePlaceholder)
      {
        return ((ComplexNullablePlaceholder) placeholder).Format(parameters);
      }

      return base.FormatPlaceholderValue(placeholder, parameters);
    }

    /// <summary>
    /// A null or DBNull parameter falls back to DefaultValue. If that is also null, the output is a
    /// self-closing element with xsi:nil="true"; otherwise it is an element with an xsi:type from
    /// GetFieldXmlTypeName. No indentation or newline is added here.
    /// </summary>
    protected virtual string FormatSimpleXmlValuePlaceholder(SimpleXmlValuePlaceholder placeholder, IParameters parameters)
    {
      var value = parameters[placeholder.Index].Value;

      if (value == null || value is DBNull)
        value = placeholder.DefaultValue;

      if (value == null || value is DBNull)
        return string.Format("<{0} xsi:nil=\"true\" />", placeholder.TagName);
      return string.Format("<{0} xsi:type=\"{1}\">{2}</{0}>", placeholder.TagName, GetFieldXmlTypeName(placeholder.MetadataArgument), FormatValue(value, placeholder.MetadataArgument.DbType, placeholder.MetadataArgument));
    }

    /// <summary>
    /// Renders an element tree recursively, with intent as the leading whitespace. Children are
    /// rendered at intent plus two spaces. Whole subtrees that CheckEmptyXmlTagPlaceholder reports
    /// as empty produce no text.
    /// </summary>
    protected virtual string FormatXmlTagPlaceholder(XmlTagPlaceholder placeholder, IParameters parameters, string intent = "")
    {
      if (CheckEmptyXmlTagPlaceholder(placeholder, parameters))
        return string.Empty;

      var result = new StringBuilder();
      result.Append(intent + "<");

      if (!string.IsNullOrEmpty(placeholder.TagPrefix))
        result.Append(placeholder.TagPrefix + ":");

      result.Append(placeholder.TagName);

      // Dynamic attributes take their value from the parameter list and fall back to the
      // attribute's default; an attribute is left out only when the result is null.
      foreach (var attribute in placeholder.Attributes)
      {
        var value = parameters[attribute.Index].Value;

        if (value == null || value is DBNull)
          value = attribute.DefaultValue;

        if (value != null)
          result.AppendFormat(" {0}=\"{1}\"", attribute.Name, FormatValue(value, attribute.MetadataArgument.DbType, attribute.MetadataArgument));
      }

      // Static attributes are written unconditionally, but they do not count towards emptiness in
      // CheckEmptyXmlTagPlaceholder.
      foreach (var attribute in placeholder.StaticAttributes)
        result.AppendFormat(" {0}=\"{1}\"", attribute.Name, FormatValue(attribute.Value, attribute.DbType, null));

      // A tag that has no value of its own and no non-empty child collapses to a self-closing
      // element that keeps its attributes.
      if (placeholder.Index == -1 && placeholder.Nodes.Count(n => !CheckEmptyXmlTagPlaceholder(n, parameters)) == 0)
      {
        result.AppendLine(" />");
        return result.ToString();
      }

      result.Append(" >");

      // A tag bound to a parameter writes its value inline after the start tag. A container tag
      // starts a new line instead, so its children begin on their own lines.
      if (placeholder.Index >= 0)
      {
        object value = parameters[placeholder.Index].Value;

        if (value == null || value is DBNull)
          value = placeholder.DefaultValue;

        result.Append(FormatValue(value, placeholder.MetadataArgument.DbType, placeholder.MetadataArgument));
      }
      else
        result.Append(Environment.NewLine);

      foreach (var node in placeholder.Nodes)
      {
        var nodeResult = FormatXmlTagPlaceholder(node, parameters, intent + "  ");

        if (!string.IsNullOrEmpty(nodeResult))
          result.Append(nodeResult);

        result.Append(intent);
      }

      result.Append("</");

      if (!string.IsNullOrEmpty(placeholder.TagPrefix))
        result.Append(placeholder.TagPrefix + ":");

      result.Append(placeholder.TagName);
      result.AppendLine(">");

      return result.ToString();
    }

    /// <summary>
    /// Emptiness test used both to skip a whole element and to choose the self-closing form. It
    /// checks only for null, so a DBNull value counts as present. A tag is empty only if it has no
    /// own value, no non-null dynamic attribute, and every child is empty, checked recursively.
    /// </summary>
    protected virtual bool CheckEmptyXmlTagPlaceholder(XmlTagPlaceholder placeholder, IParameters parameters)
    {
      if (placeholder.Index != -1 && parameters[placeholder.Index].Value != null)
        return false;

      if (placeholder.Attributes.Any(a => parameters[a.Index].Value != null))
        return false;

      if (placeholder.Nodes.Any(n => !CheckEmptyXmlTagPlaceholder(n, parameters)))
        return false;

      return true;
    }

    /// <summary>
    /// Maps the argument's DbType to an XSD type name for xsi:type attributes. DbTypes not listed,
    /// such as Currency, VarNumeric and DateTimeOffset, fall to xsd:string.
    /// </summary>
    protected virtual string GetFieldXmlTypeName(IMetadataArgument arg)
    {
      switch (arg.DbType)
      {
        case DbType.AnsiString:
        case DbType.Guid:
        case DbType.Object:
        case DbType.String:
        case DbType.AnsiStringFixedLength:
        case DbType.StringFixedLength:
        case DbType.Xml:
          return "xsd:string";
        case DbType.Boolean:
          return "xsd:boolean";
        case DbType.Decimal:
          return "xsd:decimal";
        case DbType.Single:
          return "xsd:float";
        case DbType.Double:
          return "xsd:double";
        case DbType.Date:
          return "xsd:date";
        case DbType.DateTime:
        case DbType.DateTime2:
          return "xsd:dateTime";
        case DbType.Time:
          return "xsd:time";
        case DbType.Binary:
          return "xsd:base64Binary";
        case DbType.Byte:
          return "xsd:byte";
        case DbType.Int32:
          return "xsd:integer";
        case DbType.Int64:
          return "xsd:long";
        case DbType.Int16:
          return "xsd:short";
        case DbType.SByte:
          return "xsd:unsignedByte";
        case DbType.UInt32:
          return "xsd:unsignedInt";
        case DbType.UInt64:
          return "xsd:unsignedLong";
        case DbType.UInt16:
          return "xsd:unsignedShort";
        default:
          return "xsd:string";
      }
    }

    /// <summary>
    /// A NullablePlaceholder that IsNull reports as null yields nothing. Otherwise the value is
    /// formatted with the parameter's own DbType and wrapped in a tag on its own line, indented by
    /// Indent plus two spaces. For example, Indent 2 gives four spaces.
    /// </summary>
    protected virtual string FormatNodePlaceholder(NodePlaceholder placeholder, IParameters parameters)
    {
      if (placeholder is NullablePlaceholder && ((NullablePlaceholder) placeholder).IsNull(parameters[placeholder.Index].Value))
        return string.Empty;

      var value = FormatValue(parameters[placeholder.Index].Value, parameters[placeholder.Index].DbType, placeholder.MetadataArgument);
      return string.Format("{3}<{0}>{1}</{0}>{2}", placeholder.TagName, value, Environment.NewLine, string.Join("", new string[placeholder.Indent + 2].Select(i => " ").ToArray()));
    }

    /// <summary>
    /// Opens a tag whose body will hold child elements; attributes may be added until StartTagBody.
    /// </summary>
    public void BeginTag(string tagName, string prefix = "")
    {
      BeginTagInternal(tagName, prefix);
      state = State.InTagHeader;
    }

    /// <summary>
    /// Opens a tag whose body is a single inline value; StartTagBody switches to InTagValue instead
    /// of InTagBody.
    /// </summary>
    public void BeginTagValue(string tagName, string prefix = "")
    {
      BeginTagInternal(tagName, prefix);
      state = State.InTagValueHeader;
    }

    /// <summary>
    /// Opens a tag that is closed as "/&gt;" by EndTag, with only attributes allowed in between.
    /// </summary>
    public void BeginSimpleTag(string tagName, string prefix = "")
    {
      BeginTagInternal(tagName, prefix);
      state = State.InSimpleTagHeader;
    }

    /// <summary>
    /// Tags may only start at top level or inside a tag body; starting one in a header or value
    /// state throws. The previous state is pushed so EndTag can return to it.
    /// </summary>
    private void BeginTagInternal(string tagName, string prefix)
    {
      if (state != State.Closed && state != State.InTagBody)
        throw new InvalidOperationException("Can not start a tag.");

      indent += 2;
      var tagFullName = string.IsNullOrEmpty(prefix) ? tagName : (prefix + ":" + tagName);
      stack.Add(new KeyValuePair<string, State>(tagFullName, state));
      Append(string.Join("", new string[indent].Select(i => " ").ToArray()) + "<" + tagFullName);
    }

    /// <summary>
    /// Ending from a header state other than a simple tag throws, so StartTagBody must come first.
    /// A body tag gets its closing tag indented to match its start tag. A value tag closes inline
    /// right after the value.
    /// </summary>
    public void EndTag()
    {
      if (state != State.InTagValue && state != State.InTagBody && state != State.InSimpleTagHeader)
        throw new InvalidOperationException("Can not end a tag.");

      if (stack.Count > 0)
      {
        var stackItem = stack[stack.Count - 1];

        if (state == State.InTagBody)
          Append(string.Join("", new string[indent].Select(i => " ").ToArray()));
        if (state == State.InSimpleTagHeader)
          Append("/>" + Environment.NewLine);
        else
          Append(string.Format("</{0}>", stackItem.Key) + Environment.NewLine);

        state = stackItem.Value;
        stack.RemoveAt(stack.Count - 1);
      }
      else
        state = State.Closed;

      // The check keeps the counter from dropping below -2 when EndTag runs with nothing open.
      if (indent >= 0)
        indent -= 2;
    }

    /// <summary>
    /// Closes the start tag with "&gt;". A body tag then moves to a new line for its children,
    /// while a value tag stays on the same line so the value follows "&gt;" directly.
    /// </summary>
    public void StartTagBody()
    {
      if (state != State.InTagHeader && state != State.InTagValueHeader)
        throw new InvalidOperationException("Can not close a tag header.");

      Append(">");
      if (state == State.InTagHeader)
      {
        Append(Environment.NewLine);
        state = State.InTagBody;
      }
      else
        state = State.InTagValue;
    }

    /// <summary>
    /// Allowed only before the header is closed. The value is escaped and written immediately; for
    /// a value decided at format time, use AppendAttributePlaceholder.
    /// </summary>
    public void AppendAttributeValue(string attibuteName, object value, DbType dbType = DbType.String, IMetadataArgument mdArg = null)
    {
      if (state != State.InTagHeader && state != State.InTagValueHeader && state != State.InSimpleTagHeader)
        throw new InvalidOperationException("Can not add an attribute.");

      Append(" ");
      Append(attibuteName);
      Append("=");
      Append("\"" + FormatValue(value, dbType, mdArg) + "\"");
    }

    public void AppendAttributePlaceholder(string attibuteName, int ordinal, IMetadataArgument mdArg = null)
    {
      if (state != State.InTagHeader && state != State.InTagValueHeader && state != State.InSimpleTagHeader)
        throw new InvalidOperationException("Can not add an attribute.");

      Append(" ");
      Append(attibuteName);
      Append("=\"");
      // Calls the base method directly because this class's override only allows value and body
      // states and would throw in a header state.
      base.AppendPlaceholder(ordinal, mdArg, null);
      Append("\"");
    }

    public void AppendValue(object value, DbType dbType = DbType.String, IMetadataArgument mdArg = null)
    {
      if (state != State.InTagValue)
        throw new InvalidOperationException("Can not add a tag value.");

      Append(FormatValue(value, dbType, mdArg));
    }

    /// <summary>
    /// Restricts placeholder insertion to positions where element content is valid; attribute
    /// positions use AppendAttributePlaceholder instead.
    /// </summary>
    public override Placeholder AppendPlaceholder(int ordinal, IMetadataArgument mdArg = null, object defValue = null)
    {
      if (state != State.InTagValue && state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");
      return base.AppendPlaceholder(ordinal, mdArg, defValue);
    }

    public void AppendRecordValuePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName = null, object defValue = null)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      // With no tagName, the element is named after the metadata argument. The newline is added
      // here because FormatSimpleXmlValuePlaceholder emits none.
      AddPlaceholder(new SimpleXmlValuePlaceholder(ordinal, mdArg, defValue) {TagName = string.IsNullOrEmpty(tagName) ? mdArg.Name : tagName});
      Append(Environment.NewLine);
    }

    /// <summary>
    /// Returns the placeholder so the caller can set its condition properties; until they are set,
    /// the condition uses their default values.
    /// </summary>
    public DependentSimpleXmlValuePlaceholder AppendDependentRecordValuePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName, object defValue = null)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      var res = new DependentSimpleXmlValuePlaceholder(ordinal, mdArg, defValue) {TagName = string.IsNullOrEmpty(tagName) ? mdArg.Name : tagName};
      AddPlaceholder(res);
      Append(Environment.NewLine);

      return res;
    }

    /// <summary>
    /// Unlike the other placeholder methods, this one performs no state check. The nested query is
    /// formatted with the same parameter set as this query.
    /// </summary>
    public void AppendQueryPlaceholder(Query query)
    {
      AddPlaceholder(new QueryPlaceholder(query));
      Append(Environment.NewLine);
    }

    public void AppendNodePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      // Captures the indent of the enclosing tag; FormatNodePlaceholder adds two more spaces when
      // rendering. The indent is clamped to 0 when no tag is open.
      AddPlaceholder(new NodePlaceholder(ordinal, mdArg, tagName, indent < 0 ? 0 : indent));
    }

    public void AppendNullablePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName, bool emptyAsNull = false)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      AddPlaceholder(new NullablePlaceholder(ordinal, mdArg, tagName, indent < 0 ? 0 : indent, emptyAsNull));
    }

    /// <summary>
    /// The complex element is indented two spaces deeper than the enclosing tag, or by 2 when no
    /// tag is open. It is created as a parent so its output ends with a newline. The caller adds
    /// child nodes through the returned object.
    /// </summary>
    public ComplexNullablePlaceholder AppendComplexNullablePlaceholder(string tagName, bool ignoreTypeAttr = false, bool nilAttrRequired = false)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      var result = new ComplexNullablePlaceholder(this, tagName, indent < 0 ? 2 : indent + 2, true, ignoreTypeAttr, nilAttrRequired);
      AddPlaceholder(result);
      return result;
    }

    public void AppendCustomNodePlaceholder(CustomNodePlaceholder cutomPlaceholder)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");
      // The indent is stored on the caller's object before it is registered, so the custom
      // placeholder can lay out its own output.
      cutomPlaceholder.Indent = indent < 0 ? 2 : indent + 2;
      AddPlaceholder(cutomPlaceholder);
    }

    public void AppendNodeArrayPlaceholder(int ordinal, IMetadataArgument mdArg, string arrayElementType, bool nullable = true)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a tag value.");

      var placeholder = new NodeArrayPlaceholder(ordinal, mdArg, arrayElementType, indent < 0 ? 2 : indent + 2, nullable);
      AddPlaceholder(placeholder);
    }

    /// <summary>
    /// Writes a self-closing element marked xsi:nil="true" at the current indent; the state returns
    /// to InTagBody afterwards.
    /// </summary>
    public void AppendNullValue(string name)
    {
      if (state != State.InTagBody)
        throw new InvalidOperationException("Can not add a null value.");
      BeginSimpleTag(name, "");
      AppendAttributeValue("xsi:nil", "true");
      EndTag();
    }

    public class SimpleXmlValuePlaceholder : Placeholder
    {
      public SimpleXmlValuePlaceholder(int index)
        : base(index)
      {
      }

      public SimpleXmlValuePlaceholder(int index, IMetadataArgument mdArg, object defValue = null)
        : base(index, mdArg, defValue)
      {

      }

      public string TagName { get; set; }
    }

    /// <summary>
    /// Emitted only when its condition holds, or as its default or nothing when it does not; see
    /// FormatPlaceholderValue for how the properties combine.
    /// </summary>
    public class DependentSimpleXmlValuePlaceholder : SimpleXmlValuePlaceholder
    {
      public DependentSimpleXmlValuePlaceholder(int index)
        : base(index)
      {
      }

      public DependentSimpleXmlValuePlaceholder(int index, IMetadataArgument mdArg, object defValue = null)
        : base(index, mdArg, defValue)
      {

      }

      /// <summary>
      /// Inverts the condition: the value is written when the condition parameter differs from
      /// ConditionValue.
      /// </summary>
      public bool Not { get; set; }

      public bool UseDefault { get; set; }

      /// <summary>
      /// Index of the parameter whose value is compared with ConditionValue.
      /// </summary>
      public int ConditionParameterIndex { get; set; }

      public DbType ConditionType { get; set; }

      public object ConditionValue { get; set; }

      public bool UseConditionValue { get; set; }

      /// <summary>
      /// Compared with the formatted text of this placeholder's own value when UseConditionValue is
      /// set.
      /// </summary>
      public object CurrentConditionValue { get; set; }
    }

    /// <summary>
    /// Not bound to a parameter (index -1); its output is the whole formatted text of the inner
    /// query.
    /// </summary>
    public class QueryPlaceholder : Placeholder
    {
      public Query Query { get; private set; }

      public QueryPlaceholder(Query query)
        : base(-1)
      {
        Query = query;
      }
    }

    /// <summary>
    /// A node in a tree of elements. Index -1 marks a pure container with no value of its own, as
    /// the short constructor creates.
    /// </summary>
    public class XmlTagPlaceholder : Placeholder
    {
      public XmlTagPlaceholder(string tagName, string tagPrefix = "")
        : this(-1, tagName, null, null, tagPrefix)
      {

      }

      public XmlTagPlaceholder(int index, string tagName, IMetadataArgument mdArg, object defValue = null, string tagPrefix = "")
        : base(index, mdArg, defValue)
      {
        TagName = tagName;
        TagPrefix = tagPrefix;
        Attributes = new List<XmlTagPlaceholderAttribute>();
        StaticAttributes = new List<XmlTagPlaceholderStaticAttribute>();
        Nodes = new List<XmlTagPlaceholder>();
      }

      public string TagPrefix { get; set; }

      public string TagName { get; set; }

      public List<XmlTagPlaceholderAttribute> Attributes { get; private set; }

      public List<XmlTagPlaceholderStaticAttribute> StaticAttributes { get; private set; }

      public List<XmlTagPlaceholder> Nodes { get; private set; }
    }

    /// <summary>
    /// Indent is the column of the enclosing tag; renderers add the extra nesting themselves.
    /// </summary>
    public class NodePlaceholder : Placeholder
    {
      public NodePlaceholder(int index, IMetadataArgument mdArg, string tagName, int indent = 0) : base(index, mdArg, null)
      {
        TagName = tagName;
        Indent = indent;
      }

      public string TagName { get; set; }
      public int Indent { get; set; }
    }

    public class NullablePlaceholder : NodePlaceholder
    {
      public NullablePlaceholder(int index, IMetadataArgument mdArg, string tagName, int indent = 0, bool emptyAsNull = false) : base(index, mdArg, tagName, indent)
      {
        EmptyAsNull = emptyAsNull;
      }

      public bool EmptyAsNull { get; private set; }

      /// <summary>
      /// Null and DBNull always count as null. An empty string counts only with EmptyAsNull;
      /// whitespace-only strings never do.
      /// </summary>
      public bool IsNull(object value)
      {
        if (value == null || value is DBNull)
          return true;
        if (EmptyAsNull && value is string && (string)value == string.Empty)
          return true;
        return false;
      }
    }

    /// <summary>
    /// An element whose content is built from child placeholders and is omitted entirely when none
    /// of them produce text. It holds the owning query to reuse its escaping and XSD type mapping.
    /// </summary>
    public class ComplexNullablePlaceholder : Placeholder
    {
      private XmlQuery query;
      private List<Placeholder> placeholders;
      private List<XmlTagPlaceholderAttribute> attributes;
      /// <summary>
      /// True only for the top-level instance. Nested instances omit the trailing newline because
      /// their parent appends one with AppendLine.
      /// </summary>
      private bool isParent;
      private StringBuilder staticContent;
      private bool ignoreTypeAttr;
      private bool nilAttrRequired;

      public ComplexNullablePlaceholder(XmlQuery query, string tagName, int indent, bool isParent, bool ignoreTypeAttr = false, bool nilAttrRequired = false)
        : base(-1)
      {
        this.query = query;
        TagName = tagName;
        Indent = indent;
        this.isParent = isParent;
        this.ignoreTypeAttr = ignoreTypeAttr;
        this.nilAttrRequired = nilAttrRequired;
        this.placeholders = new List<Placeholder>();
        attributes = new List<XmlTagPlaceholderAttribute>();
      }

      public string TagName { get; private set; }
      public int Indent { get; private set; }

      public void AddNodePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName)
      {
        var placeholder = new NodePlaceholder(ordinal, mdArg, tagName, Indent + 2);
        placeholders.Add(placeholder);
      }

      public void AddNullablePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName, bool emptyAsNull = false)
      {
        var placeholder = new NullablePlaceholder(ordinal, mdArg, tagName, Indent + 2, emptyAsNull);
        placeholders.Add(placeholder);
      }

      public void AddAttributePlaceholder(int ordinal, IMetadataArgument mdArg, string tagName)
      {
        var placeholder = new XmlTagPlaceholderAttribute(ordinal, tagName, mdArg);
        attributes.Add(placeholder);
      }

      public ComplexNullablePlaceholder AddComplexNullablePlaceholder(string tagName, bool ignoreTypeAttr = false, bool nilAttrRequired = false)
      {
        var placeholder = new ComplexNullablePlaceholder(query, tagName, Indent + 2, false, ignoreTypeAttr, nilAttrRequired);
        placeholders.Add(placeholder);
        return placeholder;
      }

      /// <summary>
      /// Each call prefixes the text with Indent plus two spaces. Successive pieces are joined with
      /// no separator, so the caller supplies any line breaks between them.
      /// </summary>
      public void AddStaticContent(string content)
      {
        if (staticContent == null)
          staticContent = new StringBuilder(string.Join("", new string[Indent + 2].Select(i => " ").ToArray()) + content);
        else
          staticContent.Append(string.Join("", new string[Indent + 2].Select(i => " ").ToArray()) + content);
      }

      /// <summary>
      /// Attributes appear only when their parameter is neither null nor DBNull; defaults are not
      /// consulted here. Static content comes first, then each child in insertion order. Nullable
      /// children that are null are skipped, while plain node children always produce an element.
      /// </summary>
      public virtual string Format(IParameters parameters)
      {
        var attributesResult = new StringBuilder();
        foreach (var attribute in attributes)
        {
          var value = parameters[attribute.Index].Value;
          if (value != null && !(value is DBNull))
            attributesResult.AppendFormat(" {0}=\"{1}\"", attribute.Name, query.FormatValue(value, parameters[attribute.Index].DbType, attribute.MetadataArgument));
        }

        var nodesResult = new StringBuilder();
        if (staticContent != null && staticContent.Length > 0)
          nodesResult.AppendLine(staticContent.ToString());

        foreach (var ph in placeholders)
        {
          var nodePlaceholder = ph as NodePlaceholder;
          if (nodePlaceholder != null)
          {
            var nullable = nodePlaceholder as NullablePlaceholder;
            if (nullable != null)
            {
              if (nullable.IsNull(parameters[nodePlaceholder.Index].Value))
              {
                continue;
              }
            }

            var value = query.FormatValue(parameters[nodePlaceholder.Index].Value, parameters[nodePlaceholder.Index].DbType, nodePlaceholder.MetadataArgument);
            if (ignoreTypeAttr)
            {
              // With ignoreTypeAttr, no xsi:type is written. When nilAttrRequired is set and the
              // formatted value is empty, xsi:nil="true" is added instead.
              var nilAttr = nilAttrRequired && string.IsNullOrEmpty(value) ? " xsi:nil=\"true\"" : string.Empty;
              nodesResult.AppendFormat("{2}<{0}{3}>{1}</{0}>{4}", nodePlaceholder.TagName, value, new string(' ', nodePlaceholder.Indent), nilAttr, Environment.NewLine);
            }
            else
              nodesResult.AppendFormat("{3}<{0} xsi:type=\"{1}\">{2}</{0}>{4}", nodePlaceholder.TagName, query.GetFieldXmlTypeName(nodePlaceholder.MetadataArgument), value, new string(' ', nodePlaceholder.Indent), Environment.NewLine);
          }
          else
          {
            var custoNodePlaceholder = ph as CustomNodePlaceholder;
            if (custoNodePlaceholder != null)
            {
              var customNodeValue = custoNodePlaceholder.Format(parameters);
              if (!string.IsNullOrEmpty(customNodeValue))
                nodesResult.AppendLine(customNodeValue);
            }
            else
            {
              var subNodeValue = ((ComplexNullablePlaceholder) ph).Format(parameters);
              if (subNodeValue != string.Empty)
                nodesResult.AppendLine(subNodeValue);
            }
          }
        }

        // Static content counts as node content, so it alone keeps the element. With no nodes and
        // no attributes, the whole element, including its tags, disappears.
        if (nodesResult.Length == 0 && attributesResult.Length == 0)
          return string.Empty;

        // Layout: indent, start tag with attributes, newline, children, indent, end tag, then a
        // newline only for a parent. For example, Indent 4 puts the tags at column 4 and node
        // children at column 6.
        return string.Format("{3}<{0}{5}>{2}{1}{3}</{0}>{4}", TagName, nodesResult, Environment.NewLine, new string(' ', Indent), isParent ? Environment.NewLine : string.Empty, attributesResult);
      }
    }

    /// <summary>
    /// Subclasses produce their own text in Format. AppendCustomNodePlaceholder sets Indent before
    /// the placeholder is stored.
    /// </summary>
    public abstract class CustomNodePlaceholder : Placeholder
    {
      public abstract string Format(IParameters parameters);

      public CustomNodePlaceholder()
        : base(-1)
      {
      }

      public CustomNodePlaceholder(int index, IMetadataArgument mdArg, object defValue = null)
        : base(index, mdArg, defValue)
      {
      }

      public int Indent { get; set; }
    }

    /// <summary>
    /// An attribute with a fixed value, formatted without metadata and always written by
    /// FormatXmlTagPlaceholder.
    /// </summary>
    public class XmlTagPlaceholderStaticAttribute
    {
      public XmlTagPlaceholderStaticAttribute(string name, object value = null, DbType dbType = DbType.String)
      {
        Name = name;
        Value = value;
        DbType = dbType;
      }

      public string Name { get; set; }

      public object Value { get; private set; }

      public DbType DbType { get; private set; }
    }

    /// <summary>
    /// An attribute whose value comes from the parameter at Index. FormatXmlTagPlaceholder falls
    /// back to DefaultValue, but ComplexNullablePlaceholder does not.
    /// </summary>
    public class XmlTagPlaceholderAttribute
    {
      public XmlTagPlaceholderAttribute(int index, string name, IMetadataArgument mdArg = null, object defValue = null)
      {
        Index = index;
        Name = name;
        MetadataArgument = mdArg;
        DefaultValue = defValue;
      }

      public string Name { get; set; }

      public int Index { get; private set; }

      public IMetadataArgument MetadataArgument { get; private set; }

      public object DefaultValue { get; private set; }
    }

    /// <summary>
    /// Carries an indent two deeper than the enclosing tag and a nullability flag alongside the
    /// array data; FormatPlaceholderValue has no branch for it, so it is formatted by the base
    /// query.
    /// </summary>
    public class NodeArrayPlaceholder : ArrayPlaceholder
    {
      public NodeArrayPlaceholder(int index, IMetadataArgument mdArg, string arrayElementType, int indent, bool nullable)
        : base(index, mdArg, arrayElementType, null)
      {
        Indent = indent;
        Nullable = nullable;
      }

      public int Indent { get; private set; }

      public bool Nullable { get; private set; }
    }

    /// <summary>
    /// Closed and InTagBody allow new tags. The three header states allow attributes. InTagValue
    /// allows only a value or placeholder before EndTag.
    /// </summary>
    enum State
    {
      Closed,
      InTagHeader,
      InTagValueHeader,
      InSimpleTagHeader,
      InTagBody,
      InTagValue
    }
  }
}
