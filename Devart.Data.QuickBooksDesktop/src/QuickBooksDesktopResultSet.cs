/*
 * Reads query results from the accounting service as XML and serves them row by row through the
 * base XML result set. Retrieve formats the query with the current parameters, parses the
 * response, descends to the object's return list and sets the iterator and count that the base
 * class reads. For iterator queries it passes the returned iterator id into the next request.
 * GetValueInternal maps each column through fieldMap to a child element, a nested path, or a group
 * of elements. That group is turned into a JSON array by reading it through a nested stub result
 * set of the related object. Two nested subclasses reuse the same column logic for XML already in
 * hand: one for modify responses and one for line-item arrays.
 */
namespace Devart.Data.QuickBooksDesktop
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using Newtonsoft.Json.Linq;
    using Devart.Connectivity;
    using Devart.Connectivity.Sql.Expressions;
    using System.Linq.Expressions;

    using C = Connectivity;

    internal class QuickBooksDesktopResultSet : XmlResultSetBase
    {
        public override System.Threading.Tasks.Task<bool> ReadAsync(System.Threading.CancellationToken cancellationToken = default) => System.Threading.Tasks.Task.FromResult(Read());

        private IQuickBooksDesktopService service;
        private SelectXmlQuery query;
        private C.IParameters parameters;

        private int max;
        private int limit;
        private int offset;
        /// <summary>
        /// Maps each column ordinal to its metadata field, resolved once by column name in the
        /// constructor; stays null in elements mode, where GetValueInternal never reads it.
        /// </summary>
        private Dictionary<int, QuickBooksDesktopMetadataField> fieldMap;
        /// <summary>
        /// True when the only column is an expression; rows then yield the element path added by
        /// Retrieve instead of field values.
        /// </summary>
        private bool elements;
        /// <summary>
        /// isIterative, iteratorId and first together decide whether a request starts a new
        /// iterator or continues the previous one.
        /// </summary>
        private bool isIterative;
        private string iteratorId;
        private bool first = true;
        private QuickBooksDesktopMetadataObject mdObject;
        protected QuickBooksDesktopMetadataObject MdObject
        {
            get { return mdObject; }
        }

        private void SetMdObject(QuickBooksDesktopMetadataObject value)
        {
            this.mdObject = value;
        }
        protected virtual string ObjectName
        {
            get { return MdObject.Name; }
        }
        /// <summary>
        /// Name of the response element under the messages element whose children are the rows;
        /// QuickBooksReturningResultSet overrides it.
        /// </summary>
        protected virtual string RootListName
        {
            get { return MdObject.Name + QueryStaticData.QueryRetRetSuffix; }
        }

        internal QuickBooksDesktopResultSet(SelectXmlQuery query, C.IParameters parameters, QuickBooksDesktopMetadataObject mdObject, IQuickBooksDesktopService service, Connectivity.FieldInfoCollection fieldsInfo)
            : base(fieldsInfo, -1)
        {
            this.service = service;
            this.query = query;
            this.parameters = parameters;
            this.SetMdObject(mdObject);

            this.max = -1;
            this.iteratorId = string.Empty;

            // Whether Retrieve fills the iterator parameters comes from the prepared query.
            this.isIterative = query.HasIterator;
            if (this.offset == -1)
                this.offset = 1;
            else
                this.offset++;

            if (this.limit == -1)
                this.limit = 100;
            else
            {
                this.max = this.limit;
                this.limit = Math.Min(this.max, 100);
            }

            // A single expression column switches to elements mode and skips building the field
            // map.
            if (fieldsInfo.Count == 1 && fieldsInfo[0].IsExpression)
            {
                this.elements = true;
                return;
            }

            // Column i is bound to the metadata field with the same name as FieldsInfo[i], cast to
            // the provider's field type.
            this.fieldMap = new Dictionary<int, QuickBooksDesktopMetadataField>(fieldsInfo.Count);
            for (int i = 0; i < fieldsInfo.Count; i++)
                this.fieldMap.Add(i, (QuickBooksDesktopMetadataField)mdObject.GetField(this.FieldsInfo[i].Name));
        }

        /// <summary>
        /// Builds a result set over XML that is already in hand, with no service, query or
        /// parameters; the subclasses that use it override Retrieve, since the inherited one calls
        /// service and formats query.
        /// </summary>
        internal QuickBooksDesktopResultSet(QuickBooksDesktopMetadataObject mdObject, Connectivity.FieldInfoCollection fieldsInfo)
            : base(fieldsInfo, -1)
        {
            this.SetMdObject(mdObject);

            if (fieldsInfo.Count == 1 && fieldsInfo[0].IsExpression)
            {
                this.elements = true;
                return;
            }

            this.fieldMap = new Dictionary<int, QuickBooksDesktopMetadataField>(fieldsInfo.Count);
            for (int i = 0; i < fieldsInfo.Count; i++)
                this.fieldMap.Add(i, (QuickBooksDesktopMetadataField)mdObject.GetField(this.FieldsInfo[i].Name));
        }

        /// <summary>
        /// Drops the service, field map and query references before the base class disposes its own
        /// state.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.service = null;
            this.fieldMap = null;
            this.query = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cell values are always read as strings from GetValueInternal and converted by the
        /// per-column converter built in InitializeConverters.
        /// </summary>
        public override decimal GetDecimal(int i)
        {
            return this.converters[i].GetDecimal(this.GetValueInternal(i));
        }

        public override double GetDouble(int i)
        {
            return this.converters[i].GetDouble(this.GetValueInternal(i));
        }

        public void Open()
        {
            Retrieve();
        }

        /// <summary>
        /// Parses decimal text with the invariant culture and allows surrounding whitespace, a sign,
        /// a decimal point, thousands separators and an exponent. For example, " -1,234.5 " gives
        /// -1234.5, with comma grouping and a dot decimal point. If that parse
        /// raises FormatException, the base converter handles the value instead.
        /// </summary>
        internal class QuickBooksDesktopBooleanConverter : DecimalConverter
        {
            internal QuickBooksDesktopBooleanConverter()
                : base()
            {
            }

            public override decimal GetDecimal(object value)
            {
                try
                {
                    return decimal.Parse((string)value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo);
                }
                catch (FormatException)
                {
                    return base.GetDecimal(value);
                }
            }
        }

        /// <summary>
        /// Every Decimal column shares one QuickBooksDesktopBooleanConverter instance; every other
        /// column gets the factory converter for its DbType.
        /// </summary>
        protected override void InitializeConverters()
        {
            DecimalConverter booleanConverter = new QuickBooksDesktopBooleanConverter();
            this.converters = new ConverterBase[this.FieldCount];
            for (int i = 0; i < this.FieldCount; i++)
            {
                if (this.FieldsInfo[i].DbType == DbType.Decimal)
                    this.converters[i] = booleanConverter;
                else
                    this.converters[i] = ConverterFactory.GetConverter(this.FieldsInfo[i].DbType);
            }
        }

        /// <summary>
        /// For iterator queries, the first call sends "Start" with an empty id and every later call
        /// sends "Continue" with the id taken from the previous response. The first flag flips
        /// here, so the order of calls matters.
        /// </summary>
        protected override bool Retrieve()
        {
            if (isIterative)
            {
                parameters["@iteratorId"].Value = first ? "Start" : "Continue";
                parameters["@iteratorIdValue"].Value = iteratorId;
                first = false;
            }
            // The service returns the raw response XML for the query text built from the current
            // parameter values.
            XDocument doc = XDocument.Parse(service.Retrieve((string)query.Format(parameters), ObjectName));

            XElement XmlResponse = null;
            int retCount = 0;
            if (doc != null)
            {
                XmlResponse = doc.Element(XName.Get(QueryStaticData.XmlElement));
                XmlResponse = XmlResponse.Element(XName.Get(QueryStaticData.QBXMLMsgsRsElement));
                XmlResponse = XmlResponse.Element(XName.Get(RootListName));
                if (isIterative)
                {
                    // The iterator id is kept for the next Retrieve. retCount comes from the
                    // RetCountElement attribute and is 0 when that attribute is absent.
                    XAttribute iteratorAttribute = XmlResponse.Attribute(XName.Get(QueryStaticData.IteratorIdElement));
                    iteratorId = iteratorAttribute != null ? iteratorAttribute.Value : string.Empty;
                    iteratorAttribute = XmlResponse.Attribute(XName.Get(QueryStaticData.RetCountElement));
                    retCount = iteratorAttribute != null ? Convert.ToInt32(iteratorAttribute.Value) : 0;
                }
                // In elements mode an extra child named after the object plus ListElement is
                // appended. Its ElementElement child holds the response's path attribute, or "*"
                // when there is none, and the iterator then returns it like any other row.
                if (this.elements)
                {
                    XAttribute attributePathName = XmlResponse.Attribute(XName.Get(QueryStaticData.PathElement));
                    string pathName = attributePathName != null ? attributePathName.Value : "*";
                    XElement el = new XElement(XName.Get(MdObject.Name + QueryStaticData.ListElement));
                    el.Add(new XElement(XName.Get(QueryStaticData.ElementElement), pathName));
                    XmlResponse.Add(el);
                }
            }

            if (XmlResponse == null)
            {
                this.moreResults = false;
                this.count = 0;
                this.eof = true;
            }
            else
            {
                // The iterator walks only the child elements, while count is the number of all
                // child nodes of the list element.
                this.iterator = XmlResponse.Nodes().OfType<XElement>().GetEnumerator();
                this.count = XmlResponse.Nodes().Count();
                // More pages are reported only when the iterator attribute reported a positive
                // count.
                this.moreResults = retCount > 0;
            }

            // True when the response list had at least one child node.
            return this.count > 0;
        }

        /// <summary>
        /// Resolves column i for the current element in one of three ways: a path through parent
        /// nodes, an array of matching children turned into JSON, or the text of one child element.
        /// </summary>
        protected override string GetValueInternal(int i)
        {
            string rValue = null;

            var node = iterator.Current;

            if (elements)
            {
                XElement el = node.Element(XName.Get(QueryStaticData.ElementElement));
                rValue = ConvertToStr(el);
            }
            else
            {
                var mdField = fieldMap[i];
                // Sub-fields not marked SimpleQuery are found by walking their parent nodes first.
                if (mdField.IsSubField && !mdField.SimpleQuery)
                    rValue = GetJSONString(node, mdField);
                else if (mdField.NativeType == (int)NativeType.Array)
                {
                    // ApiName may list several element names separated by '|'. Direct children
                    // with any of those names, in document order, form one JSON array; with "A|B",
                    // both A and B children are collected.
                    var apiNames = mdField.ApiName.Split('|');
                    var nodelist = node.Elements().Where(x => apiNames.Contains(x.Name.LocalName));
                    rValue = GetJsonString(mdField, nodelist.ToArray());
                }
                else
                {
                    // A plain column is the text of the child element named ApiName.
                    var childNode = node.Element(XName.Get(mdField.ApiName));
                    rValue = ConvertToStr(childNode, mdField);
                }
            }
            return rValue;
        }

        /// <summary>
        /// Returns the element's text, or null when the element is missing or its text is empty.
        /// </summary>
        protected string ConvertToStr(XElement node, QuickBooksDesktopMetadataField mdField = null)
        {
            if (node != null && !string.IsNullOrEmpty(node.Value))
                return node.Value;

            return null;
        }

        /// <summary>
        /// Descends one level per entry of ParentNodes, in order, and returns null as soon as a
        /// level is missing. For LineDesc and LineItemDesc, each level's element name is the parent
        /// name plus LineCountElement. The field is then read as a JSON array or as a single
        /// child's text.
        /// </summary>
        private string GetJSONString(XElement node, QuickBooksDesktopMetadataField mdField)
        {
            foreach (var parent in mdField.ParentNodes)
            {
                if (mdField.ApiName == "LineDesc" || mdField.ApiName == "LineItemDesc")
                {
                    node = node.Element(XName.Get(parent + QueryStaticData.LineCountElement));

                }
                else
                {
                    node = node.Element(XName.Get(parent));
                }

                if (node == null)
                    return null;
            }
            if (mdField.NativeType == (int)NativeType.Array)
            {
                var nodelist = node.Elements(XName.Get(mdField.ApiName));
                return GetJsonString(mdField, nodelist.ToArray());

            }
            else
            {
                var nodeChild = node.Element(XName.Get(mdField.ApiName));
                return ConvertToStr(nodeChild, mdField);
            }
        }

        protected bool IsArrayField(int i)
        {
            return fieldMap[i].NativeType == (int)NativeType.Array;
        }


        /// <summary>
        /// Returns null rather than an empty array when no elements match. The related object is
        /// looked up by ArrayObject in the same metadata, and each element is read as one row of
        /// that object with all of its fields as columns.
        /// </summary>
        private string GetJsonString(QuickBooksDesktopMetadataField mdField, XElement[] nodelist)
        {
            if (nodelist == null || nodelist.Length == 0)
                return null;


            JArray rArray = new JArray();

            var relatedObject = (QuickBooksDesktopMetadataObject)mdField.Parent.Metadata.GetObject(mdField.ArrayObject);

            using (var stubResultSet = new QuickBooksStubResultSet(relatedObject, nodelist))
            {
                while (stubResultSet.Read())
                {
                    var jObject = new JObject();
                    bool isAdded = false;
                    for (int i = 0; i < stubResultSet.FieldCount; i++)
                    {
                        if (!stubResultSet.IsDBNull(i))
                        {
                            // Array columns of the related object are already JSON text produced
                            // by this same method, so they are parsed and nested; this recursion
                            // handles lines within lines.
                            if (stubResultSet.FieldsInfo[i].IsArray)
                            {
                                jObject.Add(stubResultSet.GetName(i), (JToken)JArray.Parse((string)stubResultSet.GetString(i)));
                            }
                            else
                            {
                                jObject.Add(stubResultSet.GetName(i), new JValue(stubResultSet.GetValue(i)));
                            }

                            isAdded = true;
                        }
                        else if (stubResultSet.IsLineTypeIndex == i)
                        {
                            if (stubResultSet.FieldsInfo[i].DbType == DbType.Boolean)
                            {
                                jObject.Add(stubResultSet.GetName(i), Convert.ToBoolean(stubResultSet.LineType));

                            }
                            else
                            {
                                jObject.Add(stubResultSet.GetName(i), (JToken)stubResultSet.LineType);
                            }
                        }
                    }

                    // A row is kept only if at least one ordinary column had a value, so a row
                    // holding only the line type is dropped.
                    if (isAdded)
                    {
                        rArray.Add(jObject);
                    }
                }
            }

            // Serialized with Json.NET's default JArray.ToString formatting.
            return rArray.ToString();

        }

        /// <summary>
        /// Rows taken from modify responses already received. All documents are parsed in the
        /// constructor and their return-list children are joined, so Retrieve has nothing to fetch.
        /// </summary>
        internal class QuickBooksReturningResultSet : QuickBooksDesktopResultSet
        {
            private bool trueok;

            public QuickBooksReturningResultSet(QuickBooksDesktopMetadataObject mdObject, FieldInfoCollection fieldsInfo, string[] xmlNodes, bool trueok) : base(mdObject, fieldsInfo)
            {
                // Must be set before GetNodes runs, because GetNodes resolves RootListName, which
                // reads trueok.
                this.trueok = trueok;

                var nodes = GetNodes(xmlNodes);

                this.iterator = nodes.GetEnumerator();
                this.count = nodes.Count;
                this.moreResults = false;
            }

            /// <summary>
            /// trueok selects which suffix names the list element to read from each response.
            /// </summary>
            protected override string RootListName
            {
                get { return MdObject.Name + (this.trueok ? QueryStaticData.QueryModRetSuffix : QueryStaticData.QueryModQueryRqSuffix); }
            }

            protected override bool Retrieve()
            {
                // Since we get all values in constructor
                return true;
            }

            /// <summary>
            /// Each string is a complete response document; the children of each document's return
            /// list are appended in input order.
            /// </summary>
            private List<XElement> GetNodes(string[] xmlNodes)
            {
                List<XElement> list = new List<XElement>();
                foreach (var xmlString in xmlNodes)
                {
                    XDocument doc = XDocument.Parse(xmlString);
                    XElement xmlResponse = doc.Element(XName.Get(QueryStaticData.XmlElement));
                    xmlResponse = xmlResponse.Element(XName.Get(QueryStaticData.QBXMLMsgsRsElement));
                    xmlResponse = xmlResponse.Element(XName.Get(RootListName));
                    list.AddRange(xmlResponse.Nodes().OfType<XElement>());
                }

                return list;
            }
        }

        /// <summary>
        /// Rows taken from a given set of elements, with all fields of the related object as
        /// columns. GetJsonString uses it to turn nested line items into JSON objects.
        /// </summary>
        internal class QuickBooksStubResultSet : QuickBooksDesktopResultSet
        {
            private string lineTypeName;
            private string lineType;
            private int isLineTypeIndex;

            internal QuickBooksStubResultSet(QuickBooksDesktopMetadataObject mdObject, XElement[] nodes) : base(mdObject, ShimUtils.CreateFieldInfoCollection(mdObject.Fields))
            {
                this.iterator = nodes.OfType<XElement>().GetEnumerator();
                this.count = nodes.Count();
                this.moreResults = false;
                this.SetIsLineTypeIndex(-1);
                // For line objects whose AggregateField has a second '|' part, that part names the
                // element tag that marks a distinct line kind. The index of the "IsTrue" column is
                // also recorded; Single throws unless exactly one column has that name.
                if (mdObject.IsLine)
                {
                    var part = mdObject.AggregateField.Split('|');
                    if (part.Length > 1)
                    {
                        this.lineTypeName = part[1];
                        this.SetIsLineTypeIndex(this.FieldsInfo.IndexOf(this.FieldsInfo.Single(x => x.Name == "IsTrue")));
                    }
                }
            }

            public string LineType
            {
                get { return this.lineType; }
            }

            private void SetLineType(string value)
            {
                this.lineType = value;
            }

            public int IsLineTypeIndex
            {
                get { return this.isLineTypeIndex; }
            }

            private void SetIsLineTypeIndex(int value)
            {
                this.isLineTypeIndex = value;
            }

            protected override bool Retrieve()
            {
                return true;
            }

            /// <summary>
            /// After each successful move, LineType is set by comparing the current element's tag
            /// with lineTypeName. For BillExpenseLine, a match gives "BillCreditExpenseLine" and
            /// any other tag gives "BillCreditItemLine"; for other objects, a non-matching tag
            /// gives the object's own name.
            /// </summary>
            protected override bool MoveNext()
            {
                bool x = base.MoveNext();
                if (x && !string.IsNullOrEmpty(this.lineTypeName))
                {
                    if (iterator.Current.Name.LocalName == this.lineTypeName)
                    {

                        this.SetLineType(this.MdObject.Name == "BillExpenseLine" ? "BillCreditExpenseLine" : QueryStaticData.QueryModQueryRqSuffix);
                        return x;
                    }

                    this.SetLineType(this.MdObject.Name == "BillExpenseLine" ? "BillCreditItemLine" : this.MdObject.Name);
                }
                return x;
            }
        }
    }
}
