/*
 * Builds the invoice, credit memo and customer metadata. CreateInvoice defines the header with two
 * array fields whose names match the line objects that CreateInvoiceLineRet and
 * CreateInvoiceLineGroupRet register under "Invoice". Those line builders, and CreateCustomer,
 * fill their objects through CreateLineGroupRet and the AddItemField or AddParentField helpers.
 * Each helper reads the object's "ParentListID" field and makes it filterable, then adds a virtual
 * parent ID named after the parent object and the shared item, account, sales-rep and tax columns.
 * Group variants also add the ItemGroup columns, a line-type indicator and a nested line array,
 * and LineTypes tags each column as Line, GroupLine or both.
 */
using System;
using System.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop {
  internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase {

    private void CreateInvoice() {
      // Single matches by Name here and throws InvalidOperationException unless AddObject created
      // exactly one "TxnID" and exactly one "RefNumber" field.
      QuickBooksDesktopMetadataObject metaObject = this.AddObject("Invoice", true, true, true, 2, true);

      QuickBooksDesktopMetadataField txnId = (QuickBooksDesktopMetadataField)metaObject.Fields.Single(f => f.Name == "TxnID");
      txnId.Filterable = true;
      // TxnID accepts Equals or In, the two flags being OR-ed together.
      txnId.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("TxnID", null, QueryFilters.Equals | QueryFilters.In, 0)
      };

      QuickBooksDesktopMetadataField invoiceNumber = (QuickBooksDesktopMetadataField)metaObject.Fields.Single(f => f.Name == "RefNumber");
      invoiceNumber.Filterable = true;
      // RefNumber filters through an IntervalFilter built from "RefNumber", "RefNumberTo" and
      // "TxnDate".
      invoiceNumber.Filter = new ScopeFilter(2) {
        Child = new IntervalFilter("RefNumber", "RefNumberTo", "TxnDate", 2)
      };

      AddField(metaObject, "EditSequence", NativeType.Integer, 4, 0, false);
      // Reference columns come in ID and name pairs created with the same two strings, e.g.
      // CustomerID and CustomerName both with "Customer" and "ListID"; only the ID member is given
      // a ReferncedObject.
      AddField(metaObject, "CustomerID", "Customer", "ListID", NativeType.String, 5, false, 100, false).ReferncedObject = "Customer";
      AddField(metaObject, "CustomerName", "Customer", "ListID", NativeType.String, 6, false, 41, false);
      AddField(metaObject, "ARAccountID", "Account", "ListID", NativeType.String, 7, false, 100, true).ReferncedObject = "Account";
      AddField(metaObject, "ARAccountName", "Account", "ListID", NativeType.String, 8, false, 159, true);
      AddField(metaObject, "TxnDate", NativeType.Date, 9, false, 0, false);
      AddField(metaObject, "IsPending", NativeType.Amount, 10, 0, true);
      AddField(metaObject, "IsFinanceCharge", NativeType.Amount, 11, 0, true);
      AddField(metaObject, "TemplateID", "Template", "ListID", NativeType.String, 12, 100, true);
      AddField(metaObject, "TemplateName", "Template", "ListID", NativeType.String, 13, 64, true);
      AddField(metaObject, "TermsID", NativeType.Decimal, 14, 0, true);
      QuickBooksDesktopMetadataField poNumber = AddField(metaObject, "PONumber", NativeType.String, 15, false, 20, true);
      poNumber.Filterable = true;
      poNumber.Filter = new ScopeFilter(1) {
        Child = new SimpleFilter("PONumber", null, QueryFilters.Equals | QueryFilters.In, 0)
      };
      AddField(metaObject, "MemoizedMemoStructure", NativeType.String, 16, false, 4095, true);
      AddField(metaObject, "IsPurged", NativeType.Boolean, 17, false, 0, true).NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "SalesRepID", "SalesRep", "ListID", NativeType.String, 18, false, 100, true);
      AddField(metaObject, "SalesRepInitials", "SalesRep", "ListID", NativeType.String, 19, false, 3, true);
      AddField(metaObject, "SuppliedCustomerID", NativeType.Decimal, 20, false, 0, true).NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "IsTaxable", NativeType.String, 21, false, 38, true).Updateable = false;
      // ArrayObject and ObjectName match the object CreateInvoiceLineRet creates, and the list
      // name "InvoiceLineRetList" matches the one it registers that object under, so renaming the
      // line object means renaming it here too; IncludeElement carries "IncludeLineItems".
      QuickBooksDesktopMetadataField inv = AddArrayField(metaObject, "InvoiceLineRet", "InvoiceLineRetList", NativeType.Array, 30, false, 0);
      inv.ArrayObject = "InvoiceLineRet";
      inv.ObjectName = "InvoiceLineRet";
      inv.Array = true;
      inv.IncludeElement = new QueryIncludeElement("IncludeLineItems", 100);
      // Group lines use the same arrangement at order 31, matching CreateInvoiceLineGroupRet.
      QuickBooksDesktopMetadataField inv2 = AddArrayField(metaObject, "InvoiceLineGroupRet", "InvoiceLineGroupRetList", NativeType.Array, 31, false, 0);
      inv2.ArrayObject = "InvoiceLineGroupRet";
      inv2.ObjectName = "InvoiceLineGroupRet";
      inv2.Array = true;
      inv2.IncludeElement = new QueryIncludeElement("IncludeLineItems", 100);
    }

    /// <summary>
    /// Registers InvoiceLineRet under Invoice's "InvoiceLineRetList" with the add and modify tags
    /// InvoiceLineAdd and InvoiceLineMod; the two-argument AddItemField runs CreateLineGroupRet
    /// itself, so this method does not call it.
    /// </summary>
    private void CreateInvoiceLineRet() {
      var metaObject = this.AddObject("InvoiceLineRet", "Invoice", "InvoiceLineRetList", 1);
      metaObject.AddTag = "InvoiceLineAdd";
      metaObject.ModTag = "InvoiceLineMod";
      metaObject.IsLine = true;
      AddItemField(metaObject, "Invoice");
    }

    private void CreateInvoiceLineGroupRet() {
      // CreateLineGroupRet runs before AddParentField, which starts by reading the "ParentListID"
      // field and dereferences it at once, so that field must exist by then; isGroup true adds the
      // ItemGroup columns and the nested ItemLineRet array.
      var metaObject = this.AddObject("InvoiceLineGroupRet", "Invoice", "InvoiceLineGroupRetList", 1);
      metaObject.AddTag = "InvoiceLineGroupAdd";
      metaObject.ModTag = "InvoiceLineGroupMod";
      metaObject.IsLine = true;
      CreateLineGroupRet(metaObject);
      AddParentField(metaObject, "Invoice", true);
    }

    private void CreateCreditMemo() {
      // CreditMemo repeats Invoice's TxnID filter; RefNumber and TxnDate each get a nested pair of
      // ScopeFilters around an IntervalFilter, the first on "RefNumber"/"RefNumberTo", the second
      // on "TxnDateFrom"/"TxnDateTo".
      QuickBooksDesktopMetadataObject metaObject = this.AddObject("CreditMemo", true, true, false, 1, true);

      QuickBooksDesktopMetadataField txnId = (QuickBooksDesktopMetadataField)metaObject.Fields.Single(f => f.Name == "TxnID");
      txnId.Filterable = true;
      txnId.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("TxnID", null, QueryFilters.Equals | QueryFilters.In, 0)
      };

      QuickBooksDesktopMetadataField AccountNumber = (QuickBooksDesktopMetadataField)metaObject.Fields.Single(f => f.Name == "RefNumber");
      AccountNumber.Filterable = true;
      AccountNumber.Filter = new ScopeFilter(1) {
        Child = new ScopeFilter(0) {
          Child = new IntervalFilter("RefNumber", "RefNumberTo", "TxnDate", 0)
        }
      };

      AddField(metaObject, "EditSequence", NativeType.Integer, 4, 0, false);

      var txnField = AddField(metaObject, "TxnDate", NativeType.Date, 5, false, 0, false);
      txnField.Filterable = true;
      txnField.Filter = new ScopeFilter(1) {
        Child = new ScopeFilter(1) {
          Child = new IntervalFilter("TxnDateFrom", "TxnDateTo", "ModifiedDate", 0)
        }
      };

      AddField(metaObject, "CustomerID", "Customer", "ListID", NativeType.String, 6, false, 100, false).ReferncedObject = "Customer";
      AddField(metaObject, "CustomerName", "Customer", "ListID", NativeType.String, 7, false, 159, false);
      AddField(metaObject, "TotalAmount", NativeType.Decimal, 15, 0, false);
      AddField(metaObject, "CreditRemainingName", "Account", "ListID", NativeType.String, 8, false, 100, false).ReferncedObject = "Account";
      AddField(metaObject, "CreditRemainingAccountName", "Account", "ListID", NativeType.String, 9, false, 159, false);
      AddField(metaObject, "CreditRemaining", NativeType.Decimal, 10, 0, false);
      // The AR account ID references Account, and both it and its name must be non-empty on
      // update.
      var arAccount = AddField(metaObject, "ARAccountID", "Account", "ListID", NativeType.String, 11, false, 100, true);
      arAccount.ReferncedObject = "Account";
      arAccount.NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "ARAccountName", "Account", "ListID", NativeType.String, 12, false, 159, true).NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "Amount", NativeType.Amount, 13, 0);
      AddField(metaObject, "ExternalGUID", NativeType.String, 14, false, 4095, true);
    }

    /// <summary>Creates objects related to the Customer object</summary>
    /// <param name="objectName">Customer object name</param>
    private void CreateCustomer(string objectName) {
      // "Customer" maps to "CustomerRef" and "CustomerDesktop" to "CustomerRefDesktop"; any other
      // name throws NotSupportedException before anything is added to the metadata.
      string customerObjectName = null;
      switch (objectName) {
        case "Customer":
          customerObjectName = "CustomerRef";
          break;
        case "CustomerDesktop":
          customerObjectName = "CustomerRefDesktop";
          break;
        default:
          throw new NotSupportedException("Customer object named "+ objectName + " is not supported");
      }
      // Both variants use the list name "CustomerRef" and the RetTag "CustomerRef"; only the
      // object's own name and its parent differ.
      QuickBooksDesktopMetadataObject metaObject = this.AddObject(customerObjectName, objectName, "CustomerRef", 0);
      metaObject.RetTag = "CustomerRef";          
      metaObject.AddTag = "CustomerAdd";
      metaObject.ModTag = "CustomerMod";
      // CreateLineGroupRet and the one-argument AddItemField both run before ParentListID is read
      // below, so the field must exist once they return.
      CreateLineGroupRet(metaObject);
      AddItemField(metaObject);

      var parentId = (QuickBooksDesktopMetadataField)metaObject.GetField("ParentListID");
      parentId.ApiName = "ParentListID";
      parentId.Filterable = true;
      parentId.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
      };

      // The virtual field is named objectName + "ParentListID", e.g.
      // "CustomerDesktopParentListID", and references the customer object itself; unlike the
      // helper methods, its filter wraps the SimpleFilter in ScopeFilter(0) and passes 1 as the
      // SimpleFilter's last argument.
      var parentFullName = this.AddField(metaObject, objectName + "ParentListID", "ParentListID", NativeType.String, 4, 100);
      parentFullName.ReferncedObject = objectName;
      parentFullName.Virtual = true;
      parentFullName.IsParentId = true;
      parentFullName.Filterable = true;
      parentFullName.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 1)
      };

      this.AddField(metaObject, "NameOnCheck", NativeType.String, 6, false, 41, true);
      this.AddField(metaObject, "EConnNotificationTo", NativeType.String, 7, false, 15, true);
      this.AddField(metaObject, "EConnNotificationFrom", NativeType.String, 8, 25);
      this.AddField(metaObject, "EConnUserName", NativeType.String, 9, false, 5, true);
      this.AddField(metaObject, "EConnPassword", NativeType.String, 10, false, 25, true);
      this.AddField(metaObject, "EConnSubject", NativeType.String, 11, false, 41, true);

      var financeField = AddArrayField(metaObject, "Finance", "FinanceRevList", NativeType.Array, 12, false, 0);
      financeField.ArrayObject = "Finance";
      financeField.ObjectName = "Finance";
      financeField.Array = true;
      return;
    }

    /// <summary>
    /// Runs CreateLineGroupRet on the object before reading ParentListID, then adds the virtual
    /// parent field and a flat set of item, customer, account, sales-rep, level-type and tax
    /// columns, none of them given LineTypes.
    /// </summary>
    private void AddItemField(QuickBooksDesktopMetadataObject metaObject, string parentObjectName) {
      CreateLineGroupRet(metaObject);
      var field = (QuickBooksDesktopMetadataField)metaObject.GetField("ParentListID");
      field.ApiName = "ParentListID";
      field.Filterable = true;
      field.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
      };

      // For the parent "Invoice" the virtual field is "InvoiceParentListID", referencing Invoice;
      // Virtual and IsParentId mark it as the parent link, and its filter uses ScopeFilter(1)
      // where the real ParentListID uses ScopeFilter(0).
      field = this.AddField(metaObject, parentObjectName + "ParentListID", "ParentListID", NativeType.String, 3, 100);
      field.ReferncedObject = parentObjectName;
      field.Virtual = true;
      field.IsParentId = true;
      field.Filterable = true;
      field.Filter = new ScopeFilter(1) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
      };

      // ItemRefListID references Item, and ItemRefFullName shares its "Item" and "ListID" strings;
      // the customer name pair below allows 209 characters.
      field = AddField(metaObject, "ItemRefListID", "Item", "ListID", NativeType.String, 4, false, 100, true);
      field.ReferncedObject = "Item";
      AddField(metaObject, "ItemRefFullName", "Item", "ListID", NativeType.String, 5, false, 159, true);
      AddField(metaObject, "Amount", NativeType.Amount, 6, false, 0, true);
      AddField(metaObject, "ExternalGUID", NativeType.String, 7, false, 4095, true);
      field = AddField(metaObject, "CustomerRefListID", "Customer", "ListID", NativeType.String, 8, false, 100, true);
      field.ReferncedObject = "Customer";
      AddField(metaObject, "CustomerRefFullName", "Customer", "ListID", NativeType.String, 9, false, 209, true);
      field = AddField(metaObject, "ARAccountID", "Account", "ListID", NativeType.String, 10, false, 100, true);
      field.ReferncedObject = "Account";
      AddField(metaObject, "ARAccountName", "Account", "ListID", NativeType.String, 11, false, 159, true);
      AddField(metaObject, "SalesRepID", "SalesRep", "ListID", NativeType.String, 12, false, 100, true);
      AddField(metaObject, "SalesRepInitials", "SalesRep", "ListID", NativeType.String, 13, false, 159, true);
      // Leveltype is an Enum field passed to SetEnumerationType with "EnumForLevelType", and it
      // must be non-empty on update.
      field = AddField(metaObject, "Leveltype", NativeType.Enum, 14, false, 50, true);
      SetEnumerationType(field, "EnumForLevelType");
      field.NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "SalesTaxCodeID", "SalesTaxCode", "ListID", NativeType.String, 15, false, 100, true);
      AddField(metaObject, "SalesTaxCodeName", "SalesTaxCode", "ListID", NativeType.String, 16, false, 159, true);
    }

    /// <summary>
    /// With isGroup true, orders 3 to 6 go to the parent link, the CustomerRefJobInfo indicator and
    /// the ItemGroup pair; with false they are skipped and the columns start at 7. Most columns are
    /// tagged Line, the ItemGroup pair GroupLine, and Quantity and UnitOfMeasure both.
    /// </summary>
    private void AddParentField(QuickBooksDesktopMetadataObject metaObject, string parentObjectName, bool isGroup) {
      var field = (QuickBooksDesktopMetadataField)metaObject.GetField("ParentListID");
      field.ApiName = "ParentListID";
      field.Filterable = true;
      field.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
      };

      if (isGroup) {
        field = this.AddField(metaObject, parentObjectName + "ParentListID", "ParentListID", NativeType.String, 3, 100);
        field.ReferncedObject = parentObjectName;
        field.Virtual = true;
        field.IsParentId = true;
        field.Filterable = true;
        field.Filter = new ScopeFilter(1) {
          Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
        };
        field = AddField(metaObject, "CustomerRefJobInfo", NativeType.Boolean, 4, false, 0, true);
        field.IsLineTypeIndicator = true;
        field = AddField(metaObject, "ItemGroupRefListID", "ItemGroup", "ListID", NativeType.String, 5, false, 100, true);
        field.LineTypes = FieldLineTypes.GroupLine;
        field = AddField(metaObject, "ItemGroupRefFullName", "ItemGroup", "ListID", NativeType.String, 6, false, 159, true);
        field.LineTypes = FieldLineTypes.GroupLine;
      }

      // The Item and InventorySite pairs carry no ReferncedObject, unlike CustomerRefListID and
      // ARAccountID further down.
      field = AddField(metaObject, "ItemID", "Item", "ListID", NativeType.String, 7, false, 100, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "ItemName", "Item", "ListID", NativeType.String, 8, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "InventorySiteID", "InventorySite", "ListID", NativeType.String, 9, false, 100, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "InventorySiteName", "InventorySite", "ListID", NativeType.String, 10, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "InventorySiteLocationID", "InventorySiteLocation", "ListID", NativeType.String, 11, false, 100, true);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "InventorySiteLocationName", "InventorySiteLocation", "ListID", NativeType.String, 12, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "SerialNumber", NativeType.String, 13, false, 4095, true);
      // SerialNumber and LotNumber share the ExclusiveUpdate group "SerialOrLotNumber" at
      // positions 0 and 1, and both must be non-empty on update.
      field.ExclusiveUpdate = new OrAggregate("SerialOrLotNumber", 0, null, false, null);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "LotNumber", NativeType.String, 14, false, 40, true);
      field.ExclusiveUpdate = new OrAggregate("SerialOrLotNumber", 1, null, false, null);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "Comment", NativeType.String, 15, false, 1099, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "Desc", NativeType.String, 16, false, 4095, true);
      field.LineTypes = FieldLineTypes.Line;
      // Quantity applies to both line kinds and must be non-empty on update.
      field = AddField(metaObject, "Quantity", NativeType.Quantity, 17, false, 0, true);
      field.NotNullOrEmptyOnUpdate = true;
      field.LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
      field = AddField(metaObject, "UnitOfMeasure", NativeType.String, 18, false, 31, true);
      field.LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
      // The OverrideUOMSet pair gets no LineTypes, unlike the columns around it.
      AddField(metaObject, "OverrideUOMSetID", "OverrideUOMSet", "ListID", NativeType.String, 19, 100, true);
      AddField(metaObject, "OverrideUOMSetName", "OverrideUOMSet", "ListID", NativeType.String, 20, 159, true);
      field = AddField(metaObject, "Cost", NativeType.Price, 21, false, 0, true);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "Amount", NativeType.Amount, 22, false, 0, true);
      field.LineTypes = FieldLineTypes.Line;
      field.NotNullOrEmptyOnUpdate = true;
      field = AddField(metaObject, "CustomerRefListID", "Customer", "ListID", NativeType.String, 23, false, 100, true);
      field.ReferncedObject = "Customer";
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "CustomerRefFullName", "Customer", "ListID", NativeType.String, 24, false, 209, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "ARAccountID", "Account", "ListID", NativeType.String, 25, false, 100, true);
      field.ReferncedObject = "Account";
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "ARAccountName", "Account", "ListID", NativeType.String, 26, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "SalesRepID", "SalesRep", "ListID", NativeType.String, 27, false, 100, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "SalesRepInitials", "SalesRep", "ListID", NativeType.String, 28, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "Leveltype", NativeType.Enum, 29, false, 50, true);
      SetEnumerationType(field, "EnumForLevelType");
      field.NotNullOrEmptyOnUpdate = true;
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "SalesTaxCodeID", "SalesTaxCode", "ListID", NativeType.String, 30, false, 100, true);
      field.LineTypes = FieldLineTypes.Line;
      field = AddField(metaObject, "SalesTaxCodeName", "SalesTaxCode", "ListID", NativeType.String, 31, false, 159, true);
      field.LineTypes = FieldLineTypes.Line;

      if (isGroup) {
        // Group objects get a nested array at order 33 named InvoiceLineGroupRet, with list name
        // "ItemLineRetList" and element object "ItemLineRet", tagged GroupLine only.
        field = AddField(metaObject, "InvoiceLineGroupRet", "ItemLineRetList", NativeType.Array, 33, 0, true);
        field.ArrayObject = "ItemLineRet";
        field.ObjectName = "ItemLineRet";
        field.Array = true;
        field.LineTypes = FieldLineTypes.GroupLine;
      }
    }

    /// <summary>
    /// Unlike the two-argument overload, this one does not call CreateLineGroupRet, so ParentListID
    /// must already exist; isGroup adds the parent link, the line-type indicator, the ItemGroup
    /// pair, IsPrintItemsInGroup and a nested array named after the parent.
    /// </summary>
    private void AddItemField(QuickBooksDesktopMetadataObject metaObject, string parentObjectName, bool isGroup) {
      var parentId = (QuickBooksDesktopMetadataField)metaObject.GetField("ParentListID");
      parentId.ApiName = "ParentListID";
      parentId.Filterable = true;
      parentId.Filter = new ScopeFilter(0) {
        Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
      };

      if (isGroup) {
        var parentFullName = this.AddField(metaObject, parentObjectName + "ParentListID", "ParentListID", NativeType.String, 3, 100);
        parentFullName.ReferncedObject = parentObjectName;
        parentFullName.Virtual = true;
        parentFullName.IsParentId = true;
        parentFullName.Filterable = true;
        parentFullName.Filter = new ScopeFilter(1) {
          Child = new SimpleFilter("ParentListID", null, QueryFilters.Equals, 0)
        };
        AddField(metaObject, "CustomerRefJobInfo", NativeType.Boolean, 4, false, 0, true).IsLineTypeIndicator = true;
        AddField(metaObject, "ItemGroupRefListID", "ItemGroup", "ListID", NativeType.String, 5, false, 100, true).LineTypes = FieldLineTypes.GroupLine;
        AddField(metaObject, "ItemGroupRefFullName", "ItemGroup", "ListID", NativeType.String, 6, false, 159, true).LineTypes = FieldLineTypes.GroupLine;
      }

      AddField(metaObject, "ItemID", "Item", "ListID", NativeType.String, 7, false, 100, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "ItemName", "Item", "ListID", NativeType.String, 8, false, 159, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "Desc", NativeType.String, 9, false, 4095, true).LineTypes = FieldLineTypes.Line;
      // As in AddParentField, Quantity and UnitOfMeasure carry both line types, and Quantity must
      // be non-empty on update.
      var quantity = AddField(metaObject, "Quantity", NativeType.Quantity, 10, false, 0, true);
      quantity.LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
      quantity.NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "UnitOfMeasure", NativeType.String, 11, false, 50, true).LineTypes = FieldLineTypes.Line | FieldLineTypes.GroupLine;
      AddField(metaObject, "OverrideUOMSetID", "OverrideUOMSet", "ListID", NativeType.String, 12, 100, true);
      AddField(metaObject, "OverrideUOMSetName", "OverrideUOMSet", "ListID", NativeType.String, 13, 159, true);
      if (isGroup) {
        AddField(metaObject, "IsPrintItemsInGroup", NativeType.Boolean, 14, 0, true);
      }

      var rate = AddField(metaObject, "Rate", NativeType.Price, 15, false, 0, true);
      // Rate and RatePercent share the ExclusiveUpdate group "RateOrRatePercent" at positions 0
      // and 1.
      rate.ExclusiveUpdate = new OrAggregate("RateOrRatePercent", 0, null, false, null);
      rate.LineTypes = FieldLineTypes.Line;
      var ratePercent = AddField(metaObject, "RatePercent", NativeType.Percent, 16, false, 0, true);
      ratePercent.ExclusiveUpdate = new OrAggregate("RateOrRatePercent", 1, null, false, null);
      ratePercent.LineTypes = FieldLineTypes.Line;
      var account = AddField(metaObject, "ARAccountID", "Account", "ListID", NativeType.String, 17, false, 100, true);
      account.ReferncedObject = "Account";
      account.LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "ARAccountName", "Account", "ListID", NativeType.String, 18, false, 159, true).LineTypes = FieldLineTypes.Line;
      var amount = AddField(metaObject, "Amount", NativeType.Amount, 19, false, 0, true);
      amount.LineTypes = FieldLineTypes.Line;
      amount.NotNullOrEmptyOnUpdate = true;
      AddField(metaObject, "InventorySiteID", "InventorySite", "ListID", NativeType.String, 20, false, 100, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "InventorySiteName", "InventorySite", "ListID", NativeType.String, 21, false, 159, true).LineTypes = FieldLineTypes.Line;
      var siteLocationId = AddField(metaObject, "InventorySiteLocationID", "InventorySiteLocation", "ListID", NativeType.String, 22, false, 100, true);
      siteLocationId.LineTypes = FieldLineTypes.Line;
      siteLocationId.NotNullOrEmptyOnUpdate = true;
      var siteLocationName = AddField(metaObject, "InventorySiteLocationName", "InventorySiteLocation", "ListID", NativeType.String, 23, false, 159, true);
      siteLocationName.LineTypes = FieldLineTypes.Line;
      siteLocationName.NotNullOrEmptyOnUpdate = true;
      var serialNumber = AddField(metaObject, "SerialNumber", NativeType.String, 24, false, 4095, true);
      serialNumber.ExclusiveUpdate = new OrAggregate("SerialOrLotNumber", 0, null, false, null);
      serialNumber.LineTypes = FieldLineTypes.Line;
      serialNumber.NotNullOrEmptyOnUpdate = true;
      var lotNumber = AddField(metaObject, "LotNumber", NativeType.String, 25, false, 40, true);
      lotNumber.ExclusiveUpdate = new OrAggregate("SerialOrLotNumber", 1, null, false, null);
      lotNumber.LineTypes = FieldLineTypes.Line;
      lotNumber.NotNullOrEmptyOnUpdate = true;
      // Comment is created through a shorter overload and gets no LineTypes.
      AddField(metaObject, "Comment", NativeType.String, 26, 1099, true);
      AddField(metaObject, "ServiceDate", NativeType.Date, 27, false, 0, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "SalesRepID", "SalesRep", "ListID", NativeType.String, 28, false, 100, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "SalesRepInitials", "SalesRep", "ListID", NativeType.String, 29, false, 159, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "Other1", NativeType.String, 30, false, 30, true).LineTypes = FieldLineTypes.Line;
      AddField(metaObject, "Other2", NativeType.String, 31, false, 30, true).LineTypes = FieldLineTypes.Line;

      if (isGroup) {
        // The list and object names come from the parent: for "Invoice" they are
        // "InvoiceLineRetList" and "InvoiceLineRet", matching the line object CreateInvoiceLineRet
        // registers, while the field itself is named "InvoiceLineGroupRet" for any parent.
        var lines = AddField(metaObject, "InvoiceLineGroupRet", parentObjectName + "LineRetList", NativeType.Array, 32, 0, true);
        lines.ArrayObject = parentObjectName + "LineRet";
        lines.ObjectName = parentObjectName + "LineRet";
        lines.Array = true;
        lines.LineTypes = FieldLineTypes.GroupLine;
      }
    }
  }
}
