/*
 * Turns the child elements nested inside a parent object's records into rows of their own.
 * ObjectName and RootListName name the root object, so the base set queries the parent. Retrieve
 * then walks each parent page, tags every nested element with the parent's id, and can narrow the
 * rows to one filtered element. It then replaces the iterator and count with the flattened list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
	internal class VirtualResultSet : QuickBooksDesktopResultSet
	{
		private string filterValue;
		private bool hasFilter;
		private bool isJoin;
		private string propertyName;
		private QuickBooksDesktopMetadataObject rootObject;
		private QuickBooksDesktopMetadataField rootPrimaryKey;
		private QuickBooksDesktopMetadataField virtualKey;
		private QuickBooksDesktopMetadataField virtualRef;
		private bool isinalternate;

		internal VirtualResultSet(SelectXmlQuery selectQuery, IParameters parameters, QuickBooksDesktopMetadataObject mdObject,
			IQuickBooksDesktopService service, FieldInfoCollection fields)
			: base(selectQuery, parameters, mdObject, service, fields)
		{
			rootObject = (QuickBooksDesktopMetadataObject)mdObject.Metadata.GetObject(mdObject.ParentObject);
			rootPrimaryKey = rootObject.GetPrimaryKey();
			virtualKey = mdObject.GetPrimaryKey();
			virtualRef = mdObject.GetParentKey();

			// Join mode is chosen when any field of this virtual object has DbType Time.
			isJoin = mdObject.Fields.Any(x => x.DbType == System.Data.DbType.Time);

			// In join mode the filter is matched on the child key, otherwise on the virtual
			// primary key.
			propertyName = isJoin ? mdObject.GetChildKey().ApiName : virtualKey.ApiName;

			// A literal FilterId wins over a parameter index, and an index of -1 means no
			// parameter.
			if(!string.IsNullOrEmpty(selectQuery.FilterId))
				filterValue = SelectXmlQuery.ParseSurrogateKey(selectQuery.FilterId, false);
			else if (selectQuery.FilterIdParamIndex > -1)
				filterValue = SelectXmlQuery.ParseSurrogateKey(Convert.ToString(parameters[selectQuery.FilterIdParamIndex].Value), false);
			hasFilter = !string.IsNullOrEmpty(filterValue);
			// Child rows get the parent's two edition-inactive values only when both fields exist
			// and the object isn't InventorySite.
			isinalternate = mdObject.FieldExists("inActiveInEdition") && mdObject.FieldExists("isInactiveInEdition") && mdObject.Name != "InventorySite";
		}

		protected override string ObjectName
		{
			get { return rootObject.Name; }
		}

		protected override string RootListName
		{
			get { return rootObject.Name + "Ret"; }
		}

		protected override bool Retrieve()
		{
			List<XElement> virtualResult;

			while (true)
			{
				// Each pass asks the base set for the next page of parent records, and false ends
				// the loop.
				var igotresult = base.Retrieve();
				if (!igotresult)
					break;

				virtualResult = new List<XElement>();
				while (iterator.MoveNext())
				{
					XElement parentElement = iterator.Current;

					string id = parentElement.Element(XName.Get(rootPrimaryKey.ApiName)).Value;
					IEnumerable<XElement> innerElements = parentElement.Elements(XName.Get(MdObject.AggregateField));
					if (innerElements != null && innerElements.Count() > 0)
					{
						foreach (var innerElement in innerElements)
						{
							string ikey = innerElement.Element(XName.Get(propertyName)).Value;

							if (isJoin)
							{

								innerElement.Add(new XElement(XName.Get(virtualRef.ApiName), id));
								// A join row gets a composite key of the parent id and child key,
								// so parent A with child key 7 gives A|7.
								innerElement.Add(new XElement(XName.Get(virtualKey.ApiName), id + "|" + ikey));

							}
							else
							{
								innerElement.Add(new XElement(XName.Get(virtualRef.ApiName), id));
							}
							if (isinalternate)
							{
								innerElement.Add(new XElement(XName.Get("isInactiveInEdition"), parentElement.Element(XName.Get("isInactiveInEdition")).Value));
								innerElement.Add(new XElement(XName.Get("inActiveInEdition"), parentElement.Element(XName.Get("inActiveInEdition")).Value));
							}
						}
						virtualResult.AddRange(innerElements);
					}
				}

				if (hasFilter && virtualResult.Count > 0)
				{
					// The match ignores case, and SingleOrDefault throws if two flattened rows
					// match.
					var element = virtualResult.SingleOrDefault(e => filterValue.Equals(e.Element(XName.Get(propertyName)).Value, System.StringComparison.OrdinalIgnoreCase));
					virtualResult = new List<XElement>();
					if (element != null)
						virtualResult.Add(element);
				}

				if (virtualResult.Count == 0)
				{
					// An empty page moves on to the next page while more pages remain.
					if (!moreResults)
						break;
					continue;
				}

				// With a filter, the single match stops any further paging.
				if (hasFilter)
					moreResults = false;

				// Swaps the parent page for the flattened rows and their count.
				iterator = virtualResult.GetEnumerator();
				count = virtualResult.Count;
				break;
			}
			return count > 0;
		}
	}
}
