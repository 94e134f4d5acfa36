namespace Devart.Obreza.ConnectionProviders
{
    /// <summary>
    /// Represents a query column.
    /// </summary>
    public class QueryColumnModelDto
    {
        private string _tableName;
        private string _columnName;

        public QueryColumnModelDto()
        {
        }

        /// <summary>
        /// Name of a table source.
        /// </summary>
        public string TableName {
            get { return this._tableName; }
            set { this._tableName = value; }
        }

        /// <summary>
        /// Name of a table column.
        /// </summary>
        public string ColumnName {
            get { return this._columnName; }
            set { this._columnName = value; }
        }
    }
}
