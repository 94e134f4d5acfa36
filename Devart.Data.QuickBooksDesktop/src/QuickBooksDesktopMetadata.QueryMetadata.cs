/*
 * Builds query-object metadata for the QuickBooks Desktop provider: each Set...Metadata method
 * registers one object through AddObject and then configures its fields in place. A method first
 * fetches the identifier and MetaData fields that AddObject already created and attaches filter
 * trees to them. These trees tell the query layer which comparisons on a column map to which name
 * and at what priority. It then appends further fields with their types, numbers, lengths and
 * reference targets. Array fields on TransferQuery and TxnQuery name child objects by string, and
 * companion methods register those line and custom-field objects under the same strings, together
 * with the parent's name.
 */
using System;
using System.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
  #region QuickBooksDesktopMetadata

  internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
  {
    #region InvoiceQuery

    /// <summary>
    /// Configures InvoiceQuery with the same filter shapes for the identifier, MetaData, Name and
    /// IsActive that the other query objects here use, so a change to one of these patterns usually
    /// has to be repeated in every method.
    /// </summary>
    private void SetInvoiceQueryMetadata()
    {
      // AddObject must already have created TxnID and MetaData: the Single calls below throw
      // InvalidOperationException when a name is missing or appears more than once.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("InvoiceQuery", false, false, true, -1);

      QuickBooksDesktopMetadataField field;
      // The cast assumes the stored field is a QuickBooksDesktopMetadataField; any other field
      // type throws InvalidCastException here.
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "TxnID");
      field.Filterable = true;
      // A TxnID predicate maps onto the TxnIDList name at High priority, and the QueryFilters
      // flags admit only equality and IN.
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("TxnIDList", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      // MetaData takes a range filter where a >= bound maps to ModifiedOnFrom and a <= bound to
      // ModifiedOn, the operator being carried as a prefix of each name. Its priority is Highest,
      // above the identifier filter's High. The third argument is null here, while TransferQuery,
      // TxnDelRs and TxnQuery pass FromModifiedDate.
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", null, FilterPriority.Highest)
      };

      // Explicit numbering starts at 4 with Name, and the calls below continue 5 through 10 in
      // order.
      field = AddField(metadataObject, "Name", NativeType.String, 4, 31, true);
      field.Filterable = true;
      // First branch of the Name filter: a LIKE pattern, nested in an annotation scope and an Any
      // scope, at the lowest priority.
      ScopeFilter descriptionSF1 = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.Any)
        {
          Child = new LikeFilter("LIKE", null, FilterPriority.Lowest)
        }
      };
      // Second branch: equality or IN on Name is passed under FullName at High priority, inside an
      // exists scope.
      ScopeFilter descriptionSF2 = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("FullName", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      // AggregateFilter joins the two branches, which are declared for different operators, LIKE
      // for the first and = or IN for the second, so Name supports both pattern and exact
      // matching.
      field.Filter = new AggregateFilter(descriptionSF1, descriptionSF2);

      field = AddField(metadataObject, "IsActive", NativeType.Boolean, 5, 0, false);
      field.Filterable = true;
      // The boolean is expressed through ActiveStatus, which is given three values in the order
      // ActiveOnly, InactiveOnly, All.
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new BoolEnumFilter("ActiveStatus", null, "ActiveOnly", "InactiveOnly", "All", MetaFilterType.RefListOrBool)
      };

      // TxnState is an enum field tied to StatusExtra through MarkAsDerived, and unlike the fields
      // above it receives no filter.
      field = AddField(metadataObject, "TxnState", NativeType.Enum, 6, 100, true);
      MarkAsDerived(field, "StatusExtra");

      // ReferncedObject is set only on the ListID half of each reference pair; the FullName half
      // that follows shares the same ParentRef group name.
      AddObjectReferenceField(metadataObject, "ParentRefListID", "ListID", "ParentRef", NativeType.String, 7, 100, true)
        .ReferncedObject = "Template";
      AddObjectReferenceField(metadataObject, "ParentRefFullName", "FullName", "ParentRef", NativeType.String, 8, 159, true);
      AddObjectReferenceField(metadataObject, "CustomerMsgRefListID", "ListID", "CustomerMsgRef", NativeType.String, 9, 100, true)
        .ReferncedObject = "Template";
      AddObjectReferenceField(metadataObject, "CustomerMsgRefFullName", "FullName", "CustomerMsgRef", NativeType.String, 10, 159, true);
    }

    #endregion InvoiceQuery

    #region PaymentMethodQuery

    /// <summary>
    /// This is a list object: the identifier field fetched below is ListID instead of TxnID, so
    /// AddObject must have created ListID.
    /// </summary>
    private void SetPaymentMethodQueryMetadata()
    {
      // The first flag is true here, unlike InvoiceQuery's false; the remaining arguments match.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("PaymentMethodQuery", true, false, true, -1);

      QuickBooksDesktopMetadataField field;
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "ListID");
      field.Filterable = true;
      // Unlike TxnID, whose values are passed under TxnIDList, ListID predicates keep their own
      // name, with equality or IN at High priority.
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("ListID", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", null, FilterPriority.Highest)
      };
      // This AddField overload has no boolean after the length, whereas Name on InvoiceQuery
      // passes true.
      field = AddField(metadataObject, "Name", NativeType.String, 4, 31);
      field.Filterable = true;
      ScopeFilter descriptionSF1 = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.Any)
        {
          Child = new LikeFilter("LIKE", null, FilterPriority.Lowest)
        }
      };
      ScopeFilter descriptionSF2 = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("FullName", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field.Filter = new AggregateFilter(descriptionSF1, descriptionSF2);

      // The seven-argument overload used from here on inserts a boolean between the number and the
      // length.
      field = AddField(metadataObject, "IsActive", NativeType.Boolean, 5, false, 0, false);
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new BoolEnumFilter("ActiveStatus", null, "ActiveOnly", "InactiveOnly", "All", MetaFilterType.RefListOrBool)
      };

      // Of the three enum fields in this file, PaymentMethodType is the only one that is both
      // derived through MarkAsDerived and filterable.
      field = AddField(metadataObject, "PaymentMethodType", NativeType.Enum, 6, false, 100, true);
      MarkAsDerived(field, "PaymentMethodTypeExtra");
      field.Filterable = true;
      // Equality or IN on PaymentMethodType is passed under the same name at the lowest priority,
      // below the High priority of the ListID and FullName filters.
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("PaymentMethodType", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.Lowest)
      };
    }

    #endregion PaymentMethodQuery

    #region OtherListQuery

    /// <summary>
    /// Repeats PaymentMethodQuery's ListID, MetaData, Name and IsActive setup argument for
    /// argument; only the closing enum field differs.
    /// </summary>
    private void SetOtherListQueryMetadata()
    {
      QuickBooksDesktopMetadataObject metadataObject = AddObject("OtherListQuery", true, false, true, -1);

      QuickBooksDesktopMetadataField field;
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "ListID");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("ListID", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", null, FilterPriority.Highest)
      };
      field = AddField(metadataObject, "Name", NativeType.String, 4, 31);
      field.Filterable = true;
      ScopeFilter descriptionSF1 = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.Any)
        {
          Child = new LikeFilter("LIKE", null, FilterPriority.Lowest)
        }
      };
      ScopeFilter descriptionSF2 = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("FullName", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field.Filter = new AggregateFilter(descriptionSF1, descriptionSF2);

      field = AddField(metadataObject, "IsActive", NativeType.Boolean, 5, false, 0, false);
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new BoolEnumFilter("ActiveStatus", null, "ActiveOnly", "InactiveOnly", "All", MetaFilterType.RefListOrBool)
      };

      // ListType is derived through ListTypeExtra but, unlike PaymentMethodType, gets no filter.
      field = AddField(metadataObject, "ListType", NativeType.Enum, 6, false, 100, true);
      MarkAsDerived(field, "ListTypeExtra");
    }

    #endregion OtherListQuery

    #region TransferQuery

    /// <summary>
    /// Describes a transaction object whose header fields are followed by a DataExtRet array and
    /// two arrays whose rows belong to the TransferQueryLine and TransferQueryCustomFieldValue
    /// objects registered below.
    /// </summary>
    private void SetTransferQueryMetadata()
    {
      // This six-argument overload is shared with TxnDelRs and TxnQuery, and all three pass the
      // same values.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TransferQuery", true, true, true, 2, true);

      QuickBooksDesktopMetadataField field;

      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "TxnID");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("TxnIDList", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      // Same ModifiedOn range as the list objects, except that FromModifiedDate is passed as the
      // third argument instead of null.
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", "FromModifiedDate", FilterPriority.Highest)
      };

      field = AddField(metadataObject, "RefNumber", NativeType.Integer, 4, 0, false);
      AddObjectReferenceField(metadataObject, "FromAccountRefListID", "ListID", "FromAccountRef", NativeType.String, 5, false, 100, false)
        .ReferncedObject = "Account";
      AddObjectReferenceField(metadataObject, "FromAccountRefFullName", "FullName", "FromAccountRef", NativeType.String, 6, false, 41, false);
      // The ClassRef group is added from 7 with Account as its second argument; the next explicit
      // field is numbered 17, so no call in this method uses 8 through 16.
      AddCompositeFields(metadataObject, "ClassRef", "Account", 7);
      AddObjectReferenceField(metadataObject, "ToAccountRefListID", "ListID", "ToAccountRef", NativeType.String, 17, false, 100, false)
        .ReferncedObject = "Account";
      AddObjectReferenceField(metadataObject, "ToAccountRefFullName", "FullName", "ToAccountRef", NativeType.String, 18, false, 159, false);
      field = AddField(metadataObject, "TxnDate", NativeType.Date, 19, false, 0, false);
      field = AddField(metadataObject, "DueDate", NativeType.Date, 20, false, 0, false);
      field = AddField(metadataObject, "AmountInHomeCurrency", NativeType.Decimal, 21, 0, true);
      field = AddObjectReferenceField(metadataObject, "CurrencyRefListID", "ListID", "CurrencyRef", NativeType.String, 22, 100, true);
      field = AddObjectReferenceField(metadataObject, "CurrencyRefFullName", "FullName", "CurrencyRef", NativeType.String, 23, 64, true);
      field = AddField(metadataObject, "Memo", NativeType.String, 24, false, 20, true);
      field.Filterable = true;
      // Memo accepts equality or IN under its own name at High priority, inside an exists scope.
      field.Filter = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("Memo", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      AddObjectReferenceField(metadataObject, "AccountRefListID", "ListID", "AccountRef", NativeType.String, 25, false, 100, true);
      AddObjectReferenceField(metadataObject, "AccountRefFullName", "FullName", "AccountRef", NativeType.String, 26, false, 159, true);
      field = AddField(metadataObject, "ClassRefFullName", NativeType.String, 27, false, 159, true);
      field = AddField(metadataObject, "ExchangeRate", NativeType.String, 28, false, 4095, true);
      // The flag is set on the returned field without storing it, so the field variable still
      // refers to ExchangeRate at this point.
      AddField(metadataObject, "IsRecurring", NativeType.Boolean, 29, false, 0, true).NotNullOrEmptyOnUpdate = true;
      field = AddObjectReferenceField(metadataObject, "ItemRefListID", "ListID", "ItemRef", NativeType.String, 30, false, 100, true);
      field = AddObjectReferenceField(metadataObject, "ItemRefFullName", "FullName", "ItemRef", NativeType.String, 31, false, 159, true);
      field = AddField(metadataObject, "IsIncludeInAmount", NativeType.Boolean, 32, 0, true);
      AddField(metadataObject, "LineAmount", NativeType.Decimal, 33, false, 0, true).NotNullOrEmptyOnUpdate = true;
      // Status is added first and then made non-updateable; TxnDelRs and TxnQuery set the same
      // flag inline on the AddField result.
      field = AddField(metadataObject, "Status", NativeType.String, 34, false, 38, true);
      field.Updateable = false;
      // ObjectName copies ArrayObject, so ArrayObject must be assigned first. Its include element
      // is AvailableMetaData with 101, while the Lines and Value arrays use IncludeRetElement with
      // 100.
      field = AddField(metadataObject, "DataExtRet", NativeType.Array, 35, false, 0, true);
      field.ArrayObject = "DataExtRet";
      field.ObjectName = field.ArrayObject;
      field.IncludeElement = new QueryIncludeElement("AvailableMetaData", 101);
      field.Updateable = false;
      // Lines is built with Line as its second name, and its ArrayObject must equal the object
      // name that SetTransferQueryLinesMetadata registers, TransferQueryLine.
      field = AddArrayField(metadataObject, "Lines", "Line", NativeType.Array, 36, false, 0);
      field.ArrayObject = "TransferQueryLine";
      field.ObjectName = "TransferQueryLine";
      field.Array = true;
      field.IncludeElement = new QueryIncludeElement("IncludeRetElement", 100);
      // Value links to TransferQueryCustomFieldValue in the same way, with CustomField as its
      // second name.
      field = AddArrayField(metadataObject, "Value", "CustomField", NativeType.Array, 37, false, 0);
      field.ArrayObject = "TransferQueryCustomFieldValue";
      field.ObjectName = "TransferQueryCustomFieldValue";
      field.Array = true;
      field.IncludeElement = new QueryIncludeElement("IncludeRetElement", 100);
    }

    private void SetTransferQueryLinesMetadata()
    {
      // The four-argument AddObject takes the child name, the parent TransferQuery and the same
      // Line name that the parent's Lines field passes.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TransferQueryLine", "TransferQuery", "Line", 1);
      // LineAdd and LineMod are stored as the add and modify tags, and IsLine is set before
      // SetLinesMetadataFields adds the line fields for the given parent.
      metadataObject.AddTag = "LineAdd";
      metadataObject.ModTag = "LineMod";
      metadataObject.IsLine = true;
      SetLinesMetadataFields(metadataObject, "TransferQuery");
    }

    private void SetTransferQueryLines3CustomFieldValueMetadata()
    {
      // Child object behind the parent's Value array, paired with it through the CustomField name.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TransferQueryCustomFieldValue", "TransferQuery", "CustomField", 1);
      metadataObject.AddTag = "CustomFieldAdd";
      metadataObject.ModTag = "CustomFieldMod";
      metadataObject.IsLine = true;
      AddCustomFieldValueFields(metadataObject);
      // After the custom-field columns, a field named after the parent, TransferQuery, is added
      // with the boolean true.
      AddField(metadataObject, "TransferQuery", true);
    }
    #endregion TransferQuery

    #region TxnDelRs

    /// <summary>
    /// Apart from DataExtRet this object has no array fields, so unlike TransferQuery and TxnQuery
    /// it has no child line or custom-field objects here.
    /// </summary>
    private void SetTxnDelRsMetadata()
    {
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TxnDelRs", true, true, true, 2, true);

      QuickBooksDesktopMetadataField field;

      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "TxnID");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("TxnIDList", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", "FromModifiedDate", FilterPriority.Highest)
      };

      field = AddField(metadataObject, "RefNumber", NativeType.Integer, 4, 0, false);
      // The ListID half of BankAccountRef references BankAccount, while the FullName half carries
      // no referenced object.
      AddObjectReferenceField(metadataObject, "BankAccountRefListID", "ListID", "BankAccountRef", NativeType.String, 5, false, 100, false)
        .ReferncedObject = "BankAccount";
      AddObjectReferenceField(metadataObject, "BankAccountRefFullName", "FullName", "BankAccountRef", NativeType.String, 6, false, 209, false);
      field = AddField(metadataObject, "TxnDate", NativeType.Date, 7, false, 0, false);
      field = AddField(metadataObject, "Memo", NativeType.String, 8, false, 20, true);
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("Memo", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = AddObjectReferenceField(metadataObject, "EntityRefListID", "ListID", "EntityRef", NativeType.String, 9, false, 100, false);
      field = AddObjectReferenceField(metadataObject, "EntityRefFullName", "FullName", "EntityRef", NativeType.String, 10, false, 159, false);
      AddObjectReferenceField(metadataObject, "RemitToRefListID", "ListID", "RemitToRef", NativeType.String, 11, false, 100, true);
      AddObjectReferenceField(metadataObject, "RemitToRefFullName", "FullName", "RemitToRef", NativeType.String, 12, false, 159, true);
      // The FOB pair and Quantity are flagged NotNullOrEmptyOnUpdate directly on each returned
      // field.
      AddObjectReferenceField(metadataObject, "FOBListID", "ListID", "FOB", NativeType.String, 13, false, 100, true)
        .NotNullOrEmptyOnUpdate = true;
      AddObjectReferenceField(metadataObject, "FOBFullName", "FullName", "FOB", NativeType.String, 14, false, 159, true)
        .NotNullOrEmptyOnUpdate = true;
      AddField(metadataObject, "Quantity", NativeType.Quantity, 15, false, 0, true)
        .NotNullOrEmptyOnUpdate = true;
      field = AddField(metadataObject, "PO", NativeType.String, 16, false, 50, true);
      AddObjectReferenceField(metadataObject, "CustomerRefListID", "ListID", "CustomerRef", NativeType.String, 17, 100, true);
      AddObjectReferenceField(metadataObject, "CustomerRefFullName", "FullName", "CustomerRef", NativeType.String, 18, 159, true);
      field = AddField(metadataObject, "Rate", NativeType.Price, 19, false, 0, false);
      field = AddField(metadataObject, "Amount", NativeType.Amount, 20, false, 0, false);
      field = AddField(metadataObject, "Subtotal", NativeType.Amount, 21, 0, true);
      field = AddField(metadataObject, "CustomerMemo", NativeType.String, 22, false, 4095, true);
      AddObjectReferenceField(metadataObject, "TemplateRefListID", "ListID", "TemplateRef", NativeType.String, 23, false, 100, false)
        .ReferncedObject = "Template";
      AddObjectReferenceField(metadataObject, "TemplateRefFullName", "FullName", "TemplateRef", NativeType.String, 24, false, 159, false);
      // Unlike TransferQuery, which adds its class reference through AddCompositeFields, this
      // object declares the pair explicitly under the group name ClassRefTag.
      AddObjectReferenceField(metadataObject, "ClassRefListID", "ListID", "ClassRefTag", NativeType.String, 25, false, 100, true)
        .ReferncedObject = "Class";
      AddObjectReferenceField(metadataObject, "ClassRefFullNameValue", "FullName", "ClassRefTag", NativeType.String, 26, false, 159, true);
      field = AddField(metadataObject, "ShipDate", NativeType.Date, 27, false, 0, true);
      field = AddField(metadataObject, "DueDate", NativeType.Date, 28, false, 0, true);
      field = AddField(metadataObject, "IsIncludeInAmount", NativeType.Boolean, 29, 0, true);
      AddField(metadataObject, "Status", NativeType.String, 30, false, 38, true)
        .Updateable = false;
      // As in TransferQuery, ObjectName is copied from ArrayObject, so the two assignments keep
      // this order.
      field = AddField(metadataObject, "DataExtRet", NativeType.Array, 31, 0, true);
      field.ArrayObject = "DataExtRet";
      field.ObjectName = field.ArrayObject;
      field.IncludeElement = new QueryIncludeElement("AvailableMetaData", 101);
    }

    #endregion TxnDelRs

    #region TxnQuery

    /// <summary>
    /// Uses the same identifier and MetaData filters as TransferQuery, adds payee, vendor, address
    /// and payment-state fields, and backs its Lines and Value arrays with TxnQueryLine and
    /// TxnQueryCustomFieldValue.
    /// </summary>
    private void SetTxnQueryMetadata()
    {
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TxnQuery", true, true, true, 2, true);

      QuickBooksDesktopMetadataField field;

      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "TxnID");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ScopeExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("TxnIDList", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      field = (QuickBooksDesktopMetadataField)metadataObject.Fields.Single(f => f.Name == "MetaData");
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.AnnotationExpression, PredicateScope.One)
      {
        Child = new IntervalFilter(">=ModifiedOnFrom", "<=ModifiedOn", "FromModifiedDate", FilterPriority.Highest)
      };

      // Results that need no further setting are discarded; only fields that get more properties
      // are stored in field.
      AddField(metadataObject, "RefNumber", NativeType.Integer, 4, 0, false);
      AddObjectReferenceField(metadataObject, "PayeeRefListID", "ListID", "PayeeRef", NativeType.String, 5, false, 100, false)
        .ReferncedObject = "Template";
      AddObjectReferenceField(metadataObject, "PayeeRefFullName", "FullName", "PayeeRef", NativeType.String, 6, false, 159, false);
      AddObjectReferenceField(metadataObject, "VendorRefListID", "ListID", "VendorRef", NativeType.String, 7, false, 100, true);
      AddObjectReferenceField(metadataObject, "VendorRefFullName", "FullName", "VendorRef", NativeType.String, 8, false, 159, true);
      field = AddField(metadataObject, "Memo", NativeType.String, 9, false, 20, true);
      field.Filterable = true;
      field.Filter = new ScopeFilter(ScopeOption.ExistsExpression, PredicateScope.One)
      {
        Child = new SimpleFilter("Memo", null, QueryFilters.Equals | QueryFilters.In, FilterPriority.High)
      };
      AddField(metadataObject, "TxnDate", NativeType.Date, 10, false, 0, false);
      AddField(metadataObject, "Amount", NativeType.Amount, 11, 0, true);
      AddObjectReferenceField(metadataObject, "CurrencyRefListID", "ListID", "CurrencyRef", NativeType.String, 12, 100, true);
      AddObjectReferenceField(metadataObject, "CurrencyRefFullName", "FullName", "CurrencyRef", NativeType.String, 13, 64, true);
      AddField(metadataObject, "Balance", NativeType.Amount, 14, 0, true);
      AddField(metadataObject, "ExchangeRate", NativeType.String, 15, false, 4095, true);
      // The Address group is added from 16 with an empty second argument; the next explicit number
      // is 26, so no call here uses 17 through 25.
      AddCompositeFields(metadataObject, "Address", string.Empty, 16);
      AddField(metadataObject, "IsPending", NativeType.Boolean, 26, 0, true);
      AddField(metadataObject, "IsPaid", NativeType.Boolean, 27, false, 0, false);
      AddField(metadataObject, "IsRecurring", NativeType.Boolean, 28, false, 0, true).NotNullOrEmptyOnUpdate = true;
      AddObjectReferenceField(metadataObject, "ItemRefListID", "ListID", "ItemRef", NativeType.String, 29, false, 100, true);
      AddObjectReferenceField(metadataObject, "ItemRefFullName", "FullName", "ItemRef", NativeType.String, 30, false, 159, true);
      AddField(metadataObject, "LineAmount", NativeType.Decimal, 31, false, 0, true).NotNullOrEmptyOnUpdate = true;
      AddField(metadataObject, "Status", NativeType.String, 32, false, 38, true).Updateable = false;
      field = AddField(metadataObject, "DataExtRet", NativeType.Array, 33, false, 0, true);
      // Unlike TransferQuery and TxnDelRs, which use DataExtRet, this array names
      // TxnQueryDataExtRet.
      field.ArrayObject = "TxnQueryDataExtRet";
      field.ObjectName = field.ArrayObject;
      field.IncludeElement = new QueryIncludeElement("AvailableMetaData", 101);
      field.Updateable = false;
      // ArrayObject is set before ObjectName copies it, and the value must equal the name
      // SetTxnQueryLinesMetadata registers.
      field = AddArrayField(metadataObject, "Lines", "Line", NativeType.Array, 34, false, 0);
      field.ArrayObject = "TxnQueryLine";
      field.ObjectName = field.ArrayObject;
      field.Array = true;
      field.IncludeElement = new QueryIncludeElement("IncludeRetElement", 100);
      // Value links to TxnQueryCustomFieldValue, the name SetTxnQueryCustomFieldValueMetadata
      // registers with CustomField.
      field = AddArrayField(metadataObject, "Value", "CustomField", NativeType.Array, 35, false, 0);
      field.ArrayObject = "TxnQueryCustomFieldValue";
      field.ObjectName = field.ArrayObject;
      field.Array = true;
      field.IncludeElement = new QueryIncludeElement("IncludeRetElement", 100);
    }

    private void SetTxnQueryLinesMetadata()
    {
      // Registers the Lines child under TxnQuery with the Line name, mirroring TransferQueryLine.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TxnQueryLine", "TxnQuery", "Line", 1);
      metadataObject.AddTag = "LineAdd";
      metadataObject.ModTag = "LineMod";
      metadataObject.IsLine = true;
      SetLinesMetadataFields(metadataObject, "TxnQuery");
    }

    private void SetTxnQueryCustomFieldValueMetadata()
    {
      // Registers the Value child under TxnQuery with the CustomField name, with the same add and
      // modify tags as TransferQuery's custom-field object.
      QuickBooksDesktopMetadataObject metadataObject = AddObject("TxnQueryCustomFieldValue", "TxnQuery", "CustomField", 1);
      metadataObject.AddTag = "CustomFieldAdd";
      metadataObject.ModTag = "CustomFieldMod";
      metadataObject.IsLine = true;
      AddCustomFieldValueFields(metadataObject);
      // As for TransferQuery, a field named after the parent is added last with the boolean true.
      AddField(metadataObject, "TxnQuery", true);
    }

    #endregion TxnQuery
  }

  #endregion QuickBooksDesktopMetadata
}
