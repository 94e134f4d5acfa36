/*
 * Registers metadata for a Query object, its upload-result rows, and three check objects
 * (CheckRet, Check, CheckMod), each with its own line object. Each method calls AddObject and then
 * changes the returned objects and fields in place. The header methods reuse the ListName and
 * ModifiedDateRangeFilter fields that AddObject creates and attach filters to them. They then
 * append numbered fields and end with a RowData array field whose ArrayObject and ObjectName name
 * a line object. The matching line method registers that object with the header as its parent,
 * under the tag given as RowData's second argument, so both sides must change together.
 */
using System;
using System.Linq;

namespace Devart.Data.QuickBooksDesktop
{
	#region QuickBooksDesktopMetadata

	internal sealed partial class QuickBooksDesktopMetadata : Connectivity.ServiceMetadataBase
	{
		#region Query

		/// <summary>
		/// Builds the Query header; unlike the check headers, its status and upload-error fields
		/// are tied together through the statusGroup aggregate.
		/// </summary>
		private void Query()
		{
			QuickBooksDesktopMetadataObject query = AddObject("Query", true, true, true, 2, true);
			// ListName is read back, not added, so AddObject with these arguments must already
			// have created it; Single throws InvalidOperationException on zero or several matches,
			// and the cast throws InvalidCastException if the match is another field type.
			QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)query.Fields.Single(x => x.Name == "ListName");
			field.Filterable = true;
			// The first ScopeFilter argument is 0 for ListName, 1 for requestID and 2 for the date
			// range, the same in every header method; Equals and In are combined with bitwise OR,
			// so the flags value carries both operators.
			field.Filter = new Connectivity.ScopeFilter(0, 0)
			{
				Child = new Connectivity.SimpleFilter("In", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			field = (QuickBooksDesktopMetadataField)query.Fields.Single(x => x.Name == "ModifiedDateRangeFilter");
			field.Filterable = true;
			// IntervalFilter takes FromModifiedDate and ToModifiedDate as its two bounds, and
			// ModifiedDateRangeFilter as the field they belong to.
			field.Filter = new Connectivity.ScopeFilter(2, 0)
			{
				Child = new IntervalFilter("FromModifiedDate", "ToModifiedDate", "ModifiedDateRangeFilter", 2)
			};

			// Appended fields take increasing ordinal arguments starting at 4; ListName and the
			// date-range field get no ordinal in this method.
			AddField(query, "iteratorRemainingCount", NativeType.Integer, 4, 0, false);
			AddField(query, "iteratorID", NativeType.Date, 5, false, 0, false);
			// field is reassigned to each AddField result that needs more setup, so the property
			// sets that follow apply only to the most recent one.
			field = AddField(query, "requestID", NativeType.String, 6, false, 11, true);
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(1, 0)
			{
				Child = new Connectivity.SimpleFilter("requestID", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			AddField(query, "statusSeverity", NativeType.Boolean, 7, false, 0, true);
			// statusCode is alone on branch 0 of statusGroup, while uploadError, uploadErrorCode,
			// uploadErrorMessage and statusMessage share branch 1; all five are marked
			// NotNullOrEmptyOnUpdate, and statusCode is also excluded from updates.
			field = AddField(query, "statusCode", NativeType.Boolean, 8, false, 0, true);
			field.ExclusiveUpdate = new OrAggregate("statusGroup", 0, null, false, null);
			field.Updateable = false;
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(query, "uploadError", NativeType.Boolean, 9, false, 0, true);
			field.ExclusiveUpdate = new OrAggregate("statusGroup", 1, null, false, null);
			field.NotNullOrEmptyOnUpdate = true;
			// uploadErrorCode and uploadErrorMessage form a ListID/FullName pair sharing the third
			// argument checkRetMemoGroup, the pairing used throughout this file; among the branch
			// 1 members, only these two pass true as the fourth OrAggregate argument.
			field = AddField(query, "uploadErrorCode", "ListID", "checkRetMemoGroup", NativeType.String, 10, false, 100, true);
			field.ExclusiveUpdate = new OrAggregate("statusGroup", 1, null, true, null);
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(query, "uploadErrorMessage", "FullName", "checkRetMemoGroup", NativeType.String, 11, false, 64, true);
			field.ExclusiveUpdate = new OrAggregate("statusGroup", 1, null, true, null);
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(query, "statusMessage", NativeType.Decimal, 12, false, 0, true);
			field.ExclusiveUpdate = new OrAggregate("statusGroup", 1, null, false, null);
			field.NotNullOrEmptyOnUpdate = true;
			// SQLServerExpressCompatibility is made non-updateable here and in every other header
			// method.
			AddField(query, "SQLServerExpressCompatibility", NativeType.String, 13, false, 38, true).Updateable = false;
			// RowData points at UploadTransactionGroupRs through both ArrayObject and ObjectName.
			// Its qbshim:Row tag is the tag that object registers under, so renaming either side
			// breaks the link.
			field = AddField(query, "RowData", "qbshim:Row", NativeType.Array, 14, false, 0);
			field.ArrayObject = "UploadTransactionGroupRs";
			field.ObjectName = "UploadTransactionGroupRs";
			field.Array = true;
			// Every RowData field in this file gets the same IncludeElement: All with 100.
			field.IncludeElement = new Connectivity.QueryIncludeElement("All", 100);
		}

		#endregion

		#region UploadTransactionGroupRs

		/// <summary>
		/// Registers the row object under Query, with qbshim:Row as the AddObject tag and the same
		/// tag repeated for AddTag and ModTag.
		/// </summary>
		private void UploadTransactionGroupRs()
		{
			QuickBooksDesktopMetadataObject transactionsRsGroup = AddObject("UploadTransactionGroupRs", "Query", "qbshim:Row", 1);
			transactionsRsGroup.AddTag = "qbshim:Row";
			transactionsRsGroup.ModTag = "qbshim:Row";
			transactionsRsGroup.IsLine = true;
			InitStringList(transactionsRsGroup);
			// Nothing in this method adds uploadTransactionGroupRqID before this call, so the code
			// depends on GetField returning it. A null result would make the ApiName assignment
			// throw NullReferenceException.
			QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)transactionsRsGroup.GetField("uploadTransactionGroupRqID");
			field.ApiName = "uploadTransactionGroupRqID";
			field.Filterable = true;
			// Only Equals is allowed here, unlike the Equals-or-In filters on the header objects.
			field.Filter = new Connectivity.ScopeFilter(0, 0)
			{
				Child = new Connectivity.SimpleFilter("uploadTransactionGroupRqID", null, Connectivity.QueryFilters.Equals, 0)
			};

			// This virtual field is marked as the parent id and references Query, the same parent
			// given to AddObject. It gets the scope 1 Equals filter, next to the scope 0 filter
			// above.
			field = AddField(transactionsRsGroup, "lineNumberDoNotModify", "lineNumberDoNotModify", NativeType.String, 3, 100);
			field.ReferncedObject = "Query";
			field.Virtual = true;
			field.IsParentId = true;
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(1, 0)
			{
				Child = new Connectivity.SimpleFilter("lineNumberDoNotModify", null, Connectivity.QueryFilters.Equals, 0)
			};

			// The enum holds one item, Check, and is flagged as the line type indicator for these
			// rows.
			field = AddField(transactionsRsGroup, "_groupType", NativeType.Enum, 4, 100);
			AddEnumItem(field, "Check");
			field.IsLineTypeIndicator = true;

			// Only the ListID member of a pair carries ReferncedObject anywhere in this file. Here
			// it links to Check, and checkRetCustomerRefListID below links to Customer.
			AddField(transactionsRsGroup, "checkRetTxnID", "ListID", "checkRetTxnID", NativeType.String, 5, false, 100, true).ReferncedObject = "Check";
			AddField(transactionsRsGroup, "checkRetTxnNumber", "FullName", "checkRetTxnID", NativeType.String, 6, false, 159, true);
			AddField(transactionsRsGroup, "checkRetAmount", NativeType.Amount, 7, false, 0, true);
			AddField(transactionsRsGroup, "checkCustomFieldValue", NativeType.String, 8, false, 4095, true);
			AddField(transactionsRsGroup, "checkCustomFieldRetAccountRefListID", "ListID", "checkAcctName", NativeType.String, 9, false, 100, true);
			AddField(transactionsRsGroup, "checkCustomFieldRetAccountRefFullName", "FullName", "checkAcctName", NativeType.String, 10, false, 209, true);
			AddField(transactionsRsGroup, "checkRetCustomerRefListID", "ListID", "checkCustomerRefFullName", NativeType.String, 11, false, 100, true).ReferncedObject = "Customer";
			AddField(transactionsRsGroup, "checkRetCustomerRefFullName", "FullName", "checkCustomerRefFullName", NativeType.String, 12, false, 159, true);
			AddField(transactionsRsGroup, "checkRetClassRefListID", "ListID", "checkClassRefFullName", NativeType.String, 13, false, 100, true);
			AddField(transactionsRsGroup, "checkRetClassRefFullName", "FullName", "checkClassRefFullName", NativeType.String, 14, false, 159, true);

			// Another single-item enum, added after the ListID/FullName pairs at ordinal 15.
			field = AddField(transactionsRsGroup, "checkClassRefTypeClassRefList", NativeType.Enum, 15, false, 100, true);
			AddEnumItem(field, "CheckCustomerRefFullName");
		}

		#endregion

		#region CheckRet

		/// <summary>
		/// Builds CheckRet with the same ListName, date-range and requestID filters as Query. It
		/// adds check fields without statusGroup and ends in a RowData array that points at
		/// CheckLineRetDataExtLine.
		/// </summary>
		private void CheckRet()
		{
			QuickBooksDesktopMetadataObject e = AddObject("CheckRet", true, true, true, 2, true);
			QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ListName");

			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(0, 0)
			{
				Child = new Connectivity.SimpleFilter("In", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ModifiedDateRangeFilter");
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(2, 0)
			{
				Child = new IntervalFilter("FromModifiedDate", "ToModifiedDate", "ModifiedDateRangeFilter", 2)
			};
			AddField(e, "iteratorRemainingCount", NativeType.Integer, 4, 0, false);
			AddField(e, "CheckModRqTxnID", "ListID", "CheckRetTxnID", NativeType.String, 5, false, 100, false).ReferncedObject = "Check";
			AddField(e, "CheckModRqTxnNumber", "FullName", "CheckRetTxnID", NativeType.String, 6, false, 209, false);
			AddField(e, "checkRetCustomerRefListID", "ListID", "checkCustomerRefFullName", NativeType.String, 7, false, 100, true).ReferncedObject = "Customer";
			AddField(e, "checkRetCustomerRefFullName", "FullName", "checkCustomerRefFullName", NativeType.String, 8, false, 159, true);
			// checkRetRefGroup puts two ListID/FullName pairs on separate branches: the bank
			// account pair on 0 and the other-ref pair on 1. Both members of each pair share their
			// branch and pass true as the fourth argument.
			AddField(e, "checkRetBankAccountRefListID", "ListID", "checkRetBankAccountRef", NativeType.String, 9, false, 100, true).ExclusiveUpdate = new OrAggregate("checkRetRefGroup", 0, null, true, null);
			AddField(e, "checkRetBankAccountRefFullName", "FullName", "checkRetBankAccountRef", NativeType.String, 10, false, 159, true).ExclusiveUpdate = new OrAggregate("checkRetRefGroup", 0, null, true, null);
			AddField(e, "checkRetOtherRefListID", "ListID", "checkRetOtherRef", NativeType.String, 11, false, 100, true).ExclusiveUpdate = new OrAggregate("checkRetRefGroup", 1, null, true, null);
			AddField(e, "checkRetOtherRefFullName", "FullName", "checkRetOtherRef", NativeType.String, 12, false, 159, true).ExclusiveUpdate = new OrAggregate("checkRetRefGroup", 1, null, true, null);
			AddField(e, "checkRetAccountRefListID", "ListID", "checkRetAccountRef", NativeType.String, 13, false, 100, false);
			AddField(e, "checkRetAccountRefFullName", "FullName", "checkRetAccountRef", NativeType.String, 14, false, 31, false);
			AddField(e, "iteratorID", NativeType.Date, 15, false, 0, false);
			field = AddField(e, "requestID", NativeType.String, 16, false, 11, true);
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(1, 0)
			{
				Child = new Connectivity.SimpleFilter("requestID", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			// These two calls give only a name, an object name and one ordinal. The ordinals
			// around them step by ten (17, 27, 37), and Check and CheckMod use the same spacing
			// (13, 23, 33), so renumbering here means checking the neighbors.
			AddField(e, "AppliedToTxn", "Check", 17);
			AddField(e, "ExpenseLineRet", "ORLineRetList", 27);
			AddField(e, "checkRetPayeeEntityRefListID", "ListID", "checkRetPayeeEntityRefFullName", NativeType.String, 37, false, 100, true);
			AddField(e, "checkRetPayeeEntityRefFullName", "FullName", "checkRetPayeeEntityRefFullName", NativeType.String, 38, false, 159, true);
			AddField(e, "checkRetRefundApplied", NativeType.Date, 39, false, 0, false);
			AddField(e, "checkRetTimeModified", NativeType.Date, 40, false, 0, false);
			AddField(e, "checkRetEditSequence", "ListID", "checkRetEditSequence", NativeType.String, 41, false, 100, true);
			AddField(e, "checkRetTimeCreated", "FullName", "checkRetEditSequence", NativeType.String, 42, false, 159, true);
			AddField(e, "checkRetPriority", NativeType.String, 43, false, 13, true);
			AddField(e, "checkRetTotalAmount", NativeType.Amount, 44, 0, true);
			AddField(e, "uploadErrorCode", "ListID", "checkRetMemoGroup", NativeType.String, 45, 100, true);
			AddField(e, "uploadErrorMessage", "FullName", "checkRetMemoGroup", NativeType.String, 46, 64, true);
			AddField(e, "checkRetOther1", NativeType.Amount, 47, 0, true);
			AddField(e, "checkRetTxnDate", NativeType.Boolean, 48, 0, false);
			AddField(e, "checkRetAccountBalance", NativeType.Boolean, 49, 0, true);
			AddField(e, "checkCustomFieldValue", NativeType.String, 50, false, 4095, true);
			AddField(e, "checkCustomField", NativeType.String, 51, false, 100, true);
			AddField(e, "checkRetIsTxnNumberPrinted", NativeType.Boolean, 52, false, 0, false);
			AddField(e, "checkRetIsPosted", NativeType.Boolean, 53, false, 0, false);
			// The chained assignment sets NotNullOrEmptyOnUpdate on the field AddField returns. In
			// this method only checkRetIsToBePrinted and statusMessage get it.
			AddField(e, "checkRetIsToBePrinted", NativeType.Boolean, 54, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "checkRetAddressLine1", "ListID", "checkRetAddressLines", NativeType.String, 55, false, 100, true);
			AddField(e, "checkRetAddressLine2", "FullName", "checkRetAddressLines", NativeType.String, 56, false, 159, true);
			AddField(e, "checkRetTaxLineID", NativeType.String, 57, false, 29, true);
			AddField(e, "checkRetTaxLineInfoRetTaxLineID", NativeType.String, 58, false, 29, true);
			AddField(e, "statusMessage", NativeType.Decimal, 59, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "SQLServerExpressCompatibility", NativeType.String, 60, false, 38, true).Updateable = false;
			// ORLineDataExtRetList is the tag under which CheckLineRetDataExtLine registers with
			// CheckRet as its parent.
			field = AddField(e, "RowData", "ORLineDataExtRetList", NativeType.Array, 62, 0);
			field.ArrayObject = "CheckLineRetDataExtLine";
			field.ObjectName = "CheckLineRetDataExtLine";
			field.Array = true;
			field.IncludeElement = new Connectivity.QueryIncludeElement("All", 100);
		}

		#endregion

		#region CheckLineRetDataExtLine

		/// <summary>
		/// Line object for CheckRet rows. Its AddTag and ModTag (checkRetLineDataExt) differ from
		/// the tag passed to AddObject, unlike the other line methods. Its fields come from
		/// AddInheritedFields rather than AddLineFields.
		/// </summary>
		private void CheckLineRetDataExtLine()
		{
			QuickBooksDesktopMetadataObject e = AddObject("CheckLineRetDataExtLine", "CheckRet", "ORLineDataExtRetList", 1);
			e.AddTag = "checkRetLineDataExt";
			e.ModTag = "checkRetLineDataExt";
			e.IsLine = true;
			InitStringList(e);
			AddInheritedFields(e, true);
		}

		#endregion

		#region Check

		/// <summary>
		/// Builds Check, which other objects and this one name in ReferncedObject. It follows the
		/// CheckRet layout with a checkTxn pair, subtotal, tax and total amounts, and a RowData
		/// array tied to CheckLine through the CheckLineKey tag.
		/// </summary>
		private void Check()
		{
			QuickBooksDesktopMetadataObject e = AddObject("Check", true, true, true, 2, true);
			QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ListName");

			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(0, 0)
			{
				Child = new Connectivity.SimpleFilter("In", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ModifiedDateRangeFilter");
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(2, 0)
			{
				Child = new IntervalFilter("FromModifiedDate", "ToModifiedDate", "ModifiedDateRangeFilter", 2)
			};
			AddField(e, "iteratorRemainingCount", NativeType.Integer, 4, 0, false);
			// checkTxnID references Check, the object being built, so a check row points at itself
			// through this pair.
			AddField(e, "checkTxnID", "ListID", "checkTxn", NativeType.String, 5, false, 100, false).ReferncedObject = "Check";
			AddField(e, "checkTxnNumber", "FullName", "checkTxn", NativeType.String, 6, false, 209, false);
			AddField(e, "checkRetCustomerRefListID", "ListID", "checkCustomerRefFullName", NativeType.String, 7, false, 100, true).ReferncedObject = "Customer";
			AddField(e, "checkRetCustomerRefFullName", "FullName", "checkCustomerRefFullName", NativeType.String, 8, false, 159, true);
			AddField(e, "checkRetAccountRefListID", "ListID", "checkRetAccountRef", NativeType.String, 9, false, 100, false);
			AddField(e, "checkRetAccountRefFullName", "FullName", "checkRetAccountRef", NativeType.String, 10, false, 31, false);
			AddField(e, "iteratorID", NativeType.Date, 11, false, 0, false);
			field = AddField(e, "requestID", NativeType.String, 12, false, 11, true);
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(1, 0)
			{
				Child = new Connectivity.SimpleFilter("requestID", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			// The AppliedToTxnRet and ExpenseLineRet calls take ordinals 13 and 23, and the next
			// field starts at 33.
			AddField(e, "AppliedToTxnRet", "ORAppliedToTxnRet", 13);
			AddField(e, "ExpenseLineRet", "ORLineRetList", 23);
			AddField(e, "checkRetRefNumber", NativeType.String, 33, false, 25, true);
			AddField(e, "checkRetPayeeEntityRefListID", "ListID", "checkRetPayeeEntityRefFullName", NativeType.String, 34, false, 100, true);
			AddField(e, "checkRetPayeeEntityRefFullName", "FullName", "checkRetPayeeEntityRefFullName", NativeType.String, 35, false, 159, true);
			AddField(e, "checkRetRefundApplied", NativeType.Date, 36, false, 0, false);
			AddField(e, "checkRetAddressText", "ListID", "checkRetAddress", NativeType.String, 37, false, 100, true);
			AddField(e, "checkRetCity", "FullName", "checkRetAddress", NativeType.String, 38, false, 159, true);
			AddField(e, "checkRetPriority", NativeType.String, 39, false, 13, true);
			AddField(e, "TimeModified", NativeType.Date, 40, false, 0, false);
			AddField(e, "checkRetEditSequence", "ListID", "checkRetEditSequence", NativeType.String, 41, false, 100, true);
			AddField(e, "checkRetTimeCreated", "FullName", "checkRetEditSequence", NativeType.String, 42, false, 159, true);
			AddField(e, "checkRetSubtotal", NativeType.Amount, 43, 0, true);
			AddField(e, "checkRetClassRefListID", "ListID", "checkClassRefFullName", NativeType.String, 44, false, 100, false);
			AddField(e, "checkRetClassRefFullName", "FullName", "checkClassRefFullName", NativeType.String, 45, false, 159, false);
			AddField(e, "checkRetTaxPercentage", NativeType.Percent, 46, 0, true);
			AddField(e, "checkRetTaxTotal", NativeType.Amount, 47, 0, true);
			AddField(e, "checkRetTotalAmount", NativeType.Amount, 48, 0, true);
			AddField(e, "uploadErrorCode", "ListID", "checkRetMemoGroup", NativeType.String, 49, 100, true);
			AddField(e, "uploadErrorMessage", "FullName", "checkRetMemoGroup", NativeType.String, 50, 64, true);
			AddField(e, "checkRetOther1", NativeType.Amount, 51, 0, true);
			AddField(e, "checkRetTxnDate", NativeType.Boolean, 52, false, 0, false);
			AddField(e, "checkRetIsPending", NativeType.Boolean, 53, 0, true);
			AddField(e, "checkCustomFieldValue", NativeType.String, 54, false, 4095, true);
			AddField(e, "checkRetSecondaryRefListID", "ListID", "checkRetSecondaryRef", NativeType.String, 55, false, 100, true);
			AddField(e, "checkRetSecondaryRefFullName", "FullName", "checkRetSecondaryRef", NativeType.String, 56, false, 159, true);
			AddField(e, "checkRetIsTxnNumberPrinted", NativeType.Boolean, 57, false, 0, false);
			AddField(e, "checkRetIsPosted", NativeType.Boolean, 58, false, 0, true);
			AddField(e, "checkRetIsToBePrinted", NativeType.Boolean, 59, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "checkRetCodeRefListID", "ListID", "checkRetCodeRef", NativeType.String, 60, false, 100, true);
			// The FullName member of this pair takes length 3, while its ListID partner takes 100
			// like the other ListID fields.
			AddField(e, "checkRetCodeRefFullName", "FullName", "checkRetCodeRef", NativeType.String, 61, false, 3, true);
			AddField(e, "checkRetOther2", NativeType.String, 62, false, 29, true);
			AddField(e, "statusMessage", NativeType.Decimal, 63, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "SQLServerExpressCompatibility", NativeType.String, 64, false, 38, true).Updateable = false;
			// This RowData call passes false before the length, a different argument list from the
			// CheckRet and CheckMod RowData calls.
			field = AddField(e, "RowData", "CheckLineKey", NativeType.Array, 66, false, 0);
			field.ArrayObject = "CheckLine";
			field.ObjectName = "CheckLine";
			field.Array = true;
			field.IncludeElement = new Connectivity.QueryIncludeElement("All", 100);
		}

		#endregion

		#region CheckLine

		/// <summary>
		/// Line object for Check rows, registered under the CheckLineKey tag that Check's RowData
		/// names.
		/// </summary>
		private void CheckLine()
		{
			QuickBooksDesktopMetadataObject e = AddObject("CheckLine", "Check", "CheckLineKey", 1);
			e.AddTag = "CheckLineKey";
			e.ModTag = "CheckLineKey";
			// All four line objects in this file set IsLine and call InitStringList before their
			// fields are added.
			e.IsLine = true;
			InitStringList(e);
			// AddLineFields gets only the object and true here, whereas CheckLineRet also passes
			// its parent name.
			AddLineFields(e, true);
		}

		#endregion

		#region CheckMod

		/// <summary>
		/// Builds CheckMod on the Check layout up to ordinal 23, then adds manual-entry,
		/// linked-entity and linked-transaction fields. The linked ListID fields reference Entity
		/// and Check.
		/// </summary>
		private void CheckMod()
		{
			QuickBooksDesktopMetadataObject e = AddObject("CheckMod", true, true, true, 2, true);
			QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ListName");

			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(0, 0)
			{
				Child = new Connectivity.SimpleFilter("In", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			field = (QuickBooksDesktopMetadataField)e.Fields.Single(x => x.Name == "ModifiedDateRangeFilter");
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(2, 0)
			{
				Child = new IntervalFilter("FromModifiedDate", "ToModifiedDate", "ModifiedDateRangeFilter", 2)
			};
			AddField(e, "iteratorRemainingCount", NativeType.Integer, 4, 0, false);
			AddField(e, "checkTxnID", "ListID", "checkTxn", NativeType.String, 5, false, 100, false).ReferncedObject = "Check";
			AddField(e, "checkTxnNumber", "FullName", "checkTxn", NativeType.String, 6, false, 209, false);
			AddField(e, "checkRetCustomerRefListID", "ListID", "checkCustomerRefFullName", NativeType.String, 7, false, 100, true).ReferncedObject = "Customer";
			AddField(e, "checkRetCustomerRefFullName", "FullName", "checkCustomerRefFullName", NativeType.String, 8, false, 159, true);
			AddField(e, "checkRetAccountRefListID", "ListID", "checkRetAccountRef", NativeType.String, 9, false, 100, false);
			AddField(e, "checkRetAccountRefFullName", "FullName", "checkRetAccountRef", NativeType.String, 10, false, 31, false);
			AddField(e, "iteratorID", NativeType.Date, 11, false, 0, false);
			field = AddField(e, "requestID", NativeType.String, 12, false, 11, true);
			field.Filterable = true;
			field.Filter = new Connectivity.ScopeFilter(1, 0)
			{
				Child = new Connectivity.SimpleFilter("requestID", null, Connectivity.QueryFilters.Equals | Connectivity.QueryFilters.In, 0)
			};
			AddField(e, "AppliedToTxnRet", "ORAppliedToTxnRet", 13);
			AddField(e, "ExpenseLineRet", "ORLineRetList", 23);
			AddField(e, "checkRetIsManual", NativeType.Boolean, 33, false, 0, false);
			AddField(e, "checkRetOtherNumber", NativeType.String, 34, false, 25, true);
			AddField(e, "checkRetLinkedRefListID", "ListID", "checkRetLinkedRef", NativeType.String, 35, false, 100, true).ReferncedObject = "Entity";
			AddField(e, "checkRetLinkedRefFullName", "FullName", "checkRetLinkedRef", NativeType.String, 36, false, 159, true);
			AddField(e, "checkRetRefundApplied", NativeType.Date, 37, false, 0, false);
			AddField(e, "checkRetAddressText", "ListID", "checkRetAddress", NativeType.String, 38, false, 100, true);
			AddField(e, "checkRetCity", "FullName", "checkRetAddress", NativeType.String, 39, false, 159, true);
			AddField(e, "TimeModified", NativeType.Date, 40, false, 0, false);
			AddField(e, "checkRetEditSequence", "ListID", "checkRetEditSequence", NativeType.String, 41, false, 100, true);
			AddField(e, "checkRetTimeCreated", "FullName", "checkRetEditSequence", NativeType.String, 42, false, 159, true);
			AddField(e, "checkRetPriority", NativeType.String, 43, false, 13, true);
			AddField(e, "checkRetSubtotal", NativeType.Amount, 44, 0, true);
			AddField(e, "checkRetClassRefListID", "ListID", "checkClassRefFullName", NativeType.String, 45, false, 100, false);
			AddField(e, "checkRetClassRefFullName", "FullName", "checkClassRefFullName", NativeType.String, 46, false, 159, false);
			AddField(e, "checkRetTaxPercentage", NativeType.Percent, 47, 0, true);
			AddField(e, "checkRetTaxTotal", NativeType.Amount, 48, 0, true);
			AddField(e, "checkRetTotalAmount", NativeType.Amount, 49, 0, true);
			AddField(e, "uploadErrorCode", "ListID", "checkRetMemoGroup", NativeType.String, 50, 100, true);
			AddField(e, "uploadErrorMessage", "FullName", "checkRetMemoGroup", NativeType.String, 51, 64, true);
			AddField(e, "checkRetOther1", NativeType.Amount, 52, 0, true);
			AddField(e, "checkCustomFieldValue", NativeType.String, 53, false, 4095, true);
			AddField(e, "checkRetSecondaryRefListID", "ListID", "checkRetSecondaryRef", NativeType.String, 54, false, 100, true);
			AddField(e, "checkRetSecondaryRefFullName", "FullName", "checkRetSecondaryRef", NativeType.String, 55, false, 159, true);
			AddField(e, "checkRetIsTxnNumberPrinted", NativeType.Boolean, 56, false, 0, false);
			AddField(e, "checkRetIsPosted", NativeType.Boolean, 57, false, 0, false);
			AddField(e, "checkRetIsToBePrinted", NativeType.Boolean, 58, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "checkRetCodeRefListID", "ListID", "checkRetCodeRef", NativeType.String, 59, false, 100, true);
			AddField(e, "checkRetCodeRefFullName", "FullName", "checkRetCodeRef", NativeType.String, 60, false, 3, true);
			// The linked-transaction pair references Check, so a modified check can point at
			// another check row.
			AddField(e, "checkRetLinkedTxnRefListID", "ListID", "checkRetLinkedTxnRef", NativeType.String, 61, false, 100, true).ReferncedObject = "Check";
			AddField(e, "checkRetLinkedTxnRefFullName", "FullName", "checkRetLinkedTxnRef", NativeType.String, 62, false, 159, true);
			AddField(e, "checkRetOther2", NativeType.String, 64, false, 29, true);
			AddField(e, "statusMessage", NativeType.Decimal, 65, false, 0, true)
				.NotNullOrEmptyOnUpdate = true;
			AddField(e, "SQLServerExpressCompatibility", NativeType.String, 66, false, 38, true).Updateable = false;
			// CheckRetLineList is the tag CheckLineRet registers under, with CheckMod as its
			// parent.
			field = AddField(e, "RowData", "CheckRetLineList", NativeType.Array, 67, 0);
			field.ArrayObject = "CheckLineRet";
			field.ObjectName = "CheckLineRet";
			field.Array = true;
			field.IncludeElement = new Connectivity.QueryIncludeElement("All", 100);
		}

		#endregion

		#region CheckLineRet

		/// <summary>
		/// Line object for CheckMod rows. The parent name CheckMod appears both in AddObject and in
		/// AddLineFields, so a rename must change both strings.
		/// </summary>
		private void CheckLineRet()
		{
			QuickBooksDesktopMetadataObject e = AddObject("CheckLineRet", "CheckMod", "CheckRetLineList", 1);
			e.AddTag = "CheckRetLineList";
			e.ModTag = "CheckRetLineList";
			e.IsLine = true;
			InitStringList(e);
			AddLineFields(e, "CheckMod", true);
		}

		#endregion
	}

	#endregion
}
