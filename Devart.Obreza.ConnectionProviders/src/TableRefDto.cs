/*
 * A mutable description of a table source in a query: its source, table, relation, label, joining
 * column, related table and column, and a child flag. Cloning copies every member into a new
 * instance. QueryModelDto.Clone relies on this when copying its Sources.
 */
using System;

namespace Devart.Obreza.ConnectionProviders
{
    public class TableRefDto : ICloneable
    {
        private string _source;
        private string _table;
        private string _relation;
        private string _label;
        private string _column;
        private string _relatedTable;
        private string _relatedColumn;
        /// <summary>
        /// False until set.
        /// </summary>
        private bool _isChild;

        public TableRefDto()
        {
        }

        public string Source {
            get { return this._source; }
            set { this._source = value; }
        }

        public string Table {
            get { return this._table; }
            set { this._table = value; }
        }

        public string Relation {
            get { return this._relation; }
            set { this._relation = value; }
        }

        public string Label {
            get { return this._label; }
            set { this._label = value; }
        }

        public string Column {
            get { return this._column; }
            set { this._column = value; }
        }

        public string RelatedTable {
            get { return this._relatedTable; }
            set { this._relatedTable = value; }
        }

        public string RelatedColumn {
            get { return this._relatedColumn; }
            set { this._relatedColumn = value; }
        }

        public bool IsChild {
            get { return this._isChild; }
            set { this._isChild = value; }
        }

        public object Clone()
        {
            // All members are strings or a bool, so a member-wise copy leaves the clone
            // independent of the original. Assigning a new value on one does not affect the other.
            var rv = new TableRefDto
                         {
                             Label = this.Label,
                             Source = this.Source,
                             Table = this.Table,
                             Relation = this.Relation,
                             Column = this.Column,
                             RelatedTable = this.RelatedTable,
                             RelatedColumn = this.RelatedColumn,
                             IsChild = this.IsChild
                         };

            return rv;
        }
    }
}
