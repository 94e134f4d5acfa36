/*
 * Builds the column metadata for several QuickBooks item tables and helper tables. Each Init
 * method calls AddTable to create a table, then adds or adjusts that table's fields. The Id and
 * CreatedAt fields are fetched with Single rather than added, so AddTable must create them before
 * any of these steps run. OthersItem, NonInventoryItem and OtherChargeItem share one column layout
 * through AddFields, which checks metaObj.Name to add a few columns for specific tables. The other
 * Init methods list their own columns, and their filters repeat the ones used in AddFields.
 */
using System;
using System.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
  internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
  {
    /// <summary>
    /// Fills a table that AddTable has just created with the shared item columns. Most columns are
    /// the same for every caller. Three blocks depend on metaObj.Name, so the integer after the
    /// type skips values for the tables that leave a block out. For example, OtherChargeItem goes
    /// 12, 14, 15, 16, NonInventoryItem goes 12, 16 and later uses 36, and OthersItem uses every
    /// value from 12 to 16.
    /// </summary>
    private void AddFields(QuickBooksDesktopMetadataObject metaObj)
    {
      // Single throws unless exactly one field is named Id, so AddTable must already have created
      // Id. The cast throws if that field is not a QuickBooksDesktopMetadataField.
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)metaObj.Fields.Single(f => f.Name == "Id");
      idField.Filterable = true;
      // An Id condition is applied in the Where scope against HolderId and accepts a single Equals
      // value or an In list.
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)metaObj.Fields.Single(f => f.Name == "CreatedAt");
      createdAtField.Filterable = true;
      // CreatedAt conditions go to the Having scope as an interval, so only the Less and Greater
      // comparisons are accepted.
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      // In this shared layout ObjectType gets no filter. The Init methods that build their own
      // columns attach the two-branch filter to ObjectType instead.
      this.AddField(metaObj, "ObjectType", NativeType.String, 4, 31);

      // This overload takes an extra false argument, which the later AddField calls do not pass.
      QuickBooksDesktopMetadataField fieldField = this.AddField(metaObj, "Field", NativeType.String, 5, 159, false);
      fieldField.Filterable = true;
      // Filter on Field with two branches. The first puts a LikeFilter inside a Where scope, which
      // sits inside a Having scope. The second puts a SimpleFilter in the Select scope. Both
      // branches accept only Equals or In.
      fieldField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});

      QuickBooksDesktopMetadataField valueField = this.AddField(metaObj, "Value", "Value", "Value", NativeType.String, 6, false, 50, true);
      // Value is the only column in this layout marked SimpleQuery.
      valueField.SimpleQuery = true;

      // Timestamp is a Boolean column with the last argument set to false. The other Boolean
      // column, Used, passes true.
      QuickBooksDesktopMetadataField valueField1 = this.AddField(metaObj, "Timestamp", NativeType.Boolean, 7, false, 0, false);
      valueField1.Filterable = true;
      // BoolEnumFilter maps Timestamp conditions onto the "False"/"True" string pair and is
      // evaluated in the Having scope.
      valueField1.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };
      // UpdateSequenceToken and TxnType form a pair on the EntityRef group: one reads Id and one
      // reads TxnType. Both have NotNullOrEmptyOnUpdate set, so an update needs values for both.
      QuickBooksDesktopMetadataField idField1 = this.AddField(metaObj, "UpdateSequenceToken", "Id", "EntityRef", NativeType.String, 8, false, 100, true);
      idField1.ReferncedObject = "EntityFilter";
      idField1.NotNullOrEmptyOnUpdate = true;
      QuickBooksDesktopMetadataField txnTypeField = this.AddField(metaObj, "TxnType", "TxnType", "EntityRef", NativeType.String, 9, false, 159, true);
      txnTypeField.NotNullOrEmptyOnUpdate = true;
      // KeptOffsetItem references the table being built, through metaObj.Name. In OthersItem it
      // points to OthersItem, and in NonInventoryItem it points to NonInventoryItem.
      QuickBooksDesktopMetadataField keptOffsetItemField = this.AddField(metaObj, "KeptOffsetItem", "Id", "ItemRet", NativeType.String, 10, false, 100, true);
      keptOffsetItemField.ReferncedObject = metaObj.Name;
      // AddedOffsetItem shares the ItemRet group with KeptOffsetItem but has no referenced object.
      this.AddField(metaObj, "AddedOffsetItem", "TxnType", "ItemRet", NativeType.String, 11, false, 159, true);
      this.AddField(metaObj, "AddedOffsetType", NativeType.Integer, 12, 0, false);
      // BuildPoint is added only when the table is OthersItem.
      if (metaObj.Name == "OthersItem")
        this.AddField(metaObj, "BuildPoint", NativeType.String, 13, false, 31, true);
      // OthersItem and OtherChargeItem get a ClassRef pair whose Id side references ClassFilter.
      // NonInventoryItem skips this pair.
      if (metaObj.Name == "OthersItem" || metaObj.Name == "OtherChargeItem")
      {
        QuickBooksDesktopMetadataField parentListReferenceFullNameField = this.AddField(metaObj, "ParentListReferenceFullName", "Id", "ClassRef", NativeType.String, 14, false, 100, true);
        parentListReferenceFullNameField.ReferncedObject = "ClassFilter";
        this.AddField(metaObj, "ParentListReferenceName", "TxnType", "ClassRef", NativeType.String, 15, false, 159, true);
      }
      // Used is set non-null on update. Its partner columns GivenName and FamilyName are not.
      QuickBooksDesktopMetadataField valueField2 = this.AddField(metaObj, "Used", NativeType.Boolean, 16, false, 0, true);
      valueField2.NotNullOrEmptyOnUpdate = true;
      // GivenName and FamilyName share the NameRef group and read its Name and TxnType parts.
      this.AddField(metaObj, "GivenName", "Name", "NameRef", NativeType.String, 17, false, 100, true);
      this.AddField(metaObj, "FamilyName", "TxnType", "NameRef", NativeType.String, 18, false, 3, true);

      // Item, Account, ItemGroup, ItemFullName and ItemFullNameContext all take an ExclusiveUpdate
      // OrAggregate on "Account" with group value 0. The columns from AccountFullName on use 1.
      QuickBooksDesktopMetadataField itemField = this.AddField(metaObj, "Item", "ItemRef", "FullName", NativeType.String, 19, false, 4095, true);
      itemField.ExclusiveUpdate = new OrAggregate("Account", 0, null, true, null);

      QuickBooksDesktopMetadataField accountField = this.AddField(metaObj, "Account", "AccountRef", "FullName", NativeType.Price, 20, false, 0, true);
      // Unlike Item, Account nests a second OrAggregate on "Item" with value 0 and false inside
      // its outer group-0 aggregate.
      accountField.ExclusiveUpdate = new OrAggregate("Account", 0, new OrAggregate("Item", 0, null, false, null), true, null);
      QuickBooksDesktopMetadataField itemGroupField = this.AddField(metaObj, "ItemGroup", "ItemGroupRef", "FullName", NativeType.Percent, 21, false, 0, true);
      // ItemGroup has the same nesting as Account, but its inner "Item" aggregate uses 1 where
      // Account uses 0.
      itemGroupField.ExclusiveUpdate = new OrAggregate("Account", 0, new OrAggregate("Item", 1, null, false, null), true, null);

      // ItemFullName and the later ItemFullName1 and ItemFullName2 all reference ItemFilter and
      // must be non-empty on update.
      QuickBooksDesktopMetadataField itemField1 = this.AddField(metaObj, "ItemFullName", "FullName", "Item", NativeType.String, 22, false, 100, true);
      itemField1.ExclusiveUpdate = new OrAggregate("Account", 0, null, true, null);
      itemField1.ReferncedObject = "ItemFilter";
      itemField1.NotNullOrEmptyOnUpdate = true;
      QuickBooksDesktopMetadataField itemFullNameContextField = this.AddField(metaObj, "ItemFullNameContext", "ItemFullName", "Context", NativeType.String, 23, false, 159, true);
      itemFullNameContextField.ExclusiveUpdate = new OrAggregate("Account", 0, null, true, null);
      itemFullNameContextField.NotNullOrEmptyOnUpdate = true;
      // The group-1 block starts here. The "Account" OrAggregate carries value 1 on every column
      // down to AccountContext2.
      QuickBooksDesktopMetadataField accountField1 = this.AddField(metaObj, "AccountFullName", "AccountFullName", "Account", NativeType.String, 24, false, 4095, true);
      accountField1.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      QuickBooksDesktopMetadataField accountContextField = this.AddField(metaObj, "AccountContext", "AccountFullName", "Context", NativeType.Price, 25, false, 0, true);
      accountContextField.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      // The ItemFullName1 group repeats the
      // ItemFullName/ItemFullNameContext/AccountFullName/AccountContext set under numbered names.
      // It uses group 1 where the first ItemFullName pair uses 0.
      QuickBooksDesktopMetadataField itemField2 = this.AddField(metaObj, "ItemFullName1", "FullName", "Item", NativeType.String, 26, false, 100, true);
      itemField2.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      itemField2.ReferncedObject = "ItemFilter";
      itemField2.NotNullOrEmptyOnUpdate = true;
      QuickBooksDesktopMetadataField itemFullNameContextField1 = this.AddField(metaObj, "ItemFullNameContext1", "ItemFullName", "Context", NativeType.String, 27, false, 159, true);
      itemFullNameContextField1.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      itemFullNameContextField1.NotNullOrEmptyOnUpdate = true;
      QuickBooksDesktopMetadataField accountField2 = this.AddField(metaObj, "AccountFullName1", "AccountFullName", "Account", NativeType.String, 28, false, 4095, true);
      accountField2.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      QuickBooksDesktopMetadataField accountContextField1 = this.AddField(metaObj, "AccountContext1", "AccountFullName", "Context", NativeType.Price, 29, false, 0, true);
      accountContextField1.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);

      // GivenName1 and FamilyName1 use a separate NameRef1 group, so they do not share a group
      // with GivenName and FamilyName.
      QuickBooksDesktopMetadataField givenField1 = this.AddField(metaObj, "GivenName1", "Name", "NameRef1", NativeType.String, 30, false, 100, true);
      givenField1.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      QuickBooksDesktopMetadataField familyField1 = this.AddField(metaObj, "FamilyName1", "FamilyName", "NameRef1", NativeType.String, 31, false, 3, true);
      familyField1.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);

      // ItemFullName2 reads the ItemFullName part of Context. ItemFullName and ItemFullName1 read
      // FullName from Item.
      QuickBooksDesktopMetadataField itemField3 = this.AddField(metaObj, "ItemFullName2", "ItemFullName", "Context", NativeType.String, 32, false, 100, true);
      itemField3.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      itemField3.ReferncedObject = "ItemFilter";
      itemField3.NotNullOrEmptyOnUpdate = true;
      QuickBooksDesktopMetadataField itemFullNameContextField2 = this.AddField(metaObj, "ItemFullNameContext2", "ItemFullName", "Context", NativeType.String, 33, false, 159, true);
      itemFullNameContextField2.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      itemFullNameContextField2.NotNullOrEmptyOnUpdate = true;
      // AccountFullName2 is the only AccountFullName variant with a referenced object,
      // AccountFilter. Its length value is 100, while the earlier variants use 4095.
      QuickBooksDesktopMetadataField accountField3 = this.AddField(metaObj, "AccountFullName2", "AccountFullName", "Account", NativeType.String, 34, false, 100, true);
      accountField3.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      accountField3.ReferncedObject = "AccountFilter";
      QuickBooksDesktopMetadataField accountContextField2 = this.AddField(metaObj, "AccountContext2", "AccountFullName", "Context", NativeType.String, 35, false, 41, true);
      accountContextField2.ExclusiveUpdate = new OrAggregate("Account", 1, null, true, null);
      // Only NonInventoryItem gets the Type enum, and its only allowed value is NonInventory.
      if (metaObj.Name == "NonInventoryItem")
      {
        QuickBooksDesktopMetadataField typeField = this.AddField(metaObj, "Type", NativeType.Enum, 36, 100, true);
        this.AddValue(typeField, "NonInventory");
      }
      // MetaQbxmlSchema has the highest number, 40, so it comes after every optional column. It is
      // also marked read-only for updates.
      QuickBooksDesktopMetadataField metaQbxmlSchemaField = this.AddField(metaObj, "MetaQbxmlSchema", NativeType.String, 40, false, 38, true);
      metaQbxmlSchemaField.Updateable = false;
    }

    /// <summary>
    /// OthersItem uses the full shared layout, including both the BuildPoint and ClassRef branches.
    /// </summary>
    private void InitOthersItemColumns()
    {
      QuickBooksDesktopMetadataObject othersItemColumn = this.AddTable("OthersItem", true, true, true, 2);
      this.AddFields(othersItemColumn);
    }

    /// <summary>
    /// NonInventoryItem uses the shared layout. In AddFields its name turns on the Type enum and
    /// turns off BuildPoint and the ClassRef pair.
    /// </summary>
    private void InitNonInventoryItemColumns()
    {
      QuickBooksDesktopMetadataObject nonInventoryItemColumn = this.AddTable("NonInventoryItem", true, true, true, 2);
      this.AddFields(nonInventoryItemColumn);
    }

    /// <summary>
    /// AssemblyItem does not use AddFields and lists its own shorter column set, numbered 4 to 14.
    /// </summary>
    private void InitAssemblyItemColumns()
    {
      QuickBooksDesktopMetadataObject assemblyItemColumn = this.AddTable("AssemblyItem", true, true, true, 2);
      // Uses the same Single lookup as AddFields, so AddTable must have created exactly one Id and
      // one CreatedAt field.
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)assemblyItemColumn.Fields.Single(f => f.Name == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)assemblyItemColumn.Fields.Single(f => f.Name == "CreatedAt");
      createdAtField.Filterable = true;
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      // Here ObjectType carries the two-branch Having/Select filter, although its inner filters
      // still name "Field".
      QuickBooksDesktopMetadataField objectTypeField = this.AddField(assemblyItemColumn, "ObjectType", NativeType.String, 4, 31);
      objectTypeField.Filterable = true;
      objectTypeField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});

      // Value is added with SimpleQuery set in the same chained expression, so the field object is
      // not kept.
      this.AddField(assemblyItemColumn, "Value", "Value", "Value", NativeType.String, 5, false, 50, true).SimpleQuery = true;
      QuickBooksDesktopMetadataField valueField = this.AddField(assemblyItemColumn, "Timestamp", NativeType.Boolean, 6, false, 0, false);
      valueField.Filterable = true;
      valueField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };

      // Same UpdateSequenceToken/TxnType pair on EntityRef as in the shared layout. Both are
      // required on update.
      QuickBooksDesktopMetadataField updateSequenceTokenField = this.AddField(assemblyItemColumn, "UpdateSequenceToken", "Id", "EntityRef", NativeType.String, 7, false, 100, true);
      updateSequenceTokenField.ReferncedObject = "EntityFilter";
      updateSequenceTokenField.NotNullOrEmptyOnUpdate = true;
      this.AddField(assemblyItemColumn, "TxnType", "TxnType", "EntityRef", NativeType.String, 8, false, 159, true).NotNullOrEmptyOnUpdate = true;
      // EditSequence appears in this table and in the other self-built item tables, but not in
      // AddFields.
      this.AddField(assemblyItemColumn, "EditSequence", NativeType.String, 9, false, 4095, true);
      // InventorySiteFullName references ItemFilter, not an inventory-site object. The matching
      // Context column reads FullName from the same InventorySite group.
      this.AddField(assemblyItemColumn, "InventorySiteFullName", "Id", "InventorySite", NativeType.String, 10, false, 100, true).ReferncedObject = "ItemFilter";
      this.AddField(assemblyItemColumn, "InventorySiteContext", "FullName", "InventorySite", NativeType.String, 11, false, 159, true);
      // The LocationRef pair follows the same pattern: Id references LocationFilter and FullName
      // goes into the Context column.
      this.AddField(assemblyItemColumn, "LocationFullName", "Id", "LocationRef", NativeType.String, 12, false, 100, true).ReferncedObject = "LocationFilter";
      this.AddField(assemblyItemColumn, "LocationContext", "FullName", "LocationRef", NativeType.String, 13, false, 159, true);
      // MetaQbxmlSchema is the last column, numbered 14, and is not updateable.
      this.AddField(assemblyItemColumn, "MetaQbxmlSchema", NativeType.String, 14, false, 38, true).Updateable = false;
    }

    /// <summary>
    /// OtherChargeItem uses the shared layout. It gets the ClassRef pair but not BuildPoint, so its
    /// numbering skips 13.
    /// </summary>
    private void InitOtherChargeItemColumns()
    {
      QuickBooksDesktopMetadataObject otherChargeItemColumn = this.AddTable("OtherChargeItem", true, true, true, 2);
      this.AddFields(otherChargeItemColumn);
    }

    /// <summary>
    /// TaxItem lists its own columns, including a RelatedList array column.
    /// </summary>
    private void InitTaxItemColumns()
    {
      QuickBooksDesktopMetadataObject taxItemColumn = this.AddTable("TaxItem", true, true, true, 2);
      // The same Id and CreatedAt lookup and filter setup as the other item tables.
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)taxItemColumn.Fields.Single(f => f.Name  == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)taxItemColumn.Fields.Single(f => f.Name  == "CreatedAt");
      createdAtField.Filterable = true;
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      QuickBooksDesktopMetadataField objectTypeField = this.AddField(taxItemColumn, "ObjectType", NativeType.String, 4, 31);
      objectTypeField.Filterable = true;
      objectTypeField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});

      this.AddField(taxItemColumn, "Value", "Value", "Value", NativeType.String, 5, false, 50, true).SimpleQuery = true;
      // Timestamp uses the same BoolEnumFilter in the Having scope as every other table that
      // filters it.
      QuickBooksDesktopMetadataField valueField = this.AddField(taxItemColumn, "Timestamp", NativeType.Boolean, 6, false, 0, false);

      valueField.Filterable = true;
      valueField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };

      // TaxItem has no UpdateSequenceToken/TxnType pair. EditSequence follows Timestamp directly,
      // numbered 7.
      this.AddField(taxItemColumn, "EditSequence", NativeType.String, 7, false, 4095, true);
      this.AddField(taxItemColumn, "MetaQbxmlSchema", NativeType.String, 8, false, 38, true).Updateable = false;
      // This overload takes two names and an int, with no bool flags.
      QuickBooksDesktopMetadataField relatedListField = this.AddField(taxItemColumn, "RelatedList", "RelatedList", NativeType.Array, 9, 0);
      // The array settings name RelatedList as its array object and its object name, and set Array
      // to true.
      relatedListField.ArrayObject = "RelatedList";
      relatedListField.ObjectName = "RelatedList";
      relatedListField.Array = true;
    }

    /// <summary>
    /// SubtotalItem lists its own columns: the common header columns, then the total and line-item
    /// reference pairs.
    /// </summary>
    private void InitSubtotalItemColumns()
    {
      QuickBooksDesktopMetadataObject subtotalItemColumn = this.AddTable("SubtotalItem", true, true, true, 2);
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)subtotalItemColumn.Fields.Single(f => f.Name  == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)subtotalItemColumn.Fields.Single(f => f.Name  == "CreatedAt");
      createdAtField.Filterable = true;
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      QuickBooksDesktopMetadataField objectTypeField = this.AddField(subtotalItemColumn, "ObjectType", NativeType.String, 4, 31);
      objectTypeField.Filterable = true;
      objectTypeField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});
      this.AddField(subtotalItemColumn, "Value", "Value", "Value", NativeType.String, 5, false, 50, true).SimpleQuery = true;
      // Timestamp's last argument is false, as it is in every table here.
      QuickBooksDesktopMetadataField valueField1 = this.AddField(subtotalItemColumn, "Timestamp", NativeType.Boolean, 6, false, 0, false);
      valueField1.Filterable = true;
      valueField1.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };
      QuickBooksDesktopMetadataField idField1 = this.AddField(subtotalItemColumn, "UpdateSequenceToken", "Id", "EntityRef", NativeType.String, 7, false, 100, true);
      idField1.ReferncedObject = "EntityFilter";
      idField1.NotNullOrEmptyOnUpdate = true;
      // TxnType pairs with UpdateSequenceToken on EntityRef. Both are required on update.
      this.AddField(subtotalItemColumn, "TxnType", "TxnType", "EntityRef", NativeType.String, 8, false, 159, true).NotNullOrEmptyOnUpdate = true;
      this.AddField(subtotalItemColumn, "EditSequence", NativeType.String, 9, false, 4095, true);
      // TotalPercent is a Percent column with the last argument false, the only non-Boolean column
      // in this table passed false.
      this.AddField(subtotalItemColumn, "TotalPercent", NativeType.Percent, 10, false, 0, false);
      // The TotalAsPercentRef pair follows the Id/FullName pattern, and its Id side references
      // AccountFilter.
      this.AddField(subtotalItemColumn, "TotalFullName", "Id", "TotalAsPercentRef", NativeType.String, 11, false, 100, true).ReferncedObject = "AccountFilter";
      this.AddField(subtotalItemColumn, "TotalContext", "FullName", "TotalAsPercentRef", NativeType.String, 12, false, 159, true);
      // The LineItem pair on AssignEvents uses the same Id/FullName pattern but sets no referenced
      // object.
      this.AddField(subtotalItemColumn, "LineItem", "Id", "AssignEvents", NativeType.String, 13, false, 100, true);
      this.AddField(subtotalItemColumn, "LineItemContext", "FullName", "AssignEvents", NativeType.String, 14, false, 159, true);
      // Added last, numbered 15, and not updateable.
      QuickBooksDesktopMetadataField metaQbxmlSchemaField = this.AddField(subtotalItemColumn, "MetaQbxmlSchema", NativeType.String, 15, false, 38, true);
      metaQbxmlSchemaField.Updateable = false;
    }

    /// <summary>
    /// ListTemplate has no Value, EditSequence or MetaQbxmlSchema column. Its last column pair
    /// passes false as the final argument, where the other tables pass true.
    /// </summary>
    private void InitListTemplateColumns()
    {
      // This AddTable call differs from the item tables: the third argument is false and the last
      // is -1 instead of 2. The variable name othersItemColumn still refers to the ListTemplate
      // table.
      QuickBooksDesktopMetadataObject othersItemColumn = this.AddTable("ListTemplate", true, false, true, -1);
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)othersItemColumn.Fields.Single(f => f.Name  == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)othersItemColumn.Fields.Single(f => f.Name  == "CreatedAt");
      createdAtField.Filterable = true;
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      QuickBooksDesktopMetadataField objectTypeField = this.AddField(othersItemColumn, "ObjectType", NativeType.String, 4, 31);
      objectTypeField.Filterable = true;
      objectTypeField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});

      // With no Value column, Timestamp moves up to number 5.
      QuickBooksDesktopMetadataField valueField = this.AddField(othersItemColumn, "Timestamp", NativeType.Boolean, 5, false, 0, false);
      valueField.Filterable = true;
      valueField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };

      // TemplateType is an enum whose only allowed value is Standard. This overload has no
      // trailing bool.
      QuickBooksDesktopMetadataField templateTypeField = this.AddField(othersItemColumn, "TemplateType", NativeType.Enum, 6, 100);
      this.AddValue(templateTypeField, "Standard");
      // Same column names as the shared layout's ItemFullName2 pair, but taken from the
      // TemplateRef group, referencing ItemFilter, and with false as the last argument.
      QuickBooksDesktopMetadataField itemFullNameField = this.AddField(othersItemColumn, "ItemFullName2", "Id", "TemplateRef", NativeType.String, 7, false, 100, false);
      itemFullNameField.ReferncedObject = "ItemFilter";
      this.AddField(othersItemColumn, "ItemFullNameContext2", "FullName", "TemplateRef", NativeType.String, 8, false, 159, false);
    }

    /// <summary>
    /// EntityFilter, the target that UpdateSequenceToken references, is built here from reference
    /// pairs plus quantity and date columns.
    /// </summary>
    private void InitEntityFilterColumns()
    {
      // The last AddTable argument is 1, while most item tables pass 2. Only Id is looked up,
      // since no CreatedAt filter is set.
      QuickBooksDesktopMetadataObject entityFilterColumn = this.AddTable("EntityFilter", true, true, true, 1);
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)entityFilterColumn.Fields.Single(f => f.Name  == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      // Every reference pair here follows the pattern of the Id part of a group, plus the FullName
      // part of the same group as its partner column.
      this.AddField(entityFilterColumn, "MessageUri", "Id", "MessageRef", NativeType.String, 4, false, 100, true).ReferncedObject = "Message";
      this.AddField(entityFilterColumn, "ResponseType", "FullName", "MessageRef", NativeType.String, 5, false, 159, true);
      this.AddField(entityFilterColumn, "ErrorSeverity", "Id", "ErrorRef", NativeType.String, 6, false, 100, true).ReferncedObject = "Message";
      this.AddField(entityFilterColumn, "ErrorMessage", "FullName", "ErrorRef", NativeType.String, 7, false, 159, true);
      // The RelatedListRef and IteratorRef Id columns reference EntityFilter, meaning this table
      // itself.
      this.AddField(entityFilterColumn, "RelatedListDelete", "Id", "RelatedListRef", NativeType.String, 8, false, 100, true).ReferncedObject = "EntityFilter";
      this.AddField(entityFilterColumn, "IteratorRemainingCount", "FullName", "RelatedListRef", NativeType.String, 9, false, 159, true);
      this.AddField(entityFilterColumn, "IteratorID", "Id", "IteratorRef", NativeType.String, 10, false, 100, true).ReferncedObject = "EntityFilter";
      this.AddField(entityFilterColumn, "IteratorFullName", "FullName", "IteratorRef", NativeType.String, 11, false, 159, true);
      // The Quantity and Date columns from 12 to 19 are plain columns, with no filter, reference
      // or update rule.
      this.AddField(entityFilterColumn, "QuantityOnOrder", NativeType.Quantity, 12, false, 0, true);
      this.AddField(entityFilterColumn, "AverageCost", NativeType.Quantity, 13, false, 0, true);
      this.AddField(entityFilterColumn, "QuantityOnHand", NativeType.Quantity, 14, false, 0, true);
      this.AddField(entityFilterColumn, "QuantityOnSalesOrder", NativeType.Quantity, 15, false, 0, true);
      this.AddField(entityFilterColumn, "QuantityOnPurchaseOrder", NativeType.Quantity, 16, false, 0, true);
      this.AddField(entityFilterColumn, "Value", NativeType.Quantity, 17, false, 0, true);
      this.AddField(entityFilterColumn, "DateModified", NativeType.Date, 18, false, 0, true);
      this.AddField(entityFilterColumn, "DateCreated", NativeType.Date, 19, false, 0, true);
    }

    /// <summary>
    /// ItemTemplate repeats the common header columns, then EditSequence, a Type enum and
    /// MetaQbxmlSchema.
    /// </summary>
    private void InitItemTemplateColumns()
    {
      QuickBooksDesktopMetadataObject itemTemplateColumn = this.AddTable("ItemTemplate", true, true, true, 2);
      QuickBooksDesktopMetadataField idField = (QuickBooksDesktopMetadataField)itemTemplateColumn.Fields.Single(f => f.Name == "Id");
      idField.Filterable = true;
      idField.Filter = new ScopeFilter(QueryScopes.Where, 0) { Child = new SimpleFilter("HolderId", null, QueryFilters.In | QueryFilters.Equals, 0) };

      QuickBooksDesktopMetadataField createdAtField = (QuickBooksDesktopMetadataField)itemTemplateColumn.Fields.Single(f => f.Name == "CreatedAt");
      createdAtField.Filterable = true;
      createdAtField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new IntervalFilter("CreatedAt", "CreatedAt", null, QueryFilters.Less | QueryFilters.Greater) };

      QuickBooksDesktopMetadataField objectTypeField = this.AddField(itemTemplateColumn, "ObjectType", NativeType.String, 4, 31);
      objectTypeField.Filterable = true;
      objectTypeField.Filter = new AggregateFilter(new ScopeFilter[] { 
        new ScopeFilter(QueryScopes.Having, 0) { Child = new ScopeFilter(QueryScopes.Where, QueryFilters.Equals|QueryFilters.In) { Child = new LikeFilter("Field", null, QueryFilters.Equals|QueryFilters.In)}},
        new ScopeFilter(QueryScopes.Select, 0) { Child = new SimpleFilter("Field", null, QueryFilters.In|QueryFilters.Equals, 0) }});

      QuickBooksDesktopMetadataField valueField = this.AddField(itemTemplateColumn, "Value", "Value", "Value", NativeType.String, 5, false, 50, true);
      valueField.SimpleQuery = true;
      QuickBooksDesktopMetadataField timestampField = this.AddField(itemTemplateColumn, "Timestamp", NativeType.Boolean, 6, false, 0, false);
      timestampField.Filterable = true;
      timestampField.Filter = new ScopeFilter(QueryScopes.Having, 0) { Child = new BoolEnumFilter("Timestamp", null, "False", "False", "True", 1) };
      this.AddField(itemTemplateColumn, "EditSequence", NativeType.String, 7, false, 4095, true);
      // The same single-value NonInventory Type enum that AddFields adds for NonInventoryItem,
      // here numbered 8.
      QuickBooksDesktopMetadataField typeField = this.AddField(itemTemplateColumn, "Type", NativeType.Enum, 8, 100, true);
      this.AddValue(typeField, "NonInventory");
      // MetaQbxmlSchema is last, numbered 9, and cannot be updated.
      QuickBooksDesktopMetadataField metaQbxmlSchemaField = this.AddField(itemTemplateColumn, "MetaQbxmlSchema", NativeType.String, 9, false, 38, true);
      metaQbxmlSchemaField.Updateable = false;
    }
  }
}
