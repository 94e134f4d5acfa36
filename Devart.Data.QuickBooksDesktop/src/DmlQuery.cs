/*
 * Turns parameter values into the text of qbXML add and modify requests for QuickBooks Desktop.
 * FormatValue renders scalars. FormatArrayPlaceholder turns a JSON array parameter into repeated
 * line elements through GetCollection, GetDataExtRet and the recursive GetFields, while CanAdd and
 * the two CheckOr overloads keep one alternative per exclusive choice within each line and rename
 * its elements. OrAggregatePlaceholder trees, begun by ApendRootPlaceholder, render their children
 * in order and pass the text to an OrAggregateIterator that keeps one group per choice. Insert
 * versus update is read from the query's own type (InsertXmlQuery or UpdateXmlQuery), and every
 * indent level is written as two spaces.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Devart.Data.QuickBooksDesktop
{
  internal abstract partial class DmlQuery : BaseQuery
  {
    /// <summary>
    /// Shared by every DmlQuery instance and built lazily by LocalCurrencyFormat; it stays null
    /// until that property is first read.
    /// </summary>
    private static NumberFormatInfo numberFormatter;

    /// <summary>
    /// Reading LocalCurrencyFormat here makes the first constructed query build the shared
    /// formatter; setting the symbol again leaves it empty.
    /// </summary>
    public DmlQuery(string onlEditHandler, string fromEmailHandler)
      : base(onlEditHandler, fromEmailHandler)
    {
      this.LocalCurrencyFormat.CurrencySymbol = String.Empty;
    }

    public NumberFormatInfo LocalCurrencyFormat
    {
      get
      {
        // The clone snapshots the culture that is current at first use, so later culture changes
        // do not reach it; clearing CurrencySymbol makes currency formatting emit no symbol.
        if (DmlQuery.numberFormatter == null)
        {
          DmlQuery.numberFormatter = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
          DmlQuery.numberFormatter.CurrencySymbol = String.Empty;
        }
        return DmlQuery.numberFormatter;
      }
    }

    /// <summary>
    /// Null and DBNull become the query's NullLiteral; decimals are converted with the invariant
    /// culture and written with the current culture's number format; every other type goes to the
    /// base formatter.
    /// </summary>
    protected override string FormatValue(object value, DbType primitiveType,
      Devart.Connectivity.IMetadataArgument metadataArgument)
    {
      if ((value == null) || (value is DBNull))
        return this.NullLiteral;
      // When the column's native type is 7 the decimal gets exactly CurrencyDecimalDigits
      // decimals: with 2 digits the pattern is "0.00", so 5 becomes "5.00" and 12.5 becomes
      // "12.50"; other decimals keep their own scale.
      if (primitiveType == DbType.Decimal)
        if (((Devart.Connectivity.IMetadataColumn)metadataArgument).NativeType == 7)
          return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("0." +
            new string('0', CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits),
            CultureInfo.CurrentCulture.NumberFormat);
        else
          return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture.NumberFormat);
      return base.FormatValue(value, primitiveType, metadataArgument);
    }

    /// <summary>
    /// Renders an array-valued parameter. An empty value yields nothing on insert, and on update
    /// yields a fixed filler element, the array object's tag, or nothing. Any other value must
    /// parse as a JSON array of objects, which GetDataExtRet or GetCollection expand.
    /// </summary>
    protected override string FormatArrayPlaceholder(Devart.Connectivity.Query.ArrayPlaceholder placeholder, object value)
    {
      Devart.Connectivity.XmlQuery.NodeArrayPlaceholder nap = (Devart.Connectivity.XmlQuery.NodeArrayPlaceholder)placeholder;
      // Indent counts levels and each level becomes two spaces, so indent 3 prefixes six spaces.
      int indent = nap.Indent;

      QuickBooksDesktopMetadataField metadataField = (QuickBooksDesktopMetadataField)nap.MetadataArgument;
      string collectionData = string.Empty;
      // Null, DBNull and blank strings count as empty; for a value that is not a string, "value as
      // string" is null, which IsNullOrWhiteSpace also treats as empty.
      if (value is DBNull || string.IsNullOrWhiteSpace(value as string) || !(placeholder is Devart.Connectivity.XmlQuery.NodeArrayPlaceholder))
      {
        // Insert requests simply leave an empty array out.
        if (this is InsertXmlQuery)
          return string.Empty;

        // On update some fields with no value still emit fixed content: LinkedTxn and CreditLine
        // an IsPartialCredit of false, CurrencyRef an ExchangeRate of 1, and BillableStatus or
        // OverrideItemAccountRef under the listed line parents an empty PriceLevelRef or
        // StandardTaxCodeRef with a FullName child.
        if ((metadataField.Name == "LinkedTxn" || metadataField.Name == "CreditLine") && this is UpdateXmlQuery)
          collectionData = string.Format(
"{0}<IsPartialCredit>false</IsPartialCredit>" + Environment.NewLine,
            String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()));

        else if (metadataField.Name == "CurrencyRef" && this is UpdateXmlQuery)
          collectionData = string.Format(
"{0}<ExchangeRate>1</ExchangeRate>" +
Environment.NewLine,
            String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()));

        else if (metadataField.Name == "BillableStatus" &&
          (metadataField.Parent.Name == "InvoiceLineRet" || metadataField.Parent.Name == "SalesReceiptLineRet" || metadataField.Parent.Name == "CreditCardChargeLineRet" ||
            metadataField.Parent.Name == "CreditCardCreditLineRet" || metadataField.Parent.Name == "BillLineRet" || metadataField.Parent.Name == "ItemGroupLineRet") &&
          this is UpdateXmlQuery)
              collectionData = string.Format(
@"{0}<PriceLevelRef>
{0}<FullName/>
{0}</PriceLevelRef>" +
Environment.NewLine,
            String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()));

        else if (metadataField.Name == "OverrideItemAccountRef" &&
          (metadataField.Parent.Name == "InvoiceLineRet" || metadataField.Parent.Name == "SalesReceiptLineRet" || metadataField.Parent.Name == "CreditCardChargeLineRet" ||
            metadataField.Parent.Name == "CreditCardCreditLineRet" || metadataField.Parent.Name == "BillLineRet" || metadataField.Parent.Name == "ItemGroupLineRet") &&
          this is UpdateXmlQuery)
              collectionData = string.Format(
@"{0}<StandardTaxCodeRef>
{0}<FullName/>
{0}</StandardTaxCodeRef>" +
Environment.NewLine,
            String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()));

        else
          if (nap.Nullable)
          {
            // A nullable array with no value is written as the array object's tag alone on an
            // indented line; a non-nullable empty array produces nothing.
            QuickBooksDesktopMetadataObject meta = (QuickBooksDesktopMetadataObject)metadataField.Parent.Metadata.GetObject(metadataField.ArrayObject);

            string modTag = this is InsertXmlQuery ? meta.AddTag : meta.ModTag;
            collectionData = string.Format(
  "{0}{1}" + Environment.NewLine,
              String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()), modTag);
          }
          else
            return string.Empty;
        return collectionData;
      }

      JArray jsonArray;
      // Any parse failure, such as a JSON object or a scalar, is rethrown as a FormatException
      // naming the field.
      try
      {
        jsonArray = JArray.Parse(value.ToString());
      }
      catch
      {
        throw new FormatException(String.Format("Invalid format for value of field '{0}' (JSON Array has been expected)", metadataField.Name));
      }

      // DataExtRet arrays carry only owner IDs and go to GetDataExtRet; all other arrays are
      // expanded field by field.
      if (metadataField.ArrayObject == "DataExtRet")
        return GetDataExtRet(metadataField, jsonArray, indent);
      else
        return GetCollection(metadataField, jsonArray, indent);
    }

    /// <summary>
    /// Expands each JSON object of the array into one element of the array object's metadata. The
    /// add or modify tag may hold two names separated by '|': the first is the usual element name,
    /// and the second is used when a line-type indicator selects it. Fields are visited in metadata
    /// order, filtered by the insert and update rules and by exclusive choices, then written
    /// through GetFields for grouped sub-fields or as plain elements. Every array item must be a
    /// JObject, and a line that yields no fields produces no element.
    /// </summary>
    private string GetCollection(QuickBooksDesktopMetadataField metadataField, JArray jsonArray, int indent)
    {
      StringBuilder collectionData = new StringBuilder();
      QuickBooksDesktopMetadataObject meta = (QuickBooksDesktopMetadataObject)metadataField.Parent.Metadata.GetObject(metadataField.ArrayObject);
      bool insertQuery = this is InsertXmlQuery;

      var tags = insertQuery ? meta.AddTag.Split('|') : meta.ModTag.Split('|');

      bool first = true;
      foreach (JObject line in jsonArray)
      {
        // addedFields keeps metadata order, which GetFields relies on to group sub-fields that
        // share a parent node; handledOr records, for each exclusive choice name, the group this
        // line took first.
        List<KeyValuePair<QuickBooksDesktopMetadataField, string>> addedFields = new List<KeyValuePair<QuickBooksDesktopMetadataField, string>>();
        Dictionary<string, int> handledOr = new Dictionary<string, int>();

        string mainTag = tags[0];
        bool hasPrimaryKey = false;
        bool isLineTypeIndicator = false;

        // Inserts take only createable fields, updates take updateable fields plus the primary
        // key, and virtual fields are never written.
        foreach (QuickBooksDesktopMetadataField field in meta.Fields)
        {
          if (insertQuery && !field.Createable)
            continue;
          if (insertQuery || field.Updateable || field.Primary)
          {
            if (field.Virtual)
              continue;

            // Lookup ignores case, so a JSON key "name" matches a field named Name; fields absent
            // from the object are skipped, and JSON keys with no metadata field are never read.
            JToken jToken = line.GetValue(field.Name, StringComparison.CurrentCultureIgnoreCase);

            if (jToken != null)
            {
              string value = null;

              // Native type 13 is handled as a nested array: the token may be a real JSON array or
              // a string holding one, and it is expanded recursively two levels deeper.
              if (field.NativeType == 13)
              {
                JArray childArray = jToken.Type == JTokenType.Array ? (JArray)jToken : JArray.Parse(jToken.ToString());
                value = GetCollection(field, childArray, indent + 2);
              }
              else
                value = FormatValue(((JValue)jToken).Value, field.DbType, field);

              // A non-empty primary key value means the line already carries its key, so none is
              // inserted below.
              if (field.Primary && !String.IsNullOrEmpty(value))
                hasPrimaryKey = true;

              // On update, a field without NotNullOrEmptyOnUpdate is kept even when its value is
              // empty; on insert, and for the other update fields, empty values are dropped.
              if ((!insertQuery && !field.NotNullOrEmptyOnUpdate) || !String.IsNullOrEmpty(value))
              {
                // Within one line only the group taken first for an exclusive choice passes
                // CanAdd: after a group 0 field is accepted, group 1 fields of the same choice are
                // skipped.
                if (field.ExclusiveUpdate == null || CanAdd(handledOr, field.ExclusiveUpdate))
                {
                  // The indicator needs a second name in the tag, since switching reads tags[1].
                  if (field.IsLineTypeIndicator)
                  {
                    // On a JournalLine insert, a value of "Credit" (in any case) switches the
                    // element to the second tag and the indicator itself is not written; on a
                    // JournalLine update it is written like any field. For other objects the value
                    // is read with Convert.ToBoolean, and true switches to the second tag.
                    if (meta.Name == "JournalLine")
                    {
                      if (insertQuery)
                      {
                        if ("Credit".Equals(value, StringComparison.OrdinalIgnoreCase))
                          mainTag = tags[1];
                      }
                      else
                        addedFields.Add(new KeyValuePair<QuickBooksDesktopMetadataField, string>(field, value));
                    }
                    else if (Convert.ToBoolean(value))
                    {
                      mainTag = tags[1];
                      isLineTypeIndicator = true;
                    }
                  }
                  else
                    addedFields.Add(new KeyValuePair<QuickBooksDesktopMetadataField, string>(field, value));
                }
              }
            }
          }
        }

        // Fields pointing at DataExtRet are dropped from the line.
        addedFields = addedFields.Where(kv => kv.Key.ArrayObject != "DataExtRet").ToList();

        // An update of a line object that names no primary key gets the key field prepended with
        // the constant value shown, so the element still leads with its key.
        if (!insertQuery && meta.IsLine && !hasPrimaryKey)
          addedFields.Insert(0, new KeyValuePair<QuickBooksDesktopMetadataField, string>(meta.GetPrimaryKey(), "8b9c861"));

        if (addedFields.Count > 0)
        {
          // Lines after the first written one are separated by an empty line.
          if (!first)
            collectionData.AppendLine();
          else
            first = false;

          collectionData.AppendLine(string.Format(
"{0}<{1}>",
              String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()),
              mainTag));

          // Sub-fields go to GetFields, which moves index past every field it writes; other fields
          // are written here one at a time.
          int index = 0;
          while (addedFields.Count > index)
          {
            var member = addedFields[index];
            if (member.Key.IsSubField)
              GetFields(collectionData, addedFields, ref index, indent + 2, 0, handledOr);
            else
            {
              // CheckOr chooses the element name, replacing ApiName with the DML name of the
              // chosen exclusive group when there is one.
              string nodeName = CheckOr(handledOr, member.Key);
              collectionData.AppendLine(string.Format(
      "{0}<{1}>{2}</{1}>" +
      Environment.NewLine,
                  String.Join(String.Empty, new string[indent + 2].Select(x => "  ").ToArray()),
                  nodeName, member.Value));
              index++;
            }
          }

          collectionData.Append(string.Format(
"{0}</{1}>" +
Environment.NewLine,
                String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()),
                mainTag));
        }
        handledOr.Clear();
      }
      return collectionData.ToString();
    }
    /// <summary>
    /// Writes one element per JSON object, named with the add or modify tag and holding only the
    /// value of the metadata field marked IsOwnerId. First throws when the metadata has no such
    /// field; objects without that field are skipped, and written elements are separated by an
    /// empty line.
    /// </summary>
    private string GetDataExtRet(QuickBooksDesktopMetadataField metadataField, JArray jsonArray, int indent)
    {
      StringBuilder collectionData = new StringBuilder();
      QuickBooksDesktopMetadataObject meta = (QuickBooksDesktopMetadataObject)metadataField.Parent.Metadata.GetObject(metadataField.ArrayObject);
      bool insertQuery = this is InsertXmlQuery;

      var tag = insertQuery ? meta.AddTag : meta.ModTag;

      bool first = true;
      foreach (JObject line in jsonArray)
      {
        var field = (QuickBooksDesktopMetadataField)meta.Fields.First(x => ((QuickBooksDesktopMetadataField)x).IsOwnerId);
        JToken jToken = line.GetValue(field.Name, StringComparison.CurrentCultureIgnoreCase);

        if (jToken != null)
        {
          string ownerId = FormatValue(((JValue)jToken).Value, field.DbType, field);

          if (!first)
            collectionData.AppendLine();
          else
            first = false;

          collectionData.Append(string.Format(
"{0}<{1}>{2}</{1}>" + Environment.NewLine,
              String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()),
              tag, ownerId));
        }
      }
      return collectionData.ToString();
    }

    /// <summary>
    /// Opens a wrapper for the parent node at depth collapseStart of fields[index] and consumes
    /// every following sub-field whose ParentNodes share that node at this depth. Deeper paths
    /// recurse at the next depth and leaves are indented one more level; on return, index points at
    /// the first unwritten field or past the end. Example: fields with ParentNodes ["A"] and
    /// ["A","B"] give &lt;A&gt; holding the first value and a nested &lt;B&gt; holding the second.
    /// Only adjacent fields share a wrapper.
    /// </summary>
    private void GetFields(StringBuilder collectionData, List<KeyValuePair<QuickBooksDesktopMetadataField, string>> fields, ref int index, int startIntend, int collapseStart, Dictionary<string, int> handledOr)
    {
      var member = fields[index];
      string parentNode = member.Key.ParentNodes[collapseStart];

      // When an exclusive choice renames the path, the wrapper takes the chosen DML name's segment
      // at this depth.
      string parentName = CheckOr(handledOr, member.Key, collapseStart);
      int indent = startIntend + 2;
      collectionData.AppendLine(string.Format(
"{0}<{1}>",
          String.Join(String.Empty, new string[startIntend].Select(x => "  ").ToArray()),
          parentName));

      while (member.Key.IsSubField && member.Key.ParentNodes[collapseStart] == parentNode)
      {
        if (member.Key.ParentNodes.Length > collapseStart + 1)
        {
          GetFields(collectionData, fields, ref index, startIntend + 2, collapseStart + 1, handledOr);
          if (fields.Count <= index)
            break;
          member = fields[index];
          continue;
        }

        // Leaves take the last segment of the chosen DML name, or else their ApiName.
        string nodeName = CheckOr(handledOr, member.Key, -1);
        collectionData.AppendLine(string.Format(
"{0}<{1}>{2}</{1}>" + Environment.NewLine,
            String.Join(String.Empty, new string[indent].Select(x => "  ").ToArray()),
            nodeName, member.Value));

        if (fields.Count <= ++index)
          break;
        member = fields[index];
      }

      collectionData.AppendLine(string.Format(
"{0}</{1}>",
          String.Join(String.Empty, new string[startIntend].Select(x => "  ").ToArray()),
          parentName));
    }

    /// <summary>
    /// Records the first group seen for each choice name and afterwards accepts only fields of that
    /// group. A combined aggregate records Group1 and is accepted while the recorded group is
    /// Group1 or Group2. Example: once a group 0 field is recorded, a field of the same name with
    /// group 1 returns false.
    /// </summary>
    private static bool CanAdd(Dictionary<string, int> clauses, OrAggregate orAgregate)
    {
      if (!clauses.ContainsKey(orAgregate.Name))
      {
        if (orAgregate is CombineOrAggregate)
          clauses.Add(orAgregate.Name, ((CombineOrAggregate)orAgregate).Group1);
        else
          clauses.Add(orAgregate.Name, orAgregate.Group);
        return true;
      }

      if (orAgregate is CombineOrAggregate)
        return clauses[orAgregate.Name] == ((CombineOrAggregate)orAgregate).Group1 || clauses[orAgregate.Name] == ((CombineOrAggregate)orAgregate).Group2;
      return clauses[orAgregate.Name] == orAgregate.Group;
    }

    /// <summary>
    /// Names a plain element: ApiName unless the field's choice was recorded; then a combined
    /// aggregate gives DmlNameGroup1 or DmlNameGroup2 according to the recorded group, and a plain
    /// aggregate gives its DmlName when that is set.
    /// </summary>
    private static string CheckOr(Dictionary<string, int> clauses, QuickBooksDesktopMetadataField field)
    {
      if (clauses.Count == 0 || field.ExclusiveUpdate == null || !clauses.ContainsKey(field.ExclusiveUpdate.Name))
        return field.ApiName;

      int group = clauses[field.ExclusiveUpdate.Name];

      CombineOrAggregate combineOrAggregate = field.ExclusiveUpdate as CombineOrAggregate;
      if (combineOrAggregate != null)
      {
        if (group == combineOrAggregate.Group1)
          return combineOrAggregate.DmlNameGroup1;
        else
          return combineOrAggregate.DmlNameGroup2;
      }

      if (String.IsNullOrEmpty(field.ExclusiveUpdate.DmlName))
        return field.ApiName;

      return field.ExclusiveUpdate.DmlName;
    }

    /// <summary>
    /// Same choice for nested fields, where the DML name is a dot-separated path: collapseStart
    /// picks the wrapper segment at that depth and -1 picks the last segment, so "Outer.Inner"
    /// gives "Outer" at depth 0 and "Inner" for the leaf. The path needs a segment for every depth
    /// used. Without a usable DML name, wrappers fall back to ParentNodes and leaves to ApiName.
    /// </summary>
    private static string CheckOr(Dictionary<string, int> clauses, QuickBooksDesktopMetadataField field, int collapseStart)
    {
      if (clauses.Count == 0 || field.ExclusiveUpdate == null || !clauses.ContainsKey(field.ExclusiveUpdate.Name) ||
        (!(field.ExclusiveUpdate is CombineOrAggregate) && String.IsNullOrEmpty(field.ExclusiveUpdate.DmlName)))
        return collapseStart != -1 ? field.ParentNodes[collapseStart] : field.ApiName;

      string[] dml;
      CombineOrAggregate combineOrAggregate = field.ExclusiveUpdate as CombineOrAggregate;
      if (combineOrAggregate != null)
      {
        if (clauses[field.ExclusiveUpdate.Name] == combineOrAggregate.Group1)
          dml = combineOrAggregate.DmlNameGroup1.Split('.');
        else
          dml = combineOrAggregate.DmlNameGroup2.Split('.');
      }
      else
        dml = field.ExclusiveUpdate.DmlName.Split('.');


      if (collapseStart != -1)
        return dml[collapseStart];
      return dml[dml.Length - 1];
    }

    /// <summary>
    /// Starts the placeholder tree with a null tag, which makes it a root: it renders its children
    /// without a wrapper and reports no exclusive aggregate.
    /// </summary>
    public OrAggregatePlaceholder ApendRootPlaceholder()
    {
      OrAggregatePlaceholder orAggregatePlaceholder = new OrAggregatePlaceholder(this, null, 0, false);
      base.AppendCustomNodePlaceholder(orAggregatePlaceholder);
      return orAggregatePlaceholder;
    }

    internal class AddressPlaceholder : OrAggregatePlaceholder
    {
      public AddressPlaceholder(Devart.Connectivity.XmlQuery query, string placholderName, int indent = 0)
        : base(query, placholderName, indent, false) { }

      /// <summary>
      /// Formats each child with the query's FormatValue and counts empty values. addr counts empty
      /// non-Addr fields and empty Addr fields other than AddrDataExt1 and AddrDataExt2; adStreet
      /// counts every empty Addr field. When addr equals 8 or adStreet equals 5, the block
      /// collapses to &lt;TagName/&gt;; otherwise every value, empty ones included, is written at
      /// Indent+2.
      /// </summary>
      public override string Format(Devart.Connectivity.IParameters parameters)
      {
        StringBuilder tagStringBuilder = new StringBuilder();
        Dictionary<string, string> nodeNameValues = new Dictionary<string, string>();
        bool hasCountry = false;
        int addr = 0;
        int adStreet = 0;
        // Every child must be a NodePlaceholder for the foreach cast to succeed.
        foreach (NodePlaceholder ph in placeholders)
        {
          string fieldValue = ((DmlQuery)query).FormatValue(parameters[ph.Index].Value, parameters[ph.Index].DbType,
            ph.MetadataArgument);
          // Dictionary.Add throws when two children share a tag name.
          nodeNameValues.Add(ph.TagName, fieldValue);
          QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)ph.MetadataArgument;
          // Any child whose API name does not start with "Addr" sets hasCountry, and then
          // AddrDataExt1 and AddrDataExt2 are left out of the output.
          if (!field.ApiName.StartsWith("Addr"))
          {
            hasCountry = true;
            if (String.IsNullOrEmpty(fieldValue))
              addr++;
          }
          else if (String.IsNullOrEmpty(fieldValue))
          {
            adStreet++;
            if ((field.ApiName != "AddrDataExt1") && (field.ApiName != "AddrDataExt2"))
              addr++;
          }
        }
        if ((addr == 8) || (adStreet == 5))
          return String.Format(
"<{0}/>{1}",
            TagName, Environment.NewLine,
            String.Join(String.Empty, new string[Indent].Select(x => "  ").ToArray()));

        foreach (KeyValuePair<string, string> nodeNameValue in nodeNameValues)
        {
          if (hasCountry && ((nodeNameValue.Key == "AddrDataExt1") || (nodeNameValue.Key == "AddrDataExt2")))
            continue;
          tagStringBuilder.AppendLine(string.Format(
"{0}<{1}>{2}</{1}>" + Environment.NewLine,
            String.Join(String.Empty, new string[Indent + 2].Select(x => "  ").ToArray()),
            nodeNameValue.Key, nodeNameValue.Value));
        }

        // The result wraps the children in TagName and ends with Indent pairs of spaces after the
        // closing tag.
        return string.Format(
"<{0}>{1}</{0}>{3}",
          TagName, tagStringBuilder, Environment.NewLine,
          String.Join(String.Empty, new string[Indent].Select(x => "  ").ToArray()));
      }
    }

    internal partial class OrAggregatePlaceholder : Devart.Connectivity.XmlQuery.CustomNodePlaceholder
    {
      /// <summary>
      /// Cast to DmlQuery wherever values are formatted, so children reuse that query's formatting
      /// rules.
      /// </summary>
      protected Devart.Connectivity.XmlQuery query;
      /// <summary>
      /// Children in the order they were added; Format renders them in this order.
      /// </summary>
      protected List<Devart.Connectivity.Query.Placeholder> placeholders;
      private string tagName;
      private bool isRoot;
      /// <summary>
      /// When set, a non-root placeholder writes its tags even when its content is empty.
      /// </summary>
      private bool cleanable;
      /// <summary>
      /// Cached by GetComplexExclusiveUpdate and used to name the iterator's root node.
      /// </summary>
      private OrAggregate exclusiveUpdate;

      public OrAggregatePlaceholder(Devart.Connectivity.XmlQuery query, string tagName, int indent = 0, bool cleanable = false)
      {
        this.query = query;
        this.TagName = tagName;
        // A null or empty tag name makes this placeholder a root.
        this.IsRoot = String.IsNullOrEmpty(tagName);
        this.Indent = indent;
        this.Cleanable = cleanable;
        placeholders = new List<Devart.Connectivity.Query.Placeholder>();
      }

      public string TagName
      {
        get { return tagName; }
        private set { tagName = value; }
      }

      public bool IsRoot
      {
        get { return isRoot; }
        private set { isRoot = value; }
      }

      public bool Cleanable
      {
        get { return cleanable; }
        private set { cleanable = value; }
      }

      public OrAggregate ExclusiveUpdate
      {
        get { return exclusiveUpdate; }
        private set { exclusiveUpdate = value; }
      }

      /// <summary>
      /// Children of a non-root placeholder are indented one level deeper (Indent + 2) than its
      /// wrapper; a root's children keep its indent.
      /// </summary>
      public void AddNodePlaceholder(int ordinal, QuickBooksDesktopMetadataField metadata, string nodeName)
      {
        NodePlaceholder ph = new NodePlaceholder(ordinal, metadata, nodeName, !IsRoot ? Indent + 2 : Indent);
        placeholders.Add(ph);
      }

      public void AddNullablePlaceholder(int ordinal, QuickBooksDesktopMetadataField metadata, string nodeName, bool trimWhitespace = false)
      {
        NullablePlaceholder ph = new NullablePlaceholder(ordinal, metadata, nodeName, (!IsRoot ? Indent + 2 : Indent), trimWhitespace);
        placeholders.Add(ph);
      }

      public void AddNodeArrayPlaceholder(int ordinal, QuickBooksDesktopMetadataField metadata, string nodeName, bool arraysNullable = true)
      {
        NodeArrayPlaceholder ph = new NodeArrayPlaceholder(ordinal, metadata, nodeName, (!IsRoot ? Indent + 2 : Indent), arraysNullable);
        placeholders.Add(ph);
      }

      /// <summary>
      /// The five address tag names get an AddressPlaceholder; the new child is added to this
      /// placeholder and returned for the caller to fill.
      /// </summary>
      public OrAggregatePlaceholder AddOrAggregatePlaceholder(string tagName, int orAgregate)
      {
        OrAggregatePlaceholder orAggregatePlaceholder = null;
        if (tagName == "CreditCardAddress" || tagName == "SalesTaxAddress" || tagName == "BillAddress" ||
            tagName == "EmployeeAddress" || tagName == "ShipAddress")
          orAggregatePlaceholder = new AddressPlaceholder(query, tagName, (!IsRoot ? Indent + 2 : Indent));
        else
          orAggregatePlaceholder = new OrAggregatePlaceholder(query, tagName, (!IsRoot ? Indent + 2 : Indent));

        placeholders.Add(orAggregatePlaceholder);
        return orAggregatePlaceholder;
      }

      /// <summary>
      /// Renders the children in order and feeds each piece of text to an OrAggregateIterator under
      /// its field's exclusive aggregate, so only one alternative group of each choice reaches the
      /// output. Nested placeholders are rendered recursively, and they are left out when they
      /// produce no text.
      /// </summary>
      public override string Format(Devart.Connectivity.IParameters parameters)
      {
        var exclusiveUpdateTag = GetComplexExclusiveUpdate();
        var result = new OrAggregateIterator(exclusiveUpdateTag);
        foreach (Devart.Connectivity.Query.Placeholder ph in placeholders)
        {
          if (ph is NodePlaceholder)
          {
            NodePlaceholder nph = (NodePlaceholder)ph;
            var fieldMetadata = (QuickBooksDesktopMetadataField)nph.MetadataArgument;
            // A plain NodePlaceholder is always written, even with an empty value; only a
            // NullablePlaceholder whose value IsNull reports as null is skipped.
            if (!(nph is NullablePlaceholder) || !((NullablePlaceholder)nph).IsNull(parameters[nph.Index].Value))
            {
              string fieldValue = ((DmlQuery)query).FormatValue(parameters[nph.Index].Value, parameters[nph.Index].DbType,
                nph.MetadataArgument);
              string result2 = string.Format(
"{0}<{1}>{2}</{1}>" +
Environment.NewLine,
          String.Join(String.Empty, new string[nph.Indent].Select(x => "  ").ToArray()),
          nph.TagName, fieldValue);
              result.Add(result2, fieldMetadata.ExclusiveUpdate);
            }
          }
          else if (ph is Devart.Connectivity.XmlQuery.NodeArrayPlaceholder)
          {
            var fieldMetadata = ((QuickBooksDesktopMetadataField)(ph as Devart.Connectivity.XmlQuery.NodeArrayPlaceholder).MetadataArgument);
            string xml = ((DmlQuery)query).FormatArrayPlaceholder((ph as Devart.Connectivity.XmlQuery.NodeArrayPlaceholder), parameters[ph.Index].Value);
            result.Add(xml, fieldMetadata.ExclusiveUpdate);
          }
          else
          {
            string xml = ((OrAggregatePlaceholder)ph).Format(parameters);
            OrAggregate exUpdate = ((OrAggregatePlaceholder)ph).ExclusiveUpdate;
            if (xml != String.Empty)
              result.Add(xml, exUpdate);
          }
        }

        string value = result.Build();
        // A non-root placeholder wraps its text in TagName, with the closing tag indented by
        // Indent levels, and returns nothing for empty text unless Cleanable is set; a root
        // returns its text unwrapped.
        if (!IsRoot)
        {
          if (!string.IsNullOrEmpty(value) || Cleanable)
            return string.Format(
"<{0}>{1}{3}" +
"</{0}>",
              TagName, value, Environment.NewLine,
              String.Join(string.Empty, new string[Indent].Select(x => "  ").ToArray()));
          else
            return string.Empty;
        }
        return value;
      }

      /// <summary>
      /// Finds the first complex aggregate among the children in order, descending into nested
      /// placeholders, and caches a clone in ExclusiveUpdate, which later calls return. While none
      /// is found the scan repeats on each call. Roots always return null, so their iterator root
      /// has an empty name.
      /// </summary>
      protected OrAggregate GetComplexExclusiveUpdate()
      {
        if (IsRoot)
          return null;

        if (ExclusiveUpdate == null)
        {
          foreach (var ph in placeholders)
          {
            OrAggregate orAggregate = null;
            if (ph is OrAggregatePlaceholder)
              orAggregate = (ph as OrAggregatePlaceholder).GetComplexExclusiveUpdate();
            else
            {
              var fieldMetadata = (QuickBooksDesktopMetadataField)ph.MetadataArgument;
              orAggregate = fieldMetadata.ExclusiveUpdate;
            }

            if (orAggregate != null && orAggregate.IsComplex)
            {
              ExclusiveUpdate = orAggregate.Clone(true);
              break;
            }
          }
        }

        return ExclusiveUpdate;
      }

      #region Nested types: OrAggregateIterator

      internal sealed partial class OrAggregateIterator
      {
        private ChildNode rootNode = new ChildNode("");

        /// <summary>
        /// Naming the root after the aggregate lets Add keep fields whose aggregate chain starts
        /// with that name at the root instead of nesting them in a child.
        /// </summary>
        public OrAggregateIterator(OrAggregate root)
        {
          if (root != null)
          {
            string name = root.Name;
            rootNode = new ChildNode(name);
          }
          else
            rootNode = new ChildNode("");
        }

        #region Nested types: Node
        /// <summary>
        /// Base of the iterator's tree; on its own it renders as empty text.
        /// </summary>
        abstract class Node
        {
          protected Node()
          {

          }

          public override string ToString()
          {
            return string.Empty;
          }
        }

        sealed partial class ChildNode : Node
        {
          /// <summary>
          /// Groups keyed by OrAggregate group number, each holding text leaves and child nodes in
          /// insertion order.
          /// </summary>
          Dictionary<int, List<Node>> nodes = new Dictionary<int, List<Node>>();
          string str;

          public ChildNode(string name)
          {
            Add(name);
          }

          /// <summary>
          /// Returns the text of the first group, in dictionary enumeration order, whose nodes
          /// render to non-empty text: if group 0 renders empty and group 1 holds an element, group
          /// 1's text is returned and any later group is ignored.
          /// </summary>
          public override string ToString()
          {
            foreach (KeyValuePair<int, List<Node>> node in nodes)
            {
              string result = Add(node.Value);
              if (!string.IsNullOrEmpty(result))
                return result;
            }

            return string.Empty;
          }
        }

        /// <summary>
        /// Leaf holding one finished piece of XML text, returned unchanged.
        /// </summary>
        sealed class LingNode : Node
        {
          string value;

          public LingNode(string value)
          {
            this.value = value;
          }

          public override string ToString()
          {
            return value;
          }
        }
        #endregion
      }
      #endregion
    }
  }
}
