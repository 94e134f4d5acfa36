/*
 * Builds a JSON request body as a template. Callers drive a small state machine with
 * BeginObject/BeginArray, AppendPropertyName, the value and placeholder appends, and
 * EndObject/EndArray; an out-of-order call throws InvalidOperationException. currentState holds
 * the open level and stack holds the enclosing ones, so each nested object or array keeps its own
 * separator bookkeeping. Constant text is written at once. Nullable placeholders are linked into a
 * chain per level and rendered later by FormatPlaceholderValue; a placeholder that yields nothing
 * hands its leading comma and First flag to the next one, so the finished JSON keeps valid
 * separators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.Common;
using Devart.RestClient;
using System.Globalization;

namespace Devart.Connectivity
{
  public class JsonQuery : Query
  {
    /// <summary>
    /// Serves both as the separator written between constants and as the Prefix or Sufix given to
    /// nullable placeholders; the Sufix comparisons in FormatPlaceholderValue rely on this exact
    /// value.
    /// </summary>
    static private string Delimiter = ",";

    List<StateInfo> stack;
    StateInfo currentState;

    /// <summary>
    /// Separator bookkeeping for one nesting level of the JSON being built.
    /// </summary>
    private class StateInfo
    {
      public State State;
      /// <summary>
      /// True right after a constant property was written at this level, so the next nullable
      /// placeholder needs a fixed leading comma; false at the start of a level and after a
      /// nullable placeholder.
      /// </summary>
      public bool ConstantPlaceholdersInBegin;
      /// <summary>
      /// Tail of the nullable chain currently open at this level, or null when no chain is open.
      /// </summary>
      public NullablePlaceholder PrevNullablePlaceholder;
      public StateInfo(State state, bool notNullPlaceholdersInBegin = false, NullablePlaceholder prevNullPlaceholder = null)
      {
        State = state;
        ConstantPlaceholdersInBegin = notNullPlaceholdersInBegin;
        PrevNullablePlaceholder = prevNullPlaceholder; 
      }
    }

    /// <summary>
    /// A placeholder whose whole member can vanish at format time. Prefix is the separator before
    /// it, and Sufix is the comma added when a constant property follows. ValuePrefix and
    /// ValueSuffix wrap the value text, and First marks the first member of its level. The
    /// Next/Prev links form the chain that passes separators on.
    /// </summary>
    public class NullablePlaceholder : Placeholder
    {
      public NullablePlaceholder(int index) : base(index) { }
      public NullablePlaceholder(int index, IMetadataArgument mdArg) : base(index, mdArg) { }
      public NullablePlaceholder(int index, IMetadataArgument mdArg, object defaultValue) : base(index, mdArg, defaultValue) { }

      public virtual string PropertyName { get; set; }
      public string Prefix { get; set; }
      public string Sufix { get; set; }
      public string ValuePrefix { get; set; }
      public string ValueSuffix { get; set; }
      public bool First { get; set; }
      public NullablePlaceholder NextEmptyPlaceholder { get; set; }
      public NullablePlaceholder PrevEmptyPlaceholder { get; set; }
    }

    public abstract class CustomPlaceholder : NullablePlaceholder
    {
      public CustomPlaceholder() : this(-1) { }
      public CustomPlaceholder(int index) : this(index, null) { }

      public CustomPlaceholder(int index, IMetadataArgument mdArg)
        : base(index, mdArg)
      { }

      /// <summary>
      /// The setter stores the name already quoted and escaped by EncodeJsString, so callers pass
      /// the raw name; id is stored as "id" with the quotes.
      /// </summary>
      public override string PropertyName
      {
        get { return base.PropertyName; }
        set
        {
          base.PropertyName = EncodeJsString(value);
        }
      }

      /// <summary>
      /// Returns finished value text, or null to drop the member; FormatPlaceholderValue writes a
      /// non-null result with ToString and no further serialization.
      /// </summary>
      public abstract string FormatValue(IParameters parameters);
    }

    public abstract class CustomContentPlaceholder : NullablePlaceholder
    {
      public CustomContentPlaceholder()
        : base(-1)
      { }

      public CustomContentPlaceholder(int index, IMetadataArgument mdArg, object defaultValue = null)
        : base(index, mdArg, defaultValue)
      { }

      /// <summary>
      /// Returns the complete text to splice in, written with only Prefix and Sufix around it and
      /// no property name; null drops it.
      /// </summary>
      public abstract string Format(IParameters parameters);
    }

    public class SimpleNullableCustomPropertyPlaceholder : CustomContentPlaceholder
    {
      private string fieldName;
      private string propName;
      private string valName;

      private JsonQuery query;

      public SimpleNullableCustomPropertyPlaceholder(JsonQuery query, int index, IMetadataArgument mdArg, string fieldName, string propertyName, string valueName, object defaultValue = null)
        : base(index, mdArg, defaultValue)
      {
        this.fieldName = fieldName;
        propName = propertyName;
        valName = valueName;

        this.query = query;
      }

      /// <summary>
      /// Null, DBNull and empty strings fall back to DefaultValue. If that is also null or empty,
      /// the method returns null and the element is skipped. Otherwise it builds an object whose
      /// propName key holds fieldName as a string and whose valName key holds the value serialized
      /// by the owning query's FormatValue. propName and fieldName are written verbatim between
      /// quotes, not run through EncodeJsString.
      /// </summary>
      public override string Format(IParameters parameters)
      {
        var value = parameters[Index].Value;

        if (value == null || value is DBNull || value is string && string.IsNullOrEmpty((string)value))
        {
          if (DefaultValue == null || DefaultValue is string && string.IsNullOrEmpty((string)DefaultValue))
            return null;

          value = DefaultValue;
        }

        var sb = new StringBuilder();
        sb.AppendLine();
        sb.AppendLine("{");
        sb.AppendFormat("\"{0}\": \"{1}\",", propName, fieldName);
        sb.AppendLine();
        // MetadataArgument is dereferenced here, so this placeholder needs one.
        sb.AppendFormat("\"{0}\": {1}", valName, query.FormatValue(value, MetadataArgument.DbType, MetadataArgument));
        sb.AppendLine();
        sb.AppendLine("}");
        return sb.ToString();
      }
    }

    /// <summary>
    /// The member is written only when the parameter at ConditionParameterIndex formats to the same
    /// JSON text as ConditionValue. The default value comes from the metadata argument when it has
    /// one, so mdArg must not be null.
    /// </summary>
    public class DependentFieldPlaceholder : NullablePlaceholder
    {
      public DependentFieldPlaceholder(int index, IMetadataArgument mdArg)
        : base(index, mdArg, mdArg.HasDefault ? mdArg.DefaultValue : null)
      { }

      public int ConditionParameterIndex { get; set; }
      public DbType ConditionType { get; set; }
      public IMetadataArgument ConditionMdArgument { get; set; }

      public object ConditionValue { get; set; }
      /// <summary>
      /// When true, a null value (after the default is applied) drops the member even though the
      /// condition matched.
      /// </summary>
      public bool CheckNullItself { get; set; }
    }

    public class NullableArrayFieldPlaceholder : NullablePlaceholder
    {
      /// <summary>
      /// Its own index is -1; the value is read through the wrapped ArrayPlaceholder, and a null or
      /// empty array drops the whole property.
      /// </summary>
      public NullableArrayFieldPlaceholder(string propertyName, ArrayPlaceholder arrayPlaceholder, object defaultValue = null)
        : base(-1, arrayPlaceholder.MetadataArgument, defaultValue)
      {
        PropertyName = propertyName;
        ArrayPlaceholder = arrayPlaceholder;
      }

      public ArrayPlaceholder ArrayPlaceholder { get; set; }
    }

    public class ComplexFieldPlaceholder : CustomPlaceholder
    {
      public ComplexFieldPlaceholder(string propertyName, JsonQuery body, string nullValue = null)
      {
        PropertyName = propertyName;
        Body = body;
        NullValue = nullValue;
      }

      public JsonQuery Body { get; set; }
      public string NullValue { get; set; }

      /// <summary>
      /// Formats the nested query with the same parameters. When only braces and whitespace remain,
      /// as with { }, it returns NullValue, which is null by default and then drops the property.
      /// The cast assumes Format returns a string.
      /// </summary>
      public override string FormatValue(IParameters parameters)
      {
        string result = (string)Body.Format(parameters);
        if(string.IsNullOrEmpty(result.TrimStart('{').TrimEnd('}').Trim()))
          return NullValue;
        return result;
      }
    }

    /// <summary>
    /// The value is a JSON object; without a property name its members are spliced into the
    /// enclosing object instead of being nested.
    /// </summary>
    public class JObjectPlaceholder : NullablePlaceholder
    {
      public JObjectPlaceholder(int index) : base(index) { }
      public JObjectPlaceholder(int index, IMetadataArgument mdArg) : base(index, mdArg) { }
    }

    public class EmptyStringPlaceholder : CustomPlaceholder
    {
      public EmptyStringPlaceholder(int index, IMetadataArgument mdArg) : base(index, mdArg) { }

      /// <summary>
      /// Null, DBNull or an empty string returns null, which drops the member. Anything else is
      /// serialized directly with JsonConvert, bypassing the query's date conversions and
      /// FormatNullValue.
      /// </summary>
      public override string FormatValue(IParameters parameters)
      {
        var value = parameters[Index].Value;
        if (value == null || value is DBNull || value is string && string.IsNullOrEmpty((string)value))
          return null;
        return JsonConvert.SerializeObject(value);
      }
    }

    /// <summary>
    /// Position in the JSON being written: StartObject/StartArray right after an opening bracket,
    /// InObject/InArray after at least one member or element, and Property after a name and before
    /// its value.
    /// </summary>
    private enum State
    {
      Closed,     // начальное или конечное состояние
      StartObject,
      InObject,
      StartArray,
      InArray,
      Property
    }

    public JsonQuery()
    {
      // The root level starts Closed with no chain; from here only BeginObject or BeginArray is
      // accepted.
      currentState = new StateInfo(State.Closed, false, null);
      stack = new List<StateInfo>();
    }

    /// <summary>
    /// Converts the value, then serializes it with JsonConvert. Null or DBNull is first replaced by
    /// FormatNullValue, so with the default override a missing value is written as "" rather than
    /// null.
    /// </summary>
    protected override string FormatValue(object value, DbType type, IMetadataArgument mdArg)
    {
      value = ConvertValue(value, type, mdArg);

      if (value == null || value is DBNull)
        value = FormatNullValue(mdArg);

      return JsonConvert.SerializeObject(value);
    }

    /// <summary>
    /// After the base conversion, date and time values become invariant-culture strings using the
    /// inherited format strings. Date, Time and DateTimeOffset are cast directly, so any other
    /// runtime type throws InvalidCastException. DateTime and DateTime2 are first normalized
    /// through the converter for DbType.DateTime.
    /// </summary>
    protected override object ConvertValue(object value, DbType type, IMetadataArgument mdArg)
    {
      value = base.ConvertValue(value, type, mdArg);
      if (value != null && !(value is DBNull))
        switch (type)
        {
          case DbType.Date:
            value = ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            break;
          case DbType.DateTime:
          case DbType.DateTime2:
            value = ConverterFactory.GetConverter(DbType.DateTime).GetDateTime(value).ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            break;
          case DbType.Time:
            value = ((DateTime)value).ToString(TimeFormat, CultureInfo.InvariantCulture);
            break;
          case DbType.DateTimeOffset:
            value = ((DateTimeOffset)value).ToString(DateTimeOffsetFormat, CultureInfo.InvariantCulture);
            break;
        }
      return value;
    }

    /// <summary>
    /// Replacement for null values before serialization; subclasses may override it to return
    /// something other than an empty string.
    /// </summary>
    protected virtual object FormatNullValue(IMetadataArgument mdArg)
    {
      return string.Empty;
    }

    /// <summary>
    /// Renders one placeholder when the query is formatted; dependent and nullable placeholders are
    /// handled here and all others go to the base. Besides returning text, it rewrites Prefix (and
    /// sometimes First) of the next placeholder in the chain. Placeholders of one chain must
    /// therefore be formatted in order, and each pass overwrites what the previous pass set.
    /// </summary>
    protected override string FormatPlaceholderValue(Placeholder placeholder, IParameters parameters)
    {
      var dependentPhData = placeholder as DependentFieldPlaceholder;
      if (dependentPhData != null)
      {
        var srcValue = parameters[dependentPhData.ConditionParameterIndex].Value;
        // Both sides go through FormatValue with the same type, so they are compared as serialized
        // JSON text. A parameter "A" and a condition "A" both become "\"A\"" and match; null
        // becomes "\"\"" under the default FormatNullValue.
        string srcString = FormatValue(srcValue, dependentPhData.ConditionType, dependentPhData.ConditionMdArgument);

        var dependenton = FormatValue(dependentPhData.ConditionValue, dependentPhData.ConditionType, dependentPhData.ConditionMdArgument);   // нам нужна строка для сравнения

        if (string.Equals(srcString, dependenton))
        {
          var value = parameters[placeholder.Index].Value;
          if ((value == null || Convert.IsDBNull(value)) && dependentPhData.DefaultValue != null)
            value = dependentPhData.DefaultValue;

          // если поле - это условие для вывода значения и оно пустое, то не выводим и его значение
          if (dependentPhData.CheckNullItself && (value == null || Convert.IsDBNull(value))) // если может быть пустым сам
          {
            // The dropped member passes its own separator on, so the next one takes the comma this
            // member would have written.
            if (dependentPhData.NextEmptyPlaceholder != null)
              dependentPhData.NextEmptyPlaceholder.Prefix = dependentPhData.Prefix;
            return string.Empty;
          }

          // This member is written, so whatever follows it in the chain must start with a comma.
          if (dependentPhData.NextEmptyPlaceholder != null)
            dependentPhData.NextEmptyPlaceholder.Prefix = Delimiter;

          string val = FormatValue(value, placeholder.MetadataArgument != null
            ? placeholder.MetadataArgument.DbType
            : parameters[placeholder.Index].DbType, placeholder.MetadataArgument);
          // Produces prefix, quoted name, colon, value and suffix; a null Prefix or Sufix formats
          // as nothing.
          return string.Format("{0}{1}:{2}{3}{4}{5}", dependentPhData.Prefix, dependentPhData.PropertyName, dependentPhData.ValuePrefix, val, dependentPhData.ValueSuffix, dependentPhData.Sufix);
        }
        else
        {
          if (dependentPhData.NextEmptyPlaceholder != null)
            dependentPhData.NextEmptyPlaceholder.Prefix = dependentPhData.Prefix;
          return string.Empty;
        }
      }
      else if (placeholder is NullablePlaceholder)
      {
        var nph = (NullablePlaceholder)placeholder;

        // Custom and content placeholders produce text, array wrappers produce JSON unless it is
        // null or [], and plain ones read the raw parameter. A null that survives the default
        // check drops the member.
        object value = null;

        if (nph is CustomPlaceholder)
          value = ((CustomPlaceholder)nph).FormatValue(parameters);
        else if (nph is CustomContentPlaceholder)
          value = ((CustomContentPlaceholder)nph).Format(parameters);
        else if (nph is NullableArrayFieldPlaceholder)
        {
          // The recursive call lets the base render the wrapped array; null and [] in any letter
          // case count as absent.
          var arrayParam = FormatPlaceholderValue( ((NullableArrayFieldPlaceholder)nph).ArrayPlaceholder, parameters);
          if (!string.Equals(arrayParam, "null", StringComparison.OrdinalIgnoreCase) &&
              !string.Equals(arrayParam, "[]", StringComparison.OrdinalIgnoreCase))
            value = arrayParam;
        }
        else
          value = parameters[placeholder.Index].Value;

        // DefaultValue replaces missing values for every nullable kind, including the text results
        // of custom placeholders.
        if ((value == null || Convert.IsDBNull(value)) && nph.DefaultValue != null)
          value = nph.DefaultValue;
          
        if (value == null || Convert.IsDBNull(value))
        {
          // A dropped member with a successor hands over both separator and First. With a leading
          // chain N1, N2 and N1 null, N2 becomes the first member and writes no comma.
          if (nph.NextEmptyPlaceholder != null)
          {
            nph.NextEmptyPlaceholder.Prefix = nph.Prefix;
            nph.NextEmptyPlaceholder.First = nph.First;
            return string.Empty;
          }
          // Last in the chain: if a constant property follows (Sufix is the delimiter) and this
          // member was not first, the comma it would have placed before that property is still
          // returned. For A, N1 null, B this yields one comma between A and B. When it was first,
          // the following property becomes first and nothing is returned.
          return !nph.First && nph.Sufix == Delimiter ? Delimiter : string.Empty;
        }
        else
        {
          if (nph.NextEmptyPlaceholder != null)
          {
            // The member is written, so its successor must open with a comma and is no longer
            // first.
            nph.NextEmptyPlaceholder.Prefix = Delimiter;
            nph.NextEmptyPlaceholder.First = false;
          }

          // Content placeholders supply their own complete text, so no name or colon is added.
          if (placeholder is CustomContentPlaceholder)
          {
            return string.Format("{0}{1}{2}", nph.Prefix, value, nph.Sufix);
          }

          // Custom and array results are already JSON text and are used as they are. Only plain
          // parameter values are serialized here, with the metadata type when present, else the
          // parameter's own DbType.
          string val = nph is CustomPlaceholder || nph is NullableArrayFieldPlaceholder
            ? value.ToString()
            : FormatValue(value, placeholder.MetadataArgument != null
            ? placeholder.MetadataArgument.DbType
            : parameters[placeholder.Index].DbType, placeholder.MetadataArgument);

          // A JObjectPlaceholder with no name and non-empty content is spliced into the enclosing
          // object; {"a":1} returns "a":1.
          if (nph is JObjectPlaceholder && string.IsNullOrEmpty(nph.PropertyName) && !string.IsNullOrEmpty(val?.TrimStart('{')?.TrimEnd('}')?.Trim()))
          {
            return val.TrimStart('{').TrimEnd('}');
          }
          return string.Format("{0}{1}:{2}{3}{4}{5}", nph.Prefix, nph.PropertyName, nph.ValuePrefix, val, nph.ValueSuffix, nph.Sufix);
        }
      }
      // All other placeholders are rendered by the base class.
      return base.FormatPlaceholderValue(placeholder, parameters);
    }

    /// <summary>
    /// value as string is null for any non-string, so DBNull, null, empty strings and non-string
    /// values all give []. A non-empty string is parsed and re-emitted by JArray.ToString, which
    /// indents it. Any parse failure becomes a FormatException naming the column.
    /// </summary>
    protected override string FormatArrayPlaceholder(ArrayPlaceholder arrayPlaceholder, object value)
    {
      if (value is DBNull || String.IsNullOrEmpty(value as string))
        return "[]";
      try
      {
        return JArray.Parse(value.ToString()).ToString();
      }
      catch
      {
        throw new FormatException($"The value of the column {arrayPlaceholder.MetadataArgument.Name} has incorrect JSON format.");
      }
    }

    /// <summary>
    /// Allowed at the root, as an array element or as a property value. Inside an array, a comma
    /// precedes every element after the first. A nested object pushes the current level so its
    /// separators and chain are tracked separately; at the root the current level is reused.
    /// </summary>
    public void BeginObject()
    {
      if (currentState.State != State.Closed && currentState.State != State.StartArray && currentState.State != State.InArray && currentState.State != State.Property)
        throw new InvalidOperationException("Can not start object.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      if (currentState.State == State.Property || currentState.State == State.InArray)
      {
        stack.Add(currentState);
        currentState = new StateInfo(State.StartObject);
      }
      currentState.State = State.StartObject;
      Append("{");
    }

    public void BeginArray()
    {
      if (currentState.State != State.Closed && currentState.State != State.StartArray && currentState.State != State.InArray && currentState.State != State.Property)
        throw new InvalidOperationException("Can not start Array.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      if (currentState.State == State.Property || currentState.State == State.InArray)
      {
        stack.Add(currentState);
        currentState = new StateInfo(State.StartArray);
      }
      currentState.State = State.StartArray;
      Append("[");
    }

    /// <summary>
    /// Restores the enclosing level. If the object was a property value, that property is now
    /// complete (InObject); an enclosing array stays InArray. At the root the state returns to
    /// Closed.
    /// </summary>
    public void EndObject()
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not close object.");
      if (stack.Count > 0)
      {
        currentState = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        if (currentState.State == State.Property)
          currentState.State = State.InObject;
      }
      else
        currentState.State = State.Closed;
      Append("}");
    }

    /// <summary>
    /// Mirrors EndObject for arrays; an enclosing array stays InArray, so its next element gets a
    /// comma.
    /// </summary>
    public void EndArray()
    {
      if (currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not close array.");
      if (stack.Count > 0)
      {
        currentState = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        if (currentState.State == State.Property)
          currentState.State = State.InObject;
      }
      else
        currentState.State = State.Closed;
      Append("]");
    }

    /// <summary>
    /// A constant property. The first one at a level, or the first after a run of nullable
    /// placeholders, writes no comma itself. In the latter case the run's last placeholder gets
    /// Sufix set to the delimiter and the chain is closed, so that placeholder supplies the comma
    /// either when written or when dropped. Later constants in a row write the comma directly.
    /// </summary>
    public void AppendPropertyName(string name)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add property name.");
    
      if (!currentState.ConstantPlaceholdersInBegin)
      {
        currentState.ConstantPlaceholdersInBegin = true;

        if (currentState.PrevNullablePlaceholder != null)
        {
          currentState.PrevNullablePlaceholder.Sufix = Delimiter;
          currentState.PrevNullablePlaceholder = null;
        }
      }
      else
        Append(Delimiter);

      currentState.State = State.Property;
      Append(EncodeJsString(name));
      Append(":");
    }

    /// <summary>
    /// Values go through FormatValue, so dates are converted and null becomes FormatNullValue's
    /// result. In an array, a comma precedes each element after the first; after a property name
    /// the property becomes complete.
    /// </summary>
    public void AppendValue(object value, DbType dbType = DbType.String, IMetadataArgument mdArg = null)
    {
      if (currentState.State != State.Property && currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not add value name.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      else if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      else if (currentState.State == State.Property)
        currentState.State = State.InObject;
      Append(FormatValue(value, dbType, mdArg));
    }

    /// <summary>
    /// Same state rules as AppendValue, but value is written verbatim, so it must already be valid
    /// JSON.
    /// </summary>
    public void AppendRawValue(string value)
    {
      if (currentState.State != State.Property && currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not add value name.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      else if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      else if (currentState.State == State.Property)
        currentState.State = State.InObject;
      Append(value);
    }

    /// <summary>
    /// Same state rules as AppendValue. The base creates the placeholder, and this method does not
    /// link it into the nullable chain.
    /// </summary>
    public override Placeholder AppendPlaceholder(int ordinal, IMetadataArgument mdArg = null, object defValue = null)
    {
      if (currentState.State != State.Property && currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not add placeholder name.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      else if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      else if (currentState.State == State.Property)
        currentState.State = State.InObject;
      return base.AppendPlaceholder(ordinal, mdArg, defValue);
    }

    /// <summary>
    /// Same state rules as AppendValue; the base creates the array placeholder.
    /// </summary>
    public override Placeholder AppendArrayPlaceholder(int ordinal, IMetadataArgument mdArg, string arrayElementType, object defaultValue = null)
    {
      if (currentState.State != State.Property && currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not add placeholder name.");
      if (currentState.State == State.InArray)
        Append(Delimiter);
      else if (currentState.State == State.StartArray)
        currentState.State = State.InArray;
      else if (currentState.State == State.Property)
        currentState.State = State.InObject;

      return base.AppendArrayPlaceholder(ordinal, mdArg, arrayElementType, defaultValue);
    }

    /// <summary>
    /// There is no state check here; AppendNullPlaceholder then marks the level InObject.
    /// </summary>
    public void AppendCustomPlaceholder(CustomPlaceholder placeholder)
    {
      Append(" "); // в json запросах может быть доп. разделитель
      AppendNullPlaceholder(placeholder);
    }

    public void AppendCustomContentPlaceholder(CustomContentPlaceholder placeholder)
    {
      Append(" "); // в json запросах может быть доп. разделитель
      AppendNullPlaceholder(placeholder);
    }

    /// <summary>
    /// Only valid inside an array. AppendNullPlaceholder sets the level to InObject, so the state
    /// is put back to InArray afterwards; without that, EndArray would throw. Elements chain like
    /// object members, so a dropped element passes its comma on.
    /// </summary>
    public void AppendSimpleNullableCustomPropertyPlaceholder(int index, IMetadataArgument mdArg, string fieldName, string propertyName, string valueName, object defaultValue = null)
    {
      if (currentState.State != State.StartArray && currentState.State != State.InArray)
        throw new InvalidOperationException("Can not add SimpleNullableCustomPropertyPlaceholder.");

      var nph = new SimpleNullableCustomPropertyPlaceholder(this, index, mdArg, fieldName, propertyName, valueName, defaultValue);
      Append(" "); // в json запросах может быть доп. разделитель
      AppendNullPlaceholder(nph);
      currentState.State = State.InArray;
    }

    /// <summary>
    /// Appends placeholder for a property whose value is built from a nested query.
    /// </summary>
    /// <param name="nullValue">Value which represents complex placeholder field value in case when body format is resolved as empty JSON.
    /// If not specified, Null is used.</param>
    public virtual void AppendComplexPropertyPlaceholder(string propertyName, JsonQuery query, string nullValue = null)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add placeholder.");

      Append(" "); // в json запросах может быть доп. разделитель

      // The nested query is formatted, with the same parameters, each time this query is
      // formatted.
      var nph = new ComplexFieldPlaceholder(propertyName, query, nullValue);

      AppendNullPlaceholder(nph);
    }

    public void AppendNullableArrayPlaceholder(int index, string propertyName, IMetadataArgument mdArg, string arrayElementType, object defaultValue = null)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add placeholder.");

      Append(" "); // в json запросах может быть доп. разделитель
      // The name is encoded here because NullableArrayFieldPlaceholder does not encode in its
      // setter. The inner ArrayPlaceholder gets a null default, and defaultValue applies to the
      // wrapper.
      var nph = new NullableArrayFieldPlaceholder(EncodeJsString(propertyName), new ArrayPlaceholder(index, mdArg, arrayElementType, null), defaultValue);

      AppendNullPlaceholder(nph);
    }

    public void AppendJObjectPlaceholder(int index, IMetadataArgument mdArg, string propertyName)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add placeholder.");

      Append(" "); // в json запросах может быть доп. разделитель

      var nph = new JObjectPlaceholder(index, mdArg);
      // An empty name leaves PropertyName null, which turns on splicing of the object's members
      // into the enclosing object.
      if (!string.IsNullOrEmpty(propertyName))
        nph.PropertyName = EncodeJsString(propertyName);

      AppendNullPlaceholder(nph);
    }

    public void AppendNullPlaceholder(int ordinal, IMetadataArgument mdArg, string propertyName = null, object defValue = null, string valuePrefix = null, string valueSuffix = null)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add recordplaceholder.");

      Append(" "); // в json запросах может быть доп. разделитель

      var nph = new NullablePlaceholder(ordinal, mdArg, defValue);
      // Without an explicit name, the metadata argument's name is used, so mdArg must be non-null
      // in that case.
      nph.PropertyName = EncodeJsString(string.IsNullOrEmpty(propertyName) ? mdArg.Name : propertyName);
      nph.ValuePrefix = valuePrefix;
      nph.ValueSuffix = valueSuffix;

      AppendNullPlaceholder(nph);
    }


    /// <summary>
    /// Appends placeholder which leaves the property out when the specified parameter is null or an empty string.
    /// </summary>
    /// <param name="ordinal">The parameter index.</param>
    /// <param name="mdArg">The parameter description.</param>
    /// <param name="propertyName">Name of the property.</param>
    public void AppendEmptyStringPlaceholder(int ordinal, IMetadataArgument mdArg, string propertyName = null)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add emptystringplaceholder.");

      Append(" "); // в json запросах может быть доп. разделитель

      var nph = new EmptyStringPlaceholder(ordinal, mdArg);
      // Not encoded here, because the CustomPlaceholder setter quotes and escapes it.
      nph.PropertyName = string.IsNullOrEmpty(propertyName) ? mdArg.Name : propertyName;

      AppendNullPlaceholder(nph);
    }

    /// <summary>
    /// Registers a nullable placeholder at the current level and links it into the chain. After a
    /// constant property it gets a fixed leading comma. Otherwise it has no Prefix yet, and First
    /// is true only when no earlier placeholder is open; the predecessor supplies the real prefix
    /// at format time. Clearing ConstantPlaceholdersInBegin makes the next constant property close
    /// this chain instead of writing its own comma.
    /// </summary>
    protected void AppendNullPlaceholder(NullablePlaceholder ph)
    {
      currentState.State = State.InObject;

      if (currentState.ConstantPlaceholdersInBegin)
        ph.Prefix = Delimiter;
      else
        ph.First = currentState.PrevNullablePlaceholder == null;

      currentState.ConstantPlaceholdersInBegin = false;

      ph.PrevEmptyPlaceholder = currentState.PrevNullablePlaceholder;
      if (currentState.PrevNullablePlaceholder != null)
        currentState.PrevNullablePlaceholder.NextEmptyPlaceholder = ph;

      currentState.PrevNullablePlaceholder = ph;

      AddPlaceholder(ph);
    }

    /// <summary>
    /// Both mdArg and conditionMdArg are dereferenced, so neither may be null.
    /// </summary>
    public DependentFieldPlaceholder AppendDependentFieldPlaceholder(int ordinal, IMetadataArgument mdArg, 
      string propertyName, int conditionParameterIndex, IMetadataArgument conditionMdArg, object conditionValue,
      bool checkNullItself = false)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add DependentFieldPlaceholder.");

      var nph = new DependentFieldPlaceholder(ordinal, mdArg);
      nph.PropertyName = EncodeJsString(propertyName);
      nph.ConditionParameterIndex = conditionParameterIndex;
      nph.ConditionMdArgument = conditionMdArg;
      nph.ConditionType = conditionMdArg.DbType;      
      nph.ConditionValue = conditionValue;
      nph.CheckNullItself = checkNullItself;

      AppendNullPlaceholder(nph);

      return nph;
    }

    /// <summary>
    /// This overload takes the condition type directly and leaves ConditionMdArgument and
    /// CheckNullItself unset.
    /// </summary>
    public DependentFieldPlaceholder AppendDependentFieldPlaceholder(int ordinal, IMetadataArgument mdArg,
      string propertyName, int conditionParameterIndex, DbType conditionType, object conditionValue)
    {
      if (currentState.State != State.StartObject && currentState.State != State.InObject)
        throw new InvalidOperationException("Can not add DependentFieldPlaceholder.");


      var nph = new DependentFieldPlaceholder(ordinal, mdArg);
      nph.PropertyName = EncodeJsString(propertyName);
      nph.ConditionParameterIndex = conditionParameterIndex;
      nph.ConditionType = conditionType;
      nph.ConditionValue = conditionValue;

      AppendNullPlaceholder(nph);

      return nph;
    }



    public static string EncodeJsString(string str)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("\"");
      foreach (char c in str)
      {
        switch (c)
        {
          case '\"':
            sb.Append("\\\"");
            break;
          case '\\':
            sb.Append("\\\\");
            break;
          case '\b':
            sb.Append("\\b");
            break;
          case '\f':
            sb.Append("\\f");
            break;
          case '\n':
            sb.Append("\\n");
            break;
          case '\r':
            sb.Append("\\r");
            break;
          case '\t':
            sb.Append("\\t");
            break;
          case '/':
            //restsharp does not encode forwardslashes
            sb.Append(c);
            break;
          default:
            int i = (int)c;
            if (i < 32 || i > 127)
            {
              sb.AppendFormat("\\u{0:X04}", i);
            }
            else
            {
              sb.Append(c);
            }
            break;
        }
      }
      sb.Append("\"");

      return sb.ToString();
    }
  }
}
