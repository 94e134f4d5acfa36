/*
 * Builds metadata objects and their fields through DeclareObject, DeclareField and related
 * helpers. Each top-level Add method declares an object, looks up its key and date fields, makes
 * them filterable with ScopeFilter trees, and then declares further fields in rising ordinal
 * order. Array fields on a parent are linked to line objects by value: ArrayObject holds the same
 * value that the matching line method passes as the first argument to DeclareObject. Each line
 * method passes the parent's object value back as its second argument, and the array field's
 * second argument as its third. The methods only change objects returned by these helpers and
 * share no other state.
 */
namespace Devart.Data.QuickBooksDesktop
{
	using System;
	using System.Linq;
	using Devart.Connectivity;
	using Devart.Data;

	using System.Resources;
	using System.Reflection;

	internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
	{

		/// <summary>
		/// The six-argument DeclareObject overload receives 2 as its integer, which matches the
		/// highest ScopeFilter index assigned below (key 0, ref number 1, date 2). AddInvoice (2),
		/// AddCredit (2) and AddJournalEntry (1) follow the same pairing. The body matches
		/// AddInvoice except for the lookup names and the two ArrayObject values, so the two
		/// methods stay consistent only if they are edited together.
		/// </summary>
		private void AddEstimate()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253992321), true, true, true, 2, true);

			// Single throws InvalidOperationException unless exactly one field with this name is
			// already in Fields, so the key field must exist once DeclareObject returns. The cast
			// throws if that entry is not a QuickBooksDesktopMetadataField.
			QuickBooksDesktopMetadataField keyField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3723641));
			keyField.Filterable = true;
			// The Equals | In flag combination lets a query match either one key or a list of
			// keys. The same filter is set on the key fields of every top-level object here.
			keyField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(f.dp(-253995394), null, QueryFilters.Equals | QueryFilters.In, 0) };

			QuickBooksDesktopMetadataField dateField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3727034));
			dateField.Filterable = true;
			// The IntervalFilter's last argument, 2, equals this ScopeFilter's first argument. In
			// AddJournalEntry both numbers are 1, so these two stay paired.
			dateField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(f.dp(-253990477), f.dp(-253990564), f.dp(-253995406), 2) };

			// The integer after NativeType is the field's ordinal. Here ordinals run from 4 to 22
			// in single steps with no gaps.
			DeclareField(foxObject, f.dp(-253995500), NativeType.Integer, 4, 0, false);
			// String fields come in pairs that share the third argument. The first field of a pair
			// takes -253990528 as its second argument and length 100. The second takes -253990585
			// and a longer length (159 here). Only the first field of this pair gets a
			// ReferncedObject.
			DeclareField(foxObject, f.dp(-254000878), f.dp(-253990528), f.dp(-254000894), NativeType.String, 5, false, 100, false).ReferncedObject = f.dp(-253990514);
			DeclareField(foxObject, f.dp(-254000847), f.dp(-253990585), f.dp(-254000894), NativeType.String, 6, false, 159, false);
			DeclareField(foxObject, f.dp(-253996765), f.dp(-253990528), f.dp(-253996337), NativeType.String, 7, false, 100, true);
			DeclareField(foxObject, f.dp(-253996294), f.dp(-253990585), f.dp(-253996337), NativeType.String, 8, false, 159, true);
			DeclareField(foxObject, f.dp(-253995109), NativeType.Date, 9, false, 0, false);
			// The ref number field is kept in a variable so a filter can be attached to it. Its
			// SimpleFilter reuses the same f.dp value as the field's own name and takes scope
			// index 1.
			QuickBooksDesktopMetadataField refNumberField = DeclareField(foxObject, f.dp(-253995089), NativeType.String, 10, false, 20, true);
			refNumberField.Filterable = true;
			refNumberField.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(f.dp(-253995089), null, QueryFilters.Equals | QueryFilters.In, 0) };
			// This call uses the overload without the bool before the length, as do the Amount and
			// paired fields at ordinals 12 to 14.
			DeclareField(foxObject, f.dp(-253989888), NativeType.Amount, 11, 0, true);
			DeclareField(foxObject, f.dp(-253987113), f.dp(-253990528), f.dp(-253989734), NativeType.String, 12, 100, true);
			DeclareField(foxObject, f.dp(-253987130), f.dp(-253990585), f.dp(-253989734), NativeType.String, 13, 64, true);
			DeclareField(foxObject, f.dp(-253996316), NativeType.Amount, 14, 0, true);
			DeclareField(foxObject, f.dp(-253995199), NativeType.String, 15, false, 4095, true);
			// NotNullOrEmptyOnUpdate is set on the Boolean at ordinal 16 and the Decimal at
			// ordinal 19. Updateable is cleared only on the 38-length string at ordinal 20.
			DeclareField(foxObject, f.dp(-253997630), NativeType.Boolean, 16, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253987340), f.dp(-253990528), f.dp(-253987425), NativeType.String, 17, false, 100, true);
			DeclareField(foxObject, f.dp(-253987447), f.dp(-253990585), f.dp(-253987425), NativeType.String, 18, false, 159, true);
			DeclareField(foxObject, f.dp(-253995159), NativeType.Decimal, 19, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253985666), NativeType.String, 20, false, 38, true).Updateable = false;
			// The second argument, -253995202, reappears as the third argument to DeclareObject in
			// AddEstimateLineRet. ArrayObject names the object that method declares, which links
			// parent and line metadata.
			QuickBooksDesktopMetadataField linkedTxnField = DeclareField(foxObject, f.dp(-253992388), f.dp(-253995202), NativeType.Array, 21, false, 0);
			linkedTxnField.ArrayObject = f.dp(-253996520);
			// ObjectName copies ArrayObject after it has been assigned. Swapping these two lines
			// would copy whatever ArrayObject held before.
			linkedTxnField.ObjectName = linkedTxnField.ArrayObject;
			linkedTxnField.Array = true;
			linkedTxnField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
			// This is the same wiring as the linked field, but it points at the object declared by
			// AddEstimateLineAdd, using -253996804 as the shared second and third argument.
			QuickBooksDesktopMetadataField dataExtRetField = DeclareField(foxObject, f.dp(-253992309), f.dp(-253996804), NativeType.Array, 22, false, 0);
			dataExtRetField.ArrayObject = f.dp(-253996490);
			dataExtRetField.ObjectName = dataExtRetField.ArrayObject;
			dataExtRetField.Array = true;
			dataExtRetField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
		}

		/// <summary>
		/// Declares the object that AddEstimate's linkedTxnField names. Its fields come from
		/// DeclareFields with the estimate's object value, instead of being declared one by one.
		/// </summary>
		private void AddEstimateLineRet()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253996520), f.dp(-253992321), f.dp(-253995202), 1);
			// AddInvoiceLineRet uses the same AddTag and ModTag pair. The two LineAdd methods use
			// a different shared pair.
			foxObject.AddTag = f.dp(-253996922);
			foxObject.ModTag = f.dp(-253996879);
			foxObject.IsLine = true;

			DeclareFields(foxObject, f.dp(-253992321));
		}

		/// <summary>
		/// This is the counterpart of AddEstimateLineRet for the dataExtRetField array.
		/// DeclareCustomFields runs before DeclareFields, and DeclareFields receives a third
		/// argument of true that the LineRet methods omit.
		/// </summary>
		private void AddEstimateLineAdd()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253996490), f.dp(-253992321), f.dp(-253996804), 1);
			foxObject.AddTag = f.dp(-253996964);
			foxObject.ModTag = f.dp(-253996935);
			foxObject.IsLine = true;

			DeclareCustomFields(foxObject);
			DeclareFields(foxObject, f.dp(-253992321), true);
		}

		/// <summary>
		/// Follows the same steps as AddEstimate. It differs only in the object value, the key and
		/// date names looked up, and the two ArrayObject values, which name the objects from
		/// AddInvoiceLineRet and AddInvoiceLineAdd.
		/// </summary>
		private void AddInvoice()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253992344), true, true, true, 2, true);

			// As in AddEstimate, Single requires exactly one field with this name to be present
			// already, or it throws.
			QuickBooksDesktopMetadataField keyField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3723698));
			keyField.Filterable = true;
			keyField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(f.dp(-253995394), null, QueryFilters.Equals | QueryFilters.In, 0) };

			QuickBooksDesktopMetadataField dateField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3727095));
			dateField.Filterable = true;
			dateField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(f.dp(-253990477), f.dp(-253990564), f.dp(-253995406), 2) };

			DeclareField(foxObject, f.dp(-253995500), NativeType.Integer, 4, 0, false);
			DeclareField(foxObject, f.dp(-254000878), f.dp(-253990528), f.dp(-254000894), NativeType.String, 5, false, 100, false).ReferncedObject = f.dp(-253990514);
			DeclareField(foxObject, f.dp(-254000847), f.dp(-253990585), f.dp(-254000894), NativeType.String, 6, false, 159, false);
			DeclareField(foxObject, f.dp(-253996765), f.dp(-253990528), f.dp(-253996337), NativeType.String, 7, false, 100, true);
			DeclareField(foxObject, f.dp(-253996294), f.dp(-253990585), f.dp(-253996337), NativeType.String, 8, false, 159, true);
			DeclareField(foxObject, f.dp(-253995109), NativeType.Date, 9, false, 0, false);
			QuickBooksDesktopMetadataField refNumberField = DeclareField(foxObject, f.dp(-253995089), NativeType.String, 10, false, 20, true);
			refNumberField.Filterable = true;
			refNumberField.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(f.dp(-253995089), null, QueryFilters.Equals | QueryFilters.In, 0) };
			DeclareField(foxObject, f.dp(-253989888), NativeType.Amount, 11, 0, true);
			DeclareField(foxObject, f.dp(-253987113), f.dp(-253990528), f.dp(-253989734), NativeType.String, 12, 100, true);
			DeclareField(foxObject, f.dp(-253987130), f.dp(-253990585), f.dp(-253989734), NativeType.String, 13, 64, true);
			DeclareField(foxObject, f.dp(-253996316), NativeType.Amount, 14, 0, true);
			DeclareField(foxObject, f.dp(-253995199), NativeType.String, 15, false, 4095, true);
			DeclareField(foxObject, f.dp(-253997630), NativeType.Boolean, 16, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253987340), f.dp(-253990528), f.dp(-253987425), NativeType.String, 17, false, 100, true);
			DeclareField(foxObject, f.dp(-253987447), f.dp(-253990585), f.dp(-253987425), NativeType.String, 18, false, 159, true);
			DeclareField(foxObject, f.dp(-253995159), NativeType.Decimal, 19, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253985666), NativeType.String, 20, false, 38, true).Updateable = false;
			QuickBooksDesktopMetadataField linkedTxnField = DeclareField(foxObject, f.dp(-253992388), f.dp(-253995202), NativeType.Array, 21, false, 0);
			// This value must stay equal to the first argument of DeclareObject in
			// AddInvoiceLineRet, or the array field points at no declared line object.
			linkedTxnField.ArrayObject = f.dp(-253996073);
			linkedTxnField.ObjectName = linkedTxnField.ArrayObject;
			linkedTxnField.Array = true;
			linkedTxnField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
			QuickBooksDesktopMetadataField dataExtRetField = DeclareField(foxObject, f.dp(-253992309), f.dp(-253996804), NativeType.Array, 22, false, 0);
			dataExtRetField.ArrayObject = f.dp(-253996043);
			dataExtRetField.ObjectName = dataExtRetField.ArrayObject;
			dataExtRetField.Array = true;
			dataExtRetField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
		}

		private void AddInvoiceLineRet()
		{
			// The second argument repeats AddInvoice's object value and the third repeats
			// linkedTxnField's second argument, mirroring AddEstimateLineRet.
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253996073), f.dp(-253992344), f.dp(-253995202), 1);
			foxObject.AddTag = f.dp(-253996922);
			foxObject.ModTag = f.dp(-253996879);
			foxObject.IsLine = true;

			DeclareFields(foxObject, f.dp(-253992344));
		}

		private void AddInvoiceLineAdd()
		{
			// Mirrors AddEstimateLineAdd: custom fields are declared first, then DeclareFields
			// runs with true.
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253996043), f.dp(-253992344), f.dp(-253996804), 1);
			foxObject.AddTag = f.dp(-253996964);
			foxObject.ModTag = f.dp(-253996935);
			foxObject.IsLine = true;

			DeclareCustomFields(foxObject);
			DeclareFields(foxObject, f.dp(-253992344), true);
		}

		/// <summary>
		/// Declares a wider field set whose ordinals are not contiguous. The ref number at ordinal
		/// 14 (length 11) gets no filter, so scope index 1 is unused here while DeclareObject still
		/// receives 2.
		/// </summary>
		private void AddCredit()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253996138), true, true, true, 2, true);

			// Single and the cast carry the same precondition as in AddEstimate: the named key
			// field must already exist, exactly once.
			QuickBooksDesktopMetadataField keyField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3723664));
			keyField.Filterable = true;
			keyField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(f.dp(-253995394), null, QueryFilters.Equals | QueryFilters.In, 0) };

			QuickBooksDesktopMetadataField dateField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3727004));
			dateField.Filterable = true;
			dateField.Filter = new ScopeFilter(2, 0) { Child = new IntervalFilter(f.dp(-253990477), f.dp(-253990564), f.dp(-253995406), 2) };

			DeclareField(foxObject, f.dp(-253995500), NativeType.Integer, 4, 0, false);
			// Here the ReferncedObject is set on the pair at ordinals 7 and 8, not on the first
			// pair. The second field of the first pair has length 209.
			DeclareField(foxObject, f.dp(-253985327), f.dp(-253990528), f.dp(-253997047), NativeType.String, 5, false, 100, false);
			DeclareField(foxObject, f.dp(-253997001), f.dp(-253990585), f.dp(-253997047), NativeType.String, 6, false, 209, false);
			DeclareField(foxObject, f.dp(-253987097), f.dp(-253990528), f.dp(-253992176), NativeType.String, 7, false, 100, true).ReferncedObject = f.dp(-253987085);
			DeclareField(foxObject, f.dp(-253987175), f.dp(-253990585), f.dp(-253992176), NativeType.String, 8, false, 159, true);
			DeclareField(foxObject, f.dp(-253996691), f.dp(-253990528), f.dp(-253996773), NativeType.String, 9, false, 100, false);
			DeclareField(foxObject, f.dp(-253996792), f.dp(-253990585), f.dp(-253996773), NativeType.String, 10, false, 159, false);
			DeclareField(foxObject, f.dp(-253996155), f.dp(-253990528), f.dp(-253996108), NativeType.String, 11, false, 100, false);
			DeclareField(foxObject, f.dp(-253996126), f.dp(-253990585), f.dp(-253996108), NativeType.String, 12, false, 31, false);
			DeclareField(foxObject, f.dp(-253995109), NativeType.Date, 13, false, 0, false);
			DeclareField(foxObject, f.dp(-253995089), NativeType.String, 14, false, 11, true);
			// These two calls use a four-argument overload with no NativeType. The ordinals after
			// them jump from 15 to 25 and from 25 to 35, unlike the single steps elsewhere.
			DeclareField(foxObject, f.dp(-253992572), f.dp(-253992261), 15);
			DeclareField(foxObject, f.dp(-253992526), f.dp(-253987225), 25);
			// Later ordinals also skip 36, 58, 66, 67 and 71.
			DeclareField(foxObject, f.dp(-253996357), NativeType.Boolean, 35, false, 0, false);
			DeclareField(foxObject, f.dp(-254000229), NativeType.String, 37, false, 25, true);
			DeclareField(foxObject, f.dp(-253988635), f.dp(-253990528), f.dp(-253988713), NativeType.String, 38, false, 100, true);
			DeclareField(foxObject, f.dp(-253988728), f.dp(-253990585), f.dp(-253988713), NativeType.String, 39, false, 159, true);
			DeclareField(foxObject, f.dp(-253995123), NativeType.Date, 40, false, 0, false);
			DeclareField(foxObject, f.dp(-253988680), f.dp(-253990528), f.dp(-253988697), NativeType.String, 41, false, 100, true);
			DeclareField(foxObject, f.dp(-253988779), f.dp(-253990585), f.dp(-253988697), NativeType.String, 42, false, 159, true);
			DeclareField(foxObject, f.dp(-253996209), NativeType.String, 43, false, 13, true);
			DeclareField(foxObject, f.dp(-253996219), NativeType.Date, 44, false, 0, false);
			DeclareField(foxObject, f.dp(-253996170), f.dp(-253990528), f.dp(-253996189), NativeType.String, 45, false, 100, true);
			DeclareField(foxObject, f.dp(-253996273), f.dp(-253990585), f.dp(-253996189), NativeType.String, 46, false, 159, true);
			// The Decimal fields at ordinals 47, 50 to 53 and 56 use the overload without the bool
			// before the length.
			DeclareField(foxObject, f.dp(-253996230), NativeType.Decimal, 47, 0, true);
			DeclareField(foxObject, f.dp(-253988759), f.dp(-253990528), f.dp(-253988844), NativeType.String, 48, false, 100, false);
			DeclareField(foxObject, f.dp(-253988802), f.dp(-253990585), f.dp(-253988844), NativeType.String, 49, false, 159, false);
			DeclareField(foxObject, f.dp(-253996245), NativeType.Decimal, 50, 0, true);
			DeclareField(foxObject, f.dp(-253993774), NativeType.Decimal, 51, 0, true);
			DeclareField(foxObject, f.dp(-253989837), NativeType.Decimal, 52, 0, true);
			DeclareField(foxObject, f.dp(-253993730), NativeType.Decimal, 53, 0, true);
			DeclareField(foxObject, f.dp(-253987113), f.dp(-253990528), f.dp(-253989734), NativeType.String, 54, 100, true);
			DeclareField(foxObject, f.dp(-253987130), f.dp(-253990585), f.dp(-253989734), NativeType.String, 55, 64, true);
			DeclareField(foxObject, f.dp(-253993752), NativeType.Decimal, 56, 0, true);
			DeclareField(foxObject, f.dp(-253995199), NativeType.String, 57, false, 4095, true);
			DeclareField(foxObject, f.dp(-253993852), f.dp(-253990528), f.dp(-253993808), NativeType.String, 59, false, 100, true);
			DeclareField(foxObject, f.dp(-253993893), f.dp(-253990585), f.dp(-253993808), NativeType.String, 60, false, 159, true);
			DeclareField(foxObject, f.dp(-253996373), NativeType.Boolean, 61, false, 0, false);
			DeclareField(foxObject, f.dp(-253993915), NativeType.Boolean, 62, false, 0, false);
			DeclareField(foxObject, f.dp(-253997630), NativeType.Boolean, 63, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253993871), f.dp(-253990528), f.dp(-253993964), NativeType.String, 64, false, 100, true);
			DeclareField(foxObject, f.dp(-253993930), f.dp(-253990585), f.dp(-253993964), NativeType.String, 65, false, 3, true);
			DeclareField(foxObject, f.dp(-253993513), NativeType.String, 68, false, 29, true);
			DeclareField(foxObject, f.dp(-253995159), NativeType.Decimal, 69, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253985666), NativeType.String, 70, false, 38, true).Updateable = false;
			// Unlike AddEstimate, ObjectName is assigned the same f.dp value directly instead of
			// being copied from ArrayObject, so both lines must change together. The value is the
			// first argument of DeclareObject in AddCreditLineRet.
			QuickBooksDesktopMetadataField dataExtRetField = DeclareField(foxObject, f.dp(-253992309), f.dp(-253993525), NativeType.Array, 72, false, 0);
			dataExtRetField.ArrayObject = f.dp(-253993485);
			dataExtRetField.ObjectName = f.dp(-253993485);
			dataExtRetField.Array = true;
			dataExtRetField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
		}

		/// <summary>
		/// Declares the object that AddCredit's dataExtRetField names. Unlike the estimate and
		/// invoice lines, it declares its fields one by one instead of through DeclareFields. It
		/// also adds a virtual parent-id field that points back at the credit object.
		/// </summary>
		private void AddCreditLineRet()
		{
			QuickBooksDesktopMetadataObject fObject = DeclareObject(f.dp(-253993485), f.dp(-253996138), f.dp(-253993525), 1);
			fObject.AddTag = f.dp(-253993574);
			fObject.ModTag = f.dp(-253993598);
			fObject.IsLine = true;

			DeclareCustomFields(fObject);

			// GetField runs after DeclareCustomFields, and its result is used without a check, so
			// a field with this name must already be on the object. Its ApiName is then replaced,
			// and it becomes filterable at scope 0 with Equals only, not In.
			QuickBooksDesktopMetadataField lineIdField = (QuickBooksDesktopMetadataField)fObject.GetField(f.dp(-253985757));
			lineIdField.ApiName = f.dp(-253993558);
			lineIdField.Filterable = true;
			lineIdField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(f.dp(-253985318), null, QueryFilters.Equals, 0) };

			// The parent-id field is Virtual and marked IsParentId. It references the same value
			// that AddCredit passes to DeclareObject. Its Equals-only filter takes scope 1 and
			// uses the field's second argument, not its name.
			QuickBooksDesktopMetadataField parentIdField = DeclareField(fObject, f.dp(-253993638), f.dp(-253985344), NativeType.String, 3, 100);
			parentIdField.ReferncedObject = f.dp(-253996138);
			parentIdField.Virtual = true;
			parentIdField.IsParentId = true;
			parentIdField.Filterable = true;
			parentIdField.Filter = new ScopeFilter(1, 0) { Child = new SimpleFilter(f.dp(-253985344), null, QueryFilters.Equals, 0) };

			// The remaining fields run from ordinal 4 to 26 in single steps, with the same paired
			// second-argument pattern as the parent objects.
			DeclareField(fObject, f.dp(-253997020), f.dp(-253990528), f.dp(-253996585), NativeType.String, 4, false, 100, true);
			DeclareField(fObject, f.dp(-253996599), f.dp(-253990585), f.dp(-253996585), NativeType.String, 5, false, 159, true);
			DeclareField(fObject, f.dp(-253987808), NativeType.String, 6, false, 4095, true);
			DeclareField(fObject, f.dp(-253996550), NativeType.Decimal, 7, false, 0, true);
			DeclareField(fObject, f.dp(-253996565), NativeType.String, 8, false, 50, true);
			DeclareField(fObject, f.dp(-253996649), f.dp(-253990528), f.dp(-253996672), NativeType.String, 9, 100, true);
			DeclareField(fObject, f.dp(-253996632), f.dp(-253990585), f.dp(-253996672), NativeType.String, 10, 159, true);
			DeclareField(fObject, f.dp(-253996721), NativeType.Decimal, 11, false, 0, true);
			DeclareField(fObject, f.dp(-253993657), NativeType.Decimal, 12, false, 0, true);
			// This repeats AddCredit's reference pair with the same arguments and ReferncedObject,
			// at ordinals 13 and 14.
			DeclareField(fObject, f.dp(-253987097), f.dp(-253990528), f.dp(-253992176), NativeType.String, 13, false, 100, true).ReferncedObject = f.dp(-253987085);
			DeclareField(fObject, f.dp(-253987175), f.dp(-253990585), f.dp(-253992176), NativeType.String, 14, false, 159, true);
			DeclareField(fObject, f.dp(-253989888), NativeType.Decimal, 15, false, 0, true);
			DeclareField(fObject, f.dp(-253998588), f.dp(-253990528), f.dp(-253998546), NativeType.String, 16, false, 100, true);
			DeclareField(fObject, f.dp(-253998121), f.dp(-253990585), f.dp(-253998546), NativeType.String, 17, false, 159, true);
			DeclareField(fObject, f.dp(-253998081), f.dp(-253990528), f.dp(-253998111), NativeType.String, 18, false, 100, true);
			DeclareField(fObject, f.dp(-253998206), f.dp(-253990585), f.dp(-253998111), NativeType.String, 19, false, 159, true);
			DeclareField(fObject, f.dp(-254000244), NativeType.String, 20, false, 4095, true);
			DeclareField(fObject, f.dp(-253993611), NativeType.String, 21, false, 4095, true);
			DeclareField(fObject, f.dp(-253993627), NativeType.Date, 22, false, 0, true);
			DeclareField(fObject, f.dp(-253987340), f.dp(-253990528), f.dp(-253987425), NativeType.String, 23, false, 100, true);
			DeclareField(fObject, f.dp(-253987447), f.dp(-253990585), f.dp(-253987425), NativeType.String, 24, false, 159, true);
			DeclareField(fObject, f.dp(-253993709), NativeType.String, 25, false, 4095, true);
			DeclareField(fObject, f.dp(-253993722), NativeType.String, 26, false, 4095, true);
		}

		/// <summary>
		/// The six-argument DeclareObject receives false for every flag and -1 for the integer, and
		/// no filters are attached. Fields start at ordinal 1 and use the overloads without the
		/// bool before the length.
		/// </summary>
		private void AddLinkedTxn()
		{
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253993671), false, false, false, -1, false);

			DeclareField(foxObject, f.dp(-253993558), NativeType.String, 1, 100, true);
			// The field is declared as NativeType.Enum, and DeclareEnumValues fills in its allowed
			// values straight away, so it needs the returned field object.
			QuickBooksDesktopMetadataField typeField = DeclareField(foxObject, f.dp(-253993253), NativeType.Enum, 2, 100, true);
			DeclareEnumValues(typeField, f.dp(-253993267));
			// This reuses the paired arguments from AddCredit's first pair, but it references a
			// different object value, and its partner field keeps length 209.
			QuickBooksDesktopMetadataField referenceField = DeclareField(foxObject, f.dp(-253985327), f.dp(-253990528), f.dp(-253997047), NativeType.String, 3, 100, true);
			referenceField.ReferncedObject = f.dp(-253992161);
			DeclareField(foxObject, f.dp(-253997001), f.dp(-253990585), f.dp(-253997047), NativeType.String, 4, 209, true);
			DeclareField(foxObject, f.dp(-253995109), NativeType.Date, 5, 0, true);
			DeclareField(foxObject, f.dp(-253995089), NativeType.String, 6, 159, true);
			DeclareField(foxObject, f.dp(-253989888), NativeType.Amount, 7, 0, true);
			DeclareField(foxObject, f.dp(-253987113), f.dp(-253990528), f.dp(-253989734), NativeType.String, 8, 100, true);
			DeclareField(foxObject, f.dp(-253987130), f.dp(-253990585), f.dp(-253989734), NativeType.String, 9, 64, true);
			DeclareField(foxObject, f.dp(-253995159), NativeType.Decimal, 10, 0, true);
			DeclareField(foxObject, f.dp(-253996316), NativeType.Amount, 11, 0, true);
		}

		private void AddJournalEntry()
		{
			// The integer is 1 because only two scopes are used here: key at 0 and date at 1.
			QuickBooksDesktopMetadataObject foxObject = DeclareObject(f.dp(-253993060), true, true, true, 1, true);

			QuickBooksDesktopMetadataField keyField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3723637));
			keyField.Filterable = true;
			keyField.Filter = new ScopeFilter(0, 0) { Child = new SimpleFilter(f.dp(-253995394), null, QueryFilters.Equals | QueryFilters.In, 0) };

			QuickBooksDesktopMetadataField dateField = (QuickBooksDesktopMetadataField)foxObject.Fields.Single(x => x.Name == f.e(3727059));
			dateField.Filterable = true;
			// Both the ScopeFilter's first argument and the IntervalFilter's last argument are 1,
			// keeping the pairing seen in the other objects.
			dateField.Filter = new ScopeFilter(1, 0) { Child = new IntervalFilter(f.dp(-253990477), f.dp(-253990564), f.dp(-253995406), 1) };

			DeclareField(foxObject, f.dp(-253995500), NativeType.Integer, 4, 0, false);
			DeclareField(foxObject, f.dp(-253995109), NativeType.Date, 5, false, 0, false);
			DeclareField(foxObject, f.dp(-253999002), f.dp(-253990528), f.dp(-253999091), NativeType.String, 6, false, 100, false).ReferncedObject = f.dp(-253990514);
			DeclareField(foxObject, f.dp(-253999053), f.dp(-253990585), f.dp(-253999091), NativeType.String, 7, false, 159, false);
			DeclareField(foxObject, f.dp(-253995199), NativeType.String, 8, false, 4095, true);
			DeclareField(foxObject, f.dp(-253993074), NativeType.Amount, 9, 0, true);
			DeclareField(foxObject, f.dp(-253993029), NativeType.Amount, 10, 0, true);
			// The fields at ordinals 11, 14 and 15 share the third argument -253993147. Their
			// second arguments reuse values that appear as plain field names elsewhere here,
			// rather than the usual -253990528 and -253990585 pair.
			DeclareField(foxObject, f.dp(-253993126), f.dp(-253993558), f.dp(-253993147), NativeType.String, 11, false, 100, true);
			DeclareField(foxObject, f.dp(-253993105), f.dp(-253990528), f.dp(-253993197), NativeType.String, 12, false, 100, true);
			DeclareField(foxObject, f.dp(-253993166), f.dp(-253990585), f.dp(-253993197), NativeType.String, 13, false, 159, true);
			DeclareField(foxObject, f.dp(-253994796), f.dp(-253995199), f.dp(-253993147), NativeType.String, 14, false, 4095, true);
			DeclareField(foxObject, f.dp(-253994755), f.dp(-253989888), f.dp(-253993147), NativeType.Amount, 15, false, 0, true);
			DeclareField(foxObject, f.dp(-253987113), f.dp(-253990528), f.dp(-253989734), NativeType.String, 16, false, 100, true);
			DeclareField(foxObject, f.dp(-253987130), f.dp(-253990585), f.dp(-253989734), NativeType.String, 17, false, 64, true);
			DeclareField(foxObject, f.dp(-253995159), NativeType.Decimal, 18, false, 0, true).NotNullOrEmptyOnUpdate = true;
			DeclareField(foxObject, f.dp(-253985666), NativeType.String, 19, false, 38, true).Updateable = false;
			// As in AddCredit, ObjectName is given the same value directly instead of being copied
			// from ArrayObject, so both assignments must change together.
			QuickBooksDesktopMetadataField dataExtRetField = DeclareField(foxObject, f.dp(-253992309), f.dp(-253994780), NativeType.Array, 20, false, 0);
			dataExtRetField.ArrayObject = f.dp(-253994865);
			dataExtRetField.ObjectName = f.dp(-253994865);
			dataExtRetField.Array = true;
			dataExtRetField.IncludeElement = new QueryIncludeElement(f.dp(-253996845), 100);
		}

	}

}
