/*
 * Registers metadata for several related objects, each built by one private Fill method that calls
 * AddObject and then adds, fetches and configures fields on the object it returns. Two shapes
 * occur. Top-level objects come from the AddObject overload that takes boolean flags; fields that
 * overload already created are fetched with Single and given filters, and more fields are appended
 * after that. Line objects come from the overload that takes a parent key, and they get AddTag,
 * ModTag, IsLine and shared fields from FillCommonInvoice, FillCommonInvoiceLine or
 * FillCommonExpenseLine. Parents and lines are linked only through matching resource keys, so a
 * key renamed in one method must be renamed in the others.
 */
using Devart.Data;
using Devart.Data.QuickBooksDesktop;
using System;
using System.Linq;
using System.Reflection;
using Devart.Common;
using Devart.Connectivity;
		
namespace Devart.Data.QuickBooksDesktop {
	#region QuickBooksDesktopMetadata
	
	internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase {
		/// <summary>
		/// Builds a line object under the parent key passed second to AddObject, then adds a
		/// virtual parent-id field and a run of fields that each carry an ExclusiveUpdate rule.
		/// </summary>
		private void FillBillObject()
		{
			QuickBooksDesktopMetadataObject obj;
			QuickBooksDesktopMetadataField field;
			
			// The trailing 1 is the value every line-object AddObject call in this file passes;
			// the top-level objects use the other overload, with 2 among its flags.
			obj = AddObject(StringResourcesImpl.Value("m176"), StringResourcesImpl.Value("m208"), StringResourcesImpl.Value("m182"), 1);
			// Each line object in this file gets its own AddTag/ModTag key pair, and the pair is
			// set before FillCommonInvoice runs.
			obj.AddTag = StringResourcesImpl.Value("m203");
			obj.ModTag = StringResourcesImpl.Value("m202");
			obj.IsLine = true;
			// FillCommonInvoice runs before GetField below. If GetField yields null, the cast
			// keeps it null and the ApiName assignment throws NullReferenceException.
			FillCommonInvoice(obj);
			field = (QuickBooksDesktopMetadataField)obj.GetField(StringResourcesImpl.Value("m172"));
			// ApiName is set to a key other than the field's name (m172), and the filter below
			// uses a third key, m136, so all three are set independently.
			field.ApiName = StringResourcesImpl.Value("m152");
			field.Filterable = true;
			// The SimpleFilter here allows only QueryFilters.Equals, while the key filters on the
			// top-level objects also allow In.
			field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m136"), null, QueryFilters.Equals, 0) };
			
			// Virtual parent-id field: its ReferncedObject equals the parent key given to
			// AddObject above (m208), and its filter key equals this field's own second argument
			// (m133), so a rename touches both places.
			field = AddField(obj, StringResourcesImpl.Value("m249"), StringResourcesImpl.Value("m133"), NativeType.String, 3, 100); 
			field.ReferncedObject = StringResourcesImpl.Value("m208"); 
			field.Virtual = true;
			field.IsParentId = true;
			field.Filterable = true;
			field.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m133"), null, QueryFilters.Equals, 0) };
			
			// This enum field is built through a shorter AddField overload and is then handed to
			// AddEnum together with key m186.
			field = AddField(obj, StringResourcesImpl.Value("m165"), NativeType.Enum, 4, 100, true); 
			AddEnum(field, StringResourcesImpl.Value("m186"));
			field = AddField(obj, StringResourcesImpl.Value("m122"), NativeType.String, 5, false, 100, true);
			// Every ExclusiveUpdate in this method passes m160 as its first argument. The
			// OrAggregate calls differ only in the number (0 or 1), the boolean and the last key,
			// which is m185 here and null in the others.
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 0, null, false, StringResourcesImpl.Value("m185")); 
			field = AddField(obj, StringResourcesImpl.Value("m257"), StringResourcesImpl.Value("m257"), NativeType.String, 7, false, 100); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 0, null, false, null); 
			// From here on, fields come in pairs that share a third key (m177, m211, m255, m139).
			// Throughout this file the member with second key m237 is added first, and only that
			// member ever receives ReferncedObject.
			field = AddField(obj, StringResourcesImpl.Value("m231"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m177"), NativeType.String, 8, false, 100, true); 
			// The m177 and m211 pairs share the OrAggregate settings (1, null, true, null); the
			// m255 pair and the m222 amount pass false instead of true.
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, true, null); 
			field = AddField(obj, StringResourcesImpl.Value("m210"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m177"), NativeType.String, 9, false, 209, true); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, true, null); 
			field = AddField(obj, StringResourcesImpl.Value("m213"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m211"), NativeType.String, 10, false, 100, true); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, true, null); 
			field = AddField(obj, StringResourcesImpl.Value("m204"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m211"), NativeType.String, 11, false, 159, true); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, true, null); 
			field = AddField(obj, StringResourcesImpl.Value("m110"), NativeType.String, 12, false, 4095, true); 
			// CombineOrAggregate takes m160 with 0 and a second key with 1, then a last key. For
			// m110 and m109 that last key is the field's own name; for the m139 pair below it is a
			// different key (m200, m260).
			field.ExclusiveUpdate = new CombineOrAggregate(StringResourcesImpl.Value("m160"), 0, StringResourcesImpl.Value("m220"), 1, StringResourcesImpl.Value("m110")); 
			field = AddField(obj, StringResourcesImpl.Value("m109"), NativeType.String, 13, false, 11, true); 
			field.ExclusiveUpdate = new CombineOrAggregate(StringResourcesImpl.Value("m160"), 0, StringResourcesImpl.Value("m216"), 1, StringResourcesImpl.Value("m109")); 
			field = AddField(obj, StringResourcesImpl.Value("m258"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m255"), NativeType.String, 14, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m259"); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, false, null); 
			field = AddField(obj, StringResourcesImpl.Value("m254"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m255"), NativeType.String, 15, false, 159, true); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, false, null); 
			field = AddField(obj, StringResourcesImpl.Value("m180"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m139"), NativeType.String, 16, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m141"); 
			field.ExclusiveUpdate = new CombineOrAggregate(StringResourcesImpl.Value("m160"), 0, StringResourcesImpl.Value("m207"), 1, StringResourcesImpl.Value("m200")); 
			field = AddField(obj, StringResourcesImpl.Value("m183"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m139"), NativeType.String, 17, false, 159, true); 
			field.ExclusiveUpdate = new CombineOrAggregate(StringResourcesImpl.Value("m160"), 0, StringResourcesImpl.Value("m140"), 1, StringResourcesImpl.Value("m260")); 
			// The same key m222 is declared as NativeType.Decimal in FillBillPayment_CheckObject;
			// each object keeps its own type.
			field = AddField(obj, StringResourcesImpl.Value("m222"), NativeType.Amount, 18, false, 0, true); 
			field.ExclusiveUpdate = new OrAggregate(StringResourcesImpl.Value("m160"), 1, null, false, null); 
		}
		
		/// <summary>
		/// Builds top-level object m154, sets filters on two fields the flag overload already
		/// created, appends scalar fields, and ends with an array field pointing at the line object
		/// built in FillBillPayment_CheckObject.
		/// </summary>
		private void FillBillPaymentCreditObject()
		{
			QuickBooksDesktopMetadataObject obj;
			QuickBooksDesktopMetadataField field;
			
			obj = AddObject(StringResourcesImpl.Value("m154"), true, true, true, 2, true);
			// Single needs exactly one existing field with key m160; if AddObject created none or
			// several, it throws InvalidOperationException.
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m160"));
			field.Filterable = true;
			// The key filter allows Equals combined with In. Its SimpleFilter key m122 differs
			// from the field it sits on: m160 here, and m166 in the other two top-level objects.
			field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m122"), null, QueryFilters.Equals | QueryFilters.In, 0) };
			
			// The second filtered field differs per object (m211 here, m190 and m237 in the other
			// two). The ScopeFilter(2, 0) and IntervalFilter arguments (m143, m166, m155, 2) are
			// identical in all three.
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m211"));
			field.Filterable = true;
			field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(StringResourcesImpl.Value("m143"), StringResourcesImpl.Value("m166"), StringResourcesImpl.Value("m155"), 2) };
			// The result is discarded because nothing more is set on this integer field; the same
			// call appears in each top-level object.
			AddField(obj, StringResourcesImpl.Value("m156"), NativeType.Integer, 4, 0, false); 
			
			// The first integer argument of each AddField call rises with call order through this
			// method, from 4 to 72, with gaps such as 8 to 11 and 15 to 25 to 35.
			field = AddField(obj, StringResourcesImpl.Value("m261"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m212"), NativeType.String, 5, false, 100, false); 
			field = AddField(obj, StringResourcesImpl.Value("m262"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m212"), NativeType.String, 6, false, 209, false); 
			field = AddField(obj, StringResourcesImpl.Value("m180"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m139"), NativeType.String, 7, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m141"); 
			field = AddField(obj, StringResourcesImpl.Value("m183"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m139"), NativeType.String, 8, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m230"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m248"), NativeType.String, 11, false, 100, false); 
			field = AddField(obj, StringResourcesImpl.Value("m240"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m248"), NativeType.String, 12, false, 31, false); 
			field = AddField(obj, StringResourcesImpl.Value("m238"), NativeType.Date, 13, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m235"), NativeType.String, 14, false, 11, true); 
			// This overload takes two keys and one number, with no NativeType, and the next call's
			// number is ten higher.
			field = AddField(obj, StringResourcesImpl.Value("m197"), StringResourcesImpl.Value("m173"), 15); 
			field = AddField(obj, StringResourcesImpl.Value("m191"), StringResourcesImpl.Value("m170"), 25); 
			field = AddField(obj, StringResourcesImpl.Value("m167"), NativeType.Boolean, 35, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m263"), NativeType.String, 37, false, 25, true); 
			field = AddField(obj, StringResourcesImpl.Value("m264"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m265"), NativeType.String, 38, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m266"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m265"), NativeType.String, 39, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m146"), NativeType.Date, 40, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m125"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m126"), NativeType.String, 41, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m215"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m126"), NativeType.String, 42, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m179"), NativeType.String, 43, false, 13, true); 
			// m267, m223 and m270 are Decimal here, while FillBillPaymentObject declares them as
			// Amount, Percent and Amount; types are set per object.
			field = AddField(obj, StringResourcesImpl.Value("m267"), NativeType.Decimal, 47, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m268"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m115"), NativeType.String, 48, false, 100, false); 
			field = AddField(obj, StringResourcesImpl.Value("m269"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m115"), NativeType.String, 49, false, 159, false); 
			field = AddField(obj, StringResourcesImpl.Value("m223"), NativeType.Decimal, 50, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m270"), NativeType.Decimal, 51, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m271"), NativeType.Decimal, 52, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m148"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m201"), NativeType.String, 54, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m164"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m201"), NativeType.String, 55, 64, true); 
			field = AddField(obj, StringResourcesImpl.Value("m272"), NativeType.Decimal, 56, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m110"), NativeType.String, 57, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m273"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m192"), NativeType.String, 59, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m195"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m192"), NativeType.String, 60, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m171"), NativeType.Boolean, 62, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m228"), NativeType.Boolean, 63, false, 0, true); 
			// NotNullOrEmptyOnUpdate is set on this boolean and on the m151 decimal below;
			// FillBillPaymentObject and FillVendorCreditObject set it on the same two keys.
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m132"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m128"), NativeType.String, 64, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m225"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m128"), NativeType.String, 65, false, 3, true); 
			field = AddField(obj, StringResourcesImpl.Value("m274"), NativeType.String, 68, false, 29, true); 
			field = AddField(obj, StringResourcesImpl.Value("m151"), NativeType.Decimal, 69, false, 0, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m205"), NativeType.String, 70, false, 38, true); 
			// Updateable is cleared after AddField, overriding whatever that call set. The m205
			// field gets the same treatment in every top-level object here.
			field.Updateable = false;
			// The second key m275 and the ArrayObject/ObjectName key m276 match the third and
			// first arguments of AddObject in FillBillPayment_CheckObject, which names m154 as its
			// parent; keep all of them in step.
			field = AddField(obj, StringResourcesImpl.Value("m168"), StringResourcesImpl.Value("m275"), NativeType.Array, 72, false, 0); 
			field.ArrayObject = StringResourcesImpl.Value("m276");
			field.ObjectName = StringResourcesImpl.Value("m276"); 
			field.Array = true;
			// IncludeElement uses m184 with 100, the same pair as every other array field in this
			// file except m297 in FillVendorCreditObject.
			field.IncludeElement = new QueryIncludeElement(StringResourcesImpl.Value("m184"), 100);
		}
		
		/// <summary>
		/// Builds the line object that the m168 array field of FillBillPaymentCreditObject points
		/// to. It is created under parent m154 with link key m275, given common invoice fields,
		/// then a parent-id field back to m154 and plain fields with no ExclusiveUpdate rules.
		/// </summary>
		private void FillBillPayment_CheckObject()
		{
			QuickBooksDesktopMetadataObject obj;
			QuickBooksDesktopMetadataField field;
			
			obj = AddObject(StringResourcesImpl.Value("m276"), StringResourcesImpl.Value("m154"), StringResourcesImpl.Value("m275"), 1);
			obj.AddTag = StringResourcesImpl.Value("m150");
			obj.ModTag = StringResourcesImpl.Value("m149");
			obj.IsLine = true;
			FillCommonInvoice(obj);
			// Same sequence as in FillBillObject: the m172 field is fetched after
			// FillCommonInvoice, given ApiName m152, and made filterable by Equals on m136.
			field = (QuickBooksDesktopMetadataField)obj.GetField(StringResourcesImpl.Value("m172"));
			field.ApiName = StringResourcesImpl.Value("m152");
			field.Filterable = true;
			field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m136"), null, QueryFilters.Equals, 0) };
			
			// Parent-id field: its ReferncedObject m154 equals this object's parent key, and its
			// filter again uses m133, the field's own second key, as the m249 field in
			// FillBillObject does.
			field = AddField(obj, StringResourcesImpl.Value("m277"), StringResourcesImpl.Value("m133"), NativeType.String, 3, 100); 
			field.ReferncedObject = StringResourcesImpl.Value("m154"); 
			field.Virtual = true;
			field.IsParentId = true;
			field.Filterable = true;
			field.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m133"), null, QueryFilters.Equals, 0) };
			field = AddField(obj, StringResourcesImpl.Value("m278"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m279"), NativeType.String, 4, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m227"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m279"), NativeType.String, 5, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m134"), NativeType.String, 6, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m224"), NativeType.Decimal, 7, false, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m280"), NativeType.String, 8, false, 50, true); 
			// This pair uses the AddField overload without the false flag before the number, as
			// the m148/m164 pairs and some other pairs in this file do.
			field = AddField(obj, StringResourcesImpl.Value("m174"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m190"), NativeType.String, 9, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m169"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m190"), NativeType.String, 10, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m281"), NativeType.Decimal, 11, false, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m161"), NativeType.Decimal, 12, false, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m180"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m139"), NativeType.String, 13, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m141"); 
			field = AddField(obj, StringResourcesImpl.Value("m183"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m139"), NativeType.String, 14, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m222"), NativeType.Decimal, 15, false, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m282"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m283"), NativeType.String, 16, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m284"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m283"), NativeType.String, 17, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m198"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m199"), NativeType.String, 18, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m221"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m199"), NativeType.String, 19, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m217"), NativeType.Decimal, 20, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m285"), NativeType.Decimal, 21, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m234"), NativeType.Date, 22, false, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m142"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m286"), NativeType.String, 23, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m159"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m286"), NativeType.String, 24, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m178"), NativeType.String, 25, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m287"), NativeType.String, 26, false, 4095, true); 
		}
		
		/// <summary>
		/// Builds top-level object m158, parent of the line object from
		/// FillBillPayment_CheckLineObject. Besides the two filtered fields, it adds a third filter
		/// on the m235 string field and links several fields to other objects through
		/// ReferncedObject.
		/// </summary>
		private void FillBillPaymentObject()
		{
			QuickBooksDesktopMetadataObject obj;
			QuickBooksDesktopMetadataField field;
			
			obj = AddObject(StringResourcesImpl.Value("m158"), true, true, true, 2, true);
			// Looks up m166 rather than m160 as FillBillPaymentCreditObject does; Single throws
			// unless the overload created exactly one such field.
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m166"));
			field.Filterable = true;
			field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m122"), null, QueryFilters.Equals | QueryFilters.In, 0) };
			
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m190"));
			field.Filterable = true;
			field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(StringResourcesImpl.Value("m143"), StringResourcesImpl.Value("m166"), StringResourcesImpl.Value("m155"), 2) };
			AddField(obj, StringResourcesImpl.Value("m156"), NativeType.Integer, 4, 0, false); 
			
			field = AddField(obj, StringResourcesImpl.Value("m261"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m212"), NativeType.String, 5, false, 100, false); 
			// m141 is also the target of the m180 field in FillBillObject,
			// FillBillPaymentCreditObject and FillBillPayment_CheckObject, and m147 is referenced
			// twice more in FillVendorCreditObject.
			field.ReferncedObject = StringResourcesImpl.Value("m229"); 
			field = AddField(obj, StringResourcesImpl.Value("m262"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m212"), NativeType.String, 6, false, 209, false); 
			field = AddField(obj, StringResourcesImpl.Value("m180"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m139"), NativeType.String, 7, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m141"); 
			field = AddField(obj, StringResourcesImpl.Value("m183"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m139"), NativeType.String, 8, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m194"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m196"), NativeType.String, 9, false, 100, false); 
			field.ReferncedObject = StringResourcesImpl.Value("m147"); 
			field = AddField(obj, StringResourcesImpl.Value("m219"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m196"), NativeType.String, 10, false, 159, false); 
			field = AddField(obj, StringResourcesImpl.Value("m230"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m248"), NativeType.String, 11, false, 100, false); 
			field = AddField(obj, StringResourcesImpl.Value("m240"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m248"), NativeType.String, 12, false, 31, false); 
			field = AddField(obj, StringResourcesImpl.Value("m238"), NativeType.Date, 13, false, 0, false); 
			// Unlike FillBillPaymentCreditObject, this object makes m235 filterable:
			// ScopeFilter(1, 0) with Equals or In on its own key, the same setup
			// FillVendorCreditObject uses.
			field = AddField(obj, StringResourcesImpl.Value("m235"), NativeType.String, 14, false, 11, true); 
			field.Filterable = true;
			field.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m235"), null, QueryFilters.Equals | QueryFilters.In, 0) };
			field = AddField(obj, StringResourcesImpl.Value("m197"), StringResourcesImpl.Value("m173"), 15); 
			field = AddField(obj, StringResourcesImpl.Value("m191"), StringResourcesImpl.Value("m170"), 25); 
			field = AddField(obj, StringResourcesImpl.Value("m218"), NativeType.Boolean, 35, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m288"), NativeType.Boolean, 36, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m263"), NativeType.String, 37, false, 25, true); 
			field = AddField(obj, StringResourcesImpl.Value("m264"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m265"), NativeType.String, 38, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m266"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m265"), NativeType.String, 39, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m146"), NativeType.Date, 40, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m125"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m126"), NativeType.String, 41, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m215"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m126"), NativeType.String, 42, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m179"), NativeType.String, 43, false, 13, true); 
			field = AddField(obj, StringResourcesImpl.Value("m112"), NativeType.Date, 44, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m124"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m113"), NativeType.String, 45, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m121"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m113"), NativeType.String, 46, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m267"), NativeType.Amount, 47, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m268"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m115"), NativeType.String, 48, false, 100, true); 
			// Here both members of the m115 pair pass true as their last argument and get
			// NotNullOrEmptyOnUpdate; in FillBillPaymentCreditObject the same pair passes false
			// and gets no such flag.
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m269"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m115"), NativeType.String, 49, false, 159, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m223"), NativeType.Percent, 50, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m270"), NativeType.Amount, 51, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m289"), NativeType.Amount, 52, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m116"), NativeType.Amount, 53, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m148"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m201"), NativeType.String, 54, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m164"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m201"), NativeType.String, 55, 64, true); 
			field = AddField(obj, StringResourcesImpl.Value("m129"), NativeType.Amount, 56, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m110"), NativeType.String, 57, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m214"), NativeType.Boolean, 58, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m273"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m192"), NativeType.String, 59, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m195"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m192"), NativeType.String, 60, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m256"), NativeType.Boolean, 61, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m171"), NativeType.Boolean, 62, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m228"), NativeType.Boolean, 63, false, 0, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m132"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m128"), NativeType.String, 64, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m225"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m128"), NativeType.String, 65, false, 3, true); 
			field = AddField(obj, StringResourcesImpl.Value("m138"), NativeType.Amount, 66, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m120"), NativeType.Date, 67, 0, true); 
			// m274 gets 30 here and 29 in FillBillPaymentCreditObject; each object keeps its own
			// value.
			field = AddField(obj, StringResourcesImpl.Value("m274"), NativeType.String, 68, false, 30, true); 
			field = AddField(obj, StringResourcesImpl.Value("m151"), NativeType.Decimal, 69, false, 0, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m205"), NativeType.String, 70, false, 38, true); 
			field.Updateable = false;
			// Its second key m290 and ArrayObject m163 match the AddObject call in
			// FillBillPayment_CheckLineObject, which names m158 as its parent. This overload has
			// no false flag before the 0, unlike the array in FillBillPaymentCreditObject.
			field = AddField(obj, StringResourcesImpl.Value("m168"), StringResourcesImpl.Value("m290"), NativeType.Array, 72, 0); 
			field.ArrayObject = StringResourcesImpl.Value("m163");
			field.ObjectName = StringResourcesImpl.Value("m163"); 
			field.Array = true;
			field.IncludeElement = new QueryIncludeElement(StringResourcesImpl.Value("m184"), 100);
		}
		
		/// <summary>
		/// Builds line object m163 under parent m158 with no fields of its own: FillCommonInvoice
		/// adds them first, then FillCommonInvoiceLine, which receives the parent key and true.
		/// </summary>
		private void FillBillPayment_CheckLineObject()
		{
			QuickBooksDesktopMetadataObject obj;
			
			obj = AddObject(StringResourcesImpl.Value("m163"), StringResourcesImpl.Value("m158"), StringResourcesImpl.Value("m290"), 1);
			obj.AddTag = StringResourcesImpl.Value("m189");
			obj.ModTag = StringResourcesImpl.Value("m188");
			obj.IsLine = true;
			// The order matches FillVendorCredit_ExpenseLineObject: common invoice fields first,
			// then the line-specific helper. FillVendorCredit_ItemLineObject calls only
			// FillCommonInvoiceLine, without the boolean.
			FillCommonInvoice(obj);
			FillCommonInvoiceLine(obj, StringResourcesImpl.Value("m158"), true);
		}
		
		/// <summary>
		/// Builds top-level object m244. It owns two line arrays, m175 and m162, built by the two
		/// methods that follow, and a third array field, m297, configured differently.
		/// </summary>
		private void FillVendorCreditObject()
		{
			QuickBooksDesktopMetadataObject obj;
			QuickBooksDesktopMetadataField field;
			
			obj = AddObject(StringResourcesImpl.Value("m244"), true, true, true, 2, true);
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m166"));
			field.Filterable = true;
			field.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m122"), null, QueryFilters.Equals | QueryFilters.In, 0) };
			
			// The interval filter here sits on the field named m237, a key used elsewhere in this
			// file as the second argument of paired fields.
			field = (QuickBooksDesktopMetadataField)obj.Fields.Single(c => c.Name == StringResourcesImpl.Value("m237"));
			field.Filterable = true;
			field.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(StringResourcesImpl.Value("m143"), StringResourcesImpl.Value("m166"), StringResourcesImpl.Value("m155"), 2) };
			AddField(obj, StringResourcesImpl.Value("m156"), NativeType.Integer, 4, 0, false); 
			
			field = AddField(obj, StringResourcesImpl.Value("m291"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m245"), NativeType.String, 5, false, 100, false); 
			field.ReferncedObject = StringResourcesImpl.Value("m251"); 
			// This pair member passes 41 where most other m233 members pass 159 or 209.
			field = AddField(obj, StringResourcesImpl.Value("m292"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m245"), NativeType.String, 6, false, 41, false); 
			field = AddField(obj, StringResourcesImpl.Value("m293"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m294"), NativeType.String, 7, false, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m147"); 
			field = AddField(obj, StringResourcesImpl.Value("m295"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m294"), NativeType.String, 8, false, 159, true); 
			// Two pairs in a row (m293 and m209) set ReferncedObject to m147, so this object links
			// to m147 through two separate fields.
			field = AddField(obj, StringResourcesImpl.Value("m209"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m247"), NativeType.String, 9, 100, true); 
			field.ReferncedObject = StringResourcesImpl.Value("m147"); 
			field = AddField(obj, StringResourcesImpl.Value("m296"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m247"), NativeType.String, 10, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m238"), NativeType.Date, 11, false, 0, false); 
			field = AddField(obj, StringResourcesImpl.Value("m271"), NativeType.Decimal, 12, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m148"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m201"), NativeType.String, 13, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m164"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m201"), NativeType.String, 14, 64, true); 
			// m235 passes 20 here, against 11 in FillBillPaymentObject and
			// FillBillPaymentCreditObject, and gets the same Equals/In filter as in
			// FillBillPaymentObject.
			field = AddField(obj, StringResourcesImpl.Value("m235"), NativeType.String, 15, false, 20, true); 
			field.Filterable = true;
			field.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(StringResourcesImpl.Value("m235"), null, QueryFilters.Equals | QueryFilters.In, 0) };
			field = AddField(obj, StringResourcesImpl.Value("m272"), NativeType.Decimal, 16, 0, true); 
			field = AddField(obj, StringResourcesImpl.Value("m110"), NativeType.String, 17, false, 4095, true); 
			field = AddField(obj, StringResourcesImpl.Value("m228"), NativeType.Boolean, 18, false, 0, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m142"), StringResourcesImpl.Value("m237"), StringResourcesImpl.Value("m286"), NativeType.String, 19, false, 100, true); 
			field = AddField(obj, StringResourcesImpl.Value("m159"), StringResourcesImpl.Value("m233"), StringResourcesImpl.Value("m286"), NativeType.String, 20, false, 159, true); 
			field = AddField(obj, StringResourcesImpl.Value("m151"), NativeType.Decimal, 21, false, 0, true); 
			field.NotNullOrEmptyOnUpdate = true;
			field = AddField(obj, StringResourcesImpl.Value("m205"), NativeType.String, 22, false, 38, true); 
			field.Updateable = false;
			// Unlike the two arrays below, this field passes a trailing true and copies
			// ArrayObject into ObjectName so the two stay equal. It uses include key m298 with
			// 101, never sets Array, and is made non-updateable afterwards.
			field = AddField(obj, StringResourcesImpl.Value("m297"), NativeType.Array, 23, false, 0, true); 
			field.ArrayObject = StringResourcesImpl.Value("m297");
			field.ObjectName = field.ArrayObject; 
			field.IncludeElement = new QueryIncludeElement(StringResourcesImpl.Value("m298"), 101);
			field.Updateable = false;
			// Its second key m300 and target m175 match the AddObject arguments in
			// FillVendorCredit_ItemLineObject, whose parent key is m244.
			field = AddField(obj, StringResourcesImpl.Value("m299"), StringResourcesImpl.Value("m300"), NativeType.Array, 30, false, 0); 
			field.ArrayObject = StringResourcesImpl.Value("m175");
			field.ObjectName = StringResourcesImpl.Value("m175"); 
			field.Array = true;
			field.IncludeElement = new QueryIncludeElement(StringResourcesImpl.Value("m184"), 100);
			// Same shape as the array above, with m301 and m162 for
			// FillVendorCredit_ExpenseLineObject. It reuses name key m168, which the array fields
			// of FillBillPaymentCreditObject and FillBillPaymentObject also carry.
			field = AddField(obj, StringResourcesImpl.Value("m168"), StringResourcesImpl.Value("m301"), NativeType.Array, 31, false, 0); 
			field.ArrayObject = StringResourcesImpl.Value("m162");
			field.ObjectName = StringResourcesImpl.Value("m162"); 
			field.Array = true;
			field.IncludeElement = new QueryIncludeElement(StringResourcesImpl.Value("m184"), 100);
		}
		
		/// <summary>
		/// Builds line object m175 under parent m244 with link key m300. Unlike its sibling it
		/// skips FillCommonInvoice, so its fields come only from FillCommonInvoiceLine, called
		/// without the trailing boolean.
		/// </summary>
		private void FillVendorCredit_ItemLineObject()
		{
			QuickBooksDesktopMetadataObject obj;
			
			obj = AddObject(StringResourcesImpl.Value("m175"), StringResourcesImpl.Value("m244"), StringResourcesImpl.Value("m300"), 1);
			obj.AddTag = StringResourcesImpl.Value("m193");
			obj.ModTag = StringResourcesImpl.Value("m187");
			obj.IsLine = true;
			FillCommonInvoiceLine(obj, StringResourcesImpl.Value("m244"));
		}
		
		/// <summary>
		/// Builds line object m162 under parent m244 with link key m301, taking common invoice
		/// fields first and then expense-line fields from FillCommonExpenseLine called with true.
		/// </summary>
		private void FillVendorCredit_ExpenseLineObject()
		{
			QuickBooksDesktopMetadataObject obj;
			
			obj = AddObject(StringResourcesImpl.Value("m162"), StringResourcesImpl.Value("m244"), StringResourcesImpl.Value("m301"), 1);
			obj.AddTag = StringResourcesImpl.Value("m246");
			obj.ModTag = StringResourcesImpl.Value("m242");
			obj.IsLine = true;
			FillCommonInvoice(obj);
			FillCommonExpenseLine(obj, StringResourcesImpl.Value("m244"), true);
		}
	}
	
	#endregion

}
