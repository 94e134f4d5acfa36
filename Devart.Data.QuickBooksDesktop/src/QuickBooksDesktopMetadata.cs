/*
 * Builds the table catalogue for the QuickBooks Desktop provider by filling the base
 * ServiceMetadataBase with objects and their fields. LoadObjects runs one loader per object in a
 * fixed order, and each loader follows the same pattern. It creates the object through the
 * five-argument AddObject, then looks up fields that AddObject already created and makes them
 * filterable. It appends further fields with AddField, each with an ascending index, and attaches
 * filter trees that say which query conditions can be sent to the service. LoadObject then fills
 * an individual object's fields through two LoadObjectFields overloads.
 */
using System;
using System.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
    internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
    {
        /// <summary>
        /// Object names used as registration keys by the loaders. The same strings are also
        /// assigned to ReferncedObject to point a reference field at another object, so changing
        /// one of these values changes both the object's key and every reference built from the
        /// constant.
        /// </summary>
        public const string AccountObjectName = "Account";

        public const string ClassObjectName = "Class";

        public const string CustomerObjectName = "Customer";

        public const string CustomerContactObjectName = "CustomerContact";

        public const string CustomerShipToAddressObjectName = "CustomerShipToAddress";

        public const string CustomerTypeObjectName = "CustomerType";
        
        public const string CustomerNoteObjectName = "CustomerNote";

        public const string EmployeeObjectName = "Employee";

        public const string OtherNameObjectName = "OtherName";

        public const string VendorObjectName = "Vendor";
        
        public const string VendorContactObjectName = "VendorContact";

        public const string VendorTypeObjectName = "VendorType";

        public const string InventorySiteObjectName = "InventorySite";

        public const string ItemDiscountObjectName = "ItemDiscount";

        public const string ItemFixedAssetObjectName = "ItemFixedAsset";

        public const string ItemGroupObjectName = "ItemGroup";

        public const string ItemInventoryObjectName = "ItemInventory";

        public const string ItemInventoryAssemblyObjectName = "ItemInventoryAssembly";

        public const string ItemNonInventoryObjectName = "ItemNonInventory";

        public const string ItemOtherChargeObjectName = "ItemOtherCharge";

        public const string ItemPaymentObjectName = "ItemPayment";

        public const string ItemSalesTaxObjectName = "ItemSalesTax";

        public const string ItemSalesTaxGroupObjectName = "ItemSalesTaxGroup";

        public const string ItemServiceObjectName = "ItemService";

        public const string ItemSitesObjectName = "ItemSites";

        public const string ItemSubtotalObjectName = "ItemSubtotal";

        public const string PayrollItemWageObjectName = "PayrollItemWage";

        public const string PayrollItemNonWageObjectName = "PayrollItemNonWage";

        public const string PaymentMethodObjectName = "PaymentMethod";

        public const string SalesTaxCodesObjectName = "SalesTaxCodes";

        public const string UnitOfMeasureSetObjectName = "UnitOfMeasureSet";

        public const string SalesTaxReturnLineObjectName = "SalesTaxReturnLine";

        public const string BillObjectName = "Bill";

        public const string BillExpenseLineObjectName = "BillExpenseLine";

        public const string BillLineItemObjectName = "BillLineItem";

        public const string ChargeObjectName = "Charge";

        public const string CheckObjectName = "Check";

        public const string CheckExpenseLineObjectName = "CheckExpenseLine";

        public const string CheckLineItemObjectName = "CheckLineItem";

        public const string CreditCardChargeObjectName = "CreditCardCharge";

        public const string CreditCardChargeExpenseLineObjectName = "CreditCardChargeExpenseLine";

        public const string CreditCardChargeLineItemObjectName = "CreditCardChargeLineItem";

        public const string CreditCardCreditObjectName = "CreditCardCredit";

        public const string CreditCardCreditExpenseLineObjectName = "CreditCardCreditExpenseLine";

        public const string CreditCardCreditLineItemObjectName = "CreditCardCreditLineItem";
                                                   
        public const string CreditMemoObjectName = "CreditMemo";

        public const string CreditMemoLineItemObjectName = "CreditMemoLineItem";

        public const string ReceivePaymentToDepositObjectName = "ReceivePaymentToDeposit";

        public const string DepositObjectName = "Deposit";

        public const string DepositLineItemObjectName = "DepositLineItem";

        public const string EstimateObjectName = "Estimate";

        public const string EstimateLineItemObjectName = "EstimateLineItem";

        public const string InvoiceObjectName = "Invoice";

        public const string InvoiceLineItemObjectName = "InvoiceLineItem";

        public const string ItemReceiptObjectName = "ItemReceipt";

        public const string ItemReceiptExpenseLineObjectName = "ItemReceiptExpenseLine";

        public const string ItemReceiptLineItemObjectName = "ItemReceiptLineItem";

        public const string JournalEntryObjectName = "JournalEntry";

        public const string JournalEntryLineItemObjectName = "JournalEntryLineItem";

        public const string PurchaseOrderObjectName = "PurchaseOrder";

        public const string PurchaseOrderLineItemObjectName = "PurchaseOrderLineItem";

        public const string SalesOrderObjectName = "SalesOrder";

        public const string SalesOrderLineItemObjectName = "SalesOrderLineItem";

        public const string SalesReceiptObjectName = "SalesReceipt";

        public const string SalesReceiptLineItemObjectName = "SalesReceiptLineItem";
        
        public const string VendorCreditObjectName = "VendorCredit";

        public const string VendorCreditExpenseLineObjectName = "VendorCreditExpenseLine";

        public const string VendorCreditLineItemObjectName = "VendorCreditLineItem";

        public const string TransferObjectName = "Transfer";

        public const string LineItemObjectName = "LineItem";

        public const string SalesOrderLineItemBaseObjectName = "SalesOrderLineItemBase";

        public const string PurchaseOrderLineItemBaseObjectName = "PurchaseOrderLineItemBase";

        /// <summary>
        /// Customer's array fields name their element objects through
        /// Schema.Objects.AdditionalContact and Schema.Objects.AdditionalNote, not through these
        /// two constants.
        /// </summary>
        public const string AdditionalContactObjectName = "AdditionalContact";

        public const string AdditionalNoteObjectName = "AdditionalNote";

        public const string LinkedTxnObjectName = "LinkedTxn";

        public const string ApplyCheckTxnObjectName = "ApplyCheckTxn";

        public const string LineItemsFieldName = "LineItems";

        public const string IsItemGroupFieldName = "IsItemGroup";

        public const string JournalLineTypeFieldName = "JournalLineType";

        public const string TimeCreatedFieldName = "TimeCreated";

        public const string TimeModifiedFieldName = "TimeModified";

        public const string AmountFieldName = "Amount";

        public const string TotalAmountFieldName = "TotalAmount";

        /// <summary>
        /// Service instance this metadata is built for, assigned once in the constructor.
        /// </summary>
        private QuickBooksDesktopService _service;

        public QuickBooksDesktopMetadata(QuickBooksDesktopService service)
            : base(null)
        {
            _service = service;
        }

        /// <summary>
        /// Factory for the provider-specific object type. The typed AddObject below casts the base
        /// result to QuickBooksDesktopMetadataObject, so this type and that cast have to agree or
        /// the cast throws InvalidCastException.
        /// </summary>
        protected override MetadataObject CreateObjectInternal()
        {
            return new QuickBooksDesktopMetadataObject(this);
        }

        /// <summary>
        /// Hides the base AddObject with a version typed for this provider by casting the base
        /// result. The loaders call a five-argument AddObject, a different overload, whose result
        /// they also use as QuickBooksDesktopMetadataObject.
        /// </summary>
        internal new QuickBooksDesktopMetadataObject AddObject(string name)
        {
            return (QuickBooksDesktopMetadataObject)base.AddObject(name);
        }

        /// <summary>
        /// Registers every object by calling its loader once, in the same order as the name
        /// constants above. Each loader adds its object under a constant name, so calling a loader
        /// twice would register the same name twice. A new object needs both a constant and a call
        /// here.
        /// </summary>
        protected override void LoadObjects()
        {
            LoadAccount();
            LoadClass();
            LoadCustomer();
            LoadCustomerContact();
            LoadCustomerShipToAddress();
            LoadCustomerType();
            LoadCustomerNote();
            LoadEmployee();
            LoadOtherName();
            LoadVendor();
            LoadVendorContact();
            LoadVendorType();
            LoadInventorySite();
            LoadItemDiscount();
            LoadItemFixedAsset();
            LoadItemGroup();
            LoadItemInventory();
            LoadItemInventoryAssembly();
            LoadItemNonInventory();
            LoadItemOtherCharge();
            LoadItemPayment();
            LoadItemSalesTax();
            LoadItemSalesTaxGroup();
            LoadItemService();
            LoadItemSites();
            LoadItemSubtotal();
            LoadPayrollItemWage();
            LoadPayrollItemNonWage();
            LoadPaymentMethod();
            LoadSalesTaxCodes();
            LoadUnitOfMeasureSet();
            LoadSalesTaxReturnLine();
            LoadBill();
            LoadBillExpenseLine();
            LoadBillLineItem();
            LoadCharge();
            LoadCheck();
            LoadCheckExpenseLine();
            LoadCheckLineItem();
            LoadCreditCardCharge();
            LoadCreditCardChargeExpenseLine();
            LoadCreditCardChargeLineItem();
            LoadCreditCardCredit();
            LoadCreditCardCreditExpenseLine();
            LoadCreditCardCreditLineItem();
            LoadCreditMemo();
            LoadCreditMemoLineItem();
            LoadReceivePayment();
            LoadDeposit();
            LoadDepositLineItem();
            LoadEstimate();
            LoadEstimateLineItem();
            LoadInvoice();
            LoadInvoiceLineItem();
            LoadItemReceipt();
            LoadItemReceiptExpenseLine();
            LoadItemReceiptLineItem();
            LoadJournalEntry();
            LoadJournalEntryLineItem();
            LoadPurchaseOrder();
            LoadPurchaseOrderLineItem();
            LoadSalesOrder();
            LoadSalesOrderLineItem();
            LoadSalesReceipt();
            LoadSalesReceiptLineItem();
            LoadVendorCredit();
            LoadVendorCreditExpenseLine();
            LoadVendorCreditLineItem();
            LoadTransfer();
            LoadLineItem();
            LoadSalesOrderLineItemBase();
            LoadPurchaseOrderLineItemBase();
            LoadAdditionalContact();
            LoadAdditionalNote();
            LoadLinkedTxn();
            LoadApplyCheckTxn();
        }

        /// <summary>
        /// Calls LoadObjectFields twice with the same object. The first call passes this as its own
        /// class type. The second casts to ServiceMetadataBase, and because C# picks overloads at
        /// compile time, the cast selects the overload declared for the base type. Removing the
        /// cast would make both calls bind to the same overload.
        /// </summary>
        protected override void LoadObject(MetadataObject obj)
        {
            LoadObjectFields(this, obj);
            LoadObjectFields((ServiceMetadataBase)this, obj);
        }

        /// <summary>
        /// Defines Account: the fields AddObject creates, made filterable, followed by list-entry
        /// fields with indices 4 through 24, reference pairs, balances and tax-line data.
        /// </summary>
        void LoadAccount()
        {
            QuickBooksDesktopMetadataObject obj = AddObject(AccountObjectName, true, true, true, -1);
            // Single throws InvalidOperationException unless exactly one field already has this
            // name. The loader therefore depends on AddObject having created the AccountName and
            // TimeCreated fields before this lookup.
            QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Fields.AccountName.ServiceName);
            field.Filterable = true;
            // Allows name conditions to be sent to the service. The flags are combined with a
            // bitwise OR, so both equality and IN lists on ParentFilter.ServiceName are accepted.
            field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(ParentFilter.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Common.TimeCreated.ServiceName);
            field.Filterable = true;
            // TimeCreated accepts a range: its lower and upper bounds map to the
            // GreaterThanOrEquals and LessThanOrEquals filter names of the service, so a condition
            // such as TimeCreated >= x AND TimeCreated <= y can be expressed as one interval.
            field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(Schema.Common.TimeCreated.FilterGreaterThanOrEquals, Schema.Common.TimeCreated.FilterLessThanOrEquals, null, 2) };

            // Numbering of appended fields continues at 4 and rises by one with each AddField call
            // through 24 in this method. A field inserted in the middle shifts the indices of all
            // the fields that follow it.
            this.AddField(obj, "ListID", NativeType.String, 4, 41);
            field = AddField(obj, Schema.Common.ParentId.ServiceName, NativeType.String, 5, 159, false);
            field.Filterable = true;
            // ParentId can be matched in two ways. The name branch nests a LikeFilter on the
            // "ParentRef > Result" path inside two scopes, and the parent branch accepts equality
            // or IN on ParentId itself. The AggregateFilter carries both branches for the one
            // field.
            ScopeFilter nameFilter = new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter("ParentRef > Result", null, 3) } };
            ScopeFilter parentFilter = new ScopeFilter(1, 0) { Child = new SimpleFilter(Schema.Common.ParentId.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field.Filter = new AggregateFilter(new ScopeFilter[] { nameFilter, parentFilter });
            field = AddField(obj, Schema.Fields.IsActive.ServiceName, NativeType.Boolean, 6, false, 0, false);
            field.Filterable = true;
            // Converts a boolean condition on IsActive into one of two service values, FilterOn or
            // FilterOff, instead of sending the boolean itself.
            field.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(Schema.Common.IsActive.ServiceName, null, Schema.Common.IsActive.FilterOn, Schema.Common.IsActive.FilterOff, "T = F", 1) };
            // The two AddField calls with three name arguments form a pair that shares the same
            // third name (here Schema.Fields.Name). One member uses ParentFilter.ServiceName and
            // the other uses ParentId as the second name. The ObjectRef member points back at
            // Account itself.
            AddField(obj, Schema.Common.ObjectRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 7, false, 100, true).ReferncedObject = AccountObjectName;
            AddField(obj, Schema.Fields.FullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 8, false, 159, true);
            AddField(obj, "Id", NativeType.Integer, 9, 0, true);

            // AccountType gets its enum values before the filter is attached, and it accepts
            // equality and IN. SpecialAccountType, the enum defined next, gets no filter, so
            // conditions on it are not marked for sending to the service.
            QuickBooksDesktopMetadataField accountTypeField = AddField(obj, Schema.Fields.AccountType.ServiceName, NativeType.Enum, 10, 100);
            SetEnumValues(accountTypeField, AccountTypeStrings.BankTypeString);
            accountTypeField.Filterable = true;
            accountTypeField.Filter = new ScopeFilter(2, 0) { Child = new SimpleFilter(Schema.Fields.AccountType.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 4) };

            QuickBooksDesktopMetadataField specialAccountTypeField = AddField(obj, Schema.Fields.SpecialAccountType.ServiceName, NativeType.Enum, 11, 100, true);
            SetEnumValues(specialAccountTypeField, AccountTypeStrings.OtherCurrentAssetString);
            
            AddField(obj, Schema.Fields.IsSubAccount.ServiceName, NativeType.Boolean, 12, 0, true);
            AddField(obj, Schema.Common.ListRef.ServiceName, NativeType.String, 13, false, 7, true);
            AddField(obj, Schema.Fields.AccountNumber.ServiceName, NativeType.String, 14, false, 25, true);
            AddField(obj, Schema.Fields.Description.ServiceName, NativeType.String, 15, false, 200, true);
            AddField(obj, Schema.Fields.Balance.ServiceName, NativeType.Decimal, 16, 0, true);
            AddField(obj, Schema.Fields.TotalBalance.ServiceName, NativeType.Decimal, 17, 0, true);
            AddField(obj, Schema.Common.SalesTaxCodeRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.SalesTaxCodeRefFullName.ServiceName, NativeType.String, 18, false, 100, true);
            AddField(obj, Schema.Fields.SalesTaxCodeRefListId.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.SalesTaxCodeRefFullName.ServiceName, NativeType.String, 19, false, 3, true);
            // TaxLineInfoRef is the only field in these loaders whose SimpleDml is set to true.
            // Its second and third names come from the TaxLineInfoRef schema entries instead of
            // the ParentFilter/ParentId pair used elsewhere.
            QuickBooksDesktopMetadataField taxLineInfoRefField = AddField(obj, Schema.Fields.TaxLineInfoRef.ServiceName, Schema.Fields.TaxLineInfoRefId.ServiceName, Schema.Fields.TaxLineInfoRefFullName.ServiceName, NativeType.String, 20, false, 100, true);
            taxLineInfoRefField.SimpleDml = true;
            // This overload takes no boolean before 300, unlike the neighbouring calls, so the
            // arguments bind to a different AddField signature.
            AddField(obj, Schema.Fields.TaxLineInfoRefListId.ServiceName, Schema.Fields.TaxLineInfoRefListId.ServiceName, Schema.Fields.TaxLineInfoRefFullName.ServiceName, NativeType.String, 21, 300, true);
            QuickBooksDesktopMetadataField taxLineIDField = AddField(obj, Schema.Fields.TaxLineID.ServiceName, NativeType.Enum, 22, 50, true);
            SetEnumValues(taxLineIDField, TaxLineIdString.OtherIdString);
            AddField(obj, Schema.Fields.OpenBalanceRefFullName.ServiceName, ParentFilter.ServiceName, Schema.Fields.OpenBalanceRefName.ServiceName, NativeType.String, 23, false, 100, true);
            AddField(obj, Schema.Fields.OpenBalanceRefListId.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.OpenBalanceRefName.ServiceName, NativeType.String, 24, false, 64, true);
        }

        /// <summary>
        /// Defines Class with the same shape as the first part of Account. It has the same two
        /// looked-up fields, ParentId aggregate filter, IsActive filter and ObjectRef/FullName
        /// pair. It differs in that ListID is given 31 instead of 41, the name lookup uses
        /// ClassName, and nothing follows the Id field.
        /// </summary>
        void LoadClass()
        {
            QuickBooksDesktopMetadataObject obj = AddObject(ClassObjectName, true, true, true, -1);
            // As in LoadAccount, Single requires that AddObject has already created exactly one
            // ClassName field and one TimeCreated field.
            QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Fields.ClassName.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(ParentFilter.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Common.TimeCreated.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(Schema.Common.TimeCreated.FilterGreaterThanOrEquals, Schema.Common.TimeCreated.FilterLessThanOrEquals, null, 2) };

            this.AddField(obj, "ListID", NativeType.String, 4, 31);
            field = AddField(obj, Schema.Common.ParentId.ServiceName, NativeType.String, 5, 159, false);
            field.Filterable = true;
            // The same two-branch ParentId filter as Account: a LIKE on the parent reference path
            // combined with equality or IN on the identifier.
            ScopeFilter nameFilter = new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter("ParentRef > Result", null, 3) } };
            ScopeFilter parentFilter = new ScopeFilter(1, 0) { Child = new SimpleFilter(Schema.Common.ParentId.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field.Filter = new AggregateFilter(new ScopeFilter[] { nameFilter, parentFilter });
            field = AddField(obj, Schema.Fields.IsActive.ServiceName, NativeType.Boolean, 6, false, 0, false);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(Schema.Common.IsActive.ServiceName, null, Schema.Common.IsActive.FilterOn, Schema.Common.IsActive.FilterOff, "T = F", 1) };
            // The ObjectRef here references Class, so a Class entry points at another Class entry,
            // just as Account's does.
            AddField(obj, Schema.Common.ObjectRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 7, false, 100, true).ReferncedObject = ClassObjectName;
            AddField(obj, Schema.Fields.FullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 8, false, 159, true);
            AddField(obj, "Id", NativeType.Integer, 9, 0, false);
        }

        /// <summary>
        /// Defines Customer, the widest object here. It takes the same list-entry fields and
        /// filters as Class, then adds name and contact fields, two address blocks, three array
        /// fields of nested records, tax and sales-order references, grouped additional-info
        /// fields, and email, display and open-balance settings. Its AddObject call passes 2 as the
        /// last argument, where the other three loaders pass -1.
        /// </summary>
        void LoadCustomer()
        {
            QuickBooksDesktopMetadataObject obj = AddObject(CustomerObjectName, true, true, true, 2);
            QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Fields.Name.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(ParentFilter.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Common.TimeCreated.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(Schema.Common.TimeCreated.FilterGreaterThanOrEquals, Schema.Common.TimeCreated.FilterLessThanOrEquals, null, 2) };

            this.AddField(obj, "ListID", NativeType.String, 4, 41);
            field = AddField(obj, Schema.Common.ParentId.ServiceName, NativeType.String, 5, 159, false);
            field.Filterable = true;
            ScopeFilter nameFilter = new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter("ParentRef > Result", null, 3) } };
            ScopeFilter parentFilter = new ScopeFilter(1, 0) { Child = new SimpleFilter(Schema.Common.ParentId.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field.Filter = new AggregateFilter(new ScopeFilter[] { nameFilter, parentFilter });
            field = AddField(obj, Schema.Fields.IsActive.ServiceName, NativeType.Boolean, 6, false, 0, false);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(Schema.Common.IsActive.ServiceName, null, Schema.Common.IsActive.FilterOn, Schema.Common.IsActive.FilterOff, "T = F", 1) };
            // ClassRef is a reference to the Class object loaded just before Customer, paired with
            // ClassRefFullName through the shared ClassRefName third name.
            AddField(obj, Schema.Fields.ClassRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.ClassRefName.ServiceName, NativeType.String, 7, false, 100, true).ReferncedObject = ClassObjectName;
            AddField(obj, Schema.Fields.ClassRefFullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.ClassRefName.ServiceName, NativeType.String, 8, false, 159, true);
            AddField(obj, Schema.Common.ObjectRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 9, false, 100, true).ReferncedObject = CustomerObjectName;
            AddField(obj, Schema.Fields.FullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 10, false, 159, true);
            AddField(obj, "Id", NativeType.Integer, 11, 0, false);
            
            AddField(obj, Schema.Fields.CompanyName.ServiceName, NativeType.String, 12, false, 41, true);
            AddField(obj, Schema.Fields.Salutation.ServiceName, NativeType.String, 13, false, 15, true);
            AddField(obj, Schema.Fields.FirstName.ServiceName, NativeType.String, 14, false, 25, true);
            AddField(obj, Schema.Fields.MiddleName.ServiceName, NativeType.String, 15, false, 5, true);
            AddField(obj, Schema.Fields.LastName.ServiceName, NativeType.String, 16, false, 25, true);
            AddField(obj, Schema.Fields.JobTitle.ServiceName, NativeType.String, 17, false, 41, true);

            // Each AddAddressFields call starts at the given index. The next index used after it
            // is ten higher (18, then 28, then 38), so each address block fills a run of ten
            // positions.
            AddAddressFields(obj, Schema.Fields.ParentRef.ServiceName, Schema.Fields.ParentRefBlock.ServiceName, 18);

            AddAddressFields(obj, Schema.Fields.CustomerTypeRef.ServiceName, Schema.Fields.CustomerTypeRefBlock.ServiceName, 28);

            // An array column is set up in three steps: ArrayObject and ObjectName both name the
            // element object, and Array is set to true. AdditionalNoteRecords and
            // CustomerShipToAddresses follow the same three steps.
            field = AddField(obj, Schema.Fields.AdditionalContactRefs.ServiceName, Schema.Fields.AdditionalContactRefsItem.ServiceName, NativeType.Array, 38, false, 0);
            field.ArrayObject = Schema.Objects.AdditionalContact.ServiceName;
            field.ObjectName = Schema.Objects.AdditionalContact.ServiceName;
            field.Array = true;
            AddField(obj, Schema.Fields.ContactName.ServiceName, NativeType.String, 39, false, 21, true);
            // Indices jump from 39 to 41 here, so no field added in this method uses 40.
            AddField(obj, Schema.Fields.ContactValue.ServiceName, NativeType.String, 41, false, 21, true);
            AddField(obj, Schema.Fields.Notes.ServiceName, NativeType.String, 42, false, 21, true);
            AddField(obj, Schema.Fields.ContactListId.ServiceName, NativeType.String, 43, false, 1023, true);
            AddField(obj, Schema.Fields.ContactFullName.ServiceName, NativeType.String, 44, false, 1023, true);
            AddField(obj, Schema.Fields.EditSequence.ServiceName, NativeType.String, 45, false, 41, true);
            AddField(obj, Schema.Fields.ListId.ServiceName, NativeType.String, 46, false, 41, true);

            field = AddField(obj, Schema.Fields.AdditionalNoteRecords.ServiceName, Schema.Fields.AdditionalNoteRecordsItem.ServiceName, NativeType.Array, 47, false, 0);
            field.ArrayObject = Schema.Objects.AdditionalNote.ServiceName;
            field.ObjectName = Schema.Objects.AdditionalNote.ServiceName;
            field.Array = true;
            field = AddField(obj, Schema.Fields.CustomerShipToAddresses.ServiceName, Schema.Fields.CustomerShipToAddressesItem.ServiceName, NativeType.Array, 48, false, 0);
            field.ArrayObject = Schema.Objects.CustomerShipToAddress.ServiceName;
            field.ObjectName = Schema.Objects.CustomerShipToAddress.ServiceName;
            field.Array = true;
            // TypeRef references CustomerType. LoadObjects calls LoadCustomerType after
            // LoadCustomer, so ReferncedObject receives a name whose object is registered later in
            // the same LoadObjects run.
            AddField(obj, Schema.Fields.TypeRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.TypeRefName.ServiceName, NativeType.String, 49, false, 100, true).ReferncedObject = CustomerTypeObjectName;
            AddField(obj, Schema.Fields.TypeRefFullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.TypeRefName.ServiceName, NativeType.String, 50, false, 159, true);
            AddField(obj, Schema.Fields.SalesTaxIntangibleCodeRefListId.ServiceName, ParentFilter.ServiceName, Schema.Fields.SalesTaxIntangibleCodeRef.ServiceName, NativeType.String, 51, false, 100, true);
            AddField(obj, Schema.Fields.SalesTaxIntangibleCodeRefFullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.SalesTaxIntangibleCodeRef.ServiceName, NativeType.String, 52, false, 31, true);
            AddField(obj, Schema.Fields.SalesTaxCodeRefId.ServiceName, ParentFilter.ServiceName, Schema.Fields.SalesTaxCodeRefBase.ServiceName, NativeType.String, 53, false, 100, true);
            AddField(obj, Schema.Fields.SalesTaxCodeRefName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.SalesTaxCodeRefBase.ServiceName, NativeType.String, 54, false, 5, true);
            AddField(obj, Schema.Fields.Balance.ServiceName, NativeType.Decimal, 55, 0, false);
            QuickBooksDesktopMetadataField totalBalanceField = AddField(obj, Schema.Fields.TotalBalance.ServiceName, NativeType.Decimal, 56, 0, false);
            totalBalanceField.Filterable = true;
            // TotalBalance accepts numeric comparisons through QueryFilters.Number. The condition
            // goes to the TotalBalanceFilter service name, not to the field's own name.
            totalBalanceField.Filter = new ScopeFilter(2, 0) { Child = new SimpleFilter(Schema.Fields.TotalBalanceFilter.ServiceName, null, QueryFilters.Number, 4) };
            AddField(obj, Schema.Common.SalesTaxCodeRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.SalesTaxCodeRefFullName.ServiceName, NativeType.String, 57, false, 100, true);
            AddField(obj, Schema.Fields.SalesTaxCodeRefListId.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.SalesTaxCodeRefFullName.ServiceName, NativeType.String, 58, false, 3, true);
            AddField(obj, Schema.Fields.TaxRegistrationNumber.ServiceName, ParentFilter.ServiceName, Schema.Fields.TaxRegistrationRef.ServiceName, NativeType.String, 59, false, 100, true);
            AddField(obj, Schema.Fields.TaxItemType.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.TaxRegistrationRef.ServiceName, NativeType.String, 60, false, 31, true);
            // TaxLineType is an enum whose NotNullOrEmptyOnUpdate flag is set. The same flag is
            // set on the additional-info integers, PaymentMethod, the open-balance fields and
            // CompanyNameToDisplay.
            QuickBooksDesktopMetadataField taxLineTypeField = AddField(obj, Schema.Fields.TaxLineType.ServiceName, NativeType.Enum, 61, false, 100, true);
            SetEnumValues(taxLineTypeField, TaxLineIdString.TaxLineTypeString);
            taxLineTypeField.NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.DataExtFieldValue.ServiceName, NativeType.String, 62, false, 15, true);
            AddField(obj, Schema.Common.ListRef.ServiceName, NativeType.String, 63, false, 99, true);
            AddField(obj, Schema.Fields.DataExtValue.ServiceName, NativeType.Decimal, 64, false, 0, true);
    
            // SalesOrderRef names its target through Schema.Objects.SalesOrderLineItemBase instead
            // of one of the constants declared in this class.
            AddField(obj, Schema.Fields.SalesOrderRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.SalesOrderRefName.ServiceName, NativeType.String, 65, false, 100, true).ReferncedObject = Schema.Objects.SalesOrderLineItemBase.ServiceName;
            AddField(obj, Schema.Fields.SalesOrderRefFullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.SalesOrderRefName.ServiceName, NativeType.String, 66, false, 31, true); 
            // The next six fields share AdditionalInfo as their third name, each with its own path
            // element as the second name. CreditLimit and DiscountPercent are integers with
            // NotNullOrEmptyOnUpdate set.
            AddField(obj, Schema.Fields.ResaleNumber.ServiceName, Schema.Fields.ResaleNumberPath.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.String, 67, false, 25, true);
            AddField(obj, Schema.Fields.CreditLimit.ServiceName, Schema.Fields.NumberDays.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.Integer, 68, false, 0, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.DiscountPercent.ServiceName, Schema.Fields.DayOfMonth.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.Integer, 69, false, 0, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.PrintAs.ServiceName, Schema.Fields.PrintAsPath.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.String, 70, false, 41, true);
            AddField(obj, Schema.Fields.Preferences.ServiceName, Schema.Fields.PriceLevelRef.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.String, 71, false, 41, true);
            AddField(obj, Schema.Fields.CreditCardInfoCreditCardInfo.ServiceName, Schema.Fields.CreditCardInfo.ServiceName, Schema.Fields.AdditionalInfo.ServiceName, NativeType.String, 72, false, 41, true);
            // PaymentMethod and CompanyNameToDisplay (defined further down) are enums whose values
            // are set from a literal string rather than a constant. Each passes false as the last
            // AddField argument.
            QuickBooksDesktopMetadataField paymentMethodField = AddField(obj, Schema.Fields.PaymentMethod.ServiceName, NativeType.Enum, 73, false, 100, false);
            SetEnumValues(paymentMethodField, "Cash");
            paymentMethodField.NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Common.OpenBalance.ServiceName, NativeType.Decimal, 74, false, 0, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.OpenBalanceDate.ServiceName, NativeType.Date, 75, false, 0, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.EmailBccEmailAddress.ServiceName, NativeType.Date, 76, false, 0, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.DefaultShipMethodRefListId.ServiceName, NativeType.String, 77, false, 99, true);
            AddField(obj, Schema.Fields.Email.ServiceName, ParentFilter.ServiceName, Schema.Fields.EmailRef.ServiceName, NativeType.String, 78, false, 100, true);
            AddField(obj, Schema.Fields.HomeEmailAddress.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.EmailRef.ServiceName, NativeType.String, 79, false, 159, true);
            AddField(obj, Schema.Fields.Homepage.ServiceName, NativeType.String, 80, false, 4095, true);
            // ShippingEmailAddresses uses the same three-step array setup as the arrays above, but
            // its element object is named through a Schema.Fields entry instead of Schema.Objects.
            field = AddField(obj, Schema.Fields.ShippingEmailAddresses.ServiceName, Schema.Fields.ShippingEmailAddressesItem.ServiceName, NativeType.Array, 81, false, 0);
            field.ArrayObject = Schema.Fields.ECardPhysicalCardRecipientContactName.ServiceName;
            field.ObjectName = Schema.Fields.ECardPhysicalCardRecipientContactName.ServiceName;
            field.Array = true;
            QuickBooksDesktopMetadataField companyNameToDisplayField = AddField(obj, Schema.Fields.CompanyNameToDisplay.ServiceName, NativeType.Enum, 82, false, 100, false);
            SetEnumValues(companyNameToDisplayField, "Company Name");
            companyNameToDisplayField.NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.CustomFormat.ServiceName, ParentFilter.ServiceName, Schema.Fields.CustomFormatRef.ServiceName, NativeType.String, 83, false, 100, true);
            AddField(obj, Schema.Fields.CustomFormatName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.CustomFormatRef.ServiceName, NativeType.String, 84, false, 30, true);
            // Width is the only field in these loaders that has Updateable set to false.
            QuickBooksDesktopMetadataField widthField = AddField(obj, Schema.Fields.Width.ServiceName, NativeType.String, 85, false, 38, true);
            widthField.Updateable = false;
            AddField(obj, Schema.Fields.Height.ServiceName, NativeType.String, 86, false, 200, true);
            // The same OpenBalanceRef pair also appears on Account, but only here are both members
            // marked NotNullOrEmptyOnUpdate.
            AddField(obj, Schema.Fields.OpenBalanceRefFullName.ServiceName, ParentFilter.ServiceName, Schema.Fields.OpenBalanceRefName.ServiceName, NativeType.String, 87, false, 100, true).NotNullOrEmptyOnUpdate = true;
            AddField(obj, Schema.Fields.OpenBalanceRefListId.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.OpenBalanceRefName.ServiceName, NativeType.String, 88, false, 64, true).NotNullOrEmptyOnUpdate = true;
        }

        /// <summary>
        /// Defines CustomerType with the same fields and filters as Class. Its AddObject call
        /// passes false as the second boolean, where Account, Class and Customer pass true.
        /// </summary>
        void LoadCustomerType()
        {
            QuickBooksDesktopMetadataObject obj = AddObject(CustomerTypeObjectName, true, false, true, -1);
            // Single requires exactly one existing Name field and one TimeCreated field. Otherwise
            // it throws, and the exception stops LoadObjects before the loaders after this one
            // run.
            QuickBooksDesktopMetadataField field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Fields.Name.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(ParentFilter.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field = (QuickBooksDesktopMetadataField)obj.Fields.Single(q => q.Name == Schema.Common.TimeCreated.ServiceName);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(Schema.Common.TimeCreated.FilterGreaterThanOrEquals, Schema.Common.TimeCreated.FilterLessThanOrEquals, null, 2) };

            this.AddField(obj, "ListID", NativeType.String, 4, 41);
            field = AddField(obj, Schema.Common.ParentId.ServiceName, NativeType.String, 5, 159, false);
            field.Filterable = true;
            // Same parent filter tree as the other list objects: the LIKE branch on "ParentRef >
            // Result" and the equality/IN branch on ParentId, combined in one AggregateFilter.
            ScopeFilter nameFilter = new ScopeFilter(2, 0) { Child = new ScopeFilter(0, 3) { Child = new LikeFilter("ParentRef > Result", null, 3) } };
            ScopeFilter parentFilter = new ScopeFilter(1, 0) { Child = new SimpleFilter(Schema.Common.ParentId.ServiceName, null, QueryFilters.Equals | QueryFilters.In, 0) };
            field.Filter = new AggregateFilter(new ScopeFilter[] { nameFilter, parentFilter });
            field = AddField(obj, Schema.Fields.IsActive.ServiceName, NativeType.Boolean, 6, false, 0, false);
            field.Filterable = true;
            field.Filter = new ScopeFilter(2, 0) { Child = new BoolEnumFilter(Schema.Common.IsActive.ServiceName, null, Schema.Common.IsActive.FilterOn, Schema.Common.IsActive.FilterOff, "T = F", 1) };
            // The ObjectRef points back at CustomerType, which is also the object that Customer's
            // TypeRef references.
            AddField(obj, Schema.Common.ObjectRef.ServiceName, ParentFilter.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 7, false, 100, true).ReferncedObject = CustomerTypeObjectName;
            AddField(obj, Schema.Fields.FullName.ServiceName, Schema.Common.ParentId.ServiceName, Schema.Fields.Name.ServiceName, NativeType.String, 8, false, 159, true);
            AddField(obj, "Id", NativeType.Integer, 9, 0, false);
        }
    }
}
