/*
 * Builds the hidden helper objects of the QuickBooks Desktop metadata model: transaction and
 * expense line shapes, sales-order line adds, references, invoice, payroll-wage and payment-apply
 * records. It also provides factories for list, transaction and virtual line objects. Each Create
 * method registers an object through AddObject, sets its capability flags and tags, and then adds
 * fields with explicit order numbers. Line objects must receive their __ItemID key from
 * AddItemIdField before AddTransactionLineFields or AddExpenseLineFields run, because those
 * methods look that field up and change it. Every DefineField overload funnels into AddField.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity;
using Devart.Common;

namespace Devart.Data.QuickBooksDesktop
{
	internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
	{
		/// <summary>
		/// Adds the item-style line columns to a line object whose __ItemID field already exists.
		/// When includeGroup is true it also adds the parent link, the line-type indicator, the
		/// group-reference columns, Billable and the nested TxnLine array. When includeGroup is
		/// false, orders 3–6, 15 and 33 are left unused, so the remaining fields keep the same
		/// order numbers in both variants.
		/// </summary>
		private void AddTransactionLineFields(QuickBooksDesktopMetadataObject obj, bool includeGroup)
		{
			// GetField is expected to return the __ItemID field added earlier by AddItemIdField.
			// Without that earlier call there is nothing here to configure.
			QuickBooksDesktopMetadataField f = (QuickBooksDesktopMetadataField)obj.GetField("__ItemID");
			// This replaces the TxnLineID API name that AddItemIdField gave the key. The key is
			// therefore reported under TxnID, while its filter below still compares against
			// TxnLineID.
			f.ApiName = "TxnID";
			f.Filterable = true;
			// Makes the key filterable through a scope filter that wraps an equality test on
			// TxnLineID. ParentTxnID below uses the same shape, but with a different first scope
			// argument and TxnID as the compared name.
			f.Filter = new ScopeFilter(0, 0) {
				Child = new SimpleFilter("TxnLineID", null, QueryFilters.Equals, 0)
			};
			if (includeGroup)
			{
				// Resolves to the (name, apiName, type, order, length) overload, so this field
				// gets the fixed option value true and no aggregate field.
				QuickBooksDesktopMetadataField f1 = DefineField(obj, "ParentTxnID", "TxnID", NativeType.String, 3, 100);
				f1.ReferncedObject = "Transaction";
				// The parent id is flagged as both virtual and the parent key. It points at the
				// Transaction object and can be filtered on its own TxnID scope.
				f1.Virtual = true;
				f1.IsParentId = true;
				f1.Filterable = true;
				f1.Filter = new ScopeFilter(1, 0) {
					Child = new SimpleFilter("TxnID", null, QueryFilters.Equals, 0)
				};
				// Marks the column that tells item lines apart from group lines. The fields that
				// follow are tagged with the FieldLineTypes value they belong to.
				DefineField(obj, "IsLineTypeIndicator", NativeType.Boolean, 4, false, 0, true).IsLineTypeIndicator = true;
				// Group reference columns carry only the GroupLine type, and they share TxnLineID
				// as their aggregate field with the item reference columns below.
				DefineField(obj, "GroupTxnLineID", "ListID", "TxnLineID", NativeType.String, 5, false, 100, true).LineTypes = FieldLineTypes.GroupLine;
				DefineField(obj, "GroupRefFullName", "FullName", "TxnLineID", NativeType.String, 6, false, 159, true).LineTypes = FieldLineTypes.GroupLine;
			}
			// Item reference columns carry only the Line type. ListID and FullName are exposed
			// under distinct names that are grouped by TxnLineID.
			DefineField(obj, "ItemTxnLineID", "ListID", "TxnLineID", NativeType.String, 7, false, 100, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "ItemRefFullName", "FullName", "TxnLineID", NativeType.String, 8, false, 159, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "Description", NativeType.String, 9, false, 31, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "Memo", NativeType.String, 10, false, 4095, true).LineTypes = FieldLineTypes.Line;
			// Quantity and UnitOfMeasure combine both line-type flags, because they apply to item
			// lines and group lines alike. Quantity is also marked NotNullOrEmptyOnUpdate.
			QuickBooksDesktopMetadataField f2 = DefineField(obj, "Quantity", NativeType.Quantity, 11, false, 0, true);
			f2.LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
			f2.NotNullOrEmptyOnUpdate = true;
			DefineField(obj, "UnitOfMeasure", NativeType.String, 12, false, 50, true).LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
			// The class reference columns use the (name, apiName, aggregateField, type, order,
			// length, flag) overload and get no LineTypes assignment, unlike their neighbours.
			DefineField(obj, "ClassTxnLineID", "ListID", "ClassRef_ListID", NativeType.String, 13, 100, true);
			DefineField(obj, "ClassRefFullName", "FullName", "ClassRef_ListID", NativeType.String, 14, 159, true);
			if (includeGroup)
			{
				// Resolves to the (name, type, order, length, flag) overload. A length of 0 is
				// passed, as for the other non-string fields here.
				DefineField(obj, "Billable", NativeType.Boolean, 15, 0, true);
			}
			DefineField(obj, "Rate", NativeType.Price, 16, false, 0, true).LineTypes = FieldLineTypes.Line;
			// The account id is linked to the Account object through ReferncedObject. Its FullName
			// companion shares the AccountRef_ListID aggregate field.
			QuickBooksDesktopMetadataField f3 = DefineField(obj, "AccountTxnLineID", "ListID", "AccountRef_ListID", NativeType.String, 17, false, 100, true);
			f3.ReferncedObject = "Account";
			f3.LineTypes = FieldLineTypes.Line;
			DefineField(obj, "AccountRefFullName", "FullName", "AccountRef_ListID", NativeType.String, 18, false, 159, true).LineTypes = FieldLineTypes.Line;
			// Amount and both sales-tax reference columns are marked NotNullOrEmptyOnUpdate, and
			// each of them applies only to item lines.
			QuickBooksDesktopMetadataField f4 = DefineField(obj, "Amount", NativeType.Amount, 19, false, 0, true);
			f4.LineTypes = FieldLineTypes.Line;
			f4.NotNullOrEmptyOnUpdate = true;
			QuickBooksDesktopMetadataField f5 = DefineField(obj, "ItemSalesTaxTxnLineID", "ListID", "ItemSalesTaxRef_ListID", NativeType.String, 20, false, 100, true);
			f5.LineTypes = FieldLineTypes.Line;
			f5.NotNullOrEmptyOnUpdate = true;
			QuickBooksDesktopMetadataField f6 = DefineField(obj, "ItemSalesTaxRefFullName", "FullName", "ItemSalesTaxRef_ListID", NativeType.String, 21, false, 159, true);
			f6.LineTypes = FieldLineTypes.Line;
			f6.NotNullOrEmptyOnUpdate = true;
			// The wage-item id references PayrollItemWage. Its FullName companion allows length
			// 209, where the other FullName columns here allow 159.
			QuickBooksDesktopMetadataField f7 = DefineField(obj, "PayrollItemWageTxnLineID", "ListID", "PayrollItemWageRef_ListID", NativeType.String, 22, false, 100, true);
			f7.ReferncedObject = "PayrollItemWage";
			f7.LineTypes = FieldLineTypes.Line;
			DefineField(obj, "PayrollItemWageRefFullName", "FullName", "PayrollItemWageRef_ListID", NativeType.String, 23, false, 209, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "SerialNumber", NativeType.Date, 24, false, 0, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "ServiceDateSpentBillableTxnLineID", "ListID", "ServiceDateSpentBillableRef_ListID", NativeType.String, 25, false, 100, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "ServiceDateSpentBillableRefFullName", "FullName", "ServiceDateSpentBillableRef_ListID", NativeType.String, 26, false, 159, true).LineTypes = FieldLineTypes.Line;
			// These four columns have no LineTypes assignment, so they keep whatever default
			// AddField gives them.
			DefineField(obj, "MarkupAmount", NativeType.Quantity, 27, 0, true);
			DefineField(obj, "MarkupRate", NativeType.Quantity, 28, 0, true);
			DefineField(obj, "Adjustment", NativeType.Boolean, 29, 0, true);
			DefineField(obj, "ComputedAmount", NativeType.Boolean, 30, 0, true);
			DefineField(obj, "PayrollCategory", NativeType.String, 31, false, 30, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "PayrollClassification", NativeType.String, 32, false, 30, true).LineTypes = FieldLineTypes.Line;
			if (includeGroup)
			{
				// The nested TxnLine column is an array of GroupLine records keyed by TxnID and
				// tagged GroupLine. ArrayObject and ObjectName both name that object.
				QuickBooksDesktopMetadataField arrayField = DefineField(obj, "TxnLine", "TxnID", NativeType.Array, 33, 0, true);
				arrayField.ArrayObject = "GroupLine";
				arrayField.ObjectName = "GroupLine";
				arrayField.Array = true;
				arrayField.LineTypes = FieldLineTypes.GroupLine;
			}
		}
		/// <summary>
		/// Expense-line counterpart of AddTransactionLineFields. The parent link references
		/// Expense, there is no Description column, and rate, customer, billable-status and
		/// sales-tax columns are added. The optional group columns fill orders 3–6, 14 and 35.
		/// </summary>
		private void AddExpenseLineFields(QuickBooksDesktopMetadataObject obj, bool includeGroup)
		{
			// As in the transaction variant, this requires AddItemIdField to have run on obj
			// first, and it renames the key's API name to TxnID.
			QuickBooksDesktopMetadataField f = (QuickBooksDesktopMetadataField)obj.GetField("__ItemID");
			f.ApiName = "TxnID";
			f.Filterable = true;
			f.Filter = new ScopeFilter(0, 0) {
				Child = new SimpleFilter("TxnLineID", null, QueryFilters.Equals, 0)
			};
			if (includeGroup)
			{
				QuickBooksDesktopMetadataField f1 = DefineField(obj, "ParentTxnID", "TxnID", NativeType.String, 3, 100);
				f1.ReferncedObject = "Expense";
				f1.Virtual = true;
				f1.IsParentId = true;
				f1.Filterable = true;
				f1.Filter = new ScopeFilter(1, 0) {
					Child = new SimpleFilter("TxnID", null, QueryFilters.Equals, 0)
				};
				DefineField(obj, "IsLineTypeIndicator", NativeType.Boolean, 4, false, 0, true).IsLineTypeIndicator = true;
				DefineField(obj, "GroupTxnLineID", "ListID", "TxnLineID", NativeType.String, 5, false, 100, true).LineTypes = FieldLineTypes.GroupLine;
				DefineField(obj, "GroupRefFullName", "FullName", "TxnLineID", NativeType.String, 6, false, 159, true).LineTypes = FieldLineTypes.GroupLine;
			}
			DefineField(obj, "ItemTxnLineID", "ListID", "TxnLineID", NativeType.String, 7, false, 100, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "ItemRefFullName", "FullName", "TxnLineID", NativeType.String, 8, false, 159, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "Memo", NativeType.String, 9, false, 4095, true).LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f2 = DefineField(obj, "Quantity", NativeType.Quantity, 10, false, 0, true);
			f2.LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
			f2.NotNullOrEmptyOnUpdate = true;
			DefineField(obj, "UnitOfMeasure", NativeType.String, 11, false, 50, true).LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
			DefineField(obj, "ClassTxnLineID", "ListID", "ClassRef_ListID", NativeType.String, 12, 100, true);
			DefineField(obj, "ClassRefFullName", "FullName", "ClassRef_ListID", NativeType.String, 13, 159, true);
			if (includeGroup)
			{
				DefineField(obj, "Billable", NativeType.Boolean, 14, 0, true);
			}
			QuickBooksDesktopMetadataField f3 = DefineField(obj, "Rate", NativeType.Price, 15, false, 0, true);
			// Rate, RatePercent and both customer reference columns share the
			// __BY__RateORRatePercent exclusive-update group. The second argument distinguishes
			// them: 0 for Rate, 1 for RatePercent and 2 for the customer pair.
			f3.ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 0, null, false, null);
			f3.LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f4 = DefineField(obj, "RatePercent", NativeType.Percent, 16, false, 0, true);
			f4.ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 1, null, false, null);
			f4.LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f5 = DefineField(obj, "CustomerTxnLineID", "ListID", "CustomerRef_ListID", NativeType.String, 17, false, 100, true);
			// Both customer columns use index 2 and pass true as the fourth argument, while Rate
			// and RatePercent pass false.
			f5.ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 2, null, true, null);
			f5.LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f6 = DefineField(obj, "CustomerRefFullName", "FullName", "CustomerRef_ListID", NativeType.String, 18, false, 159, true);
			f6.ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 2, null, true, null);
			f6.LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f7 = DefineField(obj, "AccountTxnLineID", "ListID", "AccountRef_ListID", NativeType.String, 19, false, 100, true);
			f7.ReferncedObject = "Account";
			f7.LineTypes = FieldLineTypes.Line;
			DefineField(obj, "AccountRefFullName", "FullName", "AccountRef_ListID", NativeType.String, 20, false, 159, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "Amount", NativeType.Amount, 21, false, 0, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "AccountTxnLineID", "ListID", "AccountRef_ListID", NativeType.String, 22, false, 100, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "AccountRefFullName", "FullName", "AccountRef_ListID", NativeType.String, 23, false, 159, true).LineTypes = FieldLineTypes.Line;
			QuickBooksDesktopMetadataField f8 = DefineField(obj, "ItemSalesTaxTxnLineID", "ListID", "ItemSalesTaxRef_ListID", NativeType.String, 24, false, 100, true);
			f8.LineTypes = FieldLineTypes.Line;
			f8.NotNullOrEmptyOnUpdate = true;
			QuickBooksDesktopMetadataField f9 = DefineField(obj, "ItemSalesTaxRefFullName", "FullName", "ItemSalesTaxRef_ListID", NativeType.String, 25, false, 159, true);
			f9.LineTypes = FieldLineTypes.Line;
			f9.NotNullOrEmptyOnUpdate = true;
			// BillableStatus and SalesTaxCode share the __BY__SalesTaxCodeORBillableStatus group,
			// and both use index 0. Both are also marked NotNullOrEmptyOnUpdate.
			QuickBooksDesktopMetadataField f10 = DefineField(obj, "BillableStatus", NativeType.String, 26, false, 4095, true);
			f10.ExclusiveUpdate = new OrAggregate("__BY__SalesTaxCodeORBillableStatus", 0, null, false, null);
			f10.LineTypes = FieldLineTypes.Line;
			f10.NotNullOrEmptyOnUpdate = true;
			QuickBooksDesktopMetadataField f11 = DefineField(obj, "SalesTaxCode", NativeType.String, 27, false, 40, true);
			f11.ExclusiveUpdate = new OrAggregate("__BY__SalesTaxCodeORBillableStatus", 0, null, false, null);
			f11.LineTypes = FieldLineTypes.Line;
			f11.NotNullOrEmptyOnUpdate = true;
			// Resolves to the (name, type, order, length) overload, which supplies true as the
			// option value. Compare the 4095-length ExternalGUID on Invoice, which passes false
			// explicitly.
			DefineField(obj, "ExternalGUID", NativeType.String, 28, 1099, true);
			DefineField(obj, "ServiceDateSpentBillableTxnLineID", "ListID", "ServiceDateSpentBillableRef_ListID", NativeType.String, 29, false, 100, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "ServiceDateSpentBillableRefFullName", "FullName", "ServiceDateSpentBillableRef_ListID", NativeType.String, 30, false, 159, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "Adjustment", NativeType.Quantity, 31, 0, true);
			DefineField(obj, "ComputedAmount", NativeType.Boolean, 32, false, 0, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "PayrollCategory", NativeType.String, 33, false, 30, true).LineTypes = FieldLineTypes.Line;
			DefineField(obj, "PayrollClassification", NativeType.String, 34, false, 30, true).LineTypes = FieldLineTypes.Line;
			if (includeGroup)
			{
				// The nested array here points at ExpenseLine records instead of GroupLine
				// records.
				QuickBooksDesktopMetadataField arrayField = DefineField(obj, "TxnLine", "TxnID", NativeType.Array, 35, 0, true);
				arrayField.ArrayObject = "ExpenseLine";
				arrayField.ObjectName = "ExpenseLine";
				arrayField.Array = true;
				arrayField.LineTypes = FieldLineTypes.GroupLine;
			}
		}
		/// <summary>
		/// Every hidden line object is built the same way: register it, disable create, update and
		/// delete, hide it, add the __ItemID key, then add the line columns. The key must come
		/// first because the line-field helpers fetch and modify it.
		/// </summary>
		private void CreateInvoiceLineObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("InvoiceLine");
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			AddItemIdField(obj, "TxnLineID");
			AddTransactionLineFields(obj, false);
		}
		/// <summary>
		/// InvoiceLineRet receives the expense-line column set, without the group columns.
		/// </summary>
		private void CreateInvoiceLineRetObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("InvoiceLineRet");
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			AddItemIdField(obj, "TxnLineID");
			AddExpenseLineFields(obj, false);
		}
		private void CreateExpenseLineRetObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("ExpenseLineRet");
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			AddItemIdField(obj, "TxnLineID");
			AddExpenseLineFields(obj, false);
		}
		/// <summary>
		/// GroupLine is the object that the TxnLine array in AddTransactionLineFields refers to by
		/// name.
		/// </summary>
		private void CreateGroupLineObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("GroupLine");
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			AddItemIdField(obj, "TxnLineID");
			AddTransactionLineFields(obj, false);
		}
		/// <summary>
		/// ExpenseLine is the object that the TxnLine array in AddExpenseLineFields refers to by
		/// name.
		/// </summary>
		private void CreateExpenseLineObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("ExpenseLine");
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			AddItemIdField(obj, "TxnLineID");
			AddExpenseLineFields(obj, false);
		}
		/// <summary>
		/// Unlike the line objects, the add-shape objects get no __ItemID key, so their field
		/// orders start at 0. AddTag and ModTag both carry the object's own name.
		/// </summary>
		private void CreateSalesOrderLineAddObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("SalesOrderLineAdd");
			obj.AddTag = "SalesOrderLineAdd";
			obj.ModTag = "SalesOrderLineAdd";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			DefineField(obj, "ItemTxnLineID", "ListID", "TxnLineID", NativeType.String, 0, false, 100, true);
			DefineField(obj, "ItemRefFullName", "FullName", "TxnLineID", NativeType.String, 1, false, 159, true);
			DefineField(obj, "Quantity", NativeType.Quantity, 2, false, 0, true);
			DefineField(obj, "UnitOfMeasure", NativeType.String, 3, false, 50, true);
		}
		private void CreateSalesOrderLineGroupAddObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("SalesOrderLineGroupAdd");
			obj.AddTag = "SalesOrderLineGroupAdd";
			obj.ModTag = "SalesOrderLineGroupAdd";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			// Both item-group reference columns are grouped under ItemGroupRef_FullName, which
			// also holds the ListID column.
			DefineField(obj, "ItemGroupTxnLineID", "ListID", "ItemGroupRef_FullName", NativeType.String, 0, false, 100, true);
			DefineField(obj, "ItemGroupRefFullName", "FullName", "ItemGroupRef_FullName", NativeType.String, 1, false, 159, true);
			DefineField(obj, "Quantity", NativeType.Quantity, 2, false, 0, true);
		}
		private void CreateClassRefObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("ClassRef");
			obj.AddTag = "ClassRef";
			obj.ModTag = "ClassRef";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			// A plain two-column reference shape, ListID and FullName, with no aggregate field.
			DefineField(obj, "ListID", NativeType.String, 0, false, 100, true);
			DefineField(obj, "FullName", NativeType.String, 1, false, 159, true);
		}
		private void CreatePaycheckLineRetObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("PaycheckLineRet");
			obj.AddTag = "PaycheckLineRet";
			obj.ModTag = "PaycheckLineRet";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			// Resolves to the (name, apiName, type, order, option, length) overload. That overload
			// passes true as the final flag, because the call supplies none.
			DefineField(obj, "PaycheckLineID", "PaycheckLineID", NativeType.String, 0, false, 40);
			DefineField(obj, "PaycheckLineText", "PaycheckLineText", NativeType.String, 1, false, 255);
		}
		private void CreateInvoiceObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("Invoice");
			obj.AddTag = "InvoiceAdd";
			obj.ModTag = "InvoiceMod";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			// CustomerViewKey is exposed under the API name CustomerID and is made the primary,
			// unique key. Unlike most fields in this file, it passes false as the final flag.
			QuickBooksDesktopMetadataField f = DefineField(obj, "CustomerViewKey", "CustomerID", NativeType.Integer, 0, 0, false);
			f.Primary = true;
			f.Unique = true;
			DefineField(obj, "MaximumInvoiceEditDays", NativeType.Date, 1, 0, true);
			DefineField(obj, "ExternalGUID", NativeType.String, 2, false, 4095, true);
		}
		private void CreatePayrollItemWageObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("PayrollItemWage");
			obj.AddTag = "PayrollItemWage";
			obj.ModTag = "PayrollItemWage";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			// The ListID and FullName columns are grouped under TxnLineID. The order jumps from 1
			// to 3, leaving 2 unused.
			DefineField(obj, "ListID", "ListID", "TxnLineID", NativeType.String, 0, false, 100, true);
			DefineField(obj, "FullName", "FullName", "TxnLineID", NativeType.String, 1, false, 159, true);
			// Rate and RatePercent reuse the __BY__RateORRatePercent exclusive-update group with
			// indexes 0 and 1, as on expense lines.
			DefineField(obj, "Rate", NativeType.Price, 3, false, 0, true).ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 0, null, false, null);
			DefineField(obj, "RatePercent", NativeType.Percent, 4, false, 0, true).ExclusiveUpdate = new OrAggregate("__BY__RateORRatePercent", 1, null, false, null);
		}
		private void CreateReceivePaymentApplyObject()
		{
			// Only AddTag is set here; ModTag is left unassigned.
			QuickBooksDesktopMetadataObject obj = AddObject("ReceivePaymentApply");
			obj.AddTag = "ReceivePaymentApply";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			DefineField(obj, "TxnID", NativeType.String, 0, false, 100, true);
			// Enum columns are registered and then passed, as MetadataField, to DecodingFields
			// together with the name of their value set.
			QuickBooksDesktopMetadataField f = DefineField(obj, "PaymentType", NativeType.Enum, 1, 100, true);
			DecodingFields((MetadataField)f, "PaymentRetType");
			// Resolves to the (name, type, order, length, flag) overload with flag false, while
			// the neighbouring fields pass true.
			DefineField(obj, "DueDate", NativeType.Date, 2, 0, false);
			DefineField(obj, "Terms", NativeType.String, 3, 20, true);
			f = DefineField(obj, "RefundFromAccountTxnType", NativeType.Enum, 4, 100, true);
			DecodingFields((MetadataField)f, "RefundFromAccountRetTxnType");
			DefineField(obj, "Amount", NativeType.Amount, 5, 0, true);
		}
		/// <summary>
		/// Same field layout as ReceivePaymentApply, except that Amount uses the overload with an
		/// explicit option argument.
		/// </summary>
		private void CreateBillPaymentCheckCreditCardAddObject()
		{
			QuickBooksDesktopMetadataObject obj = AddObject("BillPaymentCheckCreditCardAdd");
			obj.AddTag = "BillPaymentCheckCreditCardAdd";
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.Hidden = true;
			DefineField(obj, "TxnID", NativeType.String, 0, false, 100, true);
			QuickBooksDesktopMetadataField f = DefineField(obj, "PaymentType", NativeType.Enum, 1, 100, true);
			DecodingFields((MetadataField)f, "PaymentRetType");
			DefineField(obj, "DueDate", NativeType.Date, 2, 0, false);
			DefineField(obj, "Terms", NativeType.String, 3, 20, true);
			f = DefineField(obj, "RefundFromAccountTxnType", NativeType.Enum, 4, 100, true);
			DecodingFields((MetadataField)f, "RefundFromAccountRetTxnType");
			DefineField(obj, "Amount", NativeType.Amount, 5, false, 0, true);
		}
		/// <summary>
		/// List objects always receive the ListID key along with the timestamp and CustomerID
		/// fields, because AddKeyFields is called with true. Count support is always enabled for
		/// them.
		/// </summary>
		private QuickBooksDesktopMetadataObject CreateListObject(string name, bool createable, bool updateable, bool deletable, int iteratorScope)
		{
			QuickBooksDesktopMetadataObject obj = AddObject(name);
			obj.Type = ObjectType.List;
			obj.Createable = createable;
			obj.Updateable = updateable;
			obj.Deletable = deletable;
			obj.IteratorScope = iteratorScope;
			obj.SupportCount = true;
			AddKeyFields(obj, "ListID", true);
			return obj;
		}
		/// <summary>
		/// Transaction objects are keyed by TxnID. Whether they receive the timestamp and
		/// CustomerID fields depends on withTimestamps.
		/// </summary>
		private QuickBooksDesktopMetadataObject CreateTxnObject(string name, bool createable, bool updateable, bool deletable, int iteratorScope, bool withTimestamps)
		{
			QuickBooksDesktopMetadataObject obj = AddObject(name);
			obj.Type = ObjectType.Txn;
			obj.Createable = createable;
			obj.Updateable = updateable;
			obj.Deletable = deletable;
			obj.IteratorScope = iteratorScope;
			obj.SupportCount = true;
			AddKeyFields(obj, "TxnID", withTimestamps);
			return obj;
		}
		/// <summary>
		/// Virtual line objects are read-only list-type objects attached to parentObject through
		/// aggregateField. They receive only the __ItemID key, under the API name TxnLineID, with
		/// no timestamps, and SupportCount is not set.
		/// </summary>
		private QuickBooksDesktopMetadataObject CreateVirtualLineObject(string name, string parentObject, string aggregateField, int iteratorScope)
		{
			QuickBooksDesktopMetadataObject obj = AddObject(name);
			obj.Type = ObjectType.List;
			obj.Createable = false;
			obj.Updateable = false;
			obj.Deletable = false;
			obj.IsVirtual = true;
			obj.ParentObject = parentObject;
			obj.AggregateField = aggregateField;
			obj.IteratorScope = iteratorScope;
			AddItemIdField(obj, "TxnLineID");
			return obj;
		}
		/// <summary>
		/// Adds ten prefixed reference columns that share one aggregate field, numbered
		/// consecutively from order. For example, order 5 gives prefix+RefListID 5 and prefix+TxnID
		/// 14. The last column is exposed under the API name ExternalGUID.
		/// </summary>
		private void AddReferenceFields(QuickBooksDesktopMetadataObject obj, string aggregateField, string prefix, int order)
		{
			DefineField(obj, prefix + "RefListID", "RefListID", aggregateField, NativeType.String, order, false, 41, true);
			// Pre-increment keeps the first column at the caller's order and advances by one for
			// each later column.
			DefineField(obj, prefix + "RefFullName", "RefFullName", aggregateField, NativeType.String, ++order, false, 41, true);
			DefineField(obj, prefix + "ListID", "ListID", aggregateField, NativeType.String, ++order, false, 41, true);
			DefineField(obj, prefix + "FullName", "FullName", aggregateField, NativeType.String, ++order, false, 41, true);
			DefineField(obj, prefix + "TxnType", "TxnType", aggregateField, NativeType.String, ++order, false, 41, true);
			DefineField(obj, prefix + "FileNumber", "FileNumber", aggregateField, NativeType.String, ++order, false, 31, true);
			DefineField(obj, prefix + "Name", "Name", aggregateField, NativeType.String, ++order, false, 21, true);
			DefineField(obj, prefix + "FirstName", "FirstName", aggregateField, NativeType.String, ++order, false, 13, true);
			DefineField(obj, prefix + "Balance", "Balance", aggregateField, NativeType.String, ++order, false, 31, true);
			DefineField(obj, prefix + "TxnID", "ExternalGUID", aggregateField, NativeType.String, ++order, false, 41, true);
		}
		/// <summary>
		/// Unprefixed five-column variant that fills order through order+4. Its Name column is an
		/// enum decoded through IDKeyableType instead of a plain string.
		/// </summary>
		private void AddShortReferenceFields(QuickBooksDesktopMetadataObject obj, string aggregateField, int order)
		{
			DefineField(obj, "RefListID", "RefListID", aggregateField, NativeType.String, order, false, 41, true);
			DefineField(obj, "RefFullName", "RefFullName", aggregateField, NativeType.String, ++order, false, 41, true);
			DefineField(obj, "FileNumber", "FileNumber", aggregateField, NativeType.String, ++order, false, 31, true);
			QuickBooksDesktopMetadataField f1 = DefineField(obj, "Name", "Name", aggregateField, NativeType.Enum, ++order, false, 21, true);
			f1.NotNullOrEmptyOnUpdate = true;
			DecodingFields((MetadataField)f1, "IDKeyableType");
			DefineField(obj, "FirstName", "FirstName", aggregateField, NativeType.String, ++order, false, 13, true);
		}
		/// <summary>
		/// Adds the __ItemID key at order 0 as a primary, unique, non-null string column of length
		/// 100 that cannot be created or updated. The raw NativeType number is set together with
		/// the DbType derived from NativeType.String.
		/// </summary>
		private void AddItemIdField(QuickBooksDesktopMetadataObject obj, string apiName)
		{
			QuickBooksDesktopMetadataField f = (QuickBooksDesktopMetadataField)obj.AddField("__ItemID");
			f.ApiName = apiName;
			f.NativeType = 1;
			f.DbType = ToDbType(NativeType.String);
			f.Order = 0;
			f.Primary = true;
			f.Unique = true;
			f.Createable = false;
			f.Updateable = false;
			f.Nullable = false;
			f.Length = 100;
		}
		/// <summary>
		/// Key layout: __ItemID at order 0, then, when requested, __TimeCreated at 1,
		/// __TimeModified at 2 and CustomerID at 3.
		/// </summary>
		private void AddKeyFields(QuickBooksDesktopMetadataObject obj, string apiName, bool withTimestamps)
		{
			AddItemIdField(obj, apiName);
			if (withTimestamps)
			{
				AddTimestampFields(obj);
				AddCustomerIdField(obj);
			}
		}
		private void AddCustomerIdField(QuickBooksDesktopMetadataObject obj)
		{
			// CustomerID is a read-only, non-null string of length 16. It is not required, and it
			// is excluded from sorting and filtering.
			QuickBooksDesktopMetadataField f = (QuickBooksDesktopMetadataField)obj.AddField("CustomerID");
			f.ApiName = "CustomerID";
			f.NativeType = 1;
			f.DbType = ToDbType(NativeType.String);
			f.Order = 3;
			f.Required = false;
			f.Sortable = false;
			f.Filterable = false;
			f.Createable = false;
			f.Updateable = false;
			f.Nullable = false;
			f.Length = 16;
		}
		private void AddTimestampFields(QuickBooksDesktopMetadataObject obj)
		{
			// Both timestamp columns are read-only, non-null Datetime columns that are exposed
			// under their internal names.
			QuickBooksDesktopMetadataField f = (QuickBooksDesktopMetadataField)obj.AddField("__TimeCreated");
			f.ApiName = "__TimeCreated";
			f.NativeType = 4;
			f.DbType = ToDbType(NativeType.Datetime);
			f.Order = 1;
			f.Createable = false;
			f.Updateable = false;
			f.Nullable = false;
			QuickBooksDesktopMetadataField modified = (QuickBooksDesktopMetadataField)obj.AddField("__TimeModified");
			modified.ApiName = "__TimeModified";
			modified.NativeType = 4;
			modified.DbType = ToDbType(NativeType.Datetime);
			modified.Order = 2;
			modified.Createable = false;
			modified.Updateable = false;
			modified.Nullable = false;
		}
		/// <summary>
		/// The DefineField overloads differ only in which AddField arguments come from the caller.
		/// The name doubles as the API name when none is given, and the aggregate field defaults to
		/// string.Empty. Overloads with a bool option put it in the seventh slot and false in the
		/// eighth.
		/// </summary>
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, NativeType type, int order, bool option, int length, bool flag)
		{
			return AddField(obj, name, name, string.Empty, string.Empty, type, order, option, false, false, false, length, flag);
		}
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, string apiName, NativeType type, int order, bool option, int length)
		{
			return AddField(obj, name, apiName, string.Empty, string.Empty, type, order, option, false, false, false, length, true);
		}
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, string apiName, string aggregateField, NativeType type, int order, bool option, int length, bool flag)
		{
			return AddField(obj, name, apiName, aggregateField, string.Empty, type, order, option, false, false, false, length, flag);
		}
		/// <summary>
		/// Overloads without an option argument fix the seventh and eighth AddField arguments. This
		/// overload and the next pass true then false; the ones after them pass false then true.
		/// </summary>
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, NativeType type, int order, int length)
		{
			return AddField(obj, name, name, string.Empty, string.Empty, type, order, true, false, false, false, length, true);
		}
		/// <summary>
		/// Used by ParentTxnID: the caller supplies the API name, and the final flag is fixed to
		/// true.
		/// </summary>
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, string apiName, NativeType type, int order, int length)
		{
			return AddField(obj, name, apiName, string.Empty, string.Empty, type, order, true, false, false, false, length, true);
		}
		/// <summary>
		/// The three overloads from here on differ only in whether apiName and aggregateField come
		/// from the caller. Each passes the caller's final flag through.
		/// </summary>
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, NativeType type, int order, int length, bool flag)
		{
			return AddField(obj, name, name, string.Empty, string.Empty, type, order, false, true, false, false, length, flag);
		}
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, string apiName, NativeType type, int order, int length, bool flag)
		{
			return AddField(obj, name, apiName, string.Empty, string.Empty, type, order, false, true, false, false, length, flag);
		}
		private QuickBooksDesktopMetadataField DefineField(QuickBooksDesktopMetadataObject obj, string name, string apiName, string aggregateField, NativeType type, int order, int length, bool flag)
		{
			return AddField(obj, name, apiName, aggregateField, string.Empty, type, order, false, true, false, false, length, flag);
		}
	}
}
