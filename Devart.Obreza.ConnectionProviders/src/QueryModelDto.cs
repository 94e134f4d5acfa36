using System;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders
{
    /// <summary>
    /// Represents a model of an SQL query.
    /// </summary>
    public class QueryModelDto : ICloneable
    {
        private ResultColumnDto[] _columns;
        private FilterGroupDto _filter;
        private OrderByColumn[] _orderBy;
        private TableRefDto[] _sources;
        private bool _distinct;
        private int _limit;
        private int _offset;

        public QueryModelDto()
        {
        }

        /// <summary>
        /// Columns in the select clause of a query.
        /// </summary>
        public ResultColumnDto[] Columns {
            get { return this._columns; }
            set { this._columns = value; }
        }

        /// <summary>
        /// Condition in the where clause of a query.
        /// </summary>
        public FilterGroupDto Filter {
            get { return this._filter; }
            set { this._filter = value; }
        }

        /// <summary>
        /// Columns sort order.
        /// </summary>
        public OrderByColumn[] OrderBy {
            get { return this._orderBy; }
            set { this._orderBy = value; }
        }

        /// <summary>
        /// Table sources in the from clause of a query.
        /// </summary>
        public TableRefDto[] Sources {
            get { return this._sources; }
            set { this._sources = value; }
        }

        /// <summary>
        /// Value indicating whether only unique rows are required.
        /// </summary>
        public bool Distinct {
            get { return this._distinct; }
            set { this._distinct = value; }
        }

        /// <summary>
        /// Maximum number of rows to return.
        /// </summary>
        public int Limit {
            get { return this._limit; }
            set { this._limit = value; }
        }

        /// <summary>
        /// Number of rows to skip.
        /// </summary>
        public int Offset {
            get { return this._offset; }
            set { this._offset = value; }
        }

        public object Clone()
        {
            var rv = new QueryModelDto();
            rv.Distinct = this.Distinct;
            rv.Limit = this.Limit;
            rv.Offset = this.Offset;

            if (this.Columns != null)
                rv.Columns = this.Columns.Select(c => (ResultColumnDto)c.Clone()).ToArray();

            if (this.Sources != null)
                rv.Sources = this.Sources.Select(s => (TableRefDto)s.Clone()).ToArray();

            if (this.OrderBy != null)
                rv.OrderBy = this.OrderBy.Select(o => (OrderByColumn)o.Clone()).ToArray();

            if (this.Filter != null)
                rv.Filter = (FilterGroupDto)this.Filter.Clone();

            return rv;
        }
    }
}
