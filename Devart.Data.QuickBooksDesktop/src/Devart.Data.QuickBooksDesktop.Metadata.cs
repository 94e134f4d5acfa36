/*
 * Builds the metadata for the Deposit, DepositLine, Check, CheckLine, CheckLineGroup and
 * JournalCreditLine objects inside QuickBooksDesktopMetadata, with one private method per object.
 * Each method gets a metadata object from CreateObject. It then either looks up fields the object
 * already holds, through GetField or Fields.Single, or adds new ones with CreateField, and sets
 * flags, referenced objects and filters on them. Only the Deposit and Check methods set AddTag and
 * ModTag and call RegisterMetaObject, and they do so before configuring fields. Filters are trees:
 * a ScopeFilter wraps one child filter, and an AggregateFilter holds an array of ScopeFilters for
 * one field.
 */
using System;
using System.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop {
  internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase {
  #region CreateDepositObject
  /// <summary>
  /// Builds the Deposit object in four steps: create it from the names "Deposit",
  /// "DepositExtended", "Deposit" and 1, set the add and modify tags, register it, and then
  /// configure the RefNumber, AccountRef and ListId fields and add TxnDate and Memo.
  /// </summary>
  private void CreateDepositObject() {
    QuickBooksDesktopMetadataObject depositObj = CreateObject(@"Deposit", @"DepositExtended", @"Deposit", 1);
    depositObj.AddTag = @"DepositAdd";
    depositObj.ModTag = @"DepositMod";
    RegisterMetaObject(depositObj);

    #region Fields for Deposit
    // RefNumber is not created here; GetField reads it from the object CreateObject returned. The
    // explicit cast throws InvalidCastException if GetField hands back another field type, and a
    // null result fails with NullReferenceException on the next assignment.
    QuickBooksDesktopMetadataField depositRefnumberField = (QuickBooksDesktopMetadataField) depositObj.GetField(@"RefNumber");
    depositRefnumberField.SurrogateKey = true;
    depositRefnumberField.Filterable = true;
    // The filter is a ScopeFilter built with (0, 0) whose single child is a SimpleFilter on
    // RefNumber with QueryFilters.Equals alone. The Check object builds an identical tree for its
    // own RefNumber.
    depositRefnumberField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(@"RefNumber", null, QueryFilters.Equals, 0) };

    // AccountRef and ListId form a pair. AccountRef is marked IsParentId and names Account as its
    // referenced object, and ListId below is marked IsChildId. ListId is given the dotted path
    // ListAccountRef.ListId, which is the same path the AccountRef filter matches on.
    QuickBooksDesktopMetadataField depositAccountRefField = CreateField(depositObj, @"AccountRef", @"ListAccountRef", NativeType.String, 1, false, 100);
    depositAccountRefField.ReferncedObject = @"Account";
    depositAccountRefField.Virtual = true;
    depositAccountRefField.IsParentId = true;
    depositAccountRefField.Filterable = true;
    // Unlike RefNumber's filter, this ScopeFilter is built with (1, 0), and its SimpleFilter
    // targets the dotted path ListAccountRef.ListId rather than the field's own name AccountRef.
    depositAccountRefField.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(@"ListAccountRef.ListId", null, QueryFilters.Equals, 0) };

    // The second argument extends AccountRef's "ListAccountRef" name with ".ListId", which ties
    // this child field to the parent field above it.
    QuickBooksDesktopMetadataField depositListIDField = CreateField(depositObj, @"ListId", @"ListAccountRef.ListId", NativeType.String, 2, false, 20);
    depositListIDField.IsChildId = true;

    QuickBooksDesktopMetadataField depositTxnDateField = CreateField(depositObj, @"TxnDate", NativeType.Date, 3, false, 0, true);
    QuickBooksDesktopMetadataField depositMemoField = CreateField(depositObj, @"Memo", NativeType.String, 4, false, 4095, true);
    #endregion
  }

  /// <summary>
  /// Creates DepositLine through the one-argument CreateObject overload and discards the returned
  /// object, so this method sets no fields, tags or filters and does not call RegisterMetaObject.
  /// </summary>
  private void CreateDepositLineObject() {
    CreateObject(@"DepositLine");
  }

  /// <summary>
  /// Builds the Check object in the same order as Deposit: create, set the CheckAdd and CheckMod
  /// tags, register, then configure RefNumber, AccountRef and ListId and add further fields.
  /// </summary>
  private void CreateCheckObject() {
    QuickBooksDesktopMetadataObject checkObj = CreateObject(@"Check", @"CheckExtended", @"Check", 1);
    checkObj.AddTag = @"CheckAdd";
    checkObj.ModTag = @"CheckMod";
    RegisterMetaObject(checkObj);

    #region Fields for Check
    // Same lookup as in Deposit. RefNumber must already exist on the object from CreateObject, and
    // a null from GetField would fail on the next line.
    QuickBooksDesktopMetadataField checkRefNumberField = (QuickBooksDesktopMetadataField) checkObj.GetField(@"RefNumber");
    checkRefNumberField.SurrogateKey = true;
    checkRefNumberField.Filterable = true;
    checkRefNumberField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(@"RefNumber", null, QueryFilters.Equals, 0) };

    // Same AccountRef setup as in Deposit, except that ReferncedObject is assigned last instead of
    // first.
    QuickBooksDesktopMetadataField checkAccountRefField = CreateField(checkObj, @"AccountRef", @"ListAccountRef", NativeType.String, 1, false, 100);
    checkAccountRefField.Virtual = true;
    checkAccountRefField.IsParentId = true;
    checkAccountRefField.Filterable = true;
    checkAccountRefField.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(@"ListAccountRef.ListId", null, QueryFilters.Equals, 0) };
    checkAccountRefField.ReferncedObject = @"Account";

    // ListId here uses a shorter CreateField overload without the ListAccountRef.ListId path that
    // Deposit's ListId carries. It is still marked IsChildId to pair with the parent AccountRef
    // above.
    QuickBooksDesktopMetadataField ListID = CreateField(checkObj, @"ListId", NativeType.String, 2, 41);
    ListID.IsChildId = true;

    CreateField(checkObj, string.Empty, string.Empty, 3);
    
    
    // IsTaxIncluded takes the number 13, while the fields before it in this method stop at 3;
    // nothing in this method creates the numbers in between.
    QuickBooksDesktopMetadataField checkIsTaxField = CreateField(checkObj,  @"IsTaxIncluded", NativeType.Boolean, 13, false, 0, true);
    #endregion
  }

  /// <summary>
  /// Builds CheckLine using the overload that takes three true flags and -1. It configures filters
  /// on four fields and then adds a long run of plain, Enum and Array fields. It sets no AddTag or
  /// ModTag and does not call RegisterMetaObject.
  /// </summary>
  private void CreateCheckLineObject() {
    QuickBooksDesktopMetadataObject checkLineObj = CreateObject(@"CheckLine", true, true, true, -1);
    #region Field for CheckLine
    // ListId and TxnDate are looked up rather than created, so CreateObject must already have
    // added them. Single throws InvalidOperationException if no field has exactly that name or if
    // more than one does. The == match is case-sensitive, so "ListId" would not find a field named
    // "ListID".
    QuickBooksDesktopMetadataField checkLineListIdField = (QuickBooksDesktopMetadataField)checkLineObj.Fields.Single(f => f.Name == "ListId");
    checkLineListIdField.Filterable = true;
    // QueryFilters.Equals | QueryFilters.In puts both flags into one value, so this SimpleFilter
    // carries both operators, unlike the Equals-only filters on Deposit and Check.
    checkLineListIdField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(@"ListId", null, QueryFilters.Equals | QueryFilters.In, 0) };

    // The same local is reused to hold the TxnDate field, so from here on it no longer refers to
    // ListId.
    checkLineListIdField = (QuickBooksDesktopMetadataField)checkLineObj.Fields.Single(f => f.Name == "TxnDate");
    checkLineListIdField.Filterable = true;
    // TxnDate gets an IntervalFilter that names TxnDate in both of its first two arguments,
    // wrapped in a ScopeFilter built with (2, 0).
    checkLineListIdField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(@"TxnDate", "TxnDate", null, 2) };

    // TxnID is added here rather than looked up, using the overload with a trailing true. The
    // created fields start their numbering at 4.
    QuickBooksDesktopMetadataField checkLineObjIDFld = CreateField(checkLineObj, @"TxnID", NativeType.String, 4, 41, true);
    checkLineObjIDFld.Filterable = true;
    // TxnID's filter is an AggregateFilter of two ScopeFilters. The first, built with (2, 0),
    // nests another ScopeFilter (0, 3) around a LikeFilter. The second, built with (1, 0), holds a
    // SimpleFilter with both Equals and In set. CheckLineGroup and JournalCreditLine build the
    // same tree.
    checkLineObjIDFld.Filter = new AggregateFilter(new ScopeFilter[] { new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter(@"TxnId", null, 3) } }, new ScopeFilter(1, 0) { Child = new SimpleFilter(@"TxnID", null, QueryFilters.Equals | QueryFilters.In, 0) } });

    QuickBooksDesktopMetadataField checkLineObjIsPaidFld = CreateField(checkLineObj, @"IsPaid", NativeType.Boolean, 5, false, 0, false);
    checkLineObjIsPaidFld.Filterable = true;
    // IsPaid uses a BoolEnumFilter given the string arguments "1", "F" and "T" plus the number 1,
    // inside a ScopeFilter (2, 0). The same filter is repeated on CheckLineGroup and
    // JournalCreditLine.
    checkLineObjIsPaidFld.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(@"IsPaid", null, @"1", @"F", @"T", 1) };
    CreateField(checkLineObj, @"TimeCreated", NativeType.String, 6, false, 15, true);
    CreateField(checkLineObj, @"TimeModified", NativeType.String, 7, false, 25, true);
    CreateField(checkLineObj, @"EditSequence", NativeType.String, 8, false, 5, true);
    CreateField(checkLineObj, @"TxnNumber", NativeType.String, 9, false, 25, true);
    CreateField(checkLineObj, @"RefNumber", NativeType.String, 10, false, 41, true);
    // Amount and Memo use the four-name overload with "ExpenseLineRet" as the third name. Each
    // sets NotNullOrEmptyOnUpdate directly on the field that CreateField returns, without keeping
    // a local.
    CreateField(checkLineObj, @"Amount", @"ListID", @"ExpenseLineRet", NativeType.String, 11, false, 100, true).NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObj, @"Memo", @"FullName", @"ExpenseLineRet", NativeType.String, 12, false, 209, true).NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObj, @"BillableStatus", NativeType.String, 13, false, 31, true);
    CreateField(checkLineObj, @"ItemInventoryRefLineID", NativeType.String, 14, false, 64, true);
    CreateField(checkLineObj, @"Cost", NativeType.Amount, 15, false, 0, true);
    // CostBasisMethod uses the two-argument overload with only a name and 16, with no type. The
    // next field jumps to 21.
    CreateField(checkLineObj, @"CostBasisMethod", 16);
    CreateField(checkLineObj, @"ItemDesc", NativeType.String, 21, false, 41, true);
    CreateField(checkLineObj, @"Other1", NativeType.String, 22, false, 21, true);
    CreateField(checkLineObj, @"ReceiptHistory", NativeType.String, 23, false, 21, true);
    CreateField(checkLineObj, @"Share_CapitalAccountBalance", NativeType.String, 24, false, 21, true);
    CreateField(checkLineObj, @"CapitalAccountChangeType", NativeType.String, 25, false, 10, true);
    CreateField(checkLineObj, @"InSettlement", NativeType.String, 26, false, 21, true);
    CreateField(checkLineObj, @"InSettlementAccount", NativeType.String, 27, false, 21, true);
    CreateField(checkLineObj, @"RetainedEarnings", NativeType.String, 28, false, 11, true);
    CreateField(checkLineObj, @"PrivateNote", NativeType.String, 29, false, 1023, true);

    // EquityListRef is an Array field: NativeType.Array is passed to CreateField, and then
    // ArrayObject, ObjectName and Array are all set, with both names equal to "EquityListRef". The
    // next few fields pass EquityListRef as one of their name arguments.
    QuickBooksDesktopMetadataField checkLineEquityListRefField = CreateField(checkLineObj, @"EquityListRef", @"ListId", NativeType.Array, 30, false, 0);
    checkLineEquityListRefField.NotNullOrEmptyOnUpdate = true;
    checkLineEquityListRefField.ArrayObject = @"EquityListRef";
    checkLineEquityListRefField.ObjectName = @"EquityListRef";
    checkLineEquityListRefField.Array = true;
    
    QuickBooksDesktopMetadataField checkLineEquityRefFullName = CreateField(checkLineObj, @"FullName", @"EquityListRef", @"ListId", NativeType.String, 31, false, 40, true);
    QuickBooksDesktopMetadataField checkLineEquityRefClassRefField = CreateField(checkLineObj, @"ClassRef", @"FullName", @"EquityListRef", NativeType.String, 32, false, 255, true);
    // Enum fields here follow a two-step pattern. CreateField with NativeType.Enum returns the
    // field, and then a second CreateField call is made at once, taking that field instead of the
    // object plus a single name such as "ClassID". Every Enum field in this method is followed by
    // such a call.
    QuickBooksDesktopMetadataField checkLineEquityClassRefEnumField = CreateField(checkLineObj, @"ClassRef", @"ListID", @"EquityListRef", NativeType.Enum, 33, false, 100, true);
    checkLineEquityClassRefEnumField.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineEquityClassRefEnumField, @"ClassID");
    QuickBooksDesktopMetadataField checkLineEquityFullName = CreateField(checkLineObj, @"FullName", @"EquityListRef", @"FullName", NativeType.String, 34, false, 40, true);

    // EquityTxnLineRestrictionRef ends with false where the neighbouring Enum fields end with
    // true, and it is not marked NotNullOrEmptyOnUpdate.
    QuickBooksDesktopMetadataField checkLineObjEquityRestrict = CreateField(checkLineObj, @"EquityTxnLineRestrictionRef", NativeType.Enum, 37, false, 100, false);
    CreateField(checkLineObjEquityRestrict, @"EquityTxnLineRestrictionID");

    QuickBooksDesktopMetadataField checkLineObjAffectsRealized = CreateField(checkLineObj, @"AffectsRealizedGainLossRef", NativeType.Enum, 38, false, 100, true);
    checkLineObjAffectsRealized.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjAffectsRealized, @"AffectsRealizedGainLossID");

    // GainLossUnrealizedAccountRef and GainLossAccountRef pass "AffectsRealizedGainLossID" to
    // their follow-up call, the same name that AffectsRealizedGainLossRef uses.
    QuickBooksDesktopMetadataField checkLineObjUnrealized = CreateField(checkLineObj, @"GainLossUnrealizedAccountRef", NativeType.Enum, 39, false, 100, true);
    checkLineObjUnrealized.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjUnrealized, @"AffectsRealizedGainLossID");
    
    QuickBooksDesktopMetadataField checkLineObjGainLoss = CreateField(checkLineObj, @"GainLossAccountRef", NativeType.Enum, 40, false, 100, true);
    checkLineObjGainLoss.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjGainLoss, @"AffectsRealizedGainLossID");
    
    // The checkLineObjGainLoss local is reassigned to the new GainLossClassRef field. Updateable =
    // false and the "ClassID" follow-up therefore apply to GainLossClassRef, not to
    // GainLossAccountRef.
    checkLineObjGainLoss = CreateField(checkLineObj, @"GainLossClassRef", NativeType.Enum, 41, false, 100, true);
    checkLineObjGainLoss.Updateable = false;
    CreateField(checkLineObjGainLoss, @"ClassID");
    // CapitalGain, Valuation and OrigBasis are plain Date fields with no flags. OrigTxnDate,
    // UnremainedCost and HoldbackPercent are Date fields that also get NotNullOrEmptyOnUpdate.
    CreateField(checkLineObj, @"CapitalGain", NativeType.Date, 42, false, 0, true);
    QuickBooksDesktopMetadataField checkLineObjOrigTXNDate = CreateField(checkLineObj, @"OrigTxnDate", NativeType.Date, 43, false, 0, true);
    checkLineObjOrigTXNDate.NotNullOrEmptyOnUpdate = true;
    QuickBooksDesktopMetadataField checkLineObjUnremCost = CreateField(checkLineObj, @"UnremainedCost", NativeType.Date, 44, false, 0, true);
    checkLineObjUnremCost.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObj, @"Valuation", NativeType.Date, 45, false, 0, true);
    CreateField(checkLineObj, @"OrigBasis", NativeType.Date, 46, false, 0, true);
    // InitGainLossAccountRef, SaleGainLossAccountRef and HoldbackAmount all pass "LineClassID" to
    // their enum follow-up call.
    QuickBooksDesktopMetadataField checkLineObjInitGainLossAcc = CreateField(checkLineObj, @"InitGainLossAccountRef", NativeType.Enum, 47, false, 100, true);
    checkLineObjInitGainLossAcc.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjInitGainLossAcc, @"LineClassID");
    QuickBooksDesktopMetadataField checkLineObjOverrideItem = CreateField(checkLineObj, @"OverrideItemAccountRef", NativeType.Enum, 48, false, 100, true);
    checkLineObjOverrideItem.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjOverrideItem, @"OverrideItemAccountID");
    QuickBooksDesktopMetadataField checkLineObjSaleGainLoss = CreateField(checkLineObj, @"SaleGainLossAccountRef", NativeType.Enum, 49, false, 100, true);
    checkLineObjSaleGainLoss.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjSaleGainLoss, @"LineClassID");
    // BasisHoldback is a plain String field with none of the flags set on the Enum fields around
    // it.
    CreateField(checkLineObj, @"BasisHoldback", NativeType.String, 50, false, 25, true);
    QuickBooksDesktopMetadataField checkLineObjHoldbackAmt = CreateField(checkLineObj, @"HoldbackAmount", NativeType.Enum, 51, false, 100, true);
    checkLineObjHoldbackAmt.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjHoldbackAmt, @"LineClassID");
    QuickBooksDesktopMetadataField checkLineObjHoldbackPercent = CreateField(checkLineObj, @"HoldbackPercent", NativeType.Date, 52, false, 0, true);
    checkLineObjHoldbackPercent.NotNullOrEmptyOnUpdate = true;

    // AccountTypeRef and CreditTransactionHoldingID close the Enum run. In both,
    // NotNullOrEmptyOnUpdate is set before the follow-up CreateField call.
    QuickBooksDesktopMetadataField checkLineObjTypeRef = CreateField(checkLineObj, @"AccountTypeRef", NativeType.Enum, 53, false, 100, true);
    checkLineObjTypeRef.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjTypeRef, @"AccountTypeID");
    QuickBooksDesktopMetadataField checkLineObjHoldingID = CreateField(checkLineObj, @"CreditTransactionHoldingID", NativeType.Enum, 54, false, 100, true);
    checkLineObjHoldingID.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjHoldingID, @"CreditTransactionHoldingID");

    CreateField(checkLineObj, @"External_GUID", NativeType.String, 55, false, 99, true);
    CreateField(checkLineObj, @"DataExt", NativeType.String, 56, false, 4095, true);

    // DataExtRet is set up the same way as EquityListRef, as an Array field whose ArrayObject and
    // ObjectName both equal its name. OwnerID and DataExt after it pass "DataExtRet" as their
    // third argument.
    QuickBooksDesktopMetadataField checkLineObjDataExtRetRef = CreateField(checkLineObj, @"DataExtRet", @"DataExtRet", NativeType.Array, 57, false, 0);
    checkLineObjDataExtRetRef.NotNullOrEmptyOnUpdate = true;
    checkLineObjDataExtRetRef.ArrayObject = @"DataExtRet";
    checkLineObjDataExtRetRef.ObjectName = @"DataExtRet";
    checkLineObjDataExtRetRef.Array = true;

    CreateField(checkLineObj, @"OwnerID", @"ListID", @"DataExtRet", NativeType.String, 58, false, 100, true);
    CreateField(checkLineObj, @"DataExt", @"FullName", @"DataExtRet", NativeType.String, 59, false, 31, true);

    QuickBooksDesktopMetadataField checkLineObjValueType = CreateField(checkLineObj, @"DataExtValue", @"DataExtType", @"DataExtValue", NativeType.Enum, 60, false, 100, true);
    checkLineObjValueType.NotNullOrEmptyOnUpdate = true;

    CreateField(checkLineObjValueType, @"DataExtValueType");
    // OwnerID and DataExt are created again with "DataExtDef" as the third name, so the same first
    // names occur under more than one group in this object.
    CreateField(checkLineObj, @"OwnerID", @"ListID", @"DataExtDef", NativeType.String, 61, false, 100, true);
    CreateField(checkLineObj, @"DataExt", @"FullName", @"DataExtDef", NativeType.String, 62, false, 159, true);
    
    // The checkLineObjValueType local is reused for a new Array field, so the DataExtValueType
    // follow-up made above stays attached to the earlier Enum field.
    checkLineObjValueType = CreateField(checkLineObj, @"DataExtValue", @"DataExtValue", @"DataExtValue", NativeType.Array, 63, false, 0, true);
    checkLineObjValueType.ArrayObject = @"DataExtValue";
    checkLineObjValueType.ObjectName = @"DataExtValue";
    checkLineObjValueType.Array = true;
    
    QuickBooksDesktopMetadataField checkLineObjDataExtValue = CreateField(checkLineObj, @"DataExtValue", @"DataExtValue", @"DataExtValue", NativeType.Enum, 64, false, 100, true);
    checkLineObjDataExtValue.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjDataExtValue, @"DataExtValueType");

    // Many DataExtValue entries from here on share the same second and third names and differ only
    // in the first name, type and number. Some first names use a dotted form such as
    // "DataExtValue.DataExtValue" and "DataExtValue.Date".
    CreateField(checkLineObj, @"DataExtValue.DataExtValue", @"OwnerID", @"DataExtValue", NativeType.String, 65, false, 50, true);
    // checkLineObjDataExtType1 is an Enum field whose follow-up name is "ExcludedCompanyID". The
    // same local is reassigned further down.
    QuickBooksDesktopMetadataField checkLineObjDataExtType1 = CreateField(checkLineObj, @"DataExtType", @"DataExtValue", @"DataExtValue", NativeType.Enum, 66, false, 100, true);
    checkLineObjDataExtType1.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjDataExtType1, @"ExcludedCompanyID");
    CreateField(checkLineObj, @"DataExtName", @"DataExtValue", @"DataExtValue", NativeType.String, 67, false, 50, true);
    CreateField(checkLineObj, @"DataExtValue", @"DataExtValue", @"DataExtValue", NativeType.String, 68, false, 50, true);
    CreateField(checkLineObj, @"DataExtValue.DataExtValue", @"DataExtValue", @"DataExtValue", NativeType.Boolean, 69, false, 0, true);
    QuickBooksDesktopMetadataField checkLineObjValueDataExt = CreateField(checkLineObj, @"DataExt", @"DataExtValue", @"DataExtValue", NativeType.String, 70, false, 50, true);
    checkLineObjValueDataExt.NotNullOrEmptyOnUpdate = true;
   
    QuickBooksDesktopMetadataField checkLineObjDate = CreateField(checkLineObj, @"DataExtValue.Date", @"DataExtValue", @"DataExtValue", NativeType.Date, 71, false, 0, true);
    checkLineObjDate.NotNullOrEmptyOnUpdate = true;
    // From 72 on, the entries repeat the DataExtValue group with "DataExtValueEx" as the second
    // and third names.
    CreateField(checkLineObj, @"OwnerID", @"DataExtValueEx", @"DataExtValueEx", NativeType.String, 72, false, 50, true);
    
    // Reassigning checkLineObjDataExtType1 leaves the earlier ExcludedCompanyID follow-up with the
    // earlier DataExtType field. The DataExtValueType follow-up goes to this new field.
    checkLineObjDataExtType1 = CreateField(checkLineObj, @"DataExtValue", @"DataExtValueEx", @"DataExtValueEx", NativeType.Enum, 73, false, 100, true);
    checkLineObjDataExtType1.NotNullOrEmptyOnUpdate = true;
    CreateField(checkLineObjDataExtType1, @"DataExtValueType");
    CreateField(checkLineObj, @"ExcludedCompanyID", @"DataExtValueEx", @"DataExtValueEx", NativeType.String, 74, false, 50, true);
    CreateField(checkLineObj, @"DataExtName", @"DataExtValueEx", @"DataExtValueEx", NativeType.String, 75, false, 50, true);
    CreateField(checkLineObj, @"DataExtValueEx.DataExtValue", @"DataExtValueEx", @"DataExtValueEx", NativeType.Boolean, 76, false, 0, true);
    // NotNullOrEmptyOnUpdate is set directly on the returned field in the same statement.
    CreateField(checkLineObj, @"DataExtValue", @"DataExtValueEx", @"DataExtValueEx", NativeType.String, 77, false, 50, true).NotNullOrEmptyOnUpdate = true;
    QuickBooksDesktopMetadataField checkLineObjtimeStamp = CreateField(checkLineObj, @"DataExtValueEx.Date", @"DataExtValueEx", @"DataExtValueEx", NativeType.Date, 78, false, 0, true);
    checkLineObjtimeStamp.NotNullOrEmptyOnUpdate = true;

    // CheckLine_AccountEntityRef stands apart with the number 100 and is made not updateable.
    // CheckLineGroup and JournalCreditLine each add a field of the same name, also not updateable.
    QuickBooksDesktopMetadataField checkLineObjAccountEntityRef = CreateField(checkLineObj, @"CheckLine_AccountEntityRef", NativeType.String, 100, false, 38, true);
    checkLineObjAccountEntityRef.Updateable = false;
    #endregion
  }

  /// <summary>
  /// Builds CheckLineGroup with the same CreateObject arguments as CheckLine apart from the name.
  /// It repeats CheckLine's ListId, TxnDate, TxnID and IsPaid filters but adds a shorter field list
  /// with no Enum or Array fields.
  /// </summary>
  private void CreateCheckLineGroupObject() {
    QuickBooksDesktopMetadataObject checkLineObj1 = CreateObject(@"CheckLineGroup", true, true, true, -1);
    #region Field for CheckLineGroup
    // As in CheckLine, Single requires exactly one field named "ListId", and below exactly one
    // named "TxnDate", to exist already; otherwise it throws InvalidOperationException.
    QuickBooksDesktopMetadataField listIDField = (QuickBooksDesktopMetadataField)checkLineObj1.Fields.Single(f => f.Name == @"ListId");
    listIDField.Filterable = true;
    listIDField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(@"ListId", null, QueryFilters.Equals | QueryFilters.In, 0) };

    QuickBooksDesktopMetadataField txnDateField = (QuickBooksDesktopMetadataField)checkLineObj1.Fields.Single(f => f.Name == @"TxnDate");
    txnDateField.Filterable = true;
    txnDateField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(@"TxnDate","TxnDate", null, 2) };

    // TxnID here uses the shorter overload ending in 41, without the trailing true that CheckLine
    // passes.
    QuickBooksDesktopMetadataField txnIDField = CreateField(checkLineObj1, @"TxnID", NativeType.String, 4, 41);
    txnIDField.Filterable = true;
    txnIDField.Filter = new AggregateFilter(new ScopeFilter[] { new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter(@"TxnId", null, 3)}}, new ScopeFilter(1, 0) {Child = new SimpleFilter(@"TxnID", null, QueryFilters.Equals | QueryFilters.In, 0)} });
    QuickBooksDesktopMetadataField isPaidField = CreateField(checkLineObj1, @"IsPaid", NativeType.Boolean, 5, false, 0, false);
    isPaidField.Filterable = true;
    isPaidField.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(@"IsPaid", null, @"1", @"F", @"T", 1) };

    // DocNumber is added at 6, so each later field sits one number above its counterpart in
    // CheckLine up to TxnNumber.
    CreateField(checkLineObj1, @"DocNumber", NativeType.String, 6, false, 41, true);
    CreateField(checkLineObj1, @"TimeCreated", NativeType.String, 7, false, 15, true);
    CreateField(checkLineObj1, @"TimeModified", NativeType.String, 8, false, 25, true);
    CreateField(checkLineObj1, @"EditSequence", NativeType.String, 9, false, 5, true);
    CreateField(checkLineObj1, @"TxnNumber", NativeType.String, 10, false, 25, true);
    // Amount uses the three-argument overload with no type, passing string.Empty and 11.
    // JournalCreditLine calls it the same way for its Amount.
    CreateField(checkLineObj1, @"Amount", string.Empty, 11);
    CreateField(checkLineObj1, @"Other1", NativeType.String, 21, false, 21, true);
    CreateField(checkLineObj1, @"InSettlement", NativeType.String, 22, false, 21, true);
    CreateField(checkLineObj1, @"InSettlementAccount", NativeType.String, 23, false, 21, true);
    CreateField(checkLineObj1, @"PrivateNote", NativeType.String, 24, false, 1023, true);
    CreateField(checkLineObj1, @"Other2", NativeType.String, 25, false, 41, true);
    CreateField(checkLineObj1, @"Other3", NativeType.String, 26, false, 41, true);
    CreateField(checkLineObj1, @"External_GUID", NativeType.String, 27, false, 99, true);
    CreateField(checkLineObj1, @"DataExt", NativeType.String, 28, false, 4095, true);
    // Updateable is cleared on the returned field in the same statement, without keeping a local.
    CreateField(checkLineObj1, @"CheckLine_AccountEntityRef", NativeType.String, 29, false, 38, true).Updateable = false;
	#endregion
  }

  /// <summary>
  /// Builds JournalCreditLine. CreateObject gets the same three true flags as CheckLine but 2
  /// instead of -1. The method repeats CheckLine's four filtered fields and then adds reference
  /// pairs, Array fields, Boolean flags and Enum fields.
  /// </summary>
  private void CreateJournalCreditLineDetailObject() {
    QuickBooksDesktopMetadataObject journalCreditLineObj = CreateObject(@"JournalCreditLine", true, true, true, 2);
    #region Field for JournalCreditLine
    QuickBooksDesktopMetadataField journalListIdField = (QuickBooksDesktopMetadataField)journalCreditLineObj.Fields.Single(f => f.Name == @"ListId");
    journalListIdField.Filterable = true;
    journalListIdField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(@"ListId", null, QueryFilters.Equals | QueryFilters.In, 0) };

    QuickBooksDesktopMetadataField journalTxnDateField = (QuickBooksDesktopMetadataField)journalCreditLineObj.Fields.Single(f => f.Name == @"TxnDate");
    journalTxnDateField.Filterable = true;
    journalTxnDateField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(@"TxnDate", "TxnDate", null, 2) };

    // The TxnID setup is identical to CheckLineGroup's: the same overload, the same numbers and
    // the same AggregateFilter.
    QuickBooksDesktopMetadataField journalTxnIdField = CreateField(journalCreditLineObj, @"TxnID", NativeType.String, 4, 41);
    journalTxnIdField.Filterable = true;
    journalTxnIdField.Filter = new AggregateFilter(new ScopeFilter[] { new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter(@"TxnId", null, 3) } }, new ScopeFilter(1, 0) { Child = new SimpleFilter(@"TxnID", null, QueryFilters.Equals | QueryFilters.In, 0) } });

    QuickBooksDesktopMetadataField journalIsPaidField = CreateField(journalCreditLineObj, @"IsPaid", NativeType.Boolean, 5, false, 0, false);
    journalIsPaidField.Filterable = true;
    journalIsPaidField.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(@"IsPaid", null, @"1", @"F", @"T", 1) };

    // Reference fields come in pairs that share a third name, a ListID half and a FullName half.
    // This holds for AssocCheckLineDetailRet here and later for EntityRef, ClassRef, TaxCodeRef,
    // PayeeEntityRef, VendorRef, EmployeeRef, ItemRef and DepartmentRef. Only the
    // AssocCheckLineDetailRet and EntityRef ListID halves name a referenced object: Account and
    // Customer.
    QuickBooksDesktopMetadataField accRefColumn4ListID = CreateField(journalCreditLineObj, @"AccountRef", @"ListID", @"AssocCheckLineDetailRet", NativeType.String, 6, false, 100, true);
    accRefColumn4ListID.ReferncedObject = @"Account";
    CreateField(journalCreditLineObj, @"AccountRef", @"FullName", @"AssocCheckLineDetailRet", NativeType.String, 7, false, 159, true);
    // TxnLineID is the only Integer field in this document and uses the overload with 8, 0 and
    // true.
    CreateField(journalCreditLineObj, @"TxnLineID", NativeType.Integer, 8, 0, true);
    CreateField(journalCreditLineObj, @"DocNumber", NativeType.String, 9, false, 41, true);
    CreateField(journalCreditLineObj, @"TimeCreated", NativeType.String, 10, false, 15, true);
    CreateField(journalCreditLineObj, @"TimeModified", NativeType.String, 11, false, 25, true);
    CreateField(journalCreditLineObj, @"EditSequence", NativeType.String, 12, false, 5, true);
    CreateField(journalCreditLineObj, @"TxnNumber", NativeType.String, 13, false, 25, true);
    CreateField(journalCreditLineObj, @"RefNumber", NativeType.String, 14, false, 41, true);
    CreateField(journalCreditLineObj, @"Amount", string.Empty, 15);
    // Memo uses the three-argument overload with "Description" as its second argument and 25, with
    // no type.
    CreateField(journalCreditLineObj, @"Memo", @"Description", 25);
    CreateField(journalCreditLineObj, @"Other1", NativeType.String, 35, false, 21, true);
    CreateField(journalCreditLineObj, @"InSettlement", NativeType.String, 36, false, 21, true);
    CreateField(journalCreditLineObj, @"InSettlementAccount", NativeType.String, 37, false, 21, true);
    CreateField(journalCreditLineObj, @"PrivateNote", NativeType.String, 38, false, 1023, true);
    CreateField(journalCreditLineObj, @"PublicNote", NativeType.String, 39, false, 1023, true);
    CreateField(journalCreditLineObj, @"Other2", NativeType.String, 40, false, 41, true);
    CreateField(journalCreditLineObj, @"Other3", NativeType.String, 41, false, 41, true);

    // EquityListRef and LinkedTxnRef are Array fields. For LinkedTxnRef the ArrayObject and
    // ObjectName are "LinkedTxn", which differs from the field name, whereas every other Array
    // field here reuses its own name.
    QuickBooksDesktopMetadataField journalEquityListRefField = CreateField(journalCreditLineObj, @"EquityListRef", @"ListId", NativeType.Array, 42, false, 0);
    journalEquityListRefField.ArrayObject = @"EquityListRef";
    journalEquityListRefField.ObjectName = @"EquityListRef";
    journalEquityListRefField.Array = true;

    QuickBooksDesktopMetadataField journalLinkedTxnField = CreateField(journalCreditLineObj, @"LinkedTxnRef", @"LinkedTxnID", NativeType.Array, 43, false, 0);
    journalLinkedTxnField.ArrayObject = @"LinkedTxn";
    journalLinkedTxnField.ObjectName = @"LinkedTxn";
    journalLinkedTxnField.Array = true;

    CreateField(journalCreditLineObj, @"LinkToTxnID", NativeType.String, 44, false, 41, true);
    CreateField(journalCreditLineObj, @"External_GUID", NativeType.String, 45, false, 99, true);
    CreateField(journalCreditLineObj, @"DataExt", NativeType.String, 46, false, 4095, true);

    QuickBooksDesktopMetadataField journalDataExtRetField = CreateField(journalCreditLineObj, @"DataExtRet", @"DataExtRet", NativeType.Array, 47, false, 0);
    journalDataExtRetField.ArrayObject = @"DataExtRet";
    journalDataExtRetField.ObjectName = @"DataExtRet";
    journalDataExtRetField.Array = true;

    QuickBooksDesktopMetadataField arRefListID = CreateField(journalCreditLineObj, @"EntityRefListID", @"ListID", @"EntityRef", NativeType.String, 48, false, 100, true);
    arRefListID.ReferncedObject = @"Customer";
    CreateField(journalCreditLineObj, @"EntityRefFullName", @"FullName", @"EntityRef", NativeType.String, 49, false, 159, true);
    CreateField(journalCreditLineObj, @"ClassRefListID", @"ListID", @"ClassRef", NativeType.String, 50, false, 100, true);
    CreateField(journalCreditLineObj, @"ClassRefFullName", @"FullName", @"ClassRef", NativeType.String, 51, false, 31, true);
    // CreditAmount is a NativeType.Amount field, like Cost on CheckLine, and carries no filter or
    // flags.
    CreateField(journalCreditLineObj, @"CreditAmount", NativeType.Amount, 52, false, 0, true);
    CreateField(journalCreditLineObj, @"LineType", NativeType.String, 53, false, 15, true);
    CreateField(journalCreditLineObj, @"IsAdjustment", NativeType.Boolean, 54, false, 0, false);

    // Item is an Amount field whose filter targets the dotted path "Item.Amount" with
    // QueryFilters.Number and 4, inside a ScopeFilter (2, 0). It is the only filter in this
    // document that uses QueryFilters.Number.
    QuickBooksDesktopMetadataField itemField = CreateField(journalCreditLineObj, @"Item", NativeType.Amount, 55, 0, false);
    itemField.Filterable = true;
    itemField.Filter = new ScopeFilter(2, 0) { Child = new SimpleFilter(@"Item.Amount", null, QueryFilters.Number, 4) };

    CreateField(journalCreditLineObj, @"OwnerID", @"ListID", @"DataExtRet", NativeType.String, 56, false, 100, true);
    CreateField(journalCreditLineObj, @"DataExt", @"FullName", @"DataExtRet", NativeType.String, 57, false, 31, true);

    QuickBooksDesktopMetadataField journalAccountEntityRef = CreateField(journalCreditLineObj, @"CheckLine_AccountEntityRef", NativeType.String, 58, false, 38, true);
    journalAccountEntityRef.Updateable = false;

    CreateField(journalCreditLineObj, @"TaxCodeRefListID", @"ListID", @"TaxCodeRef", NativeType.String, 59, false, 100, true);
    CreateField(journalCreditLineObj, @"TaxCodeRefFullName", @"FullName", @"TaxCodeRef", NativeType.String, 60, false, 3, true);

    // Unlike the Enum fields in CheckLine, NotNullOrEmptyOnUpdate is set here after the follow-up
    // CreateField call instead of before it. PaymentMethodType below does the same.
    QuickBooksDesktopMetadataField journalBillableStatusField = CreateField(journalCreditLineObj, @"BillableStatusType", NativeType.Enum, 61, false, 100, true);
    CreateField(journalBillableStatusField, @"BillableStatusID");
    journalBillableStatusField.NotNullOrEmptyOnUpdate = true;

    // IsBillable, IsReconciled, IsVendorBillable and IsEmployeeBillable are Boolean fields marked
    // NotNullOrEmptyOnUpdate. IsAdjustment above is a Boolean field with no flags.
    QuickBooksDesktopMetadataField journalIsBillableField = CreateField(journalCreditLineObj, @"IsBillable", NativeType.Boolean, 62, false, 0, true);
    journalIsBillableField.NotNullOrEmptyOnUpdate = true;

    CreateField(journalCreditLineObj, @"PayeeEntityRefListID", @"ListID", @"PayeeEntityRef", NativeType.String, 63, false, 100, true);
    CreateField(journalCreditLineObj, @"PayeeEntityRefFullName", @"FullName", @"PayeeEntityRef", NativeType.String, 64, false, 159, true);
    CreateField(journalCreditLineObj, @"LineDescription", NativeType.String, 65, false, 30, true);

    QuickBooksDesktopMetadataField journalPaymentMethodField = CreateField(journalCreditLineObj, @"PaymentMethodType", NativeType.Enum, 66, false, 100, true);
    CreateField(journalPaymentMethodField, @"PaymentMethodID");
    journalPaymentMethodField.NotNullOrEmptyOnUpdate = true;

    QuickBooksDesktopMetadataField journalIsReconciledField = CreateField(journalCreditLineObj, @"IsReconciled", NativeType.Boolean, 67, false, 0, true);
    journalIsReconciledField.NotNullOrEmptyOnUpdate = true;

    CreateField(journalCreditLineObj, @"VendorRefListID", @"ListID", @"VendorRef", NativeType.String, 68, false, 100, true);
    CreateField(journalCreditLineObj, @"VendorRefFullName", @"FullName", @"VendorRef", NativeType.String, 69, false, 159, true);

    QuickBooksDesktopMetadataField journalIsVendorBillableField = CreateField(journalCreditLineObj, @"IsVendorBillable", NativeType.Boolean, 70, false, 0, true);
    journalIsVendorBillableField.NotNullOrEmptyOnUpdate = true;

    CreateField(journalCreditLineObj, @"EmployeeRefListID", @"ListID", @"EmployeeRef", NativeType.String, 71, false, 100, true);
    CreateField(journalCreditLineObj, @"EmployeeRefFullName", @"FullName", @"EmployeeRef", NativeType.String, 72, false, 159, true);

    QuickBooksDesktopMetadataField journalIsEmployeeBillableField = CreateField(journalCreditLineObj, @"IsEmployeeBillable", NativeType.Boolean, 73, false, 0, true);
    journalIsEmployeeBillableField.NotNullOrEmptyOnUpdate = true;

    CreateField(journalCreditLineObj, @"ItemRefListID", @"ListID", @"ItemRef", NativeType.String, 74, false, 100, true);
    CreateField(journalCreditLineObj, @"ItemRefFullName", @"FullName", @"ItemRef", NativeType.String, 75, false, 159, true);

    // DepartmentRef is the only reference pair in this method with NotNullOrEmptyOnUpdate set on
    // both halves.
    QuickBooksDesktopMetadataField journalDepartmentListIdField = CreateField(journalCreditLineObj, @"DepartmentRefListID", @"ListID", @"DepartmentRef", NativeType.String, 76, false, 100, true);
    journalDepartmentListIdField.NotNullOrEmptyOnUpdate = true;
    QuickBooksDesktopMetadataField journalDepartmentFullNameField = CreateField(journalCreditLineObj, @"DepartmentRefFullName", @"FullName", @"DepartmentRef", NativeType.String, 77, false, 64, true);
    journalDepartmentFullNameField.NotNullOrEmptyOnUpdate = true;
    #endregion
  }
  
  /// <summary>
  /// Calls the one-argument CreateObject overload with "JournalCreditLine", the same name
  /// CreateJournalCreditLineDetailObject passes, and discards the result, so no fields or filters
  /// are set here.
  /// </summary>
  private void CreateJournalCreditLineObject() {
    CreateObject(@"JournalCreditLine");
  }
    #endregion
  }
}
