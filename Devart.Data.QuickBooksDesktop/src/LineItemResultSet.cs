/*
 * Turns each parent transaction returned by the base result set into separate line rows. The
 * constructor resolves the parent object, the keys and an optional id filter. Retrieve then pages
 * through the base, takes the aggregate and head child elements out of each parent and stamps each
 * with the parent's key and optional class and head info. It narrows them to the filtered id and
 * swaps in an iterator over these rows. ObjectName and RootListName point the base query at the
 * parent object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Devart.Connectivity;

namespace Devart.Data.QuickBooksDesktop
{
    internal class LineItemResultSet : QuickBooksDesktopResultSet
    {
        #region Fields
        private QuickBooksDesktopMetadataObject parentObject;
        private QuickBooksDesktopMetadataField parentKey;
        private QuickBooksDesktopMetadataField primaryKey;
        private QuickBooksDesktopMetadataField parentRef;
        private string filterId;
        private bool hasFilter;
        private string aggregateTag;
        private string headTag;
        private bool hasHeadInfo;
        private string classesTag;
        #endregion Fields

        #region Constructor
        internal LineItemResultSet(SelectXmlQuery query, IParameters parameters, QuickBooksDesktopMetadataObject metadataObject, IQuickBooksDesktopService service, FieldInfoCollection fieldInfos) :
            base(query, parameters, metadataObject, service, fieldInfos)
        {
            // The line object is queried through its parent, so parentKey is read from each parent
            // element and copied to each row under the line's parentRef name.
            parentObject = (QuickBooksDesktopMetadataObject)metadataObject.Metadata.GetObject(metadataObject.ParentObject);
            parentKey = parentObject.GetPrimaryKey();
            primaryKey = metadataObject.GetPrimaryKey();
            parentRef = metadataObject.GetParentKey();

            // A literal FilterId takes precedence over a parameter; FilterIdParamIndex of -1 means
            // there is no parameter, and an empty parsed id leaves hasFilter false.
            if (!string.IsNullOrEmpty(query.FilterId))
                filterId = SelectXmlQuery.ParseSurrogateKey(query.FilterId, false);
            else
            if (query.FilterIdParamIndex > -1)
                filterId = SelectXmlQuery.ParseSurrogateKey(Convert.ToString(parameters[query.FilterIdParamIndex].Value), false);
            hasFilter = !string.IsNullOrEmpty(filterId);

            // AggregateField names the line tag and, after a '|', the head tag: "A|B" gives
            // aggregateTag A and headTag B, while "A" alone makes headTag the object's own name.
            string[] split = MdObject.AggregateField.Split('|');
            aggregateTag = split[0];
            headTag = split.Length > 1 ? split[1] : MdObject.Name;

            hasHeadInfo = metadataObject.FieldExists("LineItemTnxLineID")
                && metadataObject.FieldExists("LineItemParentTxdId");
            // classesTag is "ClassesTag" when the metadata has such a field and null otherwise;
            // SingleOrDefault throws on duplicates.
            string classesTag = metadataObject.Fields.SingleOrDefault(f => f.Name == "ClassesTag")?.Name;
            this.classesTag = classesTag;
        }
        #endregion Constructor

        #region Overrides
        protected override string ObjectName => parentObject.Name;
        protected override string RootListName => (parentObject.Name + QueryStaticData.QueryRetRetSuffix);
        /// <summary>
        /// Reads base pages until one yields line rows or no more results remain, so an empty page
        /// does not end the read early.
        /// </summary>
        protected override bool Retrieve()
        {
            var items = new List<XElement>();
            while (true)
            {
                if (!base.Retrieve())
                    break;
                items = new List<XElement>();
                while (iterator.MoveNext())
                {
                    XElement current = iterator.Current;
                    string parentValue = current.Element(XName.Get(parentKey.ApiName)).Value;
                    IEnumerable<XElement> rows = current.Elements().Where(e => e.Name == aggregateTag || e.Name == headTag);
                    if (rows != null && rows.Count() > 0)
                    {
                        foreach (XElement row in rows)
                        {
                            row.Add(new XElement(XName.Get(parentRef.ApiName), parentValue));
                            if (!string.IsNullOrEmpty(classesTag))
                            {
                                // Invoice rows get a string marker, HEAD|Invoice|LINE for the head
                                // row and LINE|Invoice for lines. Other objects get a true/false
                                // head flag, and their head rows copy the parent's
                                // HeadDescription, which is empty when absent.
                                if (MdObject.Name == "Invoice")
                                    row.Add(new XElement(XName.Get(classesTag), row.Name == headTag ? "HEAD|Invoice|LINE" : "LINE|Invoice"));
                                else
                                {
                                    row.Add(new XElement(XName.Get(classesTag), row.Name == headTag));
                                    if (row.Name == headTag)
                                        row.Add(new XElement(XName.Get("HeadDescription"), current.Element(XName.Get("HeadDescription"))?.Value));
                                }
                            }
                            if (hasHeadInfo)
                            {
                                // Both head fields must be present on each parent element once the
                                // metadata declares them, since a missing element makes .Value
                                // throw.
                                row.Add(new XElement(XName.Get("LineItemTnxLineID"), current.Element(XName.Get("LineItemTnxLineID")).Value));
                                row.Add(new XElement(XName.Get("LineItemParentTxdId"), current.Element(XName.Get("LineItemParentTxdId")).Value));
                            }
                        }
                        items.AddRange(rows);
                    }
                }

                // Keeps only the row whose primary key equals filterId, ignoring case. More than
                // one match throws, and no match empties the page so the loop reads on.
                if (hasFilter && items.Count > 0)
                {
                    XElement item = items.SingleOrDefault(e => filterId.Equals(e.Element(XName.Get(primaryKey.ApiName)).Value, System.StringComparison.OrdinalIgnoreCase));
                    items = new List<XElement>();
                    if (item != null)
                        items.Add(item);
                }

                if (items.Count > 0)
                {
                    if (hasFilter)
                        moreResults = false;

                    // The base iterator and count are replaced so reads come from the line rows,
                    // not from the parent elements.
                    iterator = items.GetEnumerator();
                    count = items.Count;
                    break;
                }
                else if (!moreResults)
                    break;
            }

            return count > 0;
        }
        #endregion Overrides
    }
}
