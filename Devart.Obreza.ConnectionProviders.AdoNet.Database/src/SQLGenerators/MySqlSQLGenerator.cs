/*
 * Generates MySQL-specific SQL text by overriding a shared SQLGenerator. It covers identifier
 * quoting, column type names and sizes, constraint names held to 63 characters, paging with LIMIT,
 * function and cast translation, table merges through REPLACE INTO, and foreign key lookup and
 * removal. Change tracking is built from a tracking table seeded from the source table plus three
 * AFTER triggers that keep one row per key value, recording its latest change. Callers reach the
 * generator through the static Instance. ServerDataType can write a new Length, Precision or Scale
 * onto the FieldDto it receives, so later steps that read those properties see the adjusted
 * values.
 */
#region Using Directives

using Devart.Data.MySql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using Devart.Obreza.ConnectionProviders;

#endregion

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators
{
    /// <summary>
    /// MySQL dialect of SQLGenerator; it declares no instance fields of its own, and callers obtain
    /// it through Instance.
    /// </summary>
    public class MySqlSQLGenerator : SQLGenerator
    {
        /// <summary>
        /// Private, so Instance is the one object this class builds; the base receives a backtick
        /// for both of its character arguments and a line-feed string.
        /// </summary>
        private MySqlSQLGenerator()
            : base('`', '`', "\n")
        { }

        /// <summary>
        /// Created once during type initialization and shared by all callers.
        /// </summary>
        public static readonly MySqlSQLGenerator Instance = new MySqlSQLGenerator();

        /// <summary>
        /// Delegates to MySqlUtils.QuoteIfNeed, so that library routine decides whether backticks
        /// are added.
        /// </summary>
        public override string Quote(string name)
        {
            return MySqlUtils.QuoteIfNeed(name);
        }

        /// <summary>
        /// Delegates to MySqlUtils.UnQuoteName; GetFK_GetNameText uses it to turn quoted names back
        /// into plain text before placing them in string literals.
        /// </summary>
        public override string Unquote(string name)
        {
            return MySqlUtils.UnQuoteName(name);
        }
        
        /// <summary>
        /// Produces a single statement of the form ALTER TABLE &lt;table&gt; MODIFY &lt;column
        /// definition&gt;, with no trailing semicolon. MySQL's MODIFY restates the whole column, so
        /// the FieldDto must describe the column completely, not just the changed part.
        /// </summary>
        public override string GetModifyColumnText(string tableName, FieldDto column)
        {
            StringBuilder builder = new StringBuilder("ALTER TABLE ");
            builder.Append(GetValidTableName(tableName)).Append(" MODIFY ");
            builder.Append(GetColumnDefinition(column));
            return builder.ToString();
        }

        /// <summary>
        /// Builds one script that recreates the tracking table and installs delete, insert and
        /// update triggers on the real table. Every row match joins one "col = OLD.col" or "col =
        /// NEW.col" term per primary key column with AND, so a composite key (a, b) gives `a` =
        /// NEW.`a` AND `b` = NEW.`b`. A table without primary key columns produces empty column
        /// lists and conditions.
        /// </summary>
        protected override string GetTrackingSql_Create(ObjectDto table)
        {
            StringBuilder builder;

            ObjectDto trackingTable;
            List<FieldDto> firstTableColumns;
            string realTableName;
            string trackingTableName;
            string actionColumn;

            trackingTable = GetTrackingTable(table);
            // Key columns keep their order from table.Columns, and the same order is used for
            // column lists and value lists, so the two line up.
            firstTableColumns = new List<FieldDto>(table.Columns.Where(c => c.IsPrimaryKey));
            realTableName = GetValidTableName(table.Name);
            trackingTableName = GetValidTableName(trackingTable.Name);
            actionColumn = GetValidName(trackingAction);

            // The drop comes first, so rerunning the script starts from a freshly created tracking
            // table. Statements are separated by ';' and line breaks as they are appended.
            builder = new StringBuilder(GetDropTableText(trackingTable));
            builder.Append(';');
            builder.AppendLine(GetCreateTableText(trackingTable, true));
            builder.Append(';');
            builder.AppendLine();
            // Seeds the tracking table with INSERT ... SELECT, copying the key of every row
            // currently in the real table and marking each with the DELETE action value.
            builder.AppendFormat("INSERT INTO {0} ({1}, " + actionColumn + ") SELECT {1}, '" + TrackingAction.DELETE + "' FROM {2}", trackingTableName,
                Join(",", firstTableColumns.Select(col => GetValidName(col.Name)).ToArray()),
                realTableName);
            builder.Append(';');
            builder.AppendLine();
            // The delete trigger first removes any tracking row for the OLD key, then inserts a
            // new row with the DELETE action, so the key has exactly one row afterwards. Trigger
            // names are the table name with the suffix _ondelete, _oninsert or _onupdate, passed
            // through GetValidTableName.
            builder.AppendFormat("CREATE TRIGGER {1} AFTER DELETE ON {0} FOR EACH ROW BEGIN {2}; {3}; END;",
                realTableName,
                GetValidTableName(table.Name + "_ondelete"),
                String.Format("DELETE FROM {0} WHERE ", trackingTableName) + Join(" AND ", firstTableColumns.Select(col => Quote(col.Name) + " = OLD." + Quote(col.Name)).ToArray()),
                String.Format("INSERT INTO {0} ({1}, " + actionColumn + ") VALUES ({2}, '" + TrackingAction.DELETE + "')", trackingTableName,
                    Join(",", firstTableColumns.Select(col => Quote(col.Name)).ToArray()),
                    Join(",", firstTableColumns.Select(col => "OLD." + Quote(col.Name)).ToArray())));
            builder.AppendLine();
            // The insert trigger tests whether a tracking row exists for the NEW key ({2}). If one
            // exists, it sets that row's action to INSERT ({4}); otherwise it inserts a new row
            // ({3}). Placeholders {3} and {4} appear in reverse order in the format string.
            builder.AppendFormat("CREATE TRIGGER {1} AFTER INSERT ON {0} FOR EACH ROW BEGIN IF EXISTS ({2}) THEN {4}; ELSE {3}; END IF; END;",
                realTableName,
                GetValidTableName(table.Name + "_oninsert"),
                String.Format("SELECT 1 FROM {0} WHERE ", trackingTableName) + Join(" AND ", firstTableColumns.Select(col => Quote(col.Name) + " = NEW." + Quote(col.Name)).ToArray()),
                String.Format("INSERT INTO {0} ({1}, " + actionColumn + ") VALUES ({2}, '" + TrackingAction.INSERT + "')", trackingTableName,
                    Join(",", firstTableColumns.Select(col => Quote(col.Name)).ToArray()),
                    Join(",", firstTableColumns.Select(col => "NEW." + Quote(col.Name)).ToArray())),
                String.Format("UPDATE {0} SET " + actionColumn + " = '" + TrackingAction.INSERT + "' WHERE {1}", trackingTableName,
                    Join(" AND ", firstTableColumns.Select(col => Quote(col.Name) + " = NEW." + Quote(col.Name)).ToArray())));
            builder.AppendLine();
            // The update trigger has the same upsert shape with the UPDATE action. It matches on
            // NEW key values, so a change to a key column records the new key, not the old one.
            builder.AppendFormat("CREATE TRIGGER {1} AFTER UPDATE ON {0} FOR EACH ROW BEGIN IF EXISTS ({2}) THEN {4}; ELSE {3}; END IF; END;",
                realTableName,
                GetValidTableName(table.Name + "_onupdate"),
                String.Format("SELECT 1 FROM {0} WHERE ", trackingTableName) + Join(" AND ", firstTableColumns.Select(col => Quote(col.Name) + " = NEW." + Quote(col.Name)).ToArray()),
                String.Format("INSERT INTO {0} ({1}, " + actionColumn + ") VALUES ({2}, '" + TrackingAction.UPDATE + "')", trackingTableName,
                    Join(",", firstTableColumns.Select(col => Quote(col.Name)).ToArray()),
                    Join(",", firstTableColumns.Select(col => "NEW." + Quote(col.Name)).ToArray())),
                String.Format("UPDATE {0} SET " + actionColumn + " = '" + TrackingAction.UPDATE + "' WHERE {1}", trackingTableName,
                    Join(" AND ", firstTableColumns.Select(col => Quote(col.Name) + " = NEW." + Quote(col.Name)).ToArray())));

            return builder.ToString();
        }

        /// <summary>
        /// Returns no SQL; tracking is carried by the triggers from GetTrackingSql_Create, and this
        /// class emits no statement to switch them on or off.
        /// </summary>
        public override string GetTrackingSql_Enable()
        {
            return String.Empty;
        }

        /// <summary>
        /// Likewise returns an empty string.
        /// </summary>
        public override string GetTrackingSql_Disable()
        {
            return String.Empty;
        }

        /// <summary>
        /// Hands the work to GenerateSecondCommandBasedReturning, passing all three arguments
        /// unchanged.
        /// </summary>
        protected override void GenerateReturning(StringBuilder str, ModificationModelDto modification, Dictionary<string, ObjectDto> sourceTables)
        {
            GenerateSecondCommandBasedReturning(str, modification, sourceTables);
        }

        /// <summary>
        /// Writes the condition that locates the row just inserted, for example `id` =
        /// LAST_INSERT_ID(). LAST_INSERT_ID returns the latest AUTO_INCREMENT value MySQL generated
        /// on the current connection, so this condition only matches when it runs on the connection
        /// that did the insert.
        /// </summary>
        protected override void WriteAutoGeneratedPrimaryKeyCondition(StringBuilder str, ColumnRefDto pkColumn)
        {
            // Only Int32 and Int64 keys are accepted; any other data type, including 16-bit
            // integers, throws NotSupportedException before anything is appended.
            if (pkColumn.DataType != ProviderDataType.Int32 && pkColumn.DataType != ProviderDataType.Int64)
            {
                throw new NotSupportedException("Can't retrieve inserted value for not integer auto increment column");
            }
            str.Append(Quote(pkColumn.Column));
            str.Append(" = LAST_INSERT_ID()");
        }

        /// <summary>
        /// Parameter placeholders for this generator begin with '?'.
        /// </summary>
        public override string ParameterPrefix
        {
            get { return "?"; }
        }

        /// <summary>
        /// Emits CONSTRAINT PRIMARY KEY (`a`,`b`) for columns a and b, quoting each column through
        /// GetValidName.
        /// </summary>
        protected override string GetPrimaryKeyDefinition(string pkTable, IEnumerable<string> pkColumns)
        {
            StringBuilder pkDefinition = new StringBuilder("CONSTRAINT PRIMARY KEY (");
            foreach (string pkColumn in pkColumns)
            {
                pkDefinition.Append(GetValidName(pkColumn)).Append(',');
            }
            // Overwrites the trailing comma left by the loop with the closing parenthesis, so at
            // least one column is expected; with none, the opening parenthesis itself is replaced.
            pkDefinition[pkDefinition.Length - 1] = ')';
            return pkDefinition.ToString();
        }

        /// <summary>
        /// MySQL limits identifiers to 64 characters. Names longer than 63 after base validation
        /// and trimming trailing spaces are rebuilt from the first 51 characters of the input
        /// identifier, an underscore, and the unsigned hash code left-padded with zeros to 11
        /// digits. A uint has at most 10 digits, so the suffix is always 11 characters and the
        /// result is at most 51 + 1 + 11 = 63.
        /// </summary>
        protected override string ValidateIdentifier(string identifier)
        {
            string validName = base.ValidateIdentifier(identifier).TrimEnd(' ');
            if (validName.Length > 63)
            {
                uint hashCode = (uint)identifier.GetHashCode();
                validName = String.Format("{0}_{1}", identifier.Substring(0, identifier.Length > 51 ? 51 : identifier.Length), hashCode.ToString().PadLeft(11, '0'));
            }
            return validName;
        }

        /// <summary>
        /// Long primary key names are shortened the same way: up to 48 characters of the table
        /// name, then '_pk_', then the 11-digit hash, for at most 48 + 4 + 11 = 63 characters. The
        /// hash comes from the full table name, so tables sharing their first 48 characters still
        /// differ unless their hashes collide.
        /// </summary>
        protected override string FormatPrimaryKeyName(string tableName)
        {
            string keyName = base.FormatPrimaryKeyName(tableName);
            if (keyName.Length > 63)
            {
                uint hashCode = (uint)tableName.GetHashCode();
                keyName = String.Format("{0}_pk_{1}", tableName.Substring(0, tableName.Length > 48 ? 48 : tableName.Length), hashCode.ToString().PadLeft(11, '0'));
            }
            return keyName;
        }

        /// <summary>
        /// Unique key names over 63 characters become up to 40 table-name characters, '_uk', the
        /// 11-digit hash, '_' and the key index padded to three digits; index 2 gives the suffix
        /// _002. That totals at most 40 + 3 + 11 + 1 + 3 = 58 for indexes below 1000, and the index
        /// separates keys of one table, which all share the same hash.
        /// </summary>
        protected override string FormatUniqueKeyName(string tableName, int keyIndex)
        {
            string keyName = base.FormatUniqueKeyName(tableName, keyIndex);
            if (keyName.Length > 63)
            {
                uint hashCode = (uint)tableName.GetHashCode();
                keyName = String.Format("{0}_uk{1}_{2}", tableName.Substring(0, tableName.Length > 40 ? 40 : tableName.Length), hashCode.ToString().PadLeft(11, '0'), keyIndex.ToString().PadLeft(3, '0'));
            }
            return keyName;
        }

        /// <summary>
        /// Long foreign key names join up to 15 characters of each table name with '2', then add
        /// the 11-digit hash of both names concatenated. Last comes up to 19 characters of the key
        /// column, left-padded with zeros to at least 13, so column id becomes 00000000000id. The
        /// maximum is 15 + 1 + 15 + 1 + 11 + 1 + 19 = 63 characters.
        /// </summary>
        protected override string FormatForeignKeyName(string tableName, string referencedTableName, string keyColumn)
        {
            string keyName = base.FormatForeignKeyName(tableName, referencedTableName, keyColumn);
            if (keyName.Length > 63)
            {
                uint hashCode = (uint)(tableName + referencedTableName).GetHashCode();
                keyName = String.Format("{0}2{1}_{2}_{3}",
                    tableName.Substring(0, tableName.Length > 15 ? 15 : tableName.Length),
                    referencedTableName.Substring(0, referencedTableName.Length > 15 ? 15 : referencedTableName.Length),
                    hashCode.ToString().PadLeft(11, '0'), keyColumn.Substring(0, keyColumn.Length > 19 ? 19 : keyColumn.Length).PadLeft(13, '0'));
            }
            return keyName;
        }
        #region merge

        /// <summary>
        /// Builds a REPLACE INTO statement that fills toTable from a SELECT over fromTable. MySQL's
        /// REPLACE deletes any existing row whose primary or unique key clashes with an incoming
        /// row, then inserts the new row. After fromTable.* the select list gets one "to.col= from"
        /// term per key column, joined by a comma and line break, then a line break and a
        /// comma-separated list of the key columns' names.
        /// </summary>
        public override string GenerateMergeTablesSql_Update(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null)
        {
            string unionOarand1 = toTable.Name, unionOarand2 = fromTable.Name;
            StringBuilder builder = new StringBuilder("REPLACE INTO ");
            builder.Append(GetValidTableName(toTable.Name));
            builder.Append(" SELECT ");
            builder.Append(GetValidTableName(fromTable.Name));
            builder.Append(".*");
            builder.Append(", ");
            // A null dictionary makes the null-conditional comparison false, so null and empty
            // both fall back to primary keys. Only the dictionary values are read; they serve as
            // column names and are matched against fromTable's column names.
            if(keyColumns?.Count() > 0)
            {
                builder.Append(string.Join(",\n", keyColumns.Select(pair => String.Format(" {0}.{1}= {2}", GetValidTableName(unionOarand1), GetValidName(pair.Value), GetValidTableName(unionOarand2)))));
                builder.Append("\n");
                builder.Append(string.Join(",", fromTable.Columns.Where(c => keyColumns.ContainsValue(c.Name)).Select(column => GetValidName(column.Name))));
            }
            else
            {
                // In the fallback, toTable's primary key columns supply the terms and fromTable's
                // primary key columns supply the trailing name list, so both tables are expected
                // to flag the same key columns.
                builder.Append(string.Join(",\n", toTable.Columns.Where(column => column.IsPrimaryKey).Select(column => String.Format("{0}.{1}= {2}", GetValidTableName(unionOarand1), GetValidName(column.Name), GetValidTableName(unionOarand2)))));
                builder.Append("\n");
                builder.Append(string.Join(",", fromTable.Columns.Where(column => column.IsPrimaryKey).Select(column => GetValidName(column.Name))));
            }
            return builder.ToString();
        }
        #endregion
        #region skip

        /// <summary>
        /// Decides, ignoring case, whether a server type name may carry auto-increment. The
        /// accepted names are the integer types, year, serial, and the floating-point types double
        /// and float; any other name, such as decimal or varchar, returns false.
        /// </summary>
        protected override bool CanAutoIncrement(string serverDataType)
        {
            string type = serverDataType.ToLower();
            switch (type)
            {
                case "int":
                case "integer":
                case "smallint":
                case "tinyint":
                case "mediumint":
                case "bigint":
                case "year":
                case "serial":
                case "double":
                case "float":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Appends the size suffix for an already chosen type name. Integer types get (precision)
        /// when precision is positive. Decimal gets (precision,scale) when both are positive, or
        /// (precision) when only precision is. Binary and year get (maxLength) when it is positive.
        /// Types not listed get no suffix.
        /// </summary>
        protected override void AddTypeDimensions(string validServerDataTypeName, int maxLength, int precision, int scale, bool isLong, StringBuilder commonTypeNameBuilder)
        {
            switch (validServerDataTypeName.ToLower())
            {
                case "int":
                case "tinyint":
                case "smallint":
                case "mediumint":
                case "bigint":
                    if (precision > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
                case "decimal":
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
                case "varchar":
                case "nvarchar":
                case "varbinary":
                    // Character and varbinary lengths are normalized: a length from 1 to 255 is
                    // kept, varbinary keeps any positive length, and everything else becomes 255.
                    // So varchar with 1000 gives varchar(255), varbinary with 1000 gives
                    // varbinary(1000), and a length of 0 or less gives (255).
                    maxLength = (maxLength > 0 && (maxLength <= 255 || validServerDataTypeName.ToLower() == "varbinary")) ? maxLength : 255;
                    if (maxLength > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(maxLength);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
                case "binary":
                case "year":
                    if (maxLength > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(maxLength);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
            }
        }

        protected override bool NeedExplicitNULLInColumnDefenition
        {
            get { return true; }
        }

        /// <summary>
        /// Chooses the MySQL type name for a column. It looks up column.DataType in
        /// MySqlConnectionProvider.revTypeMap, falls back to varchar when the type is missing, then
        /// widens the type by column.Length. Two branches also write onto the column itself.
        /// </summary>
        protected override string ServerDataType(FieldDto column)
        {
            string serDataType;
            if (!MySqlConnectionProvider.revTypeMap.TryGetValue(column.DataType, out serDataType))
            {
                serDataType = "varchar";
            }
            else
            {
                // The comparison ignores case, but the returned name keeps the map's spelling
                // unless a branch replaces it. Above 255, varchar moves to text and binary moves
                // to varbinary; above 65535 the result is longtext or longblob. A varchar of
                // length 300 becomes text, and one of 70000 becomes longtext.
                switch (serDataType.ToLower())
                {
                    case "blob":
                        if (column.Length > 65535)
                        {
                            serDataType = "longblob";
                        }
                        break;

                    case "text":
                        if (column.Length > 65535)
                        {
                            serDataType = "longtext";
                        }
                        break;

                    case "varchar":
                        if (column.DataType == ProviderDataType.TimeUUID)
                        {
                            // TimeUUID columns mapped to varchar get Length 36 written onto the
                            // FieldDto, which skips the widening below; later readers of
                            // column.Length see 36.
                            column.Length = 36;
                        }
                        else if (column.Length > 255)
                        {
                            serDataType = column.Length > 65535 ? "longtext" : "text";
                        }
                        break;

                    case "varbinary":
                    case "binary":
                        if (column.Length > 255)
                        {
                            serDataType = column.Length > 65535 ? "longblob" : "varbinary";
                        }
                        break;

                    case "decimal":
                        if (column.DataType == ProviderDataType.Currency)
                        {
                            // Currency columns mapped to decimal get Precision 19 and Scale 4
                            // written onto the FieldDto, so AddTypeDimensions, when given these
                            // values, writes decimal(19,4).
                            column.Precision = 19;
                            column.Scale = 4;
                        }
                        break;
                }
            }
            return serDataType;
        }

        #region unsupported

        /// <summary>
        /// Adjusts how condition literals are written. Byte arrays become the
        /// ByteArrayToBinaryString output between the BIN prefix and the :: suffix. Infinite
        /// doubles throw NotSupportedException. Everything else, including NaN and finite doubles,
        /// goes to the base conversion.
        /// </summary>
        protected override string ConvertConditionValueToString(object value, ProviderDataType dType, ConditionOperator oper)
        {
            if(value is byte[])
            {
                return String.Concat("BIN", ByteArrayToBinaryString((byte[])value), "::");
            }
            else if(value is double)
            {
                double number = (double)value;
                if(double.IsNegativeInfinity(number))
                {
                    throw new NotSupportedException("MySql does not support negative inifinity.");
                }
                else if(double.IsInfinity(number))
                {
                    throw new NotSupportedException("MySql does not support positive inifinity.");
                }
            }
            return base.ConvertConditionValueToString(value, dType, oper);
        }

        /// <summary>
        /// Translates generic function names into MySQL expressions. Names not handled here, and
        /// Plus or Minus calls that match no date case, go to the base WriteFunction. Matching on
        /// function.Name is case-sensitive, so 'Cast' would not reach the "cast" branch.
        /// </summary>
        protected override void WriteFunction(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, FunctionDto function)
        {
            switch (function.Name)
            {
                case "StdDevSamp": WriteAggregateFunctionCall(sourceTables, str, "STDDEV_SAMP", function.Values); break;
                case "StdDevPop": WriteAggregateFunctionCall(sourceTables, str, "STDDEV_POP", function.Values); break;
                case "VarSamp": WriteAggregateFunctionCall(sourceTables, str, "VAR_SAMP", function.Values); break;
                case "VarPop": WriteAggregateFunctionCall(sourceTables, str, "VAR_POP", function.Values); break;
                case "Plus":
                case "Minus":
                    // Only two-argument Plus and Minus are inspected. Date-like means DateTime,
                    // Date, TimeSpan, Time or DateTimeOffset; span-like means TimeSpan or Time.
                    // Types come from GetValueType, so expressions other than columns and a few
                    // constant kinds count as Unknown and fall through to the base.
                    if (function.Values.Count == 2)
                    {
                        ProviderDataType firstType = GetValueType(sourceTables, function.Values[0]);
                        ProviderDataType secondType = GetValueType(sourceTables, function.Values[1]);

                        bool firstIsDate = firstType == ProviderDataType.DateTime || firstType == ProviderDataType.Date
                            || firstType == ProviderDataType.TimeSpan || firstType == ProviderDataType.Time
                            || firstType == ProviderDataType.DateTimeOffset;
                        bool secondIsDate = secondType == ProviderDataType.DateTime || secondType == ProviderDataType.Date
                            || secondType == ProviderDataType.TimeSpan || secondType == ProviderDataType.Time
                            || secondType == ProviderDataType.DateTimeOffset;
                        bool firstIsTimeSpan = firstType == ProviderDataType.TimeSpan || firstType == ProviderDataType.Time;
                        bool secondIsTimeSpan = secondType == ProviderDataType.TimeSpan || secondType == ProviderDataType.Time;

                        // Date plus span becomes ADDTIME(a, b), and date minus span becomes
                        // SUBTIME(a, b). Because spans also count as date-like, span plus span and
                        // span minus span take this path too.
                        if (firstIsDate && secondIsTimeSpan)
                        {
                            if (function.Name == "Plus")
                            {
                                WriteFunctionCall(sourceTables, str, "ADDTIME", function.Values);
                            }
                            else
                            {
                                WriteFunctionCall(sourceTables, str, "SUBTIME", function.Values);
                            }
                            return;
                        }
                        else if (firstIsTimeSpan && secondIsDate && function.Name == "Plus")
                        {
                            WriteFunctionCall(sourceTables, str, "ADDTIME", function.Values.ToArray().Reverse());
                            return;
                        }
                    }
                    base.WriteFunction(sourceTables, str, function);
                    break;
                case "Abs":
                    WriteFunctionCall(sourceTables, str, "ABS", function.Values);
                    break;
                case "Trunc":
                    WriteFunctionCall(sourceTables, str, "TRUNCATE", function.Values);
                    break;
                case "ToLower":
                    WriteFunctionCall(sourceTables, str, "LOWER", function.Values);
                    break;
                case "ToUpper":
                    WriteFunctionCall(sourceTables, str, "UPPER", function.Values);
                    break;
                // DATEDIFF yields a day count, and the appended division by 365 turns it into
                // years without accounting for leap days.
                case "YearDiff":
                    WriteFunctionCall(sourceTables, str, "DATEDIFF", function.Values);
                    str.Append(" / 365 ");
                    break;
                // Arguments are written as value, then start + 1, then an optional length, so a
                // start of 0 maps to MySQL's position 1, the first character. With any argument
                // count other than two or three, the output is an empty SUBSTRING().
                case "Substring":
                    str.Append("SUBSTRING(");
                    if (function.Values.Count == 2 || function.Values.Count == 3)
                    {
                        WriteValue(sourceTables, str, function.Values[0], true);
                        str.Append(",");
                        WriteValue(sourceTables, str, function.Values[1], true);
                        str.Append(" + 1");
                        if (function.Values.Count == 3)
                        {
                            str.Append(",");
                            WriteValue(sourceTables, str, function.Values[2], true);
                        }
                    }
                    str.Append(')');
                    break;
                case "CurrentDateTime":
                    str.Append("NOW()");
                    break;
                case "CurrentUtcDateTime":
                    str.Append("UTC_TIMESTAMP()");
                    break;
                case "YearNumber":
                    WriteFunctionCall(sourceTables, str, "YEAR", function.Values);
                    break;
                case "QuarterNumber":
                    WriteFunctionCall(sourceTables, str, "QUARTER", function.Values);
                    break;
                case "MonthNumber":
                    WriteFunctionCall(sourceTables, str, "MONTH", function.Values);
                    break;
                case "DayNumber":
                    WriteFunctionCall(sourceTables, str, "DAY", function.Values);
                    break;
                // With %M, DATE_FORMAT returns the full month name.
                case "DateName":
                    str.Append("DATE_FORMAT(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(" , '%M')");
                    break;
                case "Year":
                    str.Append("YEAR(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")");
                    break;
                // Encodes year and quarter as one number, year * 10 + quarter, so quarter 3 of
                // year Y gives Y*10+3 and values sort chronologically. The argument list is
                // written twice.
                case "Quarter":
                    str.Append("(YEAR(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(") * 10 + QUARTER(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append("))");
                    break;
                // Same encoding with year * 100 + month, so month 7 of year Y gives Y*100+7.
                case "Month":
                    str.Append("(YEAR(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(") * 100 + MONTH(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append("))");
                    break;
                case "Day":
                    str.Append("DAY(");
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(")");
                    break;
                case "TimeValue":
                    WriteFunctionCall(sourceTables, str, "TIME", function.Values);
                    break;
                // Yesterday, Today and Tomorrow use CURRENT_DATE with day intervals and ignore
                // function.Values.
                case "Yesterday":
                    str.Append("CURRENT_DATE - INTERVAL 1 DAY");
                    break;
                case "Today":
                    str.Append("CURRENT_DATE");
                    break;
                case "Tomorrow":
                    str.Append("CURRENT_DATE + INTERVAL 1 DAY");
                    break;
                // The date argument, or NOW() when none is given, is shifted as needed and
                // formatted as '%Y-%m-01'. The result is the first day of that month as text.
                case "PreviousMonth":
                    str.Append("DATE_FORMAT(");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append(" - INTERVAL 1 MONTH, '%Y-%m-01')");
                    break;
                case "CurrentMonth":
                    str.Append("DATE_FORMAT(");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append(", '%Y-%m-01')");
                    break;
                case "NextMonth":
                    str.Append("DATE_FORMAT(DATE_ADD(");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append(", INTERVAL 1 MONTH), '%Y-%m-01')");
                    break;
                // MAKEDATE(year, 1) returns the first day of a year, so these cases produce the
                // first day of the previous, current or next year of the argument, or of NOW().
                case "PreviousYear":
                    str.Append("MAKEDATE(YEAR(");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append(") - 1, 1)");
                    break;
                case "CurrentYear":
                    str.Append("MAKEDATE(EXTRACT(YEAR FROM ");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append("), 1)");
                    break;
                case "NextYear":
                    str.Append("MAKEDATE(YEAR(");
                    WriteDateArgument(sourceTables, str, function.Values);
                    str.Append(") + 1, 1)");
                    break;
                case "cast":
                    WriteCast(sourceTables, str, function.Values);
                    break;

                default: base.WriteFunction(sourceTables, str, function); break;
            }
        }

        /// <summary>
        /// Infers a ProviderDataType for the Plus and Minus handling. Columns go through
        /// GetEtlDataTypeFromColumn with sourceTables. Constants are classified by their runtime
        /// value as DateTime, DateTimeOffset or TimeSpan. Other constants and all other expression
        /// types return Unknown.
        /// </summary>
        private ProviderDataType GetValueType(IDictionary<string, ObjectDto> sourceTables, ExpressionDto exp)
        {
            if (exp.Type == ExpressionType.Column)
            {
                return GetEtlDataTypeFromColumn(sourceTables, (ColumnRefDto)exp);
            }
            else if (exp.Type == ExpressionType.Constant)
            {
                ConstantDto cons = (ConstantDto)exp;

                if (cons.Value is DateTime)
                {
                    return ProviderDataType.DateTime;
                }
                else if (cons.Value is DateTimeOffset)
                {
                    return ProviderDataType.DateTimeOffset;
                }
                else if (cons.Value is TimeSpan)
                {
                    return ProviderDataType.TimeSpan;
                }
            }
            return ProviderDataType.Unknown;
        }

        /// <summary>
        /// Writes a CAST for the generic cast function. parameters[0] is the value, and
        /// parameters[1] must be a ConstantDto whose Value is the target ProviderDataType; a
        /// shorter list or another object type makes the indexing or C# casts throw. Boolean is
        /// written as (value &lt;&gt; 0) instead of a CAST. For a target type not listed, nothing
        /// is written.
        /// </summary>
        private void WriteCast(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> parameters)
        {
            ExpressionDto specifiedExp = parameters[0];
            ProviderDataType targetType = (ProviderDataType)((ConstantDto)parameters[1]).Value;
            string castType;
            switch (targetType)
            {
                case ProviderDataType.String:
                case ProviderDataType.Text:
                case ProviderDataType.Guid:
                case ProviderDataType.Xml:
                    castType = "CHAR";
                    break;
                case ProviderDataType.SByte:
                case ProviderDataType.Int16:
                case ProviderDataType.Int32:
                case ProviderDataType.Int64:
                    castType = "SIGNED";
                    break;
                case ProviderDataType.UInt16:
                case ProviderDataType.UInt32:
                case ProviderDataType.UInt64:
                case ProviderDataType.UInt8:
                    castType = "UNSIGNED";
                    break;
                // Byte and Bit go to SIGNED, while UInt8 goes to UNSIGNED.
                case ProviderDataType.Byte:
                case ProviderDataType.Bit:
                    castType = "SIGNED";
                    break;
                case ProviderDataType.Decimal:
                case ProviderDataType.Currency:
                case ProviderDataType.Double:
                    castType = "DECIMAL";
                    break;
                case ProviderDataType.SmallDateTime:
                case ProviderDataType.DateTime:
                case ProviderDataType.DateTime2:
                case ProviderDataType.Timestamp:
                case ProviderDataType.Date:
                    castType = "DATETIME";
                    break;
                case ProviderDataType.TimeUUID:
                    castType = "CHAR";
                    break;
                case ProviderDataType.Boolean:
                    str.Append("(");
                    WriteValue(sourceTables, str, specifiedExp, true);
                    str.Append(" <> 0)");
                    return;
                case ProviderDataType.Binary:
                case ProviderDataType.Blob:
                    castType = "BINARY";
                    break;
                case ProviderDataType.TimeSpan:
                case ProviderDataType.Time:
                    castType = "TIME";
                    break;
                default:
                    return;
            }
            str.Append("CAST(");
            WriteValue(sourceTables, str, specifiedExp, true);
            str.Append(" AS ");
            str.Append(castType);
            str.Append(')');
        }

        /// <summary>
        /// Supplies the date operand for the month and year helpers: the first argument when
        /// present, otherwise NOW(). Arguments after the first are ignored.
        /// </summary>
        private void WriteDateArgument(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> parameters)
        {
            if (parameters == null || parameters.Count == 0)
            {
                str.Append("NOW()");
                return;
            }
            WriteValue(sourceTables, str, parameters[0], true);
        }

        /// <summary>
        /// Appends MySQL's LIMIT clause on a new line: "LIMIT offset,count" when offset is
        /// positive, otherwise "LIMIT count". A limit of zero or less is written as long.MaxValue
        /// to mean no upper bound. Offset 20 with limit 10 gives LIMIT 20,10; offset 20 with limit
        /// 0 gives LIMIT 20,9223372036854775807. Invariant culture keeps the digits free of
        /// culture-specific formatting.
        /// </summary>
        protected override void GeneratePagingSql(StringBuilder str, IEnumerable<ResultColumnDto> columns, int limit, int offset, bool distinct, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
        {
            str.AppendLine();
            str.Append("LIMIT ");
            if(offset > 0)
            {
                str.Append(offset.ToString(CultureInfo.InvariantCulture));
                str.Append(',');
            }
            if(limit > 0)
            {
                str.Append(limit.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                str.Append(long.MaxValue.ToString(CultureInfo.InvariantCulture));
            }
        }

        #endregion

        /// <summary>
        /// Removes from the base's unique-column candidates any column whose IsLongDataType()
        /// returns true.
        /// </summary>
        protected override FieldDto[] GetUniqueColumns(FieldDto[] сolumns)
        {
            return base.GetUniqueColumns(сolumns).Where(col => !col.IsLongDataType()).ToArray();
        }

        /// <summary>
        /// Every table created through this generator uses the InnoDB storage engine, the MySQL
        /// engine that enforces foreign key constraints.
        /// </summary>
        protected override string GetCreateTableOptions(ObjectDto table)
        {
            return "ENGINE = InnoDB";
        }

        /// <summary>
        /// Looks up the foreign key constraint name for a child column. Only KEY_COLUMN_USAGE rows
        /// with a non-null REFERENCED_TABLE_NAME belong to foreign keys. Both names are unquoted
        /// and passed through EscapeSingleQuote before being placed inside the quoted literals.
        /// </summary>
        public override string GetFK_GetNameText(string childTableName, RelationDto relation)
        {
            return String.Format("SELECT CONSTRAINT_NAME FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}' AND REFERENCED_TABLE_NAME IS NOT NULL", EscapeSingleQuote(Unquote(childTableName)), EscapeSingleQuote(Unquote(relation.Column)));
        }

        /// <summary>
        /// Emits ALTER TABLE &lt;table&gt; DROP FOREIGN KEY &lt;name&gt;; with a trailing
        /// semicolon. The table name goes through GetValidTableName, but constraintName is inserted
        /// exactly as given.
        /// </summary>
        public override string GetFK_DropText(string childTableName, string constraintName)
        {
            return String.Format("ALTER TABLE {0} DROP FOREIGN KEY {1};", GetValidTableName(childTableName), constraintName);
        }
        #endregion
    }
}
