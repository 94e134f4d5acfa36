/*
 * Generates SQL Server statement text for the shared generator base. It quotes, splits and
 * shortens schema-qualified names, maps provider data types to server type names and sizes,
 * renders condition literals and function calls, and scripts change-tracking tables with triggers.
 * Each instance holds a server Version, and comparisons on its Major number choose between newer
 * syntax (OFFSET/FETCH, datetime2, varchar(max)) and older fallbacks (TOP, a ROW_NUMBER subquery,
 * text/ntext/image). Paging spans several overrides that must agree: PrepareColumnsForPaging adds
 * a row-number column, PrepareOrderByForPaging drops the outer ORDER BY, GeneratePagingSql wraps
 * the statement and filters on that column, and GenerateTopSql covers limit-only queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart.Data.SqlServer;
using Devart.Obreza.ConnectionProviders;
using Devart.Obreza.ConnectionProviders.AdoNet.Database;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators
{
    /// <summary>
    /// SQL Server dialect of the generator. The constructor passes '[' and ']' and the "GO" batch
    /// separator to the base, and behavior varies only through the stored server version.
    /// </summary>
    public class SqlSQLGenerator : SQLGenerator
    {
        /// <summary>
        /// Returned by ParameterPrefix. It is mutable, and the static instances are shared, so a
        /// prefix set through one of them is seen by every caller using that same instance.
        /// </summary>
        private string _parameterPrefix = "@";

        /// <summary>
        /// Server version that drives syntax choices. Only Major is compared against thresholds
        /// (above 8, at least 9, 10, 11 and 13). The exact triple 12.0.2000 is treated as Azure by
        /// IsAzure.
        /// </summary>
        private readonly Version _version;

        /// <summary>
        /// Protected, so instances come from the static fields below or from subclasses.
        /// </summary>
        protected SqlSQLGenerator(Version version)
            : base('[', ']', "GO")
        {
            _version = version;
        }

        /// <summary>
        /// Version 0.0 fails every Major threshold, so this instance emits the oldest forms: TOP
        /// and the ROW_NUMBER subquery for paging, text/ntext/image casts, datetime instead of
        /// datetime2, and WITH (NOLOCK) hints.
        /// </summary>
        public static readonly SqlSQLGenerator Instance = new SqlSQLGenerator(new Version(0, 0));
        public static readonly SqlSQLGenerator Instance2008 = new SqlSQLGenerator(new Version(10, 0));
        public static readonly SqlSQLGenerator Instance2012 = new SqlSQLGenerator(new Version(11, 0));
        public static readonly SqlSQLGenerator Instance2014 = new SqlSQLGenerator(new Version(12, 0));
        public static readonly SqlSQLGenerator Instance2016 = new SqlSQLGenerator(new Version(13, 0));
        public static readonly SqlSQLGenerator Instance2017 = new SqlSQLGenerator(new Version(14, 0));
        /// <summary>
        /// Major 12 makes this behave like the 12.0 instance for every threshold. The added build
        /// number 2000 makes IsAzure match, which removes the select and join hints.
        /// </summary>
        public static readonly SqlSQLGenerator InstanceAzure = new SqlSQLGenerator(new Version(12, 0, 2000));

        public override string ParameterPrefix
        {
            get { return _parameterPrefix; }
        }

        /// <summary>
        /// No validation; the new prefix takes effect for all later ParameterPrefix reads on this
        /// instance.
        /// </summary>
        public void SetParameterPrefix(string parameterPrefix)
        {
            _parameterPrefix = parameterPrefix;
        }

        /// <summary>
        /// The whole name goes to the helper in one piece. Schema-qualified names are split and
        /// quoted part by part in GetValidTableName and AppendSuffixToTableName instead.
        /// </summary>
        public override string Quote(string name)
        {
            return SqlUtils.QuoteIfNeeded(name);
        }

        /// <summary>
        /// If the name parses as schema.table, each part is unquoted separately and the parts are
        /// rejoined with a dot; any other name is unquoted as a whole. Split throws
        /// ArgumentNullException for null or empty input, so this method does too.
        /// </summary>
        public override string Unquote(string name)
        {
            string schemaName, tableName;
            if (Split(name, false, out schemaName, out tableName))
            {
                return schemaName + "." + tableName;
            }

            return UnquoteInternal(name);
        }

        /// <summary>
        /// Also used by Split on each half of a two-part name.
        /// </summary>
        public string UnquoteInternal(string name)
        {
            return SqlUtils.UnQuote(name);
        }

        /// <summary>
        /// Both names pass through GetValidTableName, so a schema-qualified source or target is
        /// validated and quoted per part before it is embedded in the sp_rename string arguments.
        /// </summary>
        public override string GetRenameTableText(string sourceName, string targetName)
        {
            return "Exec sp_rename '" + GetValidTableName(sourceName) + "', '" + GetValidTableName(targetName) + "'";
        }

        /// <summary>
        /// Builds a GO-separated script that drops and recreates the tracking table and declares
        /// its clustered key over the tracked columns plus a "&lt;tracking name&gt;_TrackingID"
        /// column. It then adds insert, update and delete triggers on the source table. Each
        /// trigger copies affected rows into the tracking table with a fresh newid() GUID as the
        /// tracking ID, so every captured change gets its own key row.
        /// </summary>
        protected override string GetTrackingSql_Create(ObjectDto table)
        {
            // Initial capacity only; the builder grows as the script is appended.
            StringBuilder sqlBuilder = new StringBuilder(1024);

            ObjectDto trackingTable = GetTrackingTable(table);

            string validTableName = GetValidTableName(table.Name);
            string validTrackingTableName = GetValidTableName(trackingTable.Name);

            IEnumerable<string> columns = table.Columns.Where(c => (!c.IsAutoGeneratePK && !c.IsChecksum) || c.IsPrimaryKey).Select(c => Quote(c.Name));
            string columnList = string.Join(", ", columns);
            string deleteColumnList = string.Join(", ", columns.Select(c => "deleted." + c));

            // The drop comes first so the script can be rerun against a database where the
            // tracking table already exists. The GO lines split the script into batches, which
            // T-SQL needs because CREATE TRIGGER must start its own batch.
            sqlBuilder.AppendLine(GetDropTableText(trackingTable));
            sqlBuilder.AppendLine("GO");
            sqlBuilder.AppendLine(GetCreateTableText(trackingTable, true));
            sqlBuilder.AppendLine("GO");
            // The key constraint is named after the source table's valid name. The key combines
            // the copied columns with the per-row tracking ID.
            sqlBuilder.AppendFormat(@"CREATE TABLE [dbo].[{0}] ({1}, CONSTRAINT [{2}] PRIMARY KEY CLUSTERED ({1}, [{0}_TrackingID] ASC))", validTrackingTableName, columnList, validTableName);
            sqlBuilder.AppendLine();
            sqlBuilder.AppendLine("GO");
            // Insert trigger, named as the source table plus "_TrackingInsert" through
            // AppendSuffixToTableName, so a schema-qualified name keeps its schema and only the
            // table part gets the suffix.
            sqlBuilder.AppendFormat(@"CREATE TRIGGER [{0}] ON [{1}] {2} AS INSERT INTO [{3}] SELECT {4} FROM inserted;",
                GetValidTableName(AppendSuffixToTableName(validTableName, "_TrackingInsert")),
                validTableName,
                string.Format("FOR INSERT", validTrackingTableName, deleteColumnList),
                validTrackingTableName,
                string.Format("*, {0}_TrackingID = newid()", validTrackingTableName, columnList));
            sqlBuilder.AppendLine();
            sqlBuilder.AppendLine("GO");
            // The update trigger reads from inserted, so it records the new values of changed
            // rows, not the old ones.
            sqlBuilder.AppendFormat(@"CREATE TRIGGER [{0}] ON [{1}] {2} AS INSERT INTO [{3}] SELECT {4} FROM inserted;",
                GetValidTableName(AppendSuffixToTableName(validTableName, "_TrackingUpdate")),
                validTableName,
                string.Format("FOR UPDATE", validTrackingTableName, deleteColumnList),
                validTrackingTableName,
                string.Format("*, {0}_TrackingID = newid()", validTrackingTableName, columnList));
            sqlBuilder.AppendLine();
            sqlBuilder.AppendLine("GO");
            // The delete trigger reads from deleted, because inserted holds no rows for a DELETE.
            sqlBuilder.AppendFormat(@"CREATE TRIGGER [{0}] ON [{1}] {2} AS INSERT INTO [{3}] SELECT {4} FROM deleted;",
                GetValidTableName(AppendSuffixToTableName(validTableName, "_TrackingDelete")),
                validTableName,
                string.Format("FOR DELETE", validTrackingTableName, deleteColumnList),
                validTrackingTableName,
                string.Format("*, {0}_TrackingID = newid()", validTrackingTableName, columnList));
            return sqlBuilder.ToString();
        }

        /// <summary>
        /// Returns only the keyword, not a full statement.
        /// </summary>
        public override string GetTrackingSql_Enable()
        {
            return "ENABLE";
        }

        public override string GetTrackingSql_Disable()
        {
            return "DISABLE";
        }

        /// <summary>
        /// Generated values are returned through the base's second-command strategy, not an inline
        /// clause.
        /// </summary>
        protected override void GenerateReturning(StringBuilder str, ModificationModelDto modification, Dictionary<string, ObjectDto> sourceTables)
        {
            GenerateSecondCommandBasedReturning(str, modification, sourceTables);
        }

        /// <summary>
        /// Only Int32 and Int64 keys are accepted; any other type throws NotSupportedException. The
        /// method writes the quoted column followed by "&gt;" and no right-hand side, so the caller
        /// must append the value to compare against.
        /// </summary>
        protected override void WriteAutoGeneratedPrimaryKeyCondition(StringBuilder str, ColumnRefDto pkColumn)
        {
            if (pkColumn.DataType != ProviderDataType.Int32 && pkColumn.DataType != ProviderDataType.Int64)
                throw new NotSupportedException("The auto-generated primary key column must have the Integer data type.");
            str.Append(Quote(pkColumn.Column));
            str.Append(">");
        }

        /// <summary>
        /// The leading space lets the hint be appended right after the table reference. The empty
        /// string on Azure means no hint at all.
        /// </summary>
        protected override string GetSelectHint(ObjectDto table)
        {
            if (IsAzure(_version))
                return string.Empty;
            return " WITH (NOLOCK)";
        }

        /// <summary>
        /// Same rule as GetSelectHint, applied to joined tables.
        /// </summary>
        protected override string GetJoinHint(ObjectDto table)
        {
            if (IsAzure(_version))
                return string.Empty;
            return " WITH (NOLOCK)";
        }

        /// <summary>
        /// Seed 0 and increment 1, so the first generated key is 0, not 1.
        /// </summary>
        protected override string IdentityKeyword
        {
            get { return "IDENTITY(0, 1)"; }
        }

        /// <summary>
        /// Requires an exact match on Major, Minor and Build. new Version(12, 0) has Build -1, so
        /// Instance2014 does not match, and InstanceAzure is the only static instance that does.
        /// </summary>
        public static bool IsAzure(Version serverVersion)
        {
            return serverVersion.Major == 12 && serverVersion.Minor == 0 && serverVersion.Build == 2000;
        }

        /// <summary>
        /// For a two-part name, each part is validated (trailing spaces trimmed, long names
        /// shortened) and then quoted, and the parts are joined with a dot. A name that does not
        /// split goes to the base. Null or empty input throws from Split.
        /// </summary>
        public override string GetValidTableName(string name)
        {
            string schemaName, tableName;
            if (Split(name, false, out schemaName, out tableName))
            {
                return Quote(ValidateIdentifier(schemaName)) + "." + Quote(ValidateIdentifier(tableName));
            }
            return base.GetValidTableName(name);
        }

        /// <summary>
        /// Only the table part gets the suffix; the schema part is quoted but not validated here.
        /// Because Split unquotes both parts first, an already quoted name such as the valid names
        /// used in GetTrackingSql_Create is handled the same way as a plain one.
        /// </summary>
        protected override string AppendSuffixToTableName(string name, string suffix)
        {
            string schemaName, tableName;
            if (Split(name, false, out schemaName, out tableName))
            {
                return Quote(schemaName) + "." + base.AppendSuffixToTableName(tableName, suffix);
            }

            return base.AppendSuffixToTableName(name, suffix);
        }

        /// <summary>
        /// Splits on the first dot that follows a scanned identifier. Everything after that dot,
        /// including any further dots, becomes the table part, and both parts go through
        /// UnquoteInternal. A one-part name, a name not followed by a dot, or a trailing dot
        /// returns false, or throws when throwError is true. Null or empty always throws, whatever
        /// throwError is.
        /// </summary>
        public override bool Split(string name, bool throwError, out string schemaName, out string tableName)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            // Out parameters must be assigned on every path; null on a false return means no split
            // happened.
            schemaName = tableName = null;
            int i;
            try
            {
                // ScanIdentifier returns the index just past the first identifier. When it throws,
                // the exception is rethrown only if the caller asked for errors.
                i = ScanIdentifier(name, 0);
            }
            catch
            {
                if (throwError)
                {
                    throw;
                }

                return false;
            }

            // The scan consumed the whole string, so there is no table part.
            if (i == name.Length)
            {
                if (throwError)
                {
                    throw new ProviderException("Table name is required");
                }

                return false;
            }

            // The next character must be a dot with at least one character after it; "dbo." fails
            // here.
            if (name[i] != '.' || i + 1 == name.Length)
            {
                if (throwError)
                {
                    throw InvalidIdentifierError(name);
                }

                return false;
            }

            schemaName = UnquoteInternal(name.Substring(0, i));
            tableName = UnquoteInternal(name.Substring(i + 1));
            return true;
        }

        /// <summary>
        /// Appends size suffixes by type name, compared case-insensitively; types not listed get
        /// nothing. Decimal and numeric with precision 18 and scale 2 give "(18,2)", with scale 0
        /// give "(18)", and with precision 0 get no suffix. Binary types treat a negative length,
        /// isLong or a length of 8000 or more as MAX, and use 8000 when the length is 0. Varchar
        /// uses MAX only above 8000, so 8000 stays "(8000)". Nvarchar uses a 4000 limit and a 4000
        /// default. Char and nchar get a length only when it is positive.
        /// </summary>
        protected override void AddTypeDimensions(string validServerDataTypeName, int maxLength, int precision, int scale, bool isLong, StringBuilder commonTypeNameBuilder)
        {
            switch (validServerDataTypeName.ToLower())
            {
                case "decimal":
                case "numeric":
                    if (scale > 0 && precision > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(',');
                        commonTypeNameBuilder.Append(scale);
                        commonTypeNameBuilder.Append(')');
                    }
                    else if (precision > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
                case "char":
                case "nchar":
                    if (maxLength > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(maxLength);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
                case "varbinary":
                case "binary":
                    commonTypeNameBuilder.Append('(');
                    if (maxLength < 0 || isLong || maxLength >= 8000)
                        commonTypeNameBuilder.Append("MAX");
                    else
                        commonTypeNameBuilder.Append(maxLength == 0 ? 8000 : maxLength);
                    commonTypeNameBuilder.Append(')');
                    break;
                case "varchar":
                    commonTypeNameBuilder.Append('(');
                    if (maxLength < 0 || maxLength > 8000)
                        commonTypeNameBuilder.Append("MAX");
                    else
                        commonTypeNameBuilder.Append(maxLength == 0 ? 8000 : maxLength);
                    commonTypeNameBuilder.Append(')');
                    break;
                case "nvarchar":
                    commonTypeNameBuilder.Append('(');
                    if (maxLength < 0 || maxLength > 4000)
                        commonTypeNameBuilder.Append("MAX");
                    else
                        commonTypeNameBuilder.Append(maxLength == 0 ? 4000 : maxLength);
                    commonTypeNameBuilder.Append(')');
                    break;
            }
        }

        /// <summary>
        /// A DateTime, Time or TimeStamp column whose properties set ForceMax becomes varchar(max)
        /// on servers above Major 8. Otherwise the type map decides. UInt64 is not in the map and
        /// becomes numeric with precision 20 and scale 0, which is enough digits for its largest
        /// value. Any other unmapped type becomes varchar. This method changes the column's
        /// Precision, Scale or Length, and callers see those changes.
        /// </summary>
        protected override string ServerDataType(FieldDto column)
        {
            if ((column.DataType == ProviderDataType.DateTime
                    || column.DataType == ProviderDataType.Time
                    || column.DataType == ProviderDataType.TimeStamp)
                && (_version.Major > 8 
                        && (column.Properties != null && column.Properties.GetOrDefault<bool>("ForceMax", false))))
            {
                return "varchar(max)";
            }

            string result;
            if (!SqlServerConnectionProvider.revTypeMap.TryGetValue(column.DataType, out result))
            {
                if (column.DataType == ProviderDataType.UInt64)
                {
                    result = "numeric";
                    column.Precision = 20;
                    column.Scale = 0;
                }
                else
                {
                    result = "varchar";
                }
            }
            else if (_version.Major >= 13)
            {
                switch (column.DataType)
                {
                    case ProviderDataType.Text:
                        result = "varchar";
                        column.Length = -1;
                        break;
                    case ProviderDataType.NText:
                        result = "nvarchar";
                        column.Length = -1;
                        break;
                    case ProviderDataType.Blob:
                        result = "varbinary";
                        column.Length = -1;
                        break;
                }
            }
            return result;
        }

        protected override void ModifyCondition(ref object conditionField, FunctionDto conditionFunction, ProviderDataType dType, ref ConditionOperator conditionOperator, IList conditionValues)
        {
            // The base adjustments run first. Equality on Text or NText columns is then rewritten
            // to LIKE or NOT LIKE, because T-SQL does not allow = on the legacy text and ntext
            // types.
            base.ModifyCondition(ref conditionField, conditionFunction, dType, ref conditionOperator, conditionValues);
            if (dType == ProviderDataType.Text
                    || dType == ProviderDataType.NText)
            {
                if (conditionOperator == ConditionOperator.Eq)
                {
                    conditionOperator = ConditionOperator.Like;
                }
                else if (conditionOperator == ConditionOperator.NotEq)
                {
                    conditionOperator = ConditionOperator.NotLike;
                }
            }
        }

        /// <summary>
        /// Turns a condition value into a SQL literal. The order of checks matters: strings for
        /// decimal types are parsed to numbers first, DateTimeOffset values may be turned into
        /// DateTime before the DateTime branch, and anything not handled goes to the base.
        /// </summary>
        protected override string ConvertConditionValueToString(object value, ProviderDataType dType, ConditionOperator oper)
        {
            if (value is bool)
            {
                // The bit type compares against 1 and 0.
                return ((bool)value) ? "1" : "0";
            }

            if (value is string)
            {
                if (dType == ProviderDataType.Decimal || dType == ProviderDataType.Currency || dType == ProviderDataType.Money)
                {
                    // Current-culture parsing is tried first and invariant parsing only after a
                    // FormatException. The parsed decimal then falls through to the base
                    // formatter; other parse failures propagate.
                    try
                    {
                        value = Convert.ToDecimal(value, NumberFormatInfo.CurrentInfo);
                    }
                    catch (FormatException)
                    {
                        value = Convert.ToDecimal(value, NumberFormatInfo.InvariantInfo);
                    }
                }
                else if (value != null && dType == ProviderDataType.WString)
                {
                    // Unicode strings get an N'...' literal only for = and <>; other operators
                    // fall through to the base.
                    if (oper == ConditionOperator.Eq || oper == ConditionOperator.NotEq)
                    {
                        return "N'" + SQLGenerator.EscapeSingleQuote(value) + "'";
                    }
                }
            }
            if (value is TimeSpan)
            {
                TimeSpan ts = (TimeSpan)value;
                // With milliseconds the constant "c" format is used, for example 1h 2m 3.5s
                // becomes '01:02:03.5000000'. Without milliseconds it becomes '01:02:03'.
                if (ts.Milliseconds > 0)
                    return "'" + ts.ToString("c", CultureInfo.InvariantCulture) + "'";
                else
                    return "'" + ts.ToString("hh\\:mm\\:ss", CultureInfo.InvariantCulture) + "'";
            }
            // Guid.ToString() gives the hyphenated form, which the cast turns into a
            // uniqueidentifier.
            if (value is Guid)
                return "cast('" + value.ToString() + "' as uniqueidentifier)";

            // Binary literal: a 0x prefix followed by the base helper's hex text.
            if (value is byte[])
                return "0x" + SQLGenerator.ByteArrayToBinaryString((byte[])value);

            if (dType == ProviderDataType.DateTimeOffset)
            {
                // Strings are parsed with DateTimeOffset.Parse. The value is converted to UTC and
                // written without an offset, so the server reads it as +00:00. For example, 10:00
                // at +02:00 becomes 08:00:00.0000000 at +00:00, which is the same instant.
                if (_version.Major >= 10)
                {
                    if (value is string)
                    {
                        value = DateTimeOffset.Parse((string)value);
                    }
                    if (value is DateTimeOffset)
                    {
                        DateTime dateTimeValue = ((DateTimeOffset)value).UtcDateTime;

                        return "CAST('" + dateTimeValue.ToString("yyyyMMdd HH:mm:ss.fffffff", CultureInfo.InvariantCulture)
                                   + "' AS datetimeoffset)";
                    }
                }
                else
                {
                    // Older servers have no offset type, so the value is compared as a UTC
                    // DateTime. Only string input is converted here; a DateTimeOffset object
                    // passes on to the base.
                    dType = ProviderDataType.DateTime;
                    if (value is string)
                    {
                        value = DateTimeOffset.Parse((string)value).UtcDateTime;
                    }
                }
            }
            
            if (value is DateTime)
            {
                DateTime d = (DateTime)value;
                // The time types keep only the time of day, with seven fractional digits; the date
                // part is dropped.
                if (dType == ProviderDataType.Time || dType == ProviderDataType.TimeStamp)
                {
                    return "CAST('" + d.ToString("HH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "' AS TIME)";
                }
                else if (dType == ProviderDataType.Date || dType == ProviderDataType.ShortDate)
                {
                    // The unseparated yyyyMMdd form is read the same way whatever the server's
                    // language or date-format settings are.
                    return "'" + d.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "'";
                }
                else
                {
                    return "CAST( '" + d.ToString("yyyyMMdd HH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "' as datetime2)";
                }
            }

            if (value is double)
            {
                double dbl = (double)value;
                // Negative infinity is checked first because double.IsInfinity matches both signs,
                // which keeps each error message specific.
                if (double.IsNegativeInfinity(dbl))
                {
                    throw new NotSupportedException("Negative Infinity value is not supported in conditions.");
                }
                if (double.IsInfinity(dbl))
                {
                    throw new NotSupportedException("Positive Infinity value is not supported in conditions.");
                }
                if (double.IsNaN(dbl))
                {
                    throw new NotSupportedException("NaN value is not supported in conditions.");
                }
            }

            return base.ConvertConditionValueToString(value, dType, oper);
        }

        // Function name mapping
        protected override void WriteFunction(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, FunctionDto function)
        {
            // Maps generic function names to their T-SQL forms. Names not matched here go to the
            // base.
            switch (function.Name)
            {
                case SqlGeneratorConst.AverageName:
                    WriteAggregateFunctionCall(sourceTables, str, "AVG", function.Values);
                    break;
                case SqlGeneratorConst.CountName:
                    WriteAggregateFunctionCall(sourceTables, str, "COUNT", function.Values);
                    break;
                case SqlGeneratorConst.MinName:
                    WriteAggregateFunctionCall(sourceTables, str, "MIN", function.Values);
                    break;
                case SqlGeneratorConst.MaxName:
                    WriteAggregateFunctionCall(sourceTables, str, "MAX", function.Values);
                    break;
                case SqlGeneratorConst.SumName:
                    WriteAggregateFunctionCall(sourceTables, str, "SUM", function.Values);
                    break;
                case SqlGeneratorConst.CeilingName:
                    WriteFunctionCall(sourceTables, str, "CEILING", function.Values);
                    break;
                // USER becomes USER_NAME.
                case "USER":
                    WriteFunctionCall(sourceTables, str, "USER_NAME", function.Values);
                    break;
                case "NULLIF":
                    WriteFunctionCall(sourceTables, str, "NULLIF", function.Values);
                    break;
                case SqlGeneratorConst.MonthName:
                    WriteFunctionCall(sourceTables, str, "MONTH", function.Values);
                    break;
                case SqlGeneratorConst.YearName:
                    WriteFunctionCall(sourceTables, str, "YEAR", function.Values);
                    break;
                case SqlGeneratorConst.SquareRootName:
                    WriteFunctionCall(sourceTables, str, "SQRT", function.Values);
                    break;
                case SqlGeneratorConst.SquareName:
                    WriteFunctionCall(sourceTables, str, "SQUARE", function.Values);
                    break;
                case SqlGeneratorConst.IndexOfName:
                    // CHARINDEX takes the search string first, so the arguments are swapped. It is
                    // 1-based and returns 0 when nothing is found; subtracting 1 gives 0-based
                    // results and -1 for not found. Example: the index of 'c' in 'abc' is
                    // CHARINDEX 3, minus 1, which is 2.
                    WriteFunctionCall(sourceTables, str, "CHARINDEX", new object[] {function.Values[1], function.Values[0]});
                    str.Append(" - 1");
                    break;
                // The 0-based start gets 1 added for T-SQL. With two arguments the length is
                // int.MaxValue, so the rest of the string is taken. Example: (x, 1, 3) becomes
                // SUBSTRING(x, 1 + 1, 3), which is "ell" for "hello". Any other argument count
                // writes "SUBSTRING()" with no arguments.
                case "SUBSTRING":
                    str.Append("SUBSTRING(");
                    if (function.Values.Count == 2 || function.Values.Count == 3)
                    {
                        WriteValue(sourceTables, str, function.Values[0], true);
                        str.Append(", ");
                        WriteValue(sourceTables, str, function.Values[1], true);
                        str.Append(" + 1, ");

                        if (function.Values.Count == 2)
                        {
                            str.Append("2147483647");
                        }
                        else
                        {
                            WriteValue(sourceTables, str, function.Values[2], true);
                        }
                    }
                    str.Append(')');
                    break;
                case "LOWER":
                case "UPPER":
                    WriteFunctionCall(sourceTables, str, function.Name.ToUpperInvariant(), function.Values);
                    break;
                // Length 0 rounds to a whole number.
                case SqlGeneratorConst.RoundName:
                    str.Append("ROUND(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(", 0)");
                    break;
                case SqlGeneratorConst.TrimName:
                    // LTRIM nested around RTRIM strips spaces from both ends.
                    str.Append("LTRIM(RTRIM(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append("))");
                    break;
                case SqlGeneratorConst.NullName:
                    str.Append("NULL");
                    break;
                case SqlGeneratorConst.TrueName:
                    // True is written as the bit value 1.
                    str.Append("1");
                    break;
                case SqlGeneratorConst.QuarterName:
                    str.Append("DATEPART(quarter, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(')');
                    break;
                case SqlGeneratorConst.HourName:
                    str.Append("DATEPART(hour, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(')');
                    break;
                case SqlGeneratorConst.MinuteName:
                    str.Append("DATEPART(minute, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(')');
                    break;
                case SqlGeneratorConst.SecondName:
                    str.Append("DATEPART(second, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(')');
                    break;
                case SqlGeneratorConst.MillisecondName:
                    str.Append("DATEPART(millisecond, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")");
                    break;
                case SqlGeneratorConst.Log1pName:
                    // LOG with one argument is the natural logarithm, so this is ln(1 + x).
                    str.Append("(LOG(1 +(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")))");
                    break;
                case SqlGeneratorConst.Log1pSquareName:
                    // Arguments are written twice, giving LOG(1 + x*x); the expression is
                    // therefore evaluated twice.
                    str.Append("(LOG(1 +(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(") * (");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")))");
                    break;
                case SqlGeneratorConst.AtanhName:
                    // Inverse hyperbolic tangent written as 0.5 * (ln(1 + x) - ln(1 - x)).
                    str.Append("(.5*(LOG(1 +(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")) - LOG(1-(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append("))))");
                    break;
                case SqlGeneratorConst.DayName:
                    str.Append("DATEPART(day, ");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")");
                    break;
                case SqlGeneratorConst.TruncateDateName:
                    {
                        // A time value has no date to strip, so it is written unchanged. Datetime2
                        // is cast to date, which changes the result type to date. Other types are
                        // converted to date and back, which keeps the type and sets the time to
                        // midnight.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        if (dateTypeName == "time")
                        {
                            WriteValueList(sourceTables, str, function.Values, true);
                        }
                        else if (dateTypeName == "datetime2" || dateTypeName == "datetimeoffset")
                        {
                            str.Append("CAST(");
                            WriteValueList(sourceTables, str, function.Values, true);
                            str.Append(" AS date)");
                        }
                        else
                        {
                            str.Append("CONVERT(");
                            str.Append(dateTypeName);
                            str.Append(", CONVERT(date, ");
                            WriteValueList(sourceTables, str, function.Values, true);
                            str.Append("))");
                        }
                    }
                    break;
                case SqlGeneratorConst.YesterdayName:
                    {
                        // The arguments only choose the date type. GETDATE() is converted to that
                        // type, cut to its date, moved back one day and converted back.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(day, -1, CONVERT(date, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", GETDATE()))))");
                    }
                    break;
                case SqlGeneratorConst.TodayName:
                    {
                        // Midnight today in the type chosen from the arguments.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", CONVERT(date, GETDATE()))");
                    }
                    break;
                case SqlGeneratorConst.TomorrowName:
                    {
                        // Like Yesterday, but one day forward.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(day, 1, CONVERT(date, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", GETDATE()))))");
                    }
                    break;
                case SqlGeneratorConst.PreviousMonthName:
                    {
                        // DATEDIFF(month, 0, x) counts months from the server's zero date, and
                        // DATEADD adds them back, giving midnight on the first of x's month. One
                        // month is then subtracted. Only the first argument is used, and none at
                        // all gives NULL.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("DATEADD(month, -1, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(month, DATEDIFF(month, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0)))");
                    }
                    break;
                case SqlGeneratorConst.CurrentMonthName:
                    {
                        // First day of the argument's month at midnight, converted to the chosen
                        // type.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(month, DATEDIFF(month, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0))");
                    }
                    break;
                case SqlGeneratorConst.NextMonthName:
                    {
                        // First day of the month after the argument's month.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("DATEADD(month, 1, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(month, DATEDIFF(month, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0)))");
                    }
                    break;
                case SqlGeneratorConst.PreviousYearName:
                    {
                        // The same zero-date technique with years gives January 1 of the
                        // argument's year, minus one year.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("DATEADD(year, -1, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(year, DATEDIFF(year, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0)))");
                    }
                    break;
                case SqlGeneratorConst.CurrentYearName:
                    {
                        // January 1 of the argument's year at midnight.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(year, DATEDIFF(year, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0))");
                    }
                    break;
                case SqlGeneratorConst.NextYearName:
                    {
                        // January 1 of the year after the argument's year.
                        string dateTypeName = GetDateTypeName(sourceTables, function.Values);
                        str.Append("DATEADD(year, 1, CONVERT(");
                        str.Append(dateTypeName);
                        str.Append(", DATEADD(year, DATEDIFF(year, 0, ");
                        WriteValue(sourceTables, str, function.Values);
                        str.Append("), 0)))");
                    }
                    break;
                case "ROW_NUMBER":
                    // Only a SqlRowNumberFunction may carry this name; any other function type
                    // makes the cast throw. PrepareColumnsForPaging creates these.
                    SqlRowNumberFunction rowNumber = (SqlRowNumberFunction)function;
                    str.Append("ROW_NUMBER() OVER(");
                    WriteOrderBy(str, rowNumber.OrderBy, rowNumber.Columns, rowNumber.SourceTableAliases);
                    str.Append(')');
                    break;
                case SqlGeneratorConst.ToText:
                    WriteConvertOrCast(sourceTables, str, function.Values);
                    break;
                default:
                    base.WriteFunction(sourceTables, str, function);
                    break;
            }
        }

        /// <summary>
        /// values[1] must be a ConstantDto whose Value unboxes to int, and it selects the target
        /// type. Types not listed cause the method to return without writing anything, not even the
        /// value. Unsigned and signed-byte types map to wider signed types; for example, SByte uses
        /// smallint because tinyint has no negative range. String and WString switch to the max
        /// types from Major 9, while Text, NText and binary types switch only from Major 13.
        /// </summary>
        private void WriteConvertOrCast(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> values)
        {
            ProviderDataType targetDataType = (ProviderDataType)(int)((ConstantDto)values[1]).Value;
            string serverTypeName;
            switch (targetDataType)
            {
                case ProviderDataType.String:
                    if (_version.Major >= 9)
                    {
                        serverTypeName = "varchar(max)";
                    }
                    else
                    {
                        serverTypeName = "text";
                    }
                    break;
                case ProviderDataType.WString:
                    if (_version.Major >= 9)
                    {
                        serverTypeName = "nvarchar(max)";
                    }
                    else
                    {
                        serverTypeName = "ntext";
                    }
                    break;
                case ProviderDataType.Text:
                    if (_version.Major >= 13)
                    {
                        serverTypeName = "varchar(max)";
                    }
                    else
                    {
                        serverTypeName = "text";
                    }
                    break;
                case ProviderDataType.NText:
                    if (_version.Major >= 13)
                    {
                        serverTypeName = "nvarchar(max)";
                    }
                    else
                    {
                        serverTypeName = "ntext";
                    }
                    break;
                case ProviderDataType.Byte:
                    serverTypeName = "tinyint";
                    break;
                case ProviderDataType.Int16:
                case ProviderDataType.SByte:
                    serverTypeName = "smallint";
                    break;
                case ProviderDataType.Int32:
                case ProviderDataType.UInt16:
                    serverTypeName = "integer";
                    break;
                case ProviderDataType.Int64:
                case ProviderDataType.UInt32:
                case ProviderDataType.UInt64:
                    serverTypeName = "bigint";
                    break;
                case ProviderDataType.Single:
                    serverTypeName = "real";
                    break;
                case ProviderDataType.Double:
                    serverTypeName = "float";
                    break;
                case ProviderDataType.Currency:
                case ProviderDataType.Decimal:
                case ProviderDataType.Money:
                    serverTypeName = "decimal";
                    break;
                case ProviderDataType.Time:
                case ProviderDataType.TimeStamp:
                    if (_version.Major >= 10)
                    {
                        serverTypeName = "time";
                    }
                    else
                    {
                        serverTypeName = "datetime";
                    }
                    break;
                case ProviderDataType.DateTime:
                case ProviderDataType.DateTimeStamp:
                case ProviderDataType.DateTime2:
                    if (_version.Major >= 10)
                    {
                        serverTypeName = "datetime2";
                    }
                    else
                    {
                        serverTypeName = "datetime";
                    }
                    break;
                case ProviderDataType.DateTimeOffset:
                    if (_version.Major >= 10)
                    {
                        serverTypeName = "datetimeoffset";
                    }
                    else
                    {
                        serverTypeName = "datetime";
                    }
                    break;
                case ProviderDataType.Boolean:
                    serverTypeName = "BIT";
                    break;
                case ProviderDataType.Guid:
                    serverTypeName = "uniqueidentifier";
                    break;
                case ProviderDataType.Bytes:
                case ProviderDataType.Blob:
                    if (_version.Major >= 13)
                    {
                        serverTypeName = "varbinary(max)";
                    }
                    else
                    {
                        serverTypeName = "image";
                    }
                    break;
                case ProviderDataType.Date:
                case ProviderDataType.ShortDate:
                    serverTypeName = "date";
                    break;
                default:
                    return;
            }

            str.Append("CAST(");
            WriteValue(sourceTables, str, values[0], true);
            str.Append(" AS ");
            str.Append(serverTypeName);
            str.Append(')');
        }

        /// <summary>
        /// Falls back to "datetime" when no argument column decides the type.
        /// </summary>
        private static string GetDateTypeName(IDictionary<string, ObjectDto> sourceTables, List<ExpressionDto> values)
        {
            string dateTypeName = FindDateTypeName(sourceTables, values);
            if (dateTypeName != null)
                return dateTypeName;

            return "datetime";
        }

        /// <summary>
        /// Depth-first search that stops at the first column typed DateTime2, Time or
        /// DateTimeOffset, searching nested function arguments in order. DateTimeOffset is reported
        /// as "datetime2". Columns of other types are skipped, so a later column can still decide;
        /// for example, [DateTime column, Time column] gives "time". Returns null if nothing
        /// matches.
        /// </summary>
        private static string FindDateTypeName(IDictionary<string, ObjectDto> sourceTables, List<ExpressionDto> values)
        {
            foreach (ExpressionDto value in values)
            {
                if (value.Type == ExpressionType.Column)
                {
                    ProviderDataType dataType = GetEtlDataTypeFromColumn(sourceTables, (ColumnRefDto)value);
                    if (dataType == ProviderDataType.DateTime2)
                        return "datetime2";
                    if (dataType == ProviderDataType.Time)
                        return "time";
                    if (dataType == ProviderDataType.DateTimeOffset)
                        return "datetime2";
                }
                else if (value.Type == ExpressionType.Function)
                {
                    FunctionDto function = (FunctionDto)value;
                    if (function.Values != null && function.Values.Count > 0)
                    {
                        string dateTypeName = FindDateTypeName(sourceTables, function.Values);
                        if (dateTypeName != null)
                            return dateTypeName;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// After base validation, trailing spaces are removed. A result longer than 128 characters
        /// is replaced by the first 100 characters of the original identifier, an underscore and
        /// its unsigned hash code. The hash is at most 10 digits, so padding to 11 always gives 11
        /// characters, and the result is at most 112 characters long.
        /// </summary>
        protected override string ValidateIdentifier(string identifier)
        {
            const short maxValidIdentifierLength = 128;

            string validIdentifier = base.ValidateIdentifier(identifier).TrimEnd(' ');
            if (validIdentifier != null && validIdentifier.Length > maxValidIdentifierLength)
            {
                uint identifierHash = (uint)identifier.GetHashCode();
                validIdentifier = string.Format("{0}_{1}", identifier.Substring(0, identifier.Length > 100 ? 100 : identifier.Length), identifierHash.ToString().PadLeft(11, '0'));
            }

            return validIdentifier;
        }

        /// <summary>
        /// Overlong key names become "PK_", up to 100 characters of the table name, "_" and an
        /// 11-digit hash, at most 115 characters in total.
        /// </summary>
        protected override string FormatPrimaryKeyName(string tableName)
        {
            const short maxValidIdentifierLength = 128;

            string pkKeyName = base.FormatPrimaryKeyName(tableName);
            if (pkKeyName.Length > maxValidIdentifierLength)
            {
                uint tableNameHash = (uint)tableName.GetHashCode();
                pkKeyName = string.Format("PK_{0}_{1}", tableName.Substring(0, tableName.Length > 100 ? 100 : tableName.Length), tableNameHash.ToString().PadLeft(11, '0'));
            }

            return pkKeyName;
        }

        /// <summary>
        /// The key index is padded to at least three digits, so indexes below 1000 give at most 119
        /// characters.
        /// </summary>
        protected override string FormatUniqueKeyName(string tableName, int keyIndex)
        {
            const short maxValidIdentifierLength = 128;

            string uniqueKeyName = base.FormatUniqueKeyName(tableName, keyIndex);
            if (uniqueKeyName.Length > maxValidIdentifierLength)
            {
                uint tableNameHash = (uint)tableName.GetHashCode();
                uniqueKeyName = string.Format("UK_{0}_{1}_{2}", tableName.Substring(0, tableName.Length > 100 ? 100 : tableName.Length), tableNameHash.ToString().PadLeft(11, '0'), keyIndex.ToString().PadLeft(3, '0'));
            }

            return uniqueKeyName;
        }

        /// <summary>
        /// Each table name is cut to 50 characters. The hash is taken over the two names joined
        /// together, so swapping source and target changes the result. The key column is
        /// left-padded with zeros to at least 13 characters.
        /// </summary>
        protected override string FormatForeignKeyName(string tableName, string referencedTableName, string keyColumn)
        {
            const short maxValidIdentifierLength = 128;

            string foreignKeyName = base.FormatForeignKeyName(tableName, referencedTableName, keyColumn);
            if (foreignKeyName.Length > maxValidIdentifierLength)
            {
                uint bothTableHash = (uint)(tableName + referencedTableName).GetHashCode();
                foreignKeyName = string.Format("FK_{0}_{1}_{2}_{3}", tableName.Substring(0, tableName.Length > 50 ? 50 : tableName.Length), referencedTableName.Substring(0, referencedTableName.Length > 50 ? 50 : referencedTableName.Length), bothTableHash.ToString().PadLeft(11, '0'), keyColumn.ToString().PadLeft(13, '0'));
            }

            return foreignKeyName;
        }

        /// <summary>
        /// Writes only the first expression, or NULL when there are none; later values are ignored.
        /// </summary>
        private void WriteValue(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> values)
        {
            if (values == null || values.Count == 0)
            {
                str.Append("NULL");
                return;
            }

            WriteValue(sourceTables, str, values[0], true);
        }

        /// <summary>
        /// Only with an offset on servers up to Major 10, which lack OFFSET/FETCH, are the columns
        /// changed. A ROW_NUMBER column is added so the outer query can filter on it. Every
        /// non-null column that is not a plain column reference must have a label, because the
        /// outer SELECT names columns by label. Unlabelled column references are labelled in place
        /// with their column name.
        /// </summary>
        protected override IEnumerable<ResultColumnDto> PrepareColumnsForPaging(IEnumerable<ResultColumnDto> columns, int limit, int offset, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
        {
            if (offset <= 0 || _version.Major > 10)
                return columns;

            IEnumerable<ColumnRefDto> columnExpressions = columns.Where(c => c != null).Select(c => c.Expression).OfType<ColumnRefDto>();
            if (!columnExpressions.Any())
            {
                throw new NotSupportedException("Cannot execute offset query as 'ROW_NUMBER() OVER(order by some_column)' function if there are no columns in query expression.");
            }
            if (columns.Any(c => c != null && !(c.Expression is ColumnRefDto) && string.IsNullOrEmpty(c.Label)))
            {
                throw new NotSupportedException("Cannot execute offset query as 'ROW_NUMBER() OVER(order by some_column)' function if there are some columns which are not column references in query expression.");
            }

            foreach (ResultColumnDto resultColumn in columns)
            {
                if (string.IsNullOrEmpty(resultColumn.Label))
                {
                    ColumnRefDto columnRef = resultColumn.Expression as ColumnRefDto;
                    if (columnRef != null)
                    {
                        resultColumn.Label = columnRef.Column;
                    }
                }
            }

            if (orderBy == null || !orderBy.Any())
                orderBy = columnExpressions.Select(c => new OrderByColumn(c));

            ResultColumnDto rowNumberColumn = new ResultColumnDto
            {
                Label = "__DbconvertRowNumber",
                Expression = new SqlRowNumberFunction(orderBy, columns, sourceTableAliases),
            };

            List<ResultColumnDto> columnsList = new List<ResultColumnDto>();
            columnsList.AddRange(columns);
            columnsList.Add(rowNumberColumn);
            return columnsList;
        }

        protected override IEnumerable<OrderByColumn> PrepareOrderByForPaging(IEnumerable<OrderByColumn> orderBy, int limit, int offset)
        {
            // On the row-number path the ordering lives inside ROW_NUMBER() OVER(...). T-SQL
            // rejects ORDER BY in a derived table without TOP, so the outer ordering is dropped.
            if (offset > 0 && _version.Major <= 10)
            {
                return null;
            }

            return orderBy;
        }

        protected override void GenerateTopSql(StringBuilder str, int limit, int offset)
        {
            // Only a limit with no offset uses TOP. Example: limit 10 and offset 0 on a server
            // without OFFSET/FETCH give "TOP(10) ". Offsets and newer servers are handled in
            // GeneratePagingSql.
            if (limit > 0 && offset <= 0 && !FetchOffsetSupported)
            {
                str.Append("TOP(");
                str.Append(limit.ToString(CultureInfo.InvariantCulture));
                str.Append(") ");
            }
        }

        protected override void GeneratePagingSql(StringBuilder str, IEnumerable<ResultColumnDto> columns, int limit, int offset, bool distinct, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
        {
            // OFFSET/FETCH needs an ORDER BY, so ORDER BY (SELECT NULL) is added when none is
            // given, and row order is then left to the server. Example: offset 20 and limit 10
            // give "OFFSET 20 ROWS FETCH NEXT 10 ROWS ONLY". A limit alone still gives OFFSET 0
            // ROWS, because TOP is skipped on these servers.
            if (FetchOffsetSupported)
            {
                // ORDER BY is required in the FETCH/OFFSET construction
                if (orderBy == null || !orderBy.Any())
                {
                    str.AppendLine();
                    str.Append("ORDER BY (SELECT NULL)");
                }

                str.AppendLine();
                str.Append("OFFSET ");
                if (offset > 0)
                    str.Append(offset.ToString(CultureInfo.InvariantCulture));
                else
                    str.Append("0");
                str.Append(" ROWS");

                if (limit > 0)
                {
                    str.AppendLine();
                    str.Append("FETCH NEXT ");
                    str.Append(limit.ToString(CultureInfo.InvariantCulture));
                    str.Append(" ROWS ONLY");
                }
            }
            else
            {
                // The built statement becomes a derived table: its start is prefixed with a SELECT
                // of each column's label from temp_table, so every column needs a label, and the
                // result is filtered on the row number. Example: offset 20 and limit 10 keep row
                // numbers 21 to 30, because ROW_NUMBER starts at 1. A limit with no offset writes
                // nothing here, since TOP already covered it.
                if (offset > 0)
                {
                    StringBuilder columnList = new StringBuilder("SELECT ");
                    bool first = true;
                    foreach (ResultColumnDto column in columns)
                    {
                        if (first)
                            first = false;
                        else
                            columnList.Append(", ");
                        columnList.Append("temp_table.");
                        columnList.Append(Quote(column.Label));
                    }
                    columnList.Append(" FROM (");
                    columnList.AppendLine();
                    str.Insert(0, columnList.ToString());

                    str.AppendLine();
                    str.Append(") AS temp_table ");
                    str.AppendLine();
                    str.Append("WHERE temp_table.__DbconvertRowNumber > ");
                    str.Append(offset.ToString(CultureInfo.InvariantCulture));
                    if (limit > 0)
                    {
                        str.Append(" AND temp_table.__DbconvertRowNumber <= (");
                        str.Append(offset.ToString(CultureInfo.InvariantCulture));
                        str.Append(" + ");
                        str.Append(limit.ToString(CultureInfo.InvariantCulture));
                        str.Append(')');
                    }
                }
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change it. It gates GenerateTopSql and GeneratePagingSql. The
        /// two Prepare methods test Major directly, and their tests (above 10, up to 10) agree with
        /// this one for any given version.
        /// </summary>
        protected virtual bool FetchOffsetSupported
        {
            get { return this._version.Major >= 11; }
        }
    }
}
