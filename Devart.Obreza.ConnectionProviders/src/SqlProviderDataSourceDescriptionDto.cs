/*
 * A mutable property bag describing a data source's naming rules, size limits and syntax
 * characters. It does no validation or computation. Each property reads and writes its own backing
 * field.
 */
namespace Devart.Obreza.ConnectionProviders
{
    public class SqlProviderDataSourceDescriptionDto
    {
        /// <summary>
        /// String settings stay null until a caller assigns them, and nothing here supplies a
        /// default.
        /// </summary>
        private string _currentCatalog;
        /// <summary>
        /// False until set.
        /// </summary>
        private bool _schemaUsage;
        private string _currentSchema;
        private string _schemaTerm;
        private string _specialCharacters;
        private string _identifierCase;
        /// <summary>
        /// Name-length limits are plain ints with no range check. Zero is both the unset default
        /// and a value a caller could assign, so the two cannot be told apart here.
        /// </summary>
        private int _maxSchemaNameLength;
        private int _maxTableNameLength;
        private int _maxColumnNameLength;
        private int _maxProcedureNameLength;
        /// <summary>
        /// Size limits follow the same rules: any int, including negative values, is stored
        /// unchanged.
        /// </summary>
        private int _maxVarcharSize;
        private int _maxWVarcharSize;
        private int _maxVarbinarySize;
        private int _maxLongVarcharSize;
        private int _maxWLongVarcharSize;
        private int _maxLongVarbinarySize;
        /// <summary>
        /// Stays 0 until set.
        /// </summary>
        private int _maxColumnsInTable;
        /// <summary>
        /// Stored as a raw int. This class neither decodes nor checks its bits.
        /// </summary>
        private int _joinCapabilities;
        private string _nullCollation;
        /// <summary>
        /// Kept as a string rather than a char, so it may hold zero, one or several characters, or
        /// null.
        /// </summary>
        private string _identifierQuoteChar;
        /// <summary>
        /// Also a free-form string with no check on its content.
        /// </summary>
        private string _parameterPrefix;

        /// <summary>
        /// Leaves every field at its default: null strings, zero ints and false.
        /// </summary>
        public SqlProviderDataSourceDescriptionDto()
        {
        }

        public string CurrentCatalog
        {
            get { return this._currentCatalog; }
            set { this._currentCatalog = value; }
        }

        public bool SchemaUsage
        {
            get { return this._schemaUsage; }
            set { this._schemaUsage = value; }
        }

        public string CurrentSchema
        {
            get { return this._currentSchema; }
            set { this._currentSchema = value; }
        }

        public string SchemaTerm
        {
            get { return this._schemaTerm; }
            set { this._schemaTerm = value; }
        }

        public string SpecialCharacters
        {
            get { return this._specialCharacters; }
            set { this._specialCharacters = value; }
        }

        public string IdentifierCase
        {
            get { return this._identifierCase; }
            set { this._identifierCase = value; }
        }

        public int MaxSchemaNameLength
        {
            get { return this._maxSchemaNameLength; }
            set { this._maxSchemaNameLength = value; }
        }

        public int MaxTableNameLength
        {
            get { return this._maxTableNameLength; }
            set { this._maxTableNameLength = value; }
        }

        public int MaxColumnNameLength
        {
            get { return this._maxColumnNameLength; }
            set { this._maxColumnNameLength = value; }
        }

        public int MaxProcedureNameLength
        {
            get { return this._maxProcedureNameLength; }
            set { this._maxProcedureNameLength = value; }
        }

        public int MaxVarcharSize
        {
            get { return this._maxVarcharSize; }
            set { this._maxVarcharSize = value; }
        }

        public int MaxWVarcharSize
        {
            get { return this._maxWVarcharSize; }
            set { this._maxWVarcharSize = value; }
        }

        public int MaxVarbinarySize
        {
            get { return this._maxVarbinarySize; }
            set { this._maxVarbinarySize = value; }
        }

        public int MaxLongVarcharSize
        {
            get { return this._maxLongVarcharSize; }
            set { this._maxLongVarcharSize = value; }
        }

        public int MaxWLongVarcharSize
        {
            get { return this._maxWLongVarcharSize; }
            set { this._maxWLongVarcharSize = value; }
        }

        public int MaxLongVarbinarySize
        {
            get { return this._maxLongVarbinarySize; }
            set { this._maxLongVarbinarySize = value; }
        }

        public int MaxColumnsInTable
        {
            get { return this._maxColumnsInTable; }
            set { this._maxColumnsInTable = value; }
        }

        public int JoinCapabilities
        {
            get { return this._joinCapabilities; }
            set { this._joinCapabilities = value; }
        }

        public string NullCollation
        {
            get { return this._nullCollation; }
            set { this._nullCollation = value; }
        }

        public string IdentifierQuoteChar
        {
            get { return this._identifierQuoteChar; }
            set { this._identifierQuoteChar = value; }
        }

        public string ParameterPrefix
        {
            get { return this._parameterPrefix; }
            set { this._parameterPrefix = value; }
        }
    }
}
