/*
 * Turns parsed SQL SELECT, INSERT, UPDATE and DELETE statements into XML request queries, using
 * the field metadata to map SQL column names to API tag names. A SELECT goes through the nested
 * QueryGenerator, which writes filter tags from the WHERE tree, then return elements for the
 * non-virtual fields, then the host's tag filters. INSERT and UPDATE open a request and an object,
 * nest the written columns into aggregate placeholders by their parent node path, close the
 * object, and on XML version 4 or later ask for the written, key and RETURNING fields back. DELETE
 * writes only its key conditions. No parameter value is embedded here: each parameter becomes a
 * placeholder holding its ordinal from IParameters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Devart.Connectivity;
using Devart.Connectivity.Sql.Expressions;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Devart.Data.QuickBooksDesktop {
  internal static class QuickBooksDesktopQueryGenerator {
    /// <summary>
    /// The constructor begins the request and VisitTable ends it, so Query is complete only after
    /// both have run in that order.
    /// </summary>
    internal static Query Perform(QuickBooksDesktopMetadataObject metadataObject, SqlSelect select, IParameters parameters, QuickBooksDesktopHostInfo hostInfo) {
      QueryGenerator generator = new QueryGenerator(parameters, metadataObject, hostInfo);
      generator.VisitTable(select);
      return generator.Query;
    }
    /// <summary>
    /// The WHERE conditions go inside the object tag before the changed fields, so the record's
    /// identifying key comes ahead of the new values. The WHERE must be a SqlBinary, or the cast
    /// throws InvalidCastException.
    /// </summary>
    internal static Query PerformUpdate(QuickBooksDesktopMetadataObject metadataObject, SqlUpdate update, IParameters parameters, IQuickBooksDesktopService qbService) {
      QuickBooksDesktopMetadataField key = metadataObject.GetPrimaryKey();
      UpdateXmlQuery xmlQuery = new UpdateXmlQuery(metadataObject.Name, qbService.HostInfo.XmlVersion);
      xmlQuery.BeginRequest();
      xmlQuery.BeginObject();
      AppendWhere(metadataObject, parameters, xmlQuery, (SqlBinary)update.Where);
      // Pairs each SET column with the value at the same index in update.Values, so Columns and
      // Values must line up one to one. The primary key is dropped because the WHERE already
      // carries it. Sorting by Order matters because AppendSetObjectFields groups only adjacent
      // runs of fields.
      IEnumerable<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> fields =
        update.Columns.Select((col, i) => new KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>((QuickBooksDesktopMetadataField)metadataObject.GetField(col.Name), update.Values[i])).Where(
          pair => pair.Key != key).OrderBy(pair => pair.Key.Order);
      AppendSetObjectFields(xmlQuery, parameters, update, fields.ToArray());
      xmlQuery.EndTag();
      // Return elements are requested only when the host reports XML version 4 or higher. On older
      // versions the request carries no return elements.
      if (qbService.HostInfo.XmlVersionNumber >= 4) {
        AppendOptionalFields(xmlQuery, metadataObject, update);
      }
      xmlQuery.End();
      return xmlQuery;
    }
    /// <summary>
    /// Follows the same steps as PerformUpdate but has no WHERE. A primary key column supplied in
    /// the INSERT is silently left out of the written fields.
    /// </summary>
    internal static Query PerformInsert(QuickBooksDesktopMetadataObject metadataObject, SqlInsert insert, IParameters parameters, IQuickBooksDesktopService qbService) {
      QuickBooksDesktopMetadataField key = metadataObject.GetPrimaryKey();
      InsertXmlQuery xmlQuery = new InsertXmlQuery(metadataObject.Name, qbService.HostInfo.XmlVersion);
      xmlQuery.BeginRequest();
      xmlQuery.BeginObject();
      IEnumerable<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> fields =
        insert.Columns.Select((col, i) => new KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>((QuickBooksDesktopMetadataField)metadataObject.GetField(col.Name), insert.Values[i])).Where(
          pair => pair.Key != key).OrderBy(pair => pair.Key.Order);
      AppendSetObjectFields(xmlQuery, parameters, insert, fields.ToArray());
      xmlQuery.EndTag();
      if (qbService.HostInfo.XmlVersionNumber >= 4) {
        AppendOptionalFields(xmlQuery, metadataObject, insert);
      }
      xmlQuery.End();

      return xmlQuery;
    }
    /// <summary>
    /// Takes the XML version string directly and passes the object type to DeleteXmlQuery. No
    /// object tag is opened, so the key conditions sit straight inside the request.
    /// </summary>
    internal static Query PerformDelete(QuickBooksDesktopMetadataObject metadataObject, SqlDelete delete, IParameters parameters, String qbXmlVersion) {
      DeleteXmlQuery xmlQuery = new DeleteXmlQuery(metadataObject.Name, qbXmlVersion, metadataObject.Type);
      xmlQuery.BeginRequest();
      AppendWhere(metadataObject, parameters, xmlQuery, (SqlBinary)delete.Where);
      xmlQuery.End();
      return xmlQuery;
    }

    /// <summary>
    /// Accepts only a tree of OR nodes whose leaves compare a column with a parameter. Each leaf
    /// becomes one tag, named by the field's ApiName, whose body is a placeholder. The leaf's
    /// operator is never read, so "ID &gt; :p" is written the same way as "ID = :p". For example,
    /// WHERE ID = :p1 OR ID = :p2 yields two sibling tags. A constant on the right throws
    /// InvalidCastException at the SqlParameter cast.
    /// </summary>
    private static void AppendWhere(QuickBooksDesktopMetadataObject metadataObject, IParameters parameters, XmlQuery xmlQuery, SqlBinary where) {
      SqlNode expr1 = where.Left;
      SqlNode expr2 = where.Right;
      if (where.Operation == BinaryOperation.Or) {
        AppendWhere(metadataObject, parameters, xmlQuery, (SqlBinary)expr1);
        AppendWhere(metadataObject, parameters, xmlQuery, (SqlBinary)expr2);
        return;
      }
      // An empty string is passed where the SELECT path passes the operator name.
      xmlQuery.BeginTagValue(((QuickBooksDesktopMetadataField)metadataObject.GetField(((SqlColumn)expr1).Name)).ApiName, String.Empty);
      xmlQuery.StartTagBody();
      ((Query)xmlQuery).AppendPlaceholder(parameters.GetOrdinal(((SqlParameter)expr2).Name), (IMetadataArgument)null, null);
      xmlQuery.EndTag();

    }

    /// <summary>
    /// Splits the sorted fields into runs of adjacent fields. Runs of nested sub-fields (IsSubField
    /// and not SimpleDml) go to the depth-based overload. Runs of plain or SimpleDml fields become
    /// placeholders directly. For example, A, B.x, B.y, C gives the runs [A], [B.x, B.y], [C], and
    /// every run hangs off the single root placeholder created once below.
    /// </summary>
    private static void AppendSetObjectFields(DmlQuery xmlQuery, IParameters parameters, SqlUpdateStatementBase update, KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>[] fields) {
      List<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> list = new List<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>>();

      int i = 0;
      DmlQuery.OrAggregatePlaceholder globalOrAggregatePlaceholder = xmlQuery.ApendRootPlaceholder();
      while (i < fields.Length) {
        list.Clear();
        // The inner loop tests the same condition as this branch, so it always consumes at least
        // fields[i] and the outer loop always advances.
        if (fields[i].Key.IsSubField && !fields[i].Key.SimpleDml) {
          while (i < fields.Length && fields[i].Key.IsSubField && !fields[i].Key.SimpleDml) {
            list.Add(fields[i++]);
          }
          AppendSetObjectFields(xmlQuery, update, parameters, list, 0, globalOrAggregatePlaceholder);
        }
        else {
          while (i < fields.Length && (!fields[i].Key.IsSubField || fields[i].Key.SimpleDml)) {
            list.Add(fields[i++]);
          }
          AppendSetObjectFields(xmlQuery, update, parameters, list, globalOrAggregatePlaceholder);
        }
      }
    }

    /// <summary>
    /// Groups the fields by their parent node at fieldsDepth, opening one aggregate placeholder per
    /// group. Within a group, runs of fields nested deeper recurse with fieldsDepth + 1, and runs
    /// ending at this level become leaves. For example, ParentNodes ["Line","Item"] at depth 0
    /// opens "Line", then opens "Item" at depth 1. Every field passed in must have more than
    /// fieldsDepth parent nodes, or the indexer throws.
    /// </summary>
    private static void AppendSetObjectFields(DmlQuery xmlQuery, SqlUpdateStatementBase update, IParameters parameters, IEnumerable<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> fields, int fieldsDepth, DmlQuery.OrAggregatePlaceholder parentOrAggregatePlaceholder) {
      List<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> list = new List<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>>();
      foreach (IGrouping<string, KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> tagGroup in fields.GroupBy(pair => pair.Key.ParentNodes[fieldsDepth])) {
        // On UPDATE the group name goes through GetTagName, so some address and credit-card blocks
        // get a different tag than on INSERT.
        DmlQuery.OrAggregatePlaceholder orAggregatePlaceholder = parentOrAggregatePlaceholder.AddOrAggregatePlaceholder(GetTagName(tagGroup.Key, update.Type == SqlNodeType.Update), 0);
        KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>[] pairs = tagGroup.ToArray();
        int i = 0;
        while (i < pairs.Length) {
          list.Clear();
          if (pairs[i].Key.ParentNodes.Length > fieldsDepth + 1) {
            while (i < pairs.Length && pairs[i].Key.ParentNodes.Length > fieldsDepth + 1) {
              list.Add(pairs[i++]);
            }
            AppendSetObjectFields(xmlQuery, update, parameters, list, fieldsDepth + 1, orAggregatePlaceholder);
          }
          else {
            while (i < pairs.Length && pairs[i].Key.ParentNodes.Length == fieldsDepth + 1) {
              list.Add(pairs[i++]);
            }
            AppendSetObjectFields(xmlQuery, update, parameters, list, orAggregatePlaceholder);
          }
        }
      }
    }

    /// <summary>
    /// Writes each field as one of three placeholder kinds. Because &amp;&amp; binds tighter than
    /// ||, a field is nillable when it is an optional field in an upsert, or when
    /// NotNullOrEmptyOnUpdate is set. Array fields use the array placeholder and are marked
    /// required unless nillable. Nillable scalars use the nullable placeholder, and every other
    /// field a plain node placeholder. Each value must be a SqlParameter.
    /// </summary>
    private static void AppendSetObjectFields(DmlQuery xmlQuery, SqlUpdateStatementBase update, IParameters parameters, IEnumerable<KeyValuePair<QuickBooksDesktopMetadataField, SqlNode>> fields, DmlQuery.OrAggregatePlaceholder currentOrAggregatePlaceholder) {
      // An UPDATE is not a SqlInsert, so the "as" cast yields null and isUpsert is false.
      Boolean isUpsert = (update as SqlInsert)?.Upsert == true;
      foreach (KeyValuePair<QuickBooksDesktopMetadataField, SqlNode> pair in fields) {
        Boolean nillable = !pair.Key.Required && isUpsert || pair.Key.NotNullOrEmptyOnUpdate;
        if (pair.Key.NativeType == (int)NativeType.Array)
          currentOrAggregatePlaceholder.AddNodeArrayPlaceholder(parameters.GetOrdinal(((SqlParameter)pair.Value).Name), pair.Key, pair.Key.ArrayObject, !nillable);
        else if (nillable)
          currentOrAggregatePlaceholder.AddNullablePlaceholder(parameters.GetOrdinal(((SqlParameter)pair.Value).Name), pair.Key, pair.Key.ApiName, true);
        else
          currentOrAggregatePlaceholder.AddNodePlaceholder(parameters.GetOrdinal(((SqlParameter)pair.Value).Name), pair.Key, pair.Key.ApiName);
      }
    }

    /// <summary>
    /// On UPDATE, the address block tags and CreditCardInfo gain a BlockOperationType suffix. For
    /// example, "ShipTo" becomes "ShipToBlockOperationType". Any other name is returned unchanged.
    /// </summary>
    private static String GetTagName(String tagName, Boolean forUpdate) {
      if (forUpdate) {
        if (tagName == "Address" || tagName == "BillAddress" || tagName == "ShipAddress" || tagName == "ShipTo")
          tagName = tagName + "BlockOperationType";
        else if (tagName == "CreditCardInfo")
          tagName = "CreditCardInfoBlockOperationType";
      }
      else if (tagName == "CreditCardInfo")
        tagName = "CreditCardInfo";
      return tagName;
    }

    /// <summary>
    /// Collects the fields the response should return: the non-virtual written columns plus the
    /// primary key, plus any non-virtual RETURNING columns. Union drops repeats using the default
    /// equality of the field objects, and the result is sorted by Order.
    /// </summary>
    private static void AppendOptionalFields(BaseQuery xmlQuery, QuickBooksDesktopMetadataObject metadataObject, SqlUpdateStatementBase queryStatement) {
      IEnumerable<QuickBooksDesktopMetadataField> metadataFields = queryStatement.Columns.Select(c => (QuickBooksDesktopMetadataField)metadataObject.GetField(c.Name)).Where(m => !m.Virtual).Union(new QuickBooksDesktopMetadataField[] { metadataObject.GetPrimaryKey() });

      if (queryStatement.HasReturning && queryStatement.Returning.HasColumns) {
        IEnumerable<QuickBooksDesktopMetadataField> returningColumns =
          queryStatement.Returning.Columns.Select(c => (QuickBooksDesktopMetadataField)metadataObject.GetField(c.Name)).Where(m => !m.Virtual);

        metadataFields = metadataFields.Union(returningColumns);
      }

      metadataFields = metadataFields.OrderBy(m => m.Order);

      AppendFieldsToRetElements(xmlQuery, metadataFields);
    }

    /// <summary>
    /// A sub-field asks only for its top parent node, and only once, compared case-insensitively.
    /// For example, BillAddress.City and BillAddress.State produce one "BillAddress" element. An
    /// array field named AndTokens has an ApiName split on '|' into several elements. Every other
    /// field asks for its ApiName, and these are not deduplicated.
    /// </summary>
    private static void AppendFieldsToRetElements(BaseQuery xmlQuery, IEnumerable<QuickBooksDesktopMetadataField> metadataFields) {
      var processedHashFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

      foreach (QuickBooksDesktopMetadataField iterMetadataFields in metadataFields) {
        if (iterMetadataFields.IsSubField) {
          if (processedHashFields.Add(iterMetadataFields.ParentNodes[0]))
            xmlQuery.AppendIncludeRetElement(iterMetadataFields.ParentNodes[0]);
        }
        else if (iterMetadataFields.Array && iterMetadataFields.Name == "AndTokens") {
          foreach (string andToken in iterMetadataFields.ApiName.Split(new char[] { '|' }))
            xmlQuery.AppendIncludeRetElement(andToken);
        }
        else {
          xmlQuery.AppendIncludeRetElement(iterMetadataFields.ApiName);
        }
      }
    }

    /// <summary>
    /// A parameter becomes a placeholder carrying the field's metadata. Any other node must be a
    /// SqlConstant, whose value is written using the field's DbType.
    /// </summary>
    private static void AppendWhereValue(XmlQuery xmlQuery, SqlNode value, IParameters parameters, IMetadataObjectField field) {
      if (value.Type == SqlNodeType.Parameter) {
        ((Query)xmlQuery).AppendPlaceholder(parameters.GetOrdinal(((SqlParameter)value).Name), (IMetadataArgument)field, null);
        return;
      }
      xmlQuery.AppendValue(((SqlConstant)value).Value, ((IMetadataColumn)field).DbType, (IMetadataArgument)field);
    }

    /// <summary>
    /// Builds one SELECT request. The constructor begins it, VisitTable fills and ends it, and then
    /// Query returns it.
    /// </summary>
    sealed class QueryGenerator {
      private SelectXmlQuery xmlQuery;
      private QuickBooksDesktopMetadataObject metadataObject;
      private IParameters parameters;
      private QuickBooksDesktopHostInfo hostInfo;

      internal QueryGenerator(IParameters parameters, QuickBooksDesktopMetadataObject metadataObject, QuickBooksDesktopHostInfo hostInfo) {
        this.metadataObject = metadataObject;
        this.parameters = parameters;
        this.hostInfo = hostInfo;
        // A virtual object is requested under its parent object's name, while its own field list
        // still decides the return elements.
        xmlQuery = new SelectXmlQuery(metadataObject.IsVirtual ? this.metadataObject.Metadata.GetObject(metadataObject.ParentObject).Name : metadataObject.Name, hostInfo.XmlVersion);
        xmlQuery.BeginRequest();
      }

      /// <summary>
      /// Handles the filter for InvoiceClosedInFilter, reading only the left side of the top WHERE
      /// node. It descends through Left at each step and checks the column name, operator and value
      /// kind there. Any check that fails throws NotSupportedException. The fixed sequence it
      /// requires is ISBILLPAID with a non-null true constant, then TRANSACTIONDATE with &gt;= (the
      /// from bound), then TRANSACTIONDATE with &lt;= (the to bound).
      /// </summary>
      private void GenerateSpecialWhere(SelectXmlQuery xmlQuery, SqlSelect select, IParameters parameters) {
        SqlBinary condition = (SqlBinary)((SqlBinary)select.Where).Left;
        if (condition.Left.Type != SqlNodeType.Column) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Right.Type != SqlNodeType.Constant && condition.Right.Type != SqlNodeType.Parameter) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        // Each AND step needs ISACTIVE with a non-null true constant and NAMEFILTER.MATCHCRITERION
        // = 'StartsWith'. It emits an ActiveStatus tag and a NameFilter tag with a StartsWith
        // criterion and a name placeholder.
        while (condition.Operation == BinaryOperation.And) {
          if (condition.Left.Type != SqlNodeType.Column || ((SqlColumn)condition.Left).Name != "ISACTIVE") {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          if (condition.Right.Type != SqlNodeType.Constant || ((SqlConstant)condition.Right).Value == null || !(Convert.ToBoolean(((SqlConstant)condition.Right).Value))) {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          SqlNode bin = condition.Right;
          condition = (SqlBinary)condition.Left;
          if (condition.Left.Type != SqlNodeType.Column || ((SqlColumn)condition.Left).Name != "NAMEFILTER.MATCHCRITERION") {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          if (condition.Operation != BinaryOperation.Equals) {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          if (condition.Right.Type != SqlNodeType.Constant) {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          if (((SqlConstant)condition.Right).Value == null || String.Format(CultureInfo.InvariantCulture, "{0}", ((SqlConstant)condition.Right).Value) != "StartsWith") {
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          }
          xmlQuery.BeginTagValue("ActiveStatus", String.Empty);
          xmlQuery.StartTagBody();
          if (Convert.ToBoolean(((SqlConstant)bin).Value) == true) {
            xmlQuery.AppendValue("ActiveOnly");
          }
          else {
            if (Convert.ToBoolean(((SqlConstant)bin).Value) == false) {
              xmlQuery.AppendValue("InactiveOnly");
            }
            else {
              xmlQuery.AppendValue("All");
            }
          }
          xmlQuery.EndTag();
          // The name value is cast to SqlParameter at the placeholder, so a constant there throws
          // InvalidCastException.
          SqlNode bin2 = condition.Right;
          condition = (SqlBinary)condition.Left;
          xmlQuery.BeginTagValue("NameFilter", String.Empty);
          xmlQuery.StartTagBody();
          xmlQuery.BeginTagValue("MatchCriterion", String.Empty);
          xmlQuery.StartTagBody();
          xmlQuery.AppendValue("StartsWith");
          xmlQuery.EndTag();
          xmlQuery.BeginTagValue("Name", String.Empty);
          xmlQuery.StartTagBody();
          xmlQuery.AppendPlaceholder(parameters.GetOrdinal(((SqlParameter)bin2).Name));
          xmlQuery.EndTag();
          xmlQuery.EndTag();
        }
        if (condition.Left.Type != SqlNodeType.Column || ((SqlColumn)condition.Left).Name != "ISBILLPAID") {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Right.Type != SqlNodeType.Constant || ((SqlConstant)condition.Right).Value == null || !(Convert.ToBoolean(((SqlConstant)condition.Right).Value))) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        condition = (SqlBinary)condition.Left;
        if (condition.Left.Type != SqlNodeType.Column || ((SqlColumn)condition.Left).Name != "TRANSACTIONDATE") {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Operation != BinaryOperation.GreaterThanOrEquals) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Right.Type != SqlNodeType.Constant && condition.Right.Type != SqlNodeType.Parameter) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        SqlNode bin3 = condition.Right;
        condition = (SqlBinary)condition.Left;
        if (condition.Left.Type != SqlNodeType.Column || ((SqlColumn)condition.Left).Name != "TRANSACTIONDATE") {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Operation != BinaryOperation.LessThanOrEquals) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        if (condition.Right.Type != SqlNodeType.Constant && condition.Right.Type != SqlNodeType.Parameter) {
          throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
        }
        SqlNode bin4 = condition.Right;

        // The date range is written as a modified-date filter. Constant bounds are formatted with
        // the TRANSACTIONDATE field's metadata, and parameter bounds become placeholders without
        // field metadata.
        xmlQuery.BeginTagValue("ModifiedDateRangeFilter", String.Empty);
        xmlQuery.StartTagBody();
        xmlQuery.BeginTagValue("FromModifiedDate", String.Empty);
        xmlQuery.StartTagBody();
        if (bin3.Type == SqlNodeType.Constant)
          AppendWhereValue(xmlQuery, bin3, parameters, this.metadataObject.GetField("TRANSACTIONDATE"));
        else
          xmlQuery.AppendPlaceholder(parameters.GetOrdinal(((SqlParameter)bin3).Name));
        xmlQuery.EndTag();
        xmlQuery.BeginTagValue("ToModifiedDate", String.Empty);
        xmlQuery.StartTagBody();
        if (bin4.Type == SqlNodeType.Constant)
          AppendWhereValue(xmlQuery, bin4, parameters, this.metadataObject.GetField("TRANSACTIONDATE"));
        else
          xmlQuery.AppendPlaceholder(parameters.GetOrdinal(((SqlParameter)bin4).Name));
        xmlQuery.EndTag();
        xmlQuery.EndTag();
        // Line items are always requested for this filter.
        xmlQuery.BeginTagValue("IncludeLineItems", String.Empty);
        xmlQuery.StartTagBody();
        xmlQuery.AppendValue("1");
        xmlQuery.EndTag();
      }

      /// <summary>
      /// A WHERE that is present and not a bare column goes to the generic AppendWhere. Otherwise
      /// the two named objects get their own filter tags, and any other object gets no filter tags.
      /// PaymentMethodFilter requires the bare column ISCCPAYMENT and then always asks for
      /// credit-card payment methods.
      /// </summary>
      public void VisitTable(SqlSelect select) {
        if (select.Where != null && select.Where.Type != SqlNodeType.Column) {
          AppendWhere(xmlQuery, select.Where);
        }
        else if (metadataObject.Name == "InvoiceClosedInFilter") {
          if (select.Where == null || (select.Where.Type == SqlNodeType.Constant && ((SqlConstant)select.Where).Value == null))
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");
          GenerateSpecialWhere(xmlQuery, select, parameters);
        }
        else if (metadataObject.Name == "PaymentMethodFilter") {
          if (select.Where == null || select.Where.Type != SqlNodeType.Column || ((SqlColumn)select.Where).Name != "ISCCPAYMENT")
            throw new NotSupportedException(";ye2NiH;n;gagniH^p5rya1fj(`mibge`4ififv2`6jlldf7df`9okepfr3eo:gm3`1`keldmDi_bfeoms>r[e`4d~!");

          xmlQuery.BeginTagValue("PaymentMethodType", String.Empty);
          xmlQuery.StartTagBody();
          xmlQuery.AppendValue("CreditCard");
          xmlQuery.EndTag();
        }

        // Every non-virtual field is requested back, in Order sequence.
        List<QuickBooksDesktopMetadataField> retFields = new List<QuickBooksDesktopMetadataField>();
        for (int i = 0; i < this.metadataObject.Fields.Count; ++i) {
          QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)this.metadataObject.Fields.ElementAt(i);
          if (!field.Virtual)
            retFields.Add(field);

        }
        AppendFieldsToRetElements(xmlQuery, retFields.OrderBy(m => m.Order));

        // The host's tag filters are attached after the return elements and just before the
        // request is closed.
        foreach (KeyValuePair<String, String> iterTagFilter in hostInfo.TagFilterList) {
          xmlQuery.Filters.Add(iterTagFilter.Key, iterTagFilter.Value);
        }
        xmlQuery.End();
      }

      /// <summary>
      /// AND nodes recurse left then right, so conditions are written in their left-to-right SQL
      /// order. Each leaf needs a column on the left and becomes a tag named by the field's
      /// ApiName, with the operator name passed alongside. For example, AMOUNT &gt;= 10 AND NAME =
      /// :p gives a "GreaterThanEqual" tag holding 10, then an "Equals" tag holding a placeholder.
      /// OR, or a non-column on the left, throws ArgumentException.
      /// </summary>
      private void AppendWhere(SelectXmlQuery xmlQuery, SqlNode where) {
        SqlNode expr1 = ((SqlBinary)where).Left;
        SqlNode expr2 = ((SqlBinary)where).Right;

        if (((SqlBinary)where).Operation == BinaryOperation.And) {
          AppendWhere(xmlQuery, expr1);
          AppendWhere(xmlQuery, expr2);
        }
        else if (expr1.Type == SqlNodeType.Column) {
          SqlColumn column = (SqlColumn)expr1;
          switch (((SqlBinary)where).Operation) {
            case BinaryOperation.Equals:
            case BinaryOperation.NotEquals:
            case BinaryOperation.GreaterThan:
            case BinaryOperation.GreaterThanOrEquals:
            case BinaryOperation.LessThan:
            case BinaryOperation.LessThanOrEquals:
              xmlQuery.BeginTagValue(((QuickBooksDesktopMetadataField)this.metadataObject.GetField(column.Name)).ApiName, GetOperationString(((SqlBinary)where).Operation));
              xmlQuery.StartTagBody();
              break;
            default:
              throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Binary operation {0} is not allowed in this context.", ((SqlBinary)where).Operation));
          }
          AppendWhereValue(xmlQuery, expr2, parameters, (QuickBooksDesktopMetadataField)this.metadataObject.GetField(column.Name));
          xmlQuery.EndTag();
        }
        else
          throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Binary operation {0} is not allowed in this context.", ((SqlBinary)where).Operation));
      }

      /// <summary>
      /// Maps comparison operators to their request names. Any operator not listed throws
      /// ArgumentException.
      /// </summary>
      private String GetOperationString(BinaryOperation operation) {
        switch (operation) {
          case BinaryOperation.Equals:
            return "Equals";
          case BinaryOperation.GreaterThan:
            return "GreaterThan";
          case BinaryOperation.GreaterThanOrEquals:
            return "GreaterThanEqual";
          case BinaryOperation.LessThan:
            return "LessThan";
          case BinaryOperation.LessThanOrEquals:
            return "LessThanEqual";
          default:
            throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Binary operation {0} is not allowed in this context.", operation));
        }
      }

      /// <summary>
      /// Returns the same SelectXmlQuery instance that the constructor created.
      /// </summary>
      public Query Query {
        get {
          return xmlQuery;
        }
      }
    }
  }
}
