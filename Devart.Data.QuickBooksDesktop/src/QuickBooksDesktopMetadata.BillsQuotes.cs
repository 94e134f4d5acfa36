/*
 * Configures the metadata objects DealItem, Deal, DealLine, QuoteLine, Quote, Item and
 * PaymentMeans. Each is fetched with GetObject, filters are attached to fields the object already
 * holds, and further fields are appended through CreateField with explicit order numbers. Most
 * methods repeat the same filter shapes: a header-key filter, a "_Remove" interval filter, an
 * aggregate filter on the ID or Item column and a boolean Superset filter. Item and PaymentMeans
 * share their whole field list through CreateItemLineFields, which differs between them only in
 * the name of the quantity column; PaymentMeans then adds one array field.
 */
using System;
using System.Linq;

using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop {
	internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase {
		/// <summary>
		/// Single throws InvalidOperationException unless the object from GetObject already holds
		/// exactly one field with ID "DealHeaderID" and exactly one with ID "RemoveItemID", so
		/// those fields must exist before this method runs.
		/// </summary>
		private void UpdateBillItemLineObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("DealItem", true, false, true, -1);
			QuickBooksDesktopMetadataField field;
			// The cast assumes the stored field is a QuickBooksDesktopMetadataField; any other
			// IMetadataObjectField type throws InvalidCastException.
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "DealHeaderID");
			field.Filterable = true;
			// Header-key filter: a Scope/And wrapper around a SimpleFilter on "Item" that allows
			// both Equals and In, since the two flags are OR-ed together.
			field.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "RemoveItemID");
			field.Filterable = true;
			// Removal filter: an Interval/And wrapper around an IntervalFilter on "_Remove" whose
			// second argument is the literal "(Not Entered)".
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			CreateField(obj, "ID", NativeType.String, 4, 41);

			field = CreateField(obj, "Item", NativeType.String, 5, 159, false);
			field.Filterable = true;
			// The aggregate holds two scope filters in this order: an Interval/And one wrapping a
			// Like scope with a left LikeFilter on "Child", and a Group/And one wrapping a
			// SimpleFilter on "Item" with Equals or In.
			field.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			field = CreateField(obj, "Superset", NativeType.Boolean, 5, false, 0, false);
			field.Filterable = true;
			// Superset gets a BoolEnumFilter built from "False", "True", "-" and the string "(
			// |(Not Entered))", combined with IntervalType.And; the same shape recurs in every
			// Superset column below.
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};

			// RemoveItemID and RemoveItem take the same "Item" and "_Remove" arguments and differ
			// in name, order (6 and 7) and length (100 and 159); only the ID gets a
			// ReferncedObject, which here is DealItem itself.
			CreateField(obj, "RemoveItemID", "Item", "_Remove", NativeType.String, 6, false, 100, true).ReferncedObject = "DealItem";
			CreateField(obj, "RemoveItem", "Item", "_Remove", NativeType.String, 7, false, 159, true);
			CreateField(obj, "Level", NativeType.Integer, 8, 0, false);
		}
		/// <summary>
		/// Deal repeats DealItem's lookups and filters, but the aggregate filter sits on its ID
		/// column (length 31) rather than a separate Item column, and it adds descriptive columns
		/// at orders 9 to 14.
		/// </summary>
		private void UpdateBillObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("Deal", true, true, true, -1);
			QuickBooksDesktopMetadataField field;
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "DealHeaderID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "RemoveItemID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			field = CreateField(obj, "ID", NativeType.String, 4, 31);
			field.Filterable = true;
			field.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			field = CreateField(obj, "Superset", NativeType.Boolean, 5, false, 0, false);
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};

			// Unlike DealItem, RemoveItemID here is given no ReferncedObject.
			CreateField(obj, "RemoveItemID", "Item", "_Remove", NativeType.String, 6, false, 100, true);
			CreateField(obj, "RemoveItem", "Item", "_Remove", NativeType.String, 7, false, 159, true);
			CreateField(obj, "Level", NativeType.Integer, 8, 0, true);
			CreateField(obj, "QBCompanyFileId", NativeType.String, 9, false, 100, true);
			CreateField(obj, "Name", NativeType.String, 10, false, 41, true);
			CreateField(obj, "Description", NativeType.String, 11, false, 21, true);
			CreateField(obj, "SKU", NativeType.String, 12, false, 21, true);
			CreateField(obj, "URL", NativeType.String, 13, false, 1023, true);
			// This "__xid" is created through an overload that takes an empty string in place of a
			// NativeType; the other methods give __xid a String type of length 4095.
			CreateField(obj, "__xid", string.Empty, 14);
		}
		/// <summary>
		/// DealLine follows DealItem's layout up to Item (order 5), then links each line to its
		/// header Deal and adds bill-of-materials, price, percent and contractor columns.
		/// </summary>
		private void UpdateBillLineObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("DealLine", true, true, true, 2);
			QuickBooksDesktopMetadataField field;
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "DealHeaderID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "RemoveItemID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			CreateField(obj, "ID", NativeType.String, 4, 31);

			field = CreateField(obj, "Item", NativeType.String, 5, 159, false);
			field.Filterable = true;
			field.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			CreateField(obj, "DealHeaderID", "Item", "DealHeaderID", NativeType.String, 6, false, 50, true).SimpleQuery = true;
			field = CreateField(obj, "Superset", NativeType.Boolean, 7, false, 0, false);
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};
			// DealHeader carries the reference to Deal, while DealDesc, built from the same "Item"
			// and "DealHeader" arguments, holds the 159-length text; both must be neither null nor
			// empty on update.
			var _descField = CreateField(obj, "DealHeader", "Item", "DealHeader", NativeType.String, 8, false, 100, true);
			_descField.ReferncedObject = "Deal";
			_descField.NotNullOrEmptyOnUpdate = true;
			CreateField(obj, "DealDesc", "Item", "DealHeader", NativeType.String, 9, false, 159, true).NotNullOrEmptyOnUpdate = true;
			CreateField(obj, "RemoveItemID", "Item", "_Remove", NativeType.String, 10, false, 100, true).ReferncedObject = "DealLine";
			CreateField(obj, "RemoveItem", "Item", "_Remove", NativeType.String, 11, false, 159, true);
			CreateField(obj, "Level", NativeType.Integer, 12, 0, false);
			CreateField(obj, "__xid", NativeType.String, 13, false, 4095, true);
			CreateField(obj, "BOMQuantityUnitID", "Item", "BOMQuantityUnit", NativeType.String, 14, false, 100, true);
			CreateField(obj, "BOMQuantity", "Item", "BOMQuantityUnit", NativeType.String, 15, false, 3, true);

			// Altitude and Precedency share the ExclusiveUpdate group "Altitude" at positions 0
			// and 1, pairing a Price field with a Percent field.
			CreateField(obj, "Altitude", NativeType.Price, 16, false, 0, true).ExclusiveUpdate = new OrAggregate("Altitude", 0, null, false, null);
			CreateField(obj, "Precedency", NativeType.Percent, 17, false, 0, true).ExclusiveUpdate = new OrAggregate("Altitude", 1, null, false, null);
			CreateField(obj, "ContractorBOMQuantityUnitID", "Item", "ContractorBOMQuantityUnit", NativeType.String, 18, false, 100, false).ReferncedObject = "QuantityUnit";
			CreateField(obj, "ContractorBOMQuantity", "Item", "ContractorBOMQuantityUnit", NativeType.String, 19, false, 159, false);
			// CreatorID is created and then made non-updateable by the chained assignment, the
			// same pattern used in QuoteLine, Quote and CreateItemLineFields.
			CreateField(obj, "CreatorID", NativeType.String, 20, false, 38, true).Updateable = false;
		}
		/// <summary>
		/// QuoteLine uses the same DealHeaderID and RemoveItemID lookups and the same ID aggregate
		/// filter as the Deal objects, then adds a parent enum, a Partner reference, and date,
		/// price and amount columns.
		/// </summary>
		private void UpdateQuoteLineObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("QuoteLine", true, true, true, 2);
			QuickBooksDesktopMetadataField field;
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "DealHeaderID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "RemoveItemID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			field = CreateField(obj, "ID", NativeType.String, 4, 31);
			field.Filterable = true;
			field.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			CreateField(obj, "DealHeaderID", "Item", "DealHeaderID", NativeType.String, 5, false, 50, true).SimpleQuery = true;
			field = CreateField(obj, "Superset", NativeType.Boolean, 6, false, 0, false);
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};
			var _descField = CreateField(obj, "DealHeader", "Item", "DealHeader", NativeType.String, 7, false, 100, true);
			_descField.ReferncedObject = "Deal";
			CreateField(obj, "DealDesc", "Item", "DealHeader", NativeType.String, 8, false, 159, true);
			// ParentID is an Enum field passed straight to CreateEnumIDField with "ParentValue";
			// ParentDesc follows at order 10.
			var parent = CreateField(obj, "ParentID", NativeType.Enum, 9, 100);
			CreateEnumIDField(parent, "ParentValue");
			CreateField(obj, "ParentDesc", NativeType.String, 10, 50);

			CreateField(obj, "CreationDate", NativeType.Date, 11, 0);
			CreateField(obj, "Cost", NativeType.Price, 12, false, 0, false);
			CreateField(obj, "QuantityPerItem", NativeType.String, 13, false, 50, true);
			field = CreateField(obj, "Partner", "Item", "Partner", NativeType.String, 14, false, 100, false);
			field.ReferncedObject = "Partner";
			CreateField(obj, "PartnerDesc", "Item", "Partner", NativeType.String, 15, false, 159, false);
			// Lock, Updated, Mean and Desvest repeat their own name in both string arguments,
			// except Lock, whose first one is "Lock0".
			CreateField(obj, "Lock", "Lock0", "Lock", NativeType.String, 16, false, 50, true);
			CreateField(obj, "Updated", "Updated", "Updated", NativeType.Date, 17, false, 0, true);
			CreateField(obj, "Mean", "Mean", "Mean", NativeType.Price, 18, false, 0, true);
			CreateField(obj, "Desvest", "Desvest", "Desvest", NativeType.Price, 19, false, 0, true);
			CreateField(obj, "SDSurcharge", NativeType.String, 20, false, 50, true);
			CreateField(obj, "Technology", NativeType.String, 21, false, 50, true);
			CreateField(obj, "Duration", NativeType.String, 22, false, 30, true);
			CreateField(obj, "MinDuration", NativeType.String, 23, false, 30, true);
			CreateField(obj, "MinAbs", NativeType.Date, 24, false, 0, true);
			CreateField(obj, "__xid", NativeType.String, 25, false, 4095, true);
			CreateField(obj, "HourlyRate", NativeType.String, 26, false, 10, true);
			// The three amount columns must be neither null nor empty on update.
			CreateField(obj, "Amount", NativeType.Amount, 27, false, 0, true).NotNullOrEmptyOnUpdate = true;
			CreateField(obj, "MaterialAmount", NativeType.Amount, 28, false, 0, true).NotNullOrEmptyOnUpdate = true;
			CreateField(obj, "SDAmount", NativeType.Amount, 29, false, 0, true).NotNullOrEmptyOnUpdate = true;
			CreateField(obj, "CreatorID", NativeType.String, 30, false, 38, true).Updateable = false;
		}
		/// <summary>
		/// Quote looks up PartnerID instead of DealHeaderID, so its object must already hold
		/// exactly one "PartnerID" and one "RemoveItemID" field for the Single calls.
		/// </summary>
		private void UpdateQuoteObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("Quote", true, true, true, 2);
			QuickBooksDesktopMetadataField field;
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "PartnerID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(f => f.ID == "RemoveItemID");
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			field = CreateField(obj, "ID", NativeType.String, 4, 31);
			field.Filterable = true;
			field.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			CreateField(obj, "DealHeaderID", "Item", "DealHeaderID", NativeType.String, 6, false, 50, true).SimpleQuery = true;
			field = CreateField(obj, "Superset", NativeType.Boolean, 7, false, 0, false);
			field.Filterable = true;
			field.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};

			CreateField(obj, "__xid", NativeType.String, 8, false, 4095, true);
			// PartnerID references Partner, and Partner, built from the same "Item" and "Partner"
			// arguments, carries the 159-length text.
			field = CreateField(obj, "PartnerID", "Item", "Partner", NativeType.String, 9, false, 100, true);
			field.ReferncedObject = "Partner";
			CreateField(obj, "Partner", "Item", "Partner", NativeType.String, 10, false, 159, true);
			CreateField(obj, "Latest", NativeType.Boolean, 11, false, 0, false);
			var name = CreateField(obj, "Name", NativeType.Enum, 12, 100, true);
			CreateEnumIDField(name, "Status");
			CreateField(obj, "CreatorID", NativeType.String, 13, false, 38, true).Updateable = false;
			var array = CreateField(obj, "Attachments", "Attachments", NativeType.Array, 14, false, 0);
			// The chained assignment sets ObjectName first and then ArrayObject, both to
			// "Attachments"; Array is also set to true explicitly after creation as
			// NativeType.Array.
			array.ArrayObject = array.ObjectName = "Attachments";
			array.Array = true;
		}
		/// <summary>
		/// Shared by Item and PaymentMeans: the object must already hold exactly one "InvoiceID"
		/// and one "RemoveItemID" field for the Single lookups, and quantityFieldName names the
		/// Quantity column at order 33 ("TasksTable" for Item, "PaymentMeansTable" for
		/// PaymentMeans). The anonymous-delegate predicates match on ID just as the lambdas do
		/// elsewhere.
		/// </summary>
		private void CreateItemLineFields(QuickBooksDesktopMetadataObject InvoiceLine, string quantityFieldName) {
			QuickBooksDesktopMetadataField f;
			f = (QuickBooksDesktopMetadataField)(InvoiceLine.Fields.Single(delegate(IMetadataObjectField p) { return p.ID == "InvoiceID"; }));
			f.Filterable = true;
			f.Filter = new ScopeFilter(FilterType.Scope, FilterCondition.And) {
				Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In)
			};
			f = (QuickBooksDesktopMetadataField)(InvoiceLine.Fields.Single(delegate(IMetadataObjectField p) { return p.ID == "RemoveItemID"; }));
			f.Filterable = true;
			f.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new IntervalFilter("_Remove", "(Not Entered)", null, IntervalType.Or)
			};

			CreateField(InvoiceLine, "ID", NativeType.String, 4, 31);

			f = CreateField(InvoiceLine, "Item", NativeType.String, 5, 159, false);
			f.Filterable = true;
			f.Filter = new AggregateFilter(new ScopeFilter[] {
				new ScopeFilter(FilterType.Interval, FilterCondition.And) {
					Child =	new ScopeFilter(FilterType.Scope, FilterCondition.Like)
						{ Child = new LikeFilter("Child", null, LikeType.Left) }
				},
				new ScopeFilter(FilterType.Group, FilterCondition.And) {
					Child = new SimpleFilter("Item", null, QueryFilters.Equals | QueryFilters.In) }
			});
			f = CreateField(InvoiceLine, "InvoiceID", "Item", "InvoiceID", NativeType.String, 6, false, 50, true);
			f.SimpleQuery = true;
			f = CreateField(InvoiceLine, "Superset", NativeType.Boolean, 7, false, 0, false);
			f.Filterable = true;
			f.Filter = new ScopeFilter(FilterType.Interval, FilterCondition.And) {
				Child = new BoolEnumFilter("False", null, "True", "-", "( |(Not Entered))", IntervalType.And)
			};

			// Invoice and InvoiceDesc take the same "Item" and "InvoiceID" arguments as InvoiceID
			// itself; Invoice references the Invoice object, and both must be non-empty on update.
			f = CreateField(InvoiceLine, "Invoice", "Item", "InvoiceID", NativeType.String, 8, false, 100, true);
			f.ReferncedObject = "Invoice";
			f.NotNullOrEmptyOnUpdate = true;
			CreateField(InvoiceLine, "InvoiceDesc", "Item", "InvoiceID", NativeType.String, 9, false, 159, true).NotNullOrEmptyOnUpdate = true;
			f = CreateField(InvoiceLine, "RemoveItemID", "Item", "_Remove", NativeType.String, 10, false, 100, true);
			f.ReferncedObject = "Item";
			CreateField(InvoiceLine, "RemoveItem", "Item", "_Remove", NativeType.String, 11, false, 159, true);
			CreateField(InvoiceLine, "Level", NativeType.Integer, 12, 0, false);

			// LedgerAccountName (length 31) stands apart from the LedgerAccountID and
			// LedgerAccount pair, of which only the ID references LedgerAccount.
			CreateField(InvoiceLine, "LedgerAccountName", NativeType.String, 13, false, 31, true);
			f = CreateField(InvoiceLine, "LedgerAccountID", "Item", "LedgerAccount", NativeType.String, 14, false, 100, true);
			f.ReferncedObject = "LedgerAccount";
			CreateField(InvoiceLine, "LedgerAccount", "Item", "LedgerAccount", NativeType.String, 15, false, 159, true);
			CreateField(InvoiceLine, "VerifyStockInvoice", NativeType.Boolean, 16, false, 0, true).NotNullOrEmptyOnUpdate = true;

			CreateField(InvoiceLine, "SDCode", "Item", "BOMQuantityUnit", NativeType.String, 17, false, 100, true);
			CreateField(InvoiceLine, "SDCodeDescription", "Item", "BOMQuantityUnit", NativeType.String, 18, false, 3, true);
			CreateField(InvoiceLine, "__xid", NativeType.String, 19, false, 4095, true);
			CreateField(InvoiceLine, "Amount", NativeType.Price, 20, false, 0, true);
			// VATCode and SDContractCode both reference VATCode, PacketNumberID references
			// StockUnitPackage and QuoteLineID references QuoteLine, which is the object
			// configured in UpdateQuoteLineObject.
			f = CreateField(InvoiceLine, "VATCode", "Item", "VATCode", NativeType.String, 21, false, 100, false);
			f.ReferncedObject = "VATCode";
			CreateField(InvoiceLine, "VATCodeDescription", "Item", "VATCode", NativeType.String, 22, false, 159, false);
			CreateField(InvoiceLine, "Line", NativeType.String, 23, false, 4095, true);
			CreateField(InvoiceLine, "VAT", NativeType.Price, 24, false, 0, true);
			f = CreateField(InvoiceLine, "ProjectCode", "Item", "ProjectCode", NativeType.String, 25, false, 100, true);
			CreateField(InvoiceLine, "CustomerName", "Item", "ProjectCode", NativeType.String, 26, false, 3, true);
			f = CreateField(InvoiceLine, "SDContractCode", "Item", "SDContractCode", NativeType.String, 27, false, 100, false);
			f.ReferncedObject = "VATCode";
			CreateField(InvoiceLine, "SDContractCodeDescription", "Item", "SDContractCode", NativeType.String, 28, false, 159, false);
			f = CreateField(InvoiceLine, "PacketNumberID", "Item", "PacketNumber", NativeType.String, 29, false, 100, true);
			f.ReferncedObject = "StockUnitPackage";
			CreateField(InvoiceLine, "PacketNumber", "Item", "PacketNumber", NativeType.String, 30, false, 41, true);
			f = CreateField(InvoiceLine, "QuoteLineID", "Item", "QuoteLine", NativeType.String, 31, false, 100, false);
			f.ReferncedObject = "QuoteLine";
			CreateField(InvoiceLine, "QuoteLine", "Item", "QuoteLine", NativeType.String, 32, false, 159, false);

			// Orders 33 to 41 close the list; Reservation, Quotation, UploadToStop and CreatorID
			// are made non-updateable after creation, while the caller-named quantity, Initial,
			// HourlyrateInvoice, XIDAs and YBase stay as created.
			this.CreateField(InvoiceLine, quantityFieldName, NativeType.Quantity, 33, false, 15, true);
			this.CreateField(InvoiceLine, "Initial", NativeType.Quantity, 34, false, 15, true);
			this.CreateField(InvoiceLine, "Reservation", NativeType.Quantity, 35, false, 15, false).Updateable = false;
			this.CreateField(InvoiceLine, "Quotation", NativeType.Amount, 36, false, 15, true).Updateable = false;
			this.CreateField(InvoiceLine, "UploadToStop", NativeType.Date, 37, false, 15, true).Updateable = false;
			this.CreateField(InvoiceLine, "HourlyrateInvoice", NativeType.Price, 38, 15, true);
			this.CreateField(InvoiceLine, "XIDAs", NativeType.Quantity, 39, 15, true);
			this.CreateField(InvoiceLine, "YBase", NativeType.Quantity, 40, 15, true);
			this.CreateField(InvoiceLine, "CreatorID", NativeType.String, 41, false, 38, true).Updateable = false;
		}
		/// <summary>
		/// Item is fetched and filled entirely by CreateItemLineFields, with "TasksTable" as the
		/// quantity column name.
		/// </summary>
		private void CreateItemObject() {
			QuickBooksDesktopMetadataObject obj = GetObject("Item", true, true, true, 2);
			CreateItemLineFields(obj, "TasksTable");
		}
		private void CreatePaymentMeansObject() {
			QuickBooksDesktopMetadataObject Invoice = GetObject("PaymentMeans", true, true, true, 2);
			CreateItemLineFields(Invoice, "PaymentMeansTable");

			// After the shared fields (orders 4 to 41), PaymentMeans gets an array field at order
			// 100 whose ArrayObject and ObjectName are both "GLAccountFilterUsers".
			var arrayField = CreateField(Invoice, "FilterUserToView", "GLAccountFilterUsers", NativeType.Array, 100, false, 0);
			arrayField.ArrayObject = arrayField.ObjectName = "GLAccountFilterUsers";
			arrayField.Array = true;
		}
	}
}
