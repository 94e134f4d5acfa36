namespace Devart.Obreza.ConnectionProviders
{
    public sealed class RelationDto : ObjectBaseDto
    {
        private string _column;
        private string _relatedTable;
        private string _relatedColumn;

        public RelationDto()
        {
        }

        /// <summary>
        /// Name of a table source column.
        /// </summary>
        public string Column
        {
            get { return this._column; }
            set { this._column = value; }
        }

        /// <summary>
        /// Name of a related table.
        /// </summary>
        public string RelatedTable
        {
            get { return this._relatedTable; }
            set { this._relatedTable = value; }
        }

        /// <summary>
        /// Name of a related table column.
        /// </summary>
        public string RelatedColumn
        {
            get { return this._relatedColumn; }
            set { this._relatedColumn = value; }
        }
    }
}
