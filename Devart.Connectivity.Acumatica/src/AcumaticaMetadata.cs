/*
 * Builds the connector's table metadata (objects, columns, keys and relations) from the service's
 * JSON schema, read with Newtonsoft.Json. LoadObjects fetches the schema once through
 * InitDefinitions and registers every entity with a paired attachments object and the complex
 * types behind its array properties. Columns are filled lazily per object in LoadObject:
 * FillMdObject flattens nested schema types into prefixed columns, AddRelations links objects by
 * type references and by "…ID" names, and DescribeCustomFields adds attribute columns. The
 * definitions, objectApiTypeMapping and customFieldsCache fields are shared between these steps,
 * and InitDefinitions must run before anything reads definitions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Connectivity.Sql;
using Newtonsoft.Json.Linq;

namespace Devart.Connectivity.Acumatica {
  /// <summary>
  /// The static arrays and dictionaries below hold per-object rules that the schema does not carry.
  /// Each is keyed by metadata object name, except allowedComplexFields, which is looked up by
  /// schema type name.
  /// </summary>
  internal sealed class AcumaticaMetadata : ServiceMetadataBase {
    /// <summary>
    /// Length forced onto the local field of every parent relation by AddParentRelation, including
    /// the attachments ParentId column.
    /// </summary>
    private const int pkLength          = 255;
    /// <summary>
    /// Default length for Text columns and the fallback for Picklist columns that have no enum
    /// values; JsonArray columns given this value are still widened to maxStringLength by
    /// AddColumn.
    /// </summary>
    private const int defaultStringLength    = 255;
    /// <summary>
    /// Length of a MultiEnum column when no enum values are supplied.
    /// </summary>
    private const int medumStringLength    = 4000;
    /// <summary>
    /// Equal to int.MaxValue; used for long text, the Note column, JSON and binary columns.
    /// </summary>
    private const int maxStringLength    = 2147483647;
    /// <summary>
    /// Matched by exact, case-sensitive full name and only at the top level with a DateTime type;
    /// the column is then added after all other fields of the object.
    /// </summary>
    private const string CreatedDateName   = "CreatedDateTime";
    private const string UpdatedDateName   = "LastModifiedDateTime";
    /// <summary>
    /// Source of the schema (DescribeObjects) and executor of the ad hoc schema and attribute
    /// definition queries.
    /// </summary>
    private readonly AcumaticaService service;
    /// <summary>
    /// Maps an entity name (first URL path segment) to its schema definition name; filled once by
    /// InitDefinitions and read by DescribeObjects.
    /// </summary>
    private readonly Dictionary<string, string> objectApiTypeMapping;
    /// <summary>
    /// Stays null until InitDefinitions succeeds, and that null check is what keeps the schema from
    /// being fetched more than once.
    /// </summary>
    private JObject definitions;
    /// <summary>
    /// Attribute definitions keyed by AttributeID; built on the first "Attribute…" custom field
    /// seen and then reused for every object.
    /// </summary>
    private Dictionary<string, CustomFieldInfo> customFieldsCache;

    /// <summary>
    /// Attribute definition data needed to create a custom column; Name holds the attribute
    /// description, which becomes the column name.
    /// </summary>
    private class CustomFieldInfo {
      public string Name { get; set; }
      public AcumaticaNativeType NativeType { get; set; }
      public JToken EnumValues { get; set; }
    }

    /// <summary>
    /// Entities listed here get no entry in objectApiTypeMapping, so no metadata object or
    /// attachments object is created for them.
    /// </summary>
    private readonly string[] excludedObjects = {
                                  "Appointment",
                                  "Budget",
                                  "CompaniesStructure",
                                  "CompanyFinancialPeriod",
                                  "ContractUsage",
                                  "CostCode",
                                  "EmailProcessing",
                                  "PhysicalInventoryCount",
                                  "ProjectBilling",
                                  "ServiceOrder",
                                  "UnionLocal",
                                  "WorkClassCompensationCode",
                                  "BigCommerceStores", // Missing schema
                                  "DeductionBenefitCode", // Missing schema
                                  "EmployeePayrollSettings", // Missing schema
                                  "InventoryQuantityAvailable", // Missing schema
                                  "PayrollBatch", // Missing schema
                                  "PayrollWCCCode", // Missing schema
                                  "ShopifyStore", // Missing schema
                                  "WorkCalendar" // Missing schema
                                };

    /// <summary>
    /// Skipped by InitDefinitions exactly like excludedObjects.
    /// </summary>
    private readonly string[] inquiryObjects = {
                                  "AccountDetailsForPeriodInquiry",
                                  "AccountSummaryInquiry",
                                  "InventoryAllocationInquiry",
                                  "InventorySummaryInquiry",
                                  "SalesPricesInquiry",
                                  "StorageDetailsByLocationInquiry",
                                  "StorageDetailsInquiry",
                                  "VendorPricesInquiry"
                                };

    /// <summary>
    /// Matched by bare property name on every object and at every nesting level; a Text column with
    /// such a name gets maxStringLength instead of defaultStringLength.
    /// </summary>
    private readonly string[] globalLongTextFields = {
                                "Content",
                                "Description",
                                "Body",
                                "Details"
                              };

    /// <summary>
    /// DescribeObjects sets Createable, Updateable and Deletable to false for these objects; their
    /// attachments objects are still created.
    /// </summary>
    private readonly string[] readonlyObjects = {
                                  "FinancialPeriod",
                                  "FinancialYear",
                                  "ItemSalesCategory",
                                  "LaborCostRate",
                                  "PhysicalInventoryReview",
                                  "ProFormaInvoice"
                                };

    /// <summary>
    /// Matched against the bare property name, not the prefixed column name. It is applied when
    /// describing complex types, when filling columns at every nesting depth (using the owning
    /// object's name) and when scanning for relations.
    /// </summary>
    private readonly Dictionary<string, string[]> excludedFields = new Dictionary<string, string[]> {
                      {"Customer", new[] {"CreditVerificationRules", "PaymentInstructions"}},
                      {"Bill", new[] {"Applications", "Details", "TaxDetails"}},
                      {"BusinessAccount", new[] { "Duplicates", "MarketingLists", "Relations", "ProjectBilling", "Contracts", "MainContact", "PrimaryContact", "ShippingContact", "Campaigns"}},
                      {"Carrier", new[] {"PlugInParameters"}},
                      {"Case", new[] {"RelatedCases", "Relations"}},
                      {"ChangeOrder", new[] {"RevenueBudget", "Commitments", "CostBudget"}},
                      {"ChangeOrderClass", new[] {"Attributes"}},
                      {"Check", new[] {"Details", "History"}},
                      {"CompaniesStructure", new[] {"Results"}},
                      {"Contact", new[] {"Duplicates", "MarketingLists", "Relations"}},
                      {"CustomerClass", new[] {"Attributes"}},
                      {"CustomerPaymentMethod", new[] {"Details"}},
                      {"ExpenseClaim", new[] {"TaxDetails"}},
                      {"Invoice", new[] {"ApplicationsCreditMemo", "TaxDetails", "ApplicationsDefault"}},
                      {"ItemClass", new[] {"Attributes"}},
                      {"Lead", new[] {"Duplicates", "MarketingLists", "Relations"}},
                      {"Opportunity", new[] {"Activities", "Relations"}},
                      {"Payment", new[] {"ApplicationHistory", "CreditCardTransactionInfo", "ApplicationHistory", "CreditCardProcessingInfo"}},
                      {"PayrollUnionLocal", new[] {"DeductionsAndBenefits"}},
                      {"ProFormaInvoice", new[] {"TimeAndMaterial"}},
                      {"Project", new[] {"Invoices", "Balances"}},
                      {"SalesInvoice", new[] {"ApplicationsCreditMemo", "TaxDetails", "ApplicationsInvoice"}},
                      {"SalesOrder", new[] {"Payments", "Relations"}},
                      {"Task", new[] {"RelatedTasks"}},
                      {"TemplateItems", new[] {"Matrix"}},
                      {"TrialBalance", new[] {"Details"}},
                      {"VendorClass", new[] {"Attributes"}},
                      {"TimeEntry", new [] {"TimeEntryID"}} // keys configured as multi Ids
                    };

    /// <summary>
    /// Matched against the full prefixed column name; a listed column gets no filter operations. An
    /// "Id" entry instead limits the primary key filter to Equals in AddPrimaryKey.
    /// </summary>
    private readonly Dictionary<string, string[]> nonFilterableFields = new Dictionary<string, string[]> {
                                          {"Account", new[] {"Secured"}},
                                          {"Activity", new[] {"TimeActivityBillable", "TimeActivityReleased", "TimeActivityTrackTime"}},
                                          {"BusinessAccount", new[] {"MainAddressValidated", "ShippingAddressValidated", "ShippingAddressOverride"}},
                                          {"CashSale", new[] {"ReferenceNbr"}},
                                          {"Case", new[] {"ManualOverride"}},
                                          {"Contact", new[] {"OverrideAccountAddress", "Synchronize", "UserInfoGeneratePassword"}},
                                          {"Customer", new[] {"BillingAddressOverride", "BillingContactOverride", "ShippingAddressOverride", "ShippingContactOverride"}},
                                          {"CustomerLocation", new[] {"AddressOverride", "ContactOverride"}},
                                          {"Discount", new[] {"ShowFreeItem"}},
                                          {"Email", new[] {"TimeActivityBillable", "TimeActivityReleased", "TimeActivityTrackTime"}},
                                          {"FinancialPeriod", new[] {"UserDefinedPeriods"}},
                                          {"FinancialYear", new[] {"AdjustToPeriodStart", "BelongsToNextYear", "UserDefinedPeriods"}},
                                          {"Invoice", new[] {"BillToContactOverride", "ShipToContactOverride"}},
                                          {"KitSpecification", new[] {"IsNonStock"}},
                                          {"Opportunity", new[] {"CurrencyViewState", "Override"}},
                                          {"ProFormaInvoice", new[] {"BillingSettingsBillToAddressValidated", "BillingSettingsBillToAddressOverride", "BillingSettingsBillToContactOverride"}},
                                          {"Project", new[] {"BillToSettingsBillToAddressOverride", "BillToSettingsBillToContactOverride", "ProjectPropertiesCertifiedJob"}},
                                          {"PurchaseOrder", new[] {"ShippingInstructionsShipToAddressOverride", "ShippingInstructionsShipToContactOverride"}},
                                          {"SalesInvoice", new[] {"BillingSettingsBillToAddressOverride", "BillingSettingsBillToContactOverride"}},
                                          {"SalesOrder", new[] {"BillToAddressOverride", "BillToContactOverride", "IsTaxValid", "ShipToAddressOverride", "ShipToContactOverride"}},
                                          {"Shipment", new[] {"CreateNewShipmentForEveryOrder", "CurrencyViewState", "ShippingSettingsShipToAddressOverride", "ShippingSettingsShipToContactOverride", "ShippingSettingsValidated"}},
                                          {"StockItem", new[] {"UseOnEntry"}},
                                          {"Subaccount", new[] {"Secured"}},
                                          {"Task", new[] {"ReminderIsActive"}},
                                          {"TimeEntry", new[] {"CertifiedJob"}},
                                          {"Vendor", new[] {"FATCA", "ForeignEntity", "RemittanceAddressOverride", "RemittanceContactOverride", "ShippingContactOverride", "ShippingAddressOverride"}},
                                          {"ProjectBudget", new [] {"Id"}}
                                        };

    /// <summary>
    /// Order matters: the first entry becomes the attachments object's AttachmentKeyField, listed
    /// properties are sorted first in FillMdObject, and a column is Unique only when its object has
    /// exactly one key entry.
    /// </summary>
    private readonly Dictionary<string, string[]> keyFields = new Dictionary<string, string[]> {
                                {"Account", new[] {"AccountCD"}},
                                {"AccountGroup", new[] {"AccountGroupID"}},
                                {"AllocationRule", new[] {"AllocationRuleID"}},
                                {"AttributeDefinition", new[] {"AttributeID"}},
                                {"Bill", new[] {"ReferenceNbr"}},
                                {"BusinessAccount", new[] {"BusinessAccountID"}},
                                {"Carrier", new[] {"CarrierID"}},
                                {"Case", new[] {"CaseID"}},
                                {"CashSale", new[] {"ReferenceNbr"}},
                                {"ChangeOrder", new[] {"RefNbr"}},
                                {"ChangeOrderClass", new[] {"ClassID"}},
                                {"Check", new[] {"ReferenceNbr"}},
                                {"CommonTask", new[] {"CommonTaskID"}},
                                {"Contact", new[] {"ContactID"}},
                                {"Currency", new[] {"CurrencyID"}},
                                {"Customer", new[] {"CustomerID"}},
                                {"CustomerClass", new[] {"ClassID"}},
                                {"CustomerLocation", new[] {"Customer", "LocationID"}},
                                {"CustomerPaymentMethod", new[] {"InstanceID"}},
                                {"CustomerPriceClass", new[] {"PriceClassID"}},
                                {"Discount", new[] {"Sequence"}},
                                {"DiscountCode", new[] {"DiscountCodeID"}},
                                {"Employee", new[] {"EmployeeID"}},
                                {"ExpenseClaim", new[] {"RefNbr"}},
                                {"ExpenseReceipt", new[] {"ReceiptID"}},
                                {"ExternalCommitment", new[] {"ExternalRefNbr"}},
                                {"FOBPoint", new[] {"FOBPointID"}},
                                {"InventoryAdjustment", new[] {"ReferenceNbr"}},
                                {"InventoryReceipt", new[] {"ReferenceNbr"}},
                                {"Invoice", new[] {"ReferenceNbr"}},
                                {"ItemClass", new[] {"ClassID"}},
                                {"ItemSalesCategory", new[] {"CategoryID"}},
                                {"ItemWarehouse", new[] {"InventoryID", "WarehouseID"}},
                                {"JournalTransaction", new[] {"BatchNbr"}},
                                {"KitAssembly", new[] {"ReferenceNbr"}},
                                {"KitSpecification", new[] {"KitInventoryID", "RevisionID"}},
                                {"Lead", new[] {"LeadID"}},
                                {"Ledger", new[] {"LedgerID"}},
                                {"LotSerialClass", new[] {"ClassID"}},
                                {"NonStockItem", new[] {"InventoryID"}},
                                {"Opportunity", new[] {"OpportunityID"}},
                                {"Payment", new[] {"ReferenceNbr"}},
                                {"PaymentMethod", new[] {"PaymentMethodID"}},
                                {"PhysicalInventoryReview", new[] {"ReferenceNbr"}},
                                {"ProFormaInvoice", new[] {"RefNbr"}},
                                {"Project", new[] {"ProjectID"}},
                                {"ProjectBillingRules", new[] {"BillingRuleID"}},
                                {"ProjectBudget", new[] {"ProjectID", "ProjectTaskID", "AccountGroup", "InventoryID", "CostCode"}},
                                {"ProjectTask", new[] {"ProjectTaskID"}},
                                {"ProjectTemplate", new[] {"ProjectTemplateID"}},
                                {"ProjectTemplateTask", new[] {"ProjectTemplateTaskID"}},
                                {"ProjectTransaction", new[] {"ReferenceNbr"}},
                                {"PurchaseOrder", new[] {"OrderNbr"}},
                                {"PurchaseReceipt", new[] {"ReceiptNbr"}},
                                {"SalesInvoice", new[] {"ReferenceNbr"}},
                                {"SalesOrder", new[] {"OrderNbr"}},
                                {"SalesPriceWorksheet", new[] {"ReferenceNbr"}},
                                {"Salesperson", new[] {"SalespersonID"}},
                                {"ShipVia", new[] {"CarrierID"}},
                                {"Shipment", new[] {"ShipmentNbr"}},
                                {"ShippingBox", new[] {"BoxID"}},
                                {"ShippingTerm", new[] {"TermID"}},
                                {"ShippingZones", new[] {"ZoneID"}},
                                {"StatementCycle", new[] {"CycleID"}},
                                {"StockItem", new[] {"InventoryID"}},
                                {"Subaccount", new[] {"SubaccountCD"}},
                                {"Tax", new[] {"TaxID"}},
                                {"TaxCategory", new[] {"TaxCategoryID"}},
                                {"TaxZone", new[] {"TaxZoneID"}},
                                {"TransferOrder", new[] {"ReferenceNbr"}},
                                {"TrialBalance", new[] {"ImportNbr"}},
                                {"UnitsOfMeasure", new[] {"FromUOM", "ToUOM"}},
                                {"Vendor", new[] {"VendorID"}},
                                {"VendorClass", new[] {"ClassID"}},
                                {"VendorPriceWorksheet", new[] {"ReferenceNbr"}},
                                {"Warehouse", new[] {"WarehouseID"}}
                              };

    /// <summary>
    /// Used with the bare name to sort properties and with the full prefixed name to set the
    /// Required flag, so nested names only match in the sort step.
    /// </summary>
    private readonly Dictionary<string, string[]> requiredFields = new Dictionary<string, string[]> {
                                    {"Account", new[] {"AccountCD"}},
                                    {"AccountGroup", new[] {"AccountGroupID", "Description"}},
                                    {"Activity", new[] {"Summary", "Type", "TimeActivityProject", "TimeActivityEarningType"}},
                                    {"AllocationRule", new[] {"AllocationRuleID"}},
                                    {"AttributeDefinition", new[] {"AttributeID", "Description"}},
                                    {"ChangeOrderClass", new[] {"ClassID", "Description"}},
                                    {"Check", new[] {"ApplicationDate", "Vendor", "PaymentMethod", "CashAccount", "CurrencyID"}},
                                    {"Contact", new[] {"LastName"}},
                                    {"Currency", new[] {"CurrencyID"}},
                                    {"Customer", new[] {"CustomerID", "CustomerClass", "CustomerName", "Status", "StatementCycleID"}},
                                    {"CustomerClass", new[] {"ClassID", "EntityUsageType"}},
                                    {"CustomerLocation", new[] {"Customer", "LocationID"}},
                                    {"CustomerPaymentMethod", new[] {"CustomerID", "PaymentMethod"}},
                                    {"CustomerPriceClass", new[] {"PriceClassID"}},
                                    {"Discount", new[] {"DiscountCodeId", "Sequence"}},
                                    {"DiscountCode", new[] {"DiscountCodeID"}},
                                    {"Email", new[] {"Body"}},
                                    {"Employee", new[] {"EmployeeID", "EmployeeName"}},
                                    {"Event", new[] {"Summary"}},
                                    {"ExpenseClaim", new[] {"Date", "Description", "ClaimedBy"}},
                                    {"ExpenseReceipt", new[] {"Date", "Branch", "ClaimedBy", "ExpenceItemID"}},
                                    {"ExternalCommitment", new[] {"ExternalRefNbr"}},
                                    {"FOBPoint", new[] {"FOBPointID"}},
                                    {"InventoryAdjustment", new[] {"Date"}},
                                    {"InventoryReceipt", new[] {"Date"}},
                                    {"Invoice", new[] {"PostPeriod", "LocationID", "Customer", "Terms", "DueDate"}},
                                    {"ItemClass", new[] {"ClassID", "BaseUOM", "SalesUOM", "PurchaseUOM"}},
                                    {"ItemSalesCategory", new[] {"Description"}},
                                    {"ItemWarehouse", new[] {"InventoryID", "WarehouseID"}},
                                    {"JournalTransaction", new[] {"PostPeriod"}},
                                    {"KitAssembly", new[] {"KitInventoryID", "WarehouseID", "PostPeriod", "Revision", "UOM"}},
                                    {"KitSpecification", new[] {"KitInventoryID", "RevisionID"}},
                                    {"Ledger", new[] {"LedgerID"}},
                                    {"LotSerialClass", new[] {"ClassID"}},
                                    {"NonStockItem", new[] {"InventoryID", "PostingClass", "TaxCategory", "BaseUnit", "SalesUnit", "PurchaseUnit"}},
                                    {"Opportunity", new[] {"Subject"}},
                                    {"PaymentMethod", new[] {"PaymentMethodID", "Description"}},
                                    {"ProFormaInvoice", new[] {"RefNbr"}},
                                    {"Project", new[] {"Description"}},
                                    {"ProjectBillingRules", new[] {"BillingRuleID"}},
                                    {"ProjectBudget", new[] {"ProjectID", "ProjectTaskID", "AccountGroup"}},
                                    {"ProjectTask", new[] {"ProjectTaskID", "ProjectID", "Description"}},
                                    {"ProjectTemplate", new[] {"ProjectTemplateID", "Description"}},
                                    {"ProjectTemplateTask", new[] {"ProjectTemplateTaskID", "ProjectTemplateID"}},
                                    {"PurchaseOrder", new[] {"VendorID", "Location"}},
                                    {"PurchaseReceipt", new[] {"VendorID", "Location", "VendorRef", "PostPeriod"}},
                                    {"SalesOrder", new[] {"CustomerID", "LocationID"}},
                                    {"Salesperson", new[] {"SalespersonID", "Name"}},
                                    {"Shipment", new[] {"CustomerID", "LocationID", "WarehouseID"}},
                                    {"ShippingBox", new[] {"BoxID"}},
                                    {"ShippingTerm", new[] {"TermID", "Description"}},
                                    {"ShippingZones", new[] {"ZoneID"}},
                                    {"ShipVia", new[] {"CarrierID", "Description", "FreightSalesAccount", "FreightSalesSubaccount", "FreightExpenseAccount", "FreightExpenseSubaccount"}},
                                    {"StatementCycle", new[] {"CycleID", "Description"}},
                                    {"StockItem", new[] {"InventoryID", "LotSerialClass", "PostingClass", "TaxCategory", "BaseUOM", "PurchaseUOM", "SalesUOM"}},
                                    {"Subaccount", new[] {"SubaccountCD"}},
                                    {"Task", new[] {"Summary"}},
                                    {"Tax", new[] {"TaxID"}},
                                    {"TaxCategory", new[] {"TaxCategoryID"}},
                                    {"TaxReportingSettings", new[] {"TaxAgency"}},
                                    {"TaxZone", new[] {"TaxZoneID"}},
                                    {"TransferOrder", new[] {"FromWarehouseID", "ToWarehouseID", "PostPeriod"}},
                                    {"TrialBalance", new[] {"Period"}},
                                    {"UnitsOfMeasure", new[] {"FromUOM", "ToUOM"}},
                                    {"Vendor", new[] {"VendorID", "VendorClass", "VendorName"}},
                                    {"VendorClass", new[] {"ClassID"}},
                                    {"Warehouse", new[] {"WarehouseID"}}
                                  };

    /// <summary>
    /// A column whose full prefixed name is listed gets FieldChangeOptions.None, so it is neither
    /// createable nor updateable.
    /// </summary>
    private readonly Dictionary<string, string[]> readonlyFields = new Dictionary<string, string[]> {
                                     {"Account", new[] {"AccountID", "CashAccount", "Secured"}},
                                     {"Activity", new[] {"RelatedEntityType", "RelatedEntityNoteID", "RelatedEntityDescription"}},
                                     {"Bill", new[] {"ReferenceNbr"}},
                                     {"Case", new[] {"CaseID", "Activities"}},
                                     {"CashSale", new[] {"ReferenceNbr"}},
                                     {"ChangeOrder", new[] {"RefNbr"}},
                                     {"Contact", new[] {"ContactID"}},
                                     {"CustomerPaymentMethod", new[] {"InstanceID"}},
                                     {"ExpenseClaim", new[] {"RefNbr"}},
                                     {"ExpenseReceipt", new[] {"ReceiptID"}},
                                     {"InventoryAdjustment", new[] {"ReferenceNbr"}},
                                     {"InventoryReceipt", new[] {"ReferenceNbr"}},
                                     {"Invoice", new[] {"ReferenceNbr"}},
                                     {"ItemSalesCategory", new[] {"CategoryID"}},
                                     {"JournalTransaction", new[] {"BatchNbr"}},
                                     {"KitAssembly", new[] {"ReferenceNbr"}},
                                     {"Lead", new[] {"LeadID", "Activities"}},
                                     {"Opportunity", new[] {"OpportunityID"}},
                                     {"Payment", new[] {"ReferenceNbr"}},
                                     {"PhysicalInventoryReview", new[] {"ReferenceNbr"}},
                                     {"Project", new[] {"ProjectID"}},
                                     {"ProjectTransaction", new[] {"ReferenceNbr"}},
                                     {"PurchaseOrder", new[] {"OrderNbr"}},
                                     {"PurchaseReceipt", new[] {"ReceiptNbr"}},
                                     {"SalesInvoice", new[] {"ReferenceNbr"}},
                                     {"SalesOrder", new[] {"OrderNbr"}},
                                     {"SalesPriceWorksheet", new[] {"ReferenceNbr"}},
                                     {"Shipment", new[] {"ShipmentNbr"}},
                                     {"Subaccount", new[] {"SubaccountID"}},
                                     {"TransferOrder", new[] {"ReferenceNbr"}},
                                     {"TrialBalance", new[] {"ImportNbr"}},
                                     {"VendorPriceWorksheet", new[] {"ReferenceNbr"}}
                                   };

    /// <summary>
    /// Checked after readonlyFields, so a listed column becomes create-only even if it is also
    /// marked read-only.
    /// </summary>
    private readonly Dictionary<string, string[]> createableOnlyFields = new Dictionary<string, string[]> {
                                         {"CustomerPaymentMethod", new[] {"CustomerID", "PaymentMethod"}}
                                       };

    /// <summary>
    /// Looked up by schema type name; when that type is flattened at a nested level, only the
    /// listed properties become columns.
    /// </summary>
    private readonly Dictionary<string, string[]> allowedComplexFields = new Dictionary<string, string[]> {
                                       {"Contact", new[] {"ContactID", "Attention", "DisplayName", "Email", "Fax", "FirstName", "JobTitle", "MiddleName", "LastName", "Phone1", "Phone1Type", "Phone2", "Phone2Type", "Title", "WebSite"}}
                                     };

    /// <summary>
    /// objectApiTypeMapping starts empty and is filled by InitDefinitions.
    /// </summary>
    internal AcumaticaMetadata(AcumaticaService service, IMetadataStore store) : base(store) {
      this.service = service;
      objectApiTypeMapping = new Dictionary<string, string>();
    }

    public override bool IsMetadataStoreSupported {
      get { return true; }
    }
    /// <summary>
    /// Makes the base class create AcumaticaMetadataObject instances, which every cast to
    /// AcumaticaMetadataObject in this class relies on.
    /// </summary>
    protected override MetadataObject CreateObjectInternal() {
      return new AcumaticaMetadataObject(this);
    }

    /// <summary>
    /// BaseUrl is the URL segment used when querying the object; attachments objects receive their
    /// parent's name here, so they go through the parent's URL.
    /// </summary>
    internal AcumaticaMetadataObject AddObject(string name, string baseUrl) {
      AcumaticaMetadataObject result = (AcumaticaMetadataObject)AddObject(name);
      result.BaseUrl = baseUrl;
      return result;
    }

    /// <summary>
    /// Registers every object before any columns are filled; columns come later through LoadObject.
    /// </summary>
    protected override void LoadObjects() {
      DescribeObjects();
      // AttachmentsType must be present to define AttachmentsType for child objects 
      AcumaticaMetadataObject mdObject = (AcumaticaMetadataObject)AddComplexType("AttachmentsType");
      mdObject.SupportLimit = false;
    }

    /// <summary>
    /// Columns are filled on demand; an object that already has fields is left alone, so repeated
    /// calls add no duplicate columns.
    /// </summary>
    protected override void LoadObject(MetadataObject mdObj) {
      if (mdObj.Fields.Any())
        return;
      AcumaticaMetadataObject mdObject = (AcumaticaMetadataObject)mdObj;
      if (mdObject.Name == "AttachmentsType")
        FillAttachmentsType(mdObject);
      else if (mdObject.IsAttachments)
        FillAttachmentsObject(mdObject);
      else {
        // FillMdObject, AddRelations and the attribute lookup all read definitions, so the schema
        // is loaded here if it has not been loaded yet.
        InitDefinitions();
        // Complex types get no Id primary key; only entities and attachments objects have one.
        if (!mdObj.ComplexType)
          AddPrimaryKey(mdObject);
        // An empty path marks the top level: columns get no prefix, and NoteID, created and
        // updated date detection applies.
        FillMdObject(mdObject, mdObject.ApiType, new string[] { });
        if (!mdObj.ComplexType) {
          // Links this entity's Id to the ParentId column of the attachments object paired with it
          // in DescribeObjects.
          AddChildRelation(mdObject, mdObject.GetField("Id"), mdObject.LinkedObject, "ParentId");
          AddRelations(mdObject);
          if (mdObject.Name != "Attribute") // $adHocSchema not supported for Attributes
            DescribeCustomFields(mdObject);
        }
      }
    }

    /// <summary>
    /// Fetches the schema once and builds objectApiTypeMapping from its paths. Paths are grouped by
    /// first segment, so "/X" and "/X/{id}" both fall into group "X". The path equal to the bare
    /// name supplies the item type of its GET 200 array response.
    /// </summary>
    private void InitDefinitions() {
      if (definitions == null) {
        JToken schema = service.DescribeObjects();
        definitions = (JObject)schema["definitions"];
        if (definitions == null)
          throw new AcumaticaException("Can not load definitions schema.");
        IEnumerable<KeyValuePair<string, JToken>> paths = (JObject)schema["paths"];
       
        var projectObjects = paths.GroupBy(x => x.Key.Trim('/').Split('/')[0]);
        foreach (var group in projectObjects) {
          string objectName = group.Key;
          // First throws InvalidOperationException when a group has no path equal to the bare
          // entity name.
          KeyValuePair<string, JToken> objectNode = group.First(x => x.Key.Trim('/') == group.Key);
          if (!excludedObjects.Contains(objectName) && !inquiryObjects.Contains(objectName)) {
            // A reference such as "#/definitions/X" becomes the definition name "X".
            string apiType = ((string)objectNode.Value["get"]["responses"]["200"]["schema"]["items"]["$ref"]).Replace("#/definitions/", "");
            // GroupBy yields each entity name once, so Add cannot meet a duplicate key here.
            objectApiTypeMapping.Add(objectName, apiType);
          }
        }
      }
    }

    /// <summary>
    /// Runs in two passes: the first registers each entity together with its attachments object,
    /// and the second describes complex types only after every entity has been registered.
    /// </summary>
    private void DescribeObjects() {
      InitDefinitions();
      List<AcumaticaMetadataObject> projectObjects = new List<AcumaticaMetadataObject>();
      foreach (KeyValuePair<string, string> pair in objectApiTypeMapping) {
        string objectName = pair.Key;
        AcumaticaMetadataObject mdObject = AddObject(objectName, objectName);
        mdObject.ApiType = pair.Value;
        // A single flag covers create, update and delete: all three are true unless the object is
        // in readonlyObjects.
        mdObject.Updateable = mdObject.Deletable = mdObject.Createable = !readonlyObjects.Contains(objectName);
        projectObjects.Add(mdObject);

        // GetValidObjectName appends a counter if the name is taken, e.g. "XAttachments" becomes
        // "XAttachments1".
        AcumaticaMetadataObject attachmentsObject = AddObject(GetValidObjectName(objectName + "Attachments"), objectName);
        attachmentsObject.IsAttachments = true;
        attachmentsObject.Deletable = false;
        attachmentsObject.LinkedObject = mdObject.Name;
        string[] objKeyFields;
        // AttachmentKeyField stays unset for entities that have no keyFields entry.
        if (keyFields.TryGetValue(attachmentsObject.LinkedObject, out objKeyFields))
          attachmentsObject.AttachmentKeyField = objKeyFields.First();
        // The entity and its attachments object point at each other through LinkedObject, which
        // LoadObject and FillAttachmentsObject use to build relations.
        mdObject.LinkedObject = attachmentsObject.Name;
      }
      foreach (AcumaticaMetadataObject project in projectObjects) {
        DescribeComplexTypes(project, project.ApiType);
      }
    }

    /// <summary>
    /// Walks the object-typed allOf parts of a definition. Scalar wrapper types need nothing, other
    /// references are recursed into under the same object, and each array item type is registered
    /// once as a complex type named "&lt;type&gt;Type" and then described itself.
    /// </summary>
    private void DescribeComplexTypes(AcumaticaMetadataObject mdObject, string apiType) {
      JArray allOff = (JArray)definitions[apiType]["allOf"];
      JToken properties;
      foreach (JToken allOffItem in allOff) {
        if ((string)allOffItem["type"] == "object" && (properties = allOffItem["properties"]) != null) {
          foreach (JProperty fieldNode in properties.Cast<JProperty>()) {
            string fieldName = fieldNode.Name;
            string[] objExcludedFields;
            // The exclusion list is taken from the object being described, which for recursive
            // calls is the top-level object or the complex type.
            if (excludedFields.TryGetValue(mdObject.Name, out objExcludedFields) && objExcludedFields.Contains(fieldName))
              continue;
            string complexFieldApiType = ((string)fieldNode.Value["$ref"])?.Replace("#/definitions/", "");
            if (complexFieldApiType != null) {
              // A non-null native type means a scalar value wrapper; anything else is a nested
              // structure whose own arrays must be found.
              if (GetAcumaticaNativeType(complexFieldApiType) == null)
                DescribeComplexTypes(mdObject, complexFieldApiType);
            } else if ((string)fieldNode.Value["type"] == "array") {
              complexFieldApiType = ((string)fieldNode.Value["items"]["$ref"]).Replace("#/definitions/", "");
              // A type that is already registered is skipped, which also stops the recursion when
              // an item type contains arrays of itself.
              if (!GetComplexTypes().Cast<AcumaticaMetadataObject>().Any(x => x.ApiType == complexFieldApiType)) {
                // Item type "X" becomes complex type "XType".
                string objectName = complexFieldApiType + "Type";
                AcumaticaMetadataObject complexType = (AcumaticaMetadataObject)AddComplexType(objectName);
                complexType.ApiType = complexFieldApiType;
                DescribeComplexTypes(complexType, complexFieldApiType);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Adds columns for one definition, recursing into nested references. apiPath holds the
    /// property chain down from the object, e.g. ["Main","Address"] gives the prefix "MainAddress"
    /// and the parent path "Main.Address", so property "City" becomes column "MainAddressCity" with
    /// ApiName "City" and ApiPath ["Main","Address"].
    /// </summary>
    private void FillMdObject(AcumaticaMetadataObject mdObject, string apiType, string[] apiPath) {
      string fieldPrefix = string.Join("", apiPath);
      string parentFieldName = string.Join(".", apiPath);
      JArray allOff = (JArray)definitions[apiType]["allOf"];
      bool hasNoteID = false, hasCreatedDate = false, hasUpdatedDate = false;
      JToken properties;
      string[] objExcludedFields;
      // Each rule list is looked up once per call; a missing entry leaves the variable null, and
      // every later use checks for null.
      excludedFields.TryGetValue(mdObject.Name, out objExcludedFields);
      string[] objKeyFields;
      keyFields.TryGetValue(mdObject.Name, out objKeyFields);
      string[] objRequiredFields;
      requiredFields.TryGetValue(mdObject.Name, out objRequiredFields);
      string[] objReadonlyFields;
      readonlyFields.TryGetValue(mdObject.Name, out objReadonlyFields);
      string[] objCreateableFields;
      createableOnlyFields.TryGetValue(mdObject.Name, out objCreateableFields);
      string[] objAllowedComplexFields;
      // Looked up by schema type rather than object name, so the restriction follows the nested
      // type into whichever object contains it.
      allowedComplexFields.TryGetValue(apiType, out objAllowedComplexFields);

      foreach (JToken allOffItem in allOff) {
        // A definition built on the base Entity type gets a Note column, but only at the top
        // level.
        if ((string)allOffItem["$ref"] == "#/definitions/Entity")
          hasNoteID = apiPath.Length == 0;
        else if ((string)allOffItem["type"] == "object" && (properties = allOffItem["properties"]) != null) {
          // Key fields come first, then required ones, then "Type" and "Status". OrderBy is
          // stable, so the rest keep their schema order. Because the first column with a given
          // name wins, this order also decides which property survives a name clash.
          IOrderedEnumerable<JProperty> propertyEnumerator = properties.Cast<JProperty>()
              .OrderByDescending(x => objKeyFields != null && objKeyFields.Contains(x.Name))
              .ThenByDescending(x => objRequiredFields != null && objRequiredFields.Contains(x.Name))
              .ThenByDescending(x => x.Name == "Type")
              .ThenByDescending(x => x.Name == "Status");
          foreach (JProperty fieldNode in propertyEnumerator) {
            string fieldName = fieldNode.Name;
            string fullName = fieldPrefix + fieldName;
            if (objExcludedFields != null && objExcludedFields.Contains(fieldName))
              continue;
            
            // The allowed list only applies inside nested types; top-level properties are never
            // filtered by it.
            if (apiPath.Length != 0 && objAllowedComplexFields != null && !objAllowedComplexFields.Contains(fieldName))
              continue;

            FieldChangeOptions fieldChangeOptions = objReadonlyFields == null || !objReadonlyFields.Contains(fullName)
              ? FieldChangeOptions.Create | FieldChangeOptions.Update
              : FieldChangeOptions.None;
            if (objCreateableFields != null && objCreateableFields.Contains(fullName))
              fieldChangeOptions = FieldChangeOptions.Create;

            string fieldApiType = ((string)fieldNode.Value["$ref"])?.Replace("#/definitions/", "");
            if (fieldApiType!=null) {
              AcumaticaNativeType? fieldNativeType = GetAcumaticaNativeType(fieldApiType);
              if (fieldNativeType != null) {
                // A column name produced twice, e.g. by different nesting paths, keeps only the
                // first column.
                if (mdObject.FieldExists(fullName))
                  continue;
                // NoteID never becomes a column of its own; the Note column added from hasNoteID
                // takes its place.
                if (string.Equals(fieldName, "NoteID", StringComparison.OrdinalIgnoreCase))
                  continue;
                // Created and updated dates are held back and added after the loop. They are added
                // without change options, so both are neither createable nor updateable.
                if (string.Equals(fullName, CreatedDateName, StringComparison.Ordinal)
                    && fieldNativeType == AcumaticaNativeType.DateTime
                    && apiPath.Length == 0) {
                  hasCreatedDate = true;
                } else if (string.Equals(fullName, UpdatedDateName, StringComparison.Ordinal)
                    && fieldNativeType == AcumaticaNativeType.DateTime
                    && apiPath.Length == 0) {
                  hasUpdatedDate = true;
                } else {
                  SupportedFilterOperation supportedFilterOperation = SupportedFilterOperation.None;
                  string[] objNonFilterableFields;
                  // Filter operations come from the native type unless the full column name is
                  // listed as non-filterable for this object.
                  if (!nonFilterableFields.TryGetValue(mdObject.Name, out objNonFilterableFields) || !objNonFilterableFields.Contains(fullName))
                    supportedFilterOperation = GetSupportedFilterOperation(fieldNativeType.Value);
                  // The length only matters for Text columns, because AddColumn sets other lengths
                  // by type.
                  int length = globalLongTextFields.Contains(fieldName) ? maxStringLength : defaultStringLength;
                  AcumaticaMetadataField field = AddColumn(mdObject, fullName, fieldName, parentFieldName, fieldNativeType.Value, length, fieldChangeOptions, supportedFilterOperation);
                  field.CanBeInFields = true;
                  field.Required = objRequiredFields != null && objRequiredFields.Contains(fullName);
                  // Key columns are never updateable. With a two-field key such as ItemWarehouse,
                  // both columns are keys but neither is Unique.
                  if (objKeyFields != null && objKeyFields.Contains(fullName)) {
                    field.IsKey = true;
                    field.Updateable = false;
                    field.Unique = objKeyFields.Length == 1;
                  }
                }
              } else {
                // A nested structure is flattened into this object, e.g. path ["Main"] plus
                // property "Address" gives ["Main","Address"].
                string[] fieldPath = apiPath.Concat(new[] { fieldNode.Name }).ToArray();
                FillMdObject(mdObject, fieldApiType, fieldPath);
              }
            } else if ((string)fieldNode.Value["type"] == "array") {
              // An array becomes one JsonArray column with no filter operations; ObjectName links
              // it to the complex type registered in DescribeComplexTypes, when one exists.
              string complexFieldApiType = ((string)fieldNode.Value["items"]["$ref"]).Replace("#/definitions/", "");
              AcumaticaMetadataField field = AddColumn(mdObject, fieldPrefix + fieldNode.Name, fieldNode.Name, parentFieldName, AcumaticaNativeType.JsonArray, defaultStringLength, fieldChangeOptions);
              field.CanBeInFields = true;
              AcumaticaMetadataObject complexTypeObject = GetComplexTypes().Cast<AcumaticaMetadataObject>().FirstOrDefault(x => x.ApiType == complexFieldApiType);
              if (complexTypeObject != null)
                field.ObjectName = complexTypeObject.Name;
            }
          }
        }
      }
      // The Note column uses ApiName "note" and can be created and updated.
      if (hasNoteID) {
        AddColumn(mdObject, fieldPrefix + "Note", "note", parentFieldName, AcumaticaNativeType.Text, maxStringLength, FieldChangeOptions.Create | FieldChangeOptions.Update);
      }
      if (hasCreatedDate) {
        // This overload sets no ApiPath, which is correct because the date is only detected at the
        // top level.
        AcumaticaMetadataField field = AddColumn(mdObject, CreatedDateName, CreatedDateName, AcumaticaNativeType.DateTime, defaultStringLength, supportedFilterOperation: GetSupportedFilterOperation(AcumaticaNativeType.DateTime));
        field.CanBeInFields = true;
      }
      if (hasUpdatedDate) {
        AcumaticaMetadataField field = AddColumn(mdObject, UpdatedDateName, UpdatedDateName, AcumaticaNativeType.DateTime, defaultStringLength, supportedFilterOperation: GetSupportedFilterOperation(AcumaticaNativeType.DateTime));
        field.CanBeInFields = true;
      }
      // Every call, including each nested level, adds one "files" column. The top level is always
      // "Attachments"; nested ones get the prefix and pass through GetValidFieldName, which never
      // returns "Attachments", e.g. "MainAttachments" or "MainAttachments1".
      string validChildFieldName = string.IsNullOrEmpty(fieldPrefix) ? "Attachments" : GetValidFieldName(mdObject, fieldPrefix + "Attachments");
      AcumaticaMetadataField childField = AddColumn(mdObject, validChildFieldName, "files", parentFieldName, AcumaticaNativeType.JsonArray);
      childField.ObjectName = "AttachmentsType";
      childField.CanBeInFields = true;
    }

    /// <summary>
    /// Runs two scans over all loaded objects, skipping attachments objects and any definition
    /// without allOf. The first finds other objects whose top-level property references this
    /// object's type; the second matches properties named "&lt;Object&gt;ID" against this object's
    /// columns.
    /// </summary>
    private void AddRelations(AcumaticaMetadataObject mdObject) {
      IEnumerable<AcumaticaMetadataObject> projectObjects = GetObjects().Cast<AcumaticaMetadataObject>();
      foreach (AcumaticaMetadataObject item in projectObjects) {
        JToken allOff;
        if (item.Name != mdObject.Name && !item.IsAttachments && (allOff = definitions[item.ApiType]?["allOf"]) != null) {
          foreach (JToken allOffItem in allOff) {
            JToken properties;
            if ((string)allOffItem["type"] == "object" && (properties = allOffItem["properties"]) != null) {
              foreach (JProperty fieldNode in properties.Cast<JProperty>()) {
                string fieldName = fieldNode.Name;
                string[] exludedList;
                if (excludedFields.TryGetValue(item.Name, out exludedList) && exludedList.Contains(fieldName))
                  continue;
                string typeNameToCheck = ((string)fieldNode.Value["$ref"])?.Replace("#/definitions/", "");
                if (typeNameToCheck == mdObject.ApiType) {
                  // Property "P" of another object referencing this type gives a child relation
                  // from Id to that object's field "PId".
                  AddChildRelation(mdObject, mdObject.GetField("Id"), item.Name, fieldName + "Id");
                }
              }
            }
          }
        }
      }

      // This scan includes the current object itself; the name check inside excludes it from
      // matching.
      foreach (AcumaticaMetadataObject item in projectObjects) {
        JToken allOff;
        if (!item.IsAttachments && (allOff = definitions[item.ApiType]?["allOf"]) != null) {
          foreach (JToken allOffItem in allOff) {
            JToken properties;
            if ((string)allOffItem["type"] == "object" && (properties = allOffItem["properties"]) != null) {
              foreach (JProperty fieldNode in properties.Cast<JProperty>()) {
                string fieldName = fieldNode.Name;
                string typeNameToCheck = ((string)fieldNode.Value["$ref"])?.Replace("#/definitions/", "");
                if (typeNameToCheck != null) {
                  AcumaticaNativeType? nativeType = GetAcumaticaNativeType(typeNameToCheck);
                  string[] exludedList;
                  if (excludedFields.TryGetValue(item.Name, out exludedList) && exludedList.Contains(fieldName)) continue;

                  // Removing the "ID" suffix gives the candidate object name, e.g. "CustomerID"
                  // gives "Customer".
                  if (item.Name != mdObject.Name && fieldName.EndsWith("ID")) {
                    string childName = fieldName.Substring(0, fieldName.Length - 2);
                    AcumaticaMetadataField childField;
                    // If the name points at this object and this object has a unique column of
                    // that name and same native type, other objects referencing it become
                    // children.
                    if (childName == mdObject.Name && mdObject.TryGetField(fieldName, out childField)
                        && childField.NativeType == (int)nativeType && childField.Unique)
                      AddChildRelation(mdObject, childField, item.Name, fieldName);
                    AcumaticaMetadataField parentField;
                    // If the name points at the other object and this object has a same-named
                    // column of the same type, that column becomes a parent link to the other
                    // object.
                    if (childName == item.Name && mdObject.TryGetField(fieldName, out parentField)
                        && parentField.NativeType == (int)nativeType)
                      AddParentRelation(mdObject, parentField, item.Name, fieldName);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Queries "&lt;BaseUrl&gt;/$adHocSchema" and reads its "custom" section, where each view holds
    /// fields. Only fields named "Attribute…" are used: the suffix after "Attribute" is looked up
    /// in the attribute definition cache, and unknown attributes are skipped. Field "AttributeX"
    /// looks up key "X".
    /// </summary>
    private void DescribeCustomFields(AcumaticaMetadataObject mdObject) {
      AcumaticaQuery query = new AcumaticaQuery("GET", mdObject);
      query.UrisAppend(mdObject.BaseUrl);
      query.UrisAppend("/$adHocSchema");
      var result = service.Execute(query);
      JToken attributes = result["custom"];
      if (attributes != null) {
        foreach (JProperty custom in attributes) {
          var fields = custom.Value;
          foreach (JProperty field in fields) {
            if (field.Name.StartsWith("Attribute")) {
              // The attribute definitions are requested once, on the first attribute field found
              // in any object.
              if (customFieldsCache == null)
                InitCustomFieldsCache();

              string customFieldName = field.Name.Substring("Attribute".Length);
              CustomFieldInfo customFieldInfo;
              if (customFieldsCache.TryGetValue(customFieldName, out customFieldInfo)) {
                List<MetadataEnumValue> enumValues = new List<MetadataEnumValue>();
                // Values entries missing a description or ValueID are dropped; an empty result is
                // passed as null so AddColumn falls back to its default lengths.
                if (customFieldInfo.EnumValues is JArray items) {
                  enumValues.AddRange(from item in items let name = (string) item["Description"]["value"]
                    let valueId = (string) item["ValueID"]["value"] where !string.IsNullOrEmpty(name)
                                      where !string.IsNullOrEmpty(valueId)
                      select new MetadataEnumValue {Name = name, Value = valueId});
                }
                // The column is named after the attribute description, with a number added on a
                // clash, e.g. "Color" becomes "Color1". The raw field name stays the ApiName, and
                // ApiPath points at the view inside "custom".
                var column = AddColumn(mdObject, GetValidFieldName(mdObject, customFieldInfo.Name), field.Name, customFieldInfo.NativeType, enumValues: enumValues.Count > 0 ? enumValues.ToArray() : null, fieldChangeOptions: FieldChangeOptions.Create | FieldChangeOptions.Update);
                column.Custom = true;
                column.CanBeInFields = true;
                column.ApiPath = new[] { "custom", custom.Name };
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Issues one GET for all attribute definitions together with their values. A non-array result
    /// leaves an empty cache, which is not retried because the field is no longer null. Only
    /// control types known to GetAcumaticaNativeType are kept, and a duplicate AttributeID would
    /// make Add throw.
    /// </summary>
    private void InitCustomFieldsCache() {
      customFieldsCache = new Dictionary<string, CustomFieldInfo>();
      AcumaticaQuery query = new AcumaticaQuery("GET", null);
      query.UrisAppend("AttributeDefinition?$select=AttributeID,Description,ControlType,Values/ValueID,Values/Description&$expand=Values");
      var result = service.Execute(query);
      if (result is JArray attributeDefinition) {
        foreach (JToken item in attributeDefinition) {
          string customFieldName = (string)item["AttributeID"]["value"];
          string customFieldDescription = (string)item["Description"]["value"];
          AcumaticaNativeType? nativeType = GetAcumaticaNativeType((string)item["ControlType"]["value"]);
          if (nativeType != null && !string.IsNullOrEmpty(customFieldName) && !string.IsNullOrEmpty(customFieldDescription))
            customFieldsCache.Add(customFieldName, new CustomFieldInfo {Name = customFieldDescription, NativeType = nativeType.Value, EnumValues = item["Values"]});
        }
      }
    }

    /// <summary>
    /// Builds the attachments object: Id, read-only FullName, create-only Name, create-only
    /// ParentId and a Binary Content column. Name and ParentId are both required keys, and ParentId
    /// also links back to the entity's Id.
    /// </summary>
    private void FillAttachmentsObject(AcumaticaMetadataObject mdObject) {
      AcumaticaMetadataField field = AddPrimaryKey(mdObject);
      // Replaces the EqualsOrNull filter set by AddPrimaryKey, so the attachments Id cannot be
      // filtered.
      field.SupportedFilterOperation = SupportedFilterOperation.None;
      // FullName and Name both map to "filename"; only Name can be set, and only on create.
      AddColumn(mdObject, "FullName", "filename", AcumaticaNativeType.Text);
      field = AddColumn(mdObject, "Name", "filename", AcumaticaNativeType.Text, fieldChangeOptions: FieldChangeOptions.Create);
      field.Required = true;
      field.IsKey = true;
      // Equals is the only filter on ParentId, and it is the one column that ties an attachment to
      // its entity.
      AcumaticaMetadataField parentField = AddColumn(mdObject, "ParentId", "parentId", AcumaticaNativeType.Guid, fieldChangeOptions: FieldChangeOptions.Create, supportedFilterOperation: SupportedFilterOperation.Equals);
      parentField.Required = true;
      parentField.IsKey = true;
      parentField.Primary = true;
      // Content maps to ApiName "id" and carries the file bytes as Binary, which AddColumn sizes
      // to maxStringLength.
      field = AddColumn(mdObject, "Content", "id", AcumaticaNativeType.Binary, fieldChangeOptions: FieldChangeOptions.Create | FieldChangeOptions.Update);
      field.Required = true;
      // AddParentRelation also sets ParentId's length to pkLength.
      AddParentRelation(mdObject, parentField, mdObject.LinkedObject, "Id");
    }

    /// <summary>
    /// The element type of every "Attachments" column: an Id and a read-only FullName.
    /// </summary>
    private void FillAttachmentsType(AcumaticaMetadataObject mdObject) {
      AddPrimaryKey(mdObject);
      AddColumn(mdObject, "FullName", "filename", AcumaticaNativeType.Text);
    }

    /// <summary>
    /// Maps both schema value wrapper types and attribute control type names to native types. Null
    /// means the name is not a scalar, which callers treat as a nested structure or an unsupported
    /// attribute.
    /// </summary>
    private AcumaticaNativeType? GetAcumaticaNativeType(string apiType) {
      switch (apiType) {
        case "BooleanValue":
        case "CustomBooleanField":
        case "Checkbox":
          return AcumaticaNativeType.Boolean;
        case "ByteValue":
        case "CustomByteField":
          return AcumaticaNativeType.Byte;
        case "ShortValue":
        case "CustomShortField":
          return AcumaticaNativeType.Short;
        case "IntValue":
        case "CustomIntField":
          return AcumaticaNativeType.Integer;
        case "LongValue":
        case "CustomLongField":
          return AcumaticaNativeType.Long;
        case "DoubleValue":
        case "CustomDoubleField":
          return AcumaticaNativeType.Double;
        case "DecimalValue":
        case "CustomDecimalField":
          return AcumaticaNativeType.Decimal;
        case "DateTimeValue":
        case "CustomDateTimeField":
        case "Datetime":
          return AcumaticaNativeType.DateTime;
        case "GuidValue":
        case "CustomGuidField":
          return AcumaticaNativeType.Guid;
        case "StringValue":
        case "CustomStringField":
        case "Text":
          return AcumaticaNativeType.Text;
        case "Combo":
          return AcumaticaNativeType.Picklist;
        case "Multi Select Combo":
          return AcumaticaNativeType.MultiEnum;
        default:
          return null;
      }
    }

    /// <summary>
    /// Splits the dotted parent path into ApiPath, e.g. "Main.Address" gives ["Main","Address"]; an
    /// empty path leaves ApiPath unset for top-level columns.
    /// </summary>
    private AcumaticaMetadataField AddColumn(AcumaticaMetadataObject mdObject, string name, string apiName, string parentFieldName, AcumaticaNativeType type, int length = defaultStringLength, FieldChangeOptions fieldChangeOptions = FieldChangeOptions.None, SupportedFilterOperation supportedFilterOperation = SupportedFilterOperation.None, MetadataEnumValue[] enumValues = null) {
      AcumaticaMetadataField field = AddColumn(mdObject, name, apiName, type, length, fieldChangeOptions, supportedFilterOperation, enumValues);
      if(!string.IsNullOrEmpty(parentFieldName))
        field.ApiPath = parentFieldName.Split('.');
      return field;
    }
    /// <summary>
    /// Creates the column and derives flags from the change options and the native type. The length
    /// parameter only applies to Text; other types get a length by type, or keep the field's own
    /// when none is listed.
    /// </summary>
    private AcumaticaMetadataField AddColumn(AcumaticaMetadataObject mdObject, string name, string apiName, AcumaticaNativeType type, int length = defaultStringLength, FieldChangeOptions fieldChangeOptions = FieldChangeOptions.None, SupportedFilterOperation supportedFilterOperation = SupportedFilterOperation.None, MetadataEnumValue[] enumValues = null) {
      AcumaticaMetadataField field = mdObject.AddField(name);
      field.Updateable = (fieldChangeOptions & FieldChangeOptions.Update) == FieldChangeOptions.Update;
      field.Createable = (fieldChangeOptions & FieldChangeOptions.Create) == FieldChangeOptions.Create;
      field.ApiName = apiName;
      field.NativeType = (int)type;
      field.DbType = GetDbType(type);
      // The enum values are stored only when supplied. A supplied array must not be empty, because
      // the Picklist case below calls Max on it.
      if (enumValues != null)
        field.EnumValues = enumValues;
      field.Array = type == AcumaticaNativeType.JsonArray;
      field.Enum = type.IsIn(AcumaticaNativeType.Picklist, AcumaticaNativeType.MultiEnum);
      field.MultiEnum = type == AcumaticaNativeType.MultiEnum;
      switch (type) {
        case AcumaticaNativeType.JsonObject:
        case AcumaticaNativeType.JsonArray:
        case AcumaticaNativeType.Binary:
          field.Length = maxStringLength;
          break;
        case AcumaticaNativeType.Picklist:
          // The longest name plus 2, e.g. names "Red" and "Green" give 5 + 2 = 7.
          field.Length = enumValues != null ? enumValues.Select(e => e.Name.Length).Max() + 2 : defaultStringLength;
          break;
        case AcumaticaNativeType.MultiEnum:
          // Each name plus 5, summed, plus 2, e.g. "Red" and "Green" give (3 + 5) + (5 + 5) + 2 =
          // 20.
          field.Length = enumValues != null ? enumValues.Select(e => e.Name.Length + 5).Sum() + 2 : medumStringLength;
          break;
        case AcumaticaNativeType.Text:
          field.Length = length;
          break;
        case AcumaticaNativeType.Decimal:
          // Decimals get a fixed precision of 38 and scale of 19 regardless of the schema.
          field.Precision = 38;
          field.Scale = 19;
          break;
      }
      field.SupportedFilterOperation = supportedFilterOperation;
      return field;
    }

    /// <summary>
    /// Adds the Guid "Id" column with ApiName "id" that entities and attachments objects use as
    /// primary key. It is never null, created or updated, and filters by EqualsOrNull unless "Id"
    /// is listed as non-filterable.
    /// </summary>
    private AcumaticaMetadataField AddPrimaryKey(AcumaticaMetadataObject mdObject) {
      SupportedFilterOperation filterOperation;
      string[] objPrimaryKeyExcludedFields;
      filterOperation = nonFilterableFields.TryGetValue(mdObject.Name, out objPrimaryKeyExcludedFields) && objPrimaryKeyExcludedFields.Contains("Id")
        ? SupportedFilterOperation.Equals
        : SupportedFilterOperation.EqualsOrNull;
      AcumaticaMetadataField idField = AddColumn(mdObject, "Id", "id", AcumaticaNativeType.Guid, supportedFilterOperation: filterOperation);
      idField.Primary = true;
      idField.Nullable = false;
      idField.Createable = false;
      idField.Updateable = false;
      return idField;
    }

    /// <summary>
    /// Relation names take the form Object_Related_Field, e.g. "A_B_CId". The local field's length
    /// is overwritten with pkLength.
    /// </summary>
    private MetadataRelation AddParentRelation(AcumaticaMetadataObject mdObject, IMetadataObjectField field, string relatedObject, string relatedField) {
      ((MetadataField)field).Length = pkLength;
      MetadataRelation mdRelation = mdObject.AddParentRelation(mdObject.Name + "_" + relatedObject + "_" + relatedField);
      mdRelation.Field = field;
      mdRelation.RelatedObject = relatedObject;
      mdRelation.RelatedField = relatedField;
      return mdRelation;
    }

    /// <summary>
    /// Same naming scheme as AddParentRelation, but the field's length is left unchanged.
    /// </summary>
    private MetadataRelation AddChildRelation(AcumaticaMetadataObject mdObject, IMetadataObjectField field, string relatedObject, string relatedField) {
      MetadataRelation mdRelation = mdObject.AddChildRelation(mdObject.Name + "_" + relatedObject + "_" + relatedField);
      mdRelation.Field = field;
      mdRelation.RelatedObject = relatedObject;
      mdRelation.RelatedField = relatedField;
      return mdRelation;
    }

    /// <summary>
    /// Tries the name first, then appends 1, 2 and so on until no object has that name.
    /// </summary>
    private string GetValidObjectName(string name) {
      // Object names cannot be the same.
      string objectName = name;
      int i = 1;
      while(ObjectExists(objectName)) {
        objectName = name + i;
        i++;
      }
      return objectName;
    }

    /// <summary>
    /// Besides avoiding existing columns, it never returns "Attachments" in any letter case,
    /// keeping that name for the top-level attachments column; e.g. "attachments" becomes
    /// "attachments1".
    /// </summary>
    private string GetValidFieldName(MetadataObject mdObject, string name) {
      string fieldName = name;
      int i = 1;
      while (mdObject.FieldExists(fieldName) || fieldName.Equals("Attachments", StringComparison.OrdinalIgnoreCase)) {
        fieldName = name + i;
        i++;
      }
      return fieldName;
    }

    /// <summary>
    /// Numbers allow range, equality and inequality filters; booleans, Guids, text and picklists
    /// allow only equality and inequality; dates allow only range comparisons. MultiEnum, JSON and
    /// binary columns get none.
    /// </summary>
    private SupportedFilterOperation GetSupportedFilterOperation(AcumaticaNativeType nativeType) {
      switch (nativeType) {
        case AcumaticaNativeType.Byte:
        case AcumaticaNativeType.Short:
        case AcumaticaNativeType.Integer:
        case AcumaticaNativeType.Long:
        case AcumaticaNativeType.Double:
        case AcumaticaNativeType.Decimal:
          return SupportedFilterOperation.GreaterThan | SupportedFilterOperation.GreaterThanOrEquals | SupportedFilterOperation.LessThan | SupportedFilterOperation.LessThanOrEquals | SupportedFilterOperation.EqualsOrNull | SupportedFilterOperation.NotEquals;
        case AcumaticaNativeType.Boolean:
        case AcumaticaNativeType.Guid:
          return SupportedFilterOperation.EqualsOrNull | SupportedFilterOperation.NotEquals;
        case AcumaticaNativeType.Date:
        case AcumaticaNativeType.DateTime:
          return SupportedFilterOperation.GreaterThan | SupportedFilterOperation.GreaterThanOrEquals | SupportedFilterOperation.LessThan | SupportedFilterOperation.LessThanOrEquals;
        case AcumaticaNativeType.Text:
        case AcumaticaNativeType.Picklist:
          return SupportedFilterOperation.EqualsOrNull | SupportedFilterOperation.NotEquals;
        default:
          return SupportedFilterOperation.None;
      }
    }
      
    /// <summary>
    /// Text-like and JSON types map to DbType.String; any native type not listed throws, so a new
    /// native type must be added here before AddColumn can use it.
    /// </summary>
    private static DbType GetDbType(AcumaticaNativeType nativeType) {
      switch (nativeType) {
        case AcumaticaNativeType.Boolean:
          return DbType.Boolean;
        case AcumaticaNativeType.Byte:
          return DbType.Byte;
        case AcumaticaNativeType.Short:
          return DbType.Int16;
        case AcumaticaNativeType.Integer:
          return DbType.Int32;
        case AcumaticaNativeType.Long:
          return DbType.Int64;
        case AcumaticaNativeType.Double:
          return DbType.Double;
        case AcumaticaNativeType.Decimal:
          return DbType.Decimal;
        case AcumaticaNativeType.Date:
          return DbType.Date;
        case AcumaticaNativeType.DateTime:
          return DbType.DateTime;
        case AcumaticaNativeType.Guid:
          return DbType.Guid;
        case AcumaticaNativeType.Text:
        case AcumaticaNativeType.Picklist:
        case AcumaticaNativeType.MultiEnum:
        case AcumaticaNativeType.JsonObject:
        case AcumaticaNativeType.JsonArray:
          return DbType.String;
        case AcumaticaNativeType.Binary:
          return DbType.Binary;
        default:
          throw new InvalidOperationException(string.Format("Unsupported Acumatica type '{0}'.", nativeType));
      }
    }
  }
}
