/*
 * Adapts the shared Devart ADO.NET provider base to Oracle by supplying the Oracle connection
 * provider, script component and bulk loader, and by mapping one Oracle error code to a provider
 * error. The SQL generator comes from a stored version label when one matches; otherwise a pooled
 * connection is borrowed to ask the server. CompareFields decides whether a source field fits an
 * Oracle target field, returning 0 when it fits, 1 for listed wider sources and -1 otherwise.
 * Inserts read their returning values back from the command parameters, and the data source
 * description reports name and size limits that depend on the server version.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;
using Devart.Common;
using Devart.Data.Oracle;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;
using Devart.Obreza.Providers;
using Devart.Obreza.Providers.AdoNet;

namespace Devart.Obreza.Providers.AdoNet.Databases
{
    /// <summary>
    /// Overrides of the base provider's hooks; the base decides when each one is called, and no
    /// override here keeps its own state.
    /// </summary>
    public class OracleProvider : DevartDatabaseAdoNetProvider
    {
        /// <summary>
        /// Aliases the connection type constant of OracleConnectionProvider, so this provider and
        /// its connection provider share one type name.
        /// </summary>
        public const string TypeName = OracleConnectionProvider.ConnectionType;

        /// <summary>
        /// Takes the provider parameters unchanged and hands them to the base, which fills the
        /// connectionProperties used by GetSqlGenerator.
        /// </summary>
        public OracleProvider(IDictionary<string, object> parameters)
            : base(parameters)
        {
        }

        protected override AdoNetConnectionProvider GetConnectionProvider()
        {
            // Returns a new OracleConnectionProvider on each call rather than a cached one.
            return new OracleConnectionProvider();
        }

        protected override ISQLGenerator GetSqlGenerator()
        {
            // Reads the version value stored in the connection properties, with null as the
            // default, so a missing entry falls through the switch.
            var version = this.connectionProperties.GetOrDefault<string>("", null);
            // A known label returns a shared static generator instance without opening any
            // connection; labels are matched exactly and case-sensitively.
            switch (version)
            {
                case "Oracle 9i":
                    return ConnectionProviders.AdoNet.Database.SQLGenerators.OracleSQLGenerator.Instance9R2;
                case "Oracle 10":
                    return ConnectionProviders.AdoNet.Database.SQLGenerators.OracleSQLGenerator.Instance10;
                case "Oracle 12":
                    return ConnectionProviders.AdoNet.Database.SQLGenerators.OracleSQLGenerator.Instance12R1;
                case "Oracle 12 R2":
                    return ConnectionProviders.AdoNet.Database.SQLGenerators.OracleSQLGenerator.Instance12R2;
            }

            // No label matched, so a live connection is needed to let the connection provider pick
            // the generator from the server itself.
            var iConnection = this.AcquireConnection();
            try
            {
                return ConnectionProvider.GetSqlGenerator(iConnection.Connection);
            }
            finally
            {
                // Clears IsBusy under a lock on the connection object, inside finally, so the
                // connection is marked free even when GetSqlGenerator throws.
                lock (iConnection)
                    iConnection.IsBusy = false;
            }
        }

        protected override DbScript CreateScriptComponent()
        {
            // Scripts for this provider run through the Oracle-specific OracleScript component.
            return new OracleScript();
        }

        protected override bool IsCaseSensitive
        {
            get
            {
                // Always true, so the base treats Oracle identifiers as case-sensitive.
                return true;
            }
        }

        protected override ProviderErrorCodes GetProviderErrorCode(Exception ex)
        {
            // Only an OracleException whose Code is 1008 becomes InvalidOperation; every other
            // exception, including other Oracle codes, goes to the base mapping.
            if (ex is OracleException && ((OracleException)ex).Code == 1008)
                return ProviderErrorCodes.InvalidOperation;
            return base.GetProviderErrorCode(ex);
        }

        public override DbLoader CreateBatchInsertLoader(DbConnection connection)
        {
            // The cast throws InvalidCastException when the caller passes a connection that is not
            // an OracleConnection.
            var oracleConnection = (OracleConnection)connection;

            var oracleLoader = new OracleLoader();
            oracleLoader.Connection = oracleConnection;
            // int.MaxValue as BatchSize puts no practical row limit on a batch.
            oracleLoader.BatchSize = int.MaxValue;
            // Options and the error handler are set only for Direct connections; in other modes
            // the loader keeps its default options and has no handler.
            if (oracleConnection.Direct)
            {
                oracleLoader.Options = OracleLoaderOptions.NullIfStringEmpty | OracleLoaderOptions.MapByPosition;
                oracleLoader.Error += Oracle_LoaderError;
            }

            return oracleLoader;
        }

        /// <summary>
        /// Sets Ignore only for error code 2298; any other loader error is left for the loader to
        /// handle as usual.
        /// </summary>
        private void Oracle_LoaderError(object sender, OracleLoaderErrorEventArgs e)
        {
            // -- ORA-02298: cannot validate (string.string) - parent keys not found
            if (e.Exception.Code == 2298)
                e.Ignore = true;
        }

        protected override async Task<IObjectReader> InsertAndReadReturningValues(AdoNetProvider.InternalConnection connection, DbCommand insertCommand, string[] returning, ObjectReaderSchema returningSchema = null)
        {
            // Runs the insert first; the returning values are read afterwards from the command's
            // parameter values, not from a result set.
            await insertCommand.ExecuteNonQueryAsync().ConfigureAwait(false);

            var dictionary = new System.Collections.Generic.Dictionary<object, object>();
            var schema = new ObjectReaderSchema();

            // A non-empty caller schema is copied whole and used as the result schema, and no
            // fields are then inferred from parameters.
            if (returningSchema != null && !returningSchema.IsEmpty)
            {
                schema.Fields.AddRange(returningSchema.Fields);
            }

            // Each returning column is matched to the first parameter whose SourceColumn equals it
            // exactly; a column with no such parameter is silently left out of the result.
            foreach (var column in returning)
            {
                DbParameter parameter = null;
                foreach (DbParameter p in insertCommand.Parameters)
                {
                    if (p.SourceColumn == column)
                    {
                        parameter = p;
                        break;
                    }
                }

                if (parameter != null)
                {
                    if (returningSchema == null || returningSchema.IsEmpty)
                    {
                        // With no usable caller schema, each field type is derived from the
                        // parameter's DbType through the provider data type mapping.
                        schema.Add(parameter.SourceColumn, AdoNetProviderExtensions.ToObjectReaderFieldType(ProviderDataTypeUtils.DbTypeToProviderDataType(parameter.DbType)));
                    }

                    // Dictionary.Add throws ArgumentException if the same column appears twice in
                    // returning.
                    dictionary.Add(parameter.SourceColumn, parameter.Value);
                }
            }

            return new DictionaryObjectReader(dictionary) { Schema = schema };
        }

        protected override int CompareFields(FieldDto target, FieldDto source)
        {
            // Fields with different names (exact, case-sensitive match) or a different PrimaryKey
            // flag give -1 at once, and the type switch is skipped.
            var comparisonResult = string.Equals(source.Name, target.Name) && source.PrimaryKey == target.PrimaryKey ? 0 : -1;
            if (comparisonResult == 0)
            {
                ProviderDataType dataType = target.DataType;
                // A Float target with positive precision and scale is compared as Numeric unless
                // it has exactly precision 126 and scale 129; for example Float(10,2) goes to the
                // Numeric branch.
                if (dataType == ProviderDataType.Float && (target.Precision > 0) && (target.Scale > 0))
                {
                    if (target.Precision != 126 || target.Scale != 129)
                    {
                        dataType = ProviderDataType.Numeric;
                    }
                }

                switch (dataType)
                {
                    case ProviderDataType.TinyInt:
                        // A Bit source fits a TinyInt target only when the target is precision 1,
                        // scale 0, and this case returns 0 at once.
                        if (source.DataType == ProviderDataType.Bit && target.Precision == 1 && target.Scale == 0)
                            return 0;
                        // Integer cases follow one pattern: a source no wider than the target
                        // gives 0, a wider integer source gives 1, anything else -1; for example
                        // SmallInt into TinyInt gives 1.
                        if (source.DataType == ProviderDataType.TinyInt || source.DataType == ProviderDataType.TinyIntUnsigned)
                        {
                            comparisonResult = 0;
                        }
                        else if (source.DataType == ProviderDataType.SmallInt || source.DataType == ProviderDataType.SmallIntUnsigned ||
                                 source.DataType == ProviderDataType.Int || source.DataType == ProviderDataType.IntUnsigned ||
                                 source.DataType == ProviderDataType.BigInt)
                        {
                            comparisonResult = 1;
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.SmallInt:
                        if (source.DataType == ProviderDataType.TinyInt || source.DataType == ProviderDataType.TinyIntUnsigned ||
                            source.DataType == ProviderDataType.SmallInt || source.DataType == ProviderDataType.SmallIntUnsigned)
                        {
                            comparisonResult = 0;
                        }
                        else if (source.DataType == ProviderDataType.Int || source.DataType == ProviderDataType.IntUnsigned ||
                                 source.DataType == ProviderDataType.BigInt)
                        {
                            comparisonResult = 1;
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.Int:
                        if (source.DataType == ProviderDataType.TinyInt || source.DataType == ProviderDataType.TinyIntUnsigned ||
                            source.DataType == ProviderDataType.SmallInt || source.DataType == ProviderDataType.SmallIntUnsigned ||
                            source.DataType == ProviderDataType.Int || source.DataType == ProviderDataType.IntUnsigned)
                        {
                            comparisonResult = 0;
                        }
                        else if (source.DataType == ProviderDataType.BigInt)
                        {
                            comparisonResult = 1;
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.BigInt:
                        if (source.DataType == ProviderDataType.TinyInt || source.DataType == ProviderDataType.TinyIntUnsigned ||
                            source.DataType == ProviderDataType.SmallInt || source.DataType == ProviderDataType.SmallIntUnsigned ||
                            source.DataType == ProviderDataType.Int || source.DataType == ProviderDataType.IntUnsigned ||
                            source.DataType == ProviderDataType.BigInt)
                        {
                            comparisonResult = 0;
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.Real:
                        if (source.DataType == ProviderDataType.Real)
                            comparisonResult = 0;
                        else if (source.DataType == ProviderDataType.Float)
                            comparisonResult = 1;
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.Float:
                        // A Numeric, Decimal or Currency source fits a Float target only when its
                        // precision is 0 or less, 16 or more, or its scale is non-zero;
                        // Decimal(10,0) gives -1, Decimal(10,2) gives 0.
                        comparisonResult = source.DataType == ProviderDataType.Float || source.DataType == ProviderDataType.Real ||
                                            ((source.DataType == ProviderDataType.Numeric || source.DataType == ProviderDataType.Decimal || source.DataType == ProviderDataType.Currency) &&
                                            (source.Precision <= 0 || source.Precision >= 16 || source.Scale != 0)) ? 0 : -1;
                        break;
                    case ProviderDataType.Numeric:
                        // An unsigned BigInt source fits only a Numeric target of exactly
                        // precision 20 and scale 0.
                        if (source.DataType == ProviderDataType.BigIntUnsigned && target.Precision == 20 && target.Scale == 0)
                            return 0;
                        if (source.DataType == ProviderDataType.Numeric || source.DataType == ProviderDataType.Decimal ||
                            source.DataType == ProviderDataType.Currency)
                        {
                            var targetPrecision = source.Precision;
                            var targetScale = source.Scale;
                            // A source with no precision and no positive scale is treated as
                            // precision 28, scale 10; other sources are first adjusted by
                            // CorrectWithSSISFacets.
                            if (targetPrecision == 0 && targetScale <= 0)
                            {
                                targetPrecision = 28;
                                targetScale = 10;
                            }
                            else
                            {
                                this.CorrectWithSSISFacets(source.DataType, ref targetPrecision, ref targetScale);
                            }
                            // Fits when neither precision nor scale exceeds the target; for
                            // example 28,10 into 38,10 gives 0.
                            if (targetPrecision <= target.Precision && targetScale <= target.Scale)
                            {
                                comparisonResult = 0;
                            }
                            else
                            {
                                // Otherwise the sign comes from comparing the excesses: 28,10 into
                                // 20,5 gives differences 8 and 5, so 1; 28,10 into 30,5 gives -2
                                // and 5, so -1.
                                var precisionDif = targetPrecision - target.Precision;
                                var scaleDif = targetScale - target.Scale;
                                comparisonResult = precisionDif < scaleDif ? -1 : 1;
                            }
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.Date:
                        // TimeStamp sources, with or without time zone, fit a Date target
                        // directly.
                        if (source.DataType == ProviderDataType.TimeStamp || source.DataType == ProviderDataType.TimeStampWithTimeZone)
                        {
                            comparisonResult = 0;
                        }
                        else if (source.DataType == ProviderDataType.Date || source.DataType == ProviderDataType.DateTime2)
                        {
                            OracleDbType oracleDbType;
                            // Date and DateTime2 sources give 1 only when the target's NativeType
                            // parses (case-sensitively) as OracleDbType.TimeStampLTZ, and 0
                            // otherwise.
                            comparisonResult = Enum.TryParse(target.NativeType, out oracleDbType) && oracleDbType == OracleDbType.TimeStampLTZ ? 1 : 0;
                        }
                        else
                            comparisonResult = -1;
                        break;
                    case ProviderDataType.DateTime2:
                        comparisonResult = source.DataType == ProviderDataType.Date || source.DataType == ProviderDataType.TimeStamp ||
                                           source.DataType == ProviderDataType.DateTime2 || source.DataType == ProviderDataType.TimeStampWithTimeZone ? 0 : -1;
                        break;
                    case ProviderDataType.Char:
                        if (source.DataType == ProviderDataType.VarChar || source.DataType == ProviderDataType.NVarChar)
                        {
                            // A VarChar or NVarChar source fits a Char target only when the target
                            // length is exactly 400, and this case returns at once.
                            return target.Length != 400 ? -1 : 0;
                        }
                        else if (source.DataType == ProviderDataType.Char || source.DataType == ProviderDataType.NChar)
                        {
                            // For fixed-length sources, a longer source up to 2000 gives 1 and
                            // beyond that -1; for example a Char(50) source into Char(10) gives 1,
                            // and Char(3000) gives -1.
                            if (source.Length <= target.Length)
                                comparisonResult = 0;
                            else if (source.Length <= 2000)
                                comparisonResult = 1;
                            else
                                comparisonResult = -1;
                        }
                        break;
                    case ProviderDataType.LongVarChar:
                        comparisonResult = source.DataType == ProviderDataType.LongVarChar || source.DataType == ProviderDataType.LongNVarChar ||
                                            source.DataType == ProviderDataType.Char || source.DataType == ProviderDataType.NChar ? 0 : -1;
                        break;
                    case ProviderDataType.LongVarBinary:
                        comparisonResult = source.DataType == ProviderDataType.LongVarBinary || source.DataType == ProviderDataType.Binary ? 0 : -1;
                        break;
                    default:
                        // Types without their own case fit only a source of the identical data
                        // type.
                        comparisonResult = dataType == source.DataType ? 0 : -1;
                        break;
                }
            }
            return comparisonResult;
        }

        protected override SqlProviderDataSourceDescriptionDto GetDataSourceDescription(DbConnection connection)
        {
            var dataSourceDescription = new SqlProviderDataSourceDescriptionDto();
            // The catalog is the connection's current database, and schema usage is reported as
            // off with no current schema.
            dataSourceDescription.CurrentCatalog = connection.Database;
            dataSourceDescription.SchemaUsage = false;
            dataSourceDescription.CurrentSchema = null;
            dataSourceDescription.SchemaTerm = null;
            dataSourceDescription.SpecialCharacters = "$#";
            dataSourceDescription.IdentifierCase = "insensitive";
            // Obtain max limits from the OracleConnection.ShortServerVersion property.
            var ccnnectionVersion = ((OracleConnection)connection).ShortServerVersion;
            // Server version 12.2 or later gets the 128-character name limits: 12.1 reports 30,
            // while 12.2 or 18.0 reports 128.
            if (ccnnectionVersion.Major > 12 || (ccnnectionVersion.Major == 12 && ccnnectionVersion.Minor >= 2))
            {
                // The maximum schema length is 128.
                dataSourceDescription.MaxSchemaNameLength = 128;
                // The maximum table length is 128.
                dataSourceDescription.MaxTableNameLength = 128;
                // The maximum column length is 128.
                dataSourceDescription.MaxColumnNameLength = 128;
                // The maximum procedure name length is 286.
                dataSourceDescription.MaxProcedureNameLength = 286;
            }
            else
            {
                // The maximum schema length is 30.
                dataSourceDescription.MaxSchemaNameLength = 30;
                // The maximum table length is 30.
                dataSourceDescription.MaxTableNameLength = 30;
                // The maximum column length is 30.
                dataSourceDescription.MaxColumnNameLength = 30;
                // The maximum procedure name length is 92.
                dataSourceDescription.MaxProcedureNameLength = 92;
            }
            // The maximum length of a VARCHAR or VARCHAR2 column is 4000.
            dataSourceDescription.MaxVarcharSize = 4000;
            // The maximum length of a NVARCHAR2 column is 2000.
            dataSourceDescription.MaxWVarcharSize = 2000;
            // The maximum length of a RAW column is 2000.
            dataSourceDescription.MaxVarbinarySize = 2000;
            // The maximum length of a LONG column is 2 gigabytes = 2147483647 characters.
            dataSourceDescription.MaxLongVarcharSize = int.MaxValue;
            // The wide LONG limit is set to the same int.MaxValue as the narrow one.
            dataSourceDescription.MaxWLongVarcharSize = int.MaxValue;
            // The maximum length of a LONG RAW column is 2 gigabytes = 2147483647 bytes.
            dataSourceDescription.MaxLongVarbinarySize = int.MaxValue;
            // The maximum columns in a table is 1000.
            dataSourceDescription.MaxColumnsInTable = 1000;
            // Outer joins support.
            dataSourceDescription.JoinCapabilities = 39;
            dataSourceDescription.NullCollation = "high";
            dataSourceDescription.IdentifierQuoteChar = "\"";
            // A colon prefix matches Oracle's named bind variable syntax, such as :id.
            dataSourceDescription.ParameterPrefix = ":";
            return dataSourceDescription;
        }
    }
}
