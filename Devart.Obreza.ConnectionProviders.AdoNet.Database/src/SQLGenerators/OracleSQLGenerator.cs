/*
 * Generates Oracle-specific SQL text: quoting and shortening identifiers, building column type
 * names with dimensions, turning condition values into literals, rendering function calls, and
 * producing merge, foreign-key, change-tracking and paging SQL. Four shared instances each fix a
 * server version, and that version drives three switches: the identifier length limit (128 from
 * 12.2, otherwise 30), newer type and tracking support (major 10 and up) and native paging (major
 * 12 and up). ServerDataType picks a type name and may rewrite the column's precision, scale or
 * length. AddTypeDimensions appends dimensions from those values, clamped to the length caps held
 * in fields. Paging before version 12 is split over PrepareColumnsForPaging,
 * PrepareFilterForPaging and GeneratePagingSql, which test the same limit, offset, distinct and
 * ordering conditions so that their outputs fit together.
 */
using System;
using System.Text;
using Devart.Data.Oracle;
using Devart.Obreza.ConnectionProviders;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators
{
    /// <summary>
    /// The constructor is private, so the four static fields are the only instances. Each one holds
    /// only its version and identifier limit, both fixed when it is built.
    /// </summary>
    public class OracleSQLGenerator : SQLGenerator
    {
        /// <summary>
        /// Worked settings per instance: 9.2 gives a 30-character limit with neither version flag
        /// set; 10.1 gives 30 with IsNewOracleDateTime only; 12.1 gives 30 with both flags; 12.2
        /// gives 128 with both flags.
        /// </summary>
        public static readonly OracleSQLGenerator Instance9R2 = new OracleSQLGenerator(new Version(9, 2));
        public static readonly OracleSQLGenerator Instance10 = new OracleSQLGenerator(new Version(10, 1));
        public static readonly OracleSQLGenerator Instance12R1 = new OracleSQLGenerator(new Version(12, 1));
        public static readonly OracleSQLGenerator Instance12R2 = new OracleSQLGenerator(new Version(12, 2));

        /// <summary>
        /// Read only in the constructor and through its Major part in IsOracle12c and
        /// IsNewOracleDateTime.
        /// </summary>
        private readonly Version serverVersion;
        /// <summary>
        /// Assigned once in the constructor. Every shortening check in ValidateIdentifier and the
        /// key-name formatters compares against it.
        /// </summary>
        private int maxIdentifierLength;

        /// <summary>
        /// These three caps clamp lengths in AddTypeDimensions, and maxVarCharLength also sets the
        /// thresholds in ServerDataType. Some string types use half of a cap, so 4000 becomes 2000
        /// and 2000 becomes 1000.
        /// </summary>
        private readonly int maxVarCharLength = 4000;
        private readonly int maxNvarCharLength = 2000;
        private readonly int maxRawLength = 2000;

        /// <summary>
        /// The base class receives a double quote as both the opening and the closing quote
        /// character. The limit rule needs major 12 with minor at least 2, or any later major: 12.1
        /// gives 30 because minor 1 is below 2, while a major of 13 would give 128 whatever its
        /// minor.
        /// </summary>
        private OracleSQLGenerator(Version version)
            : base('\"', '\"', o8L)
        {
            serverVersion = version;

            //http://docs.oracle.com/cd/E11882_01/server.112/e26088/sql_elements008.htm#SQLRF00223
            maxIdentifierLength = (version.Major > 12 || version.Major == 12 && version.Minor >= 2) ? 128 : 30;
        }

        public override string Quote(string name)
        {
            return OracleUtils.QuoteIfNeed(name);
        }

        /// <summary>
        /// Unquote is also applied to table names before they reach FormatForeignKeyName and the
        /// base table-name handling, so those steps work on the bare name.
        /// </summary>
        public override string Unquote(string name)
        {
            return OracleUtils.UnQuote(name);
        }

        /// <summary>
        /// The base rules run first, and only a result longer than the version's limit is rebuilt.
        /// The rebuilt name comes from the original identifier, not the base result: its first 18
        /// characters at most, plus the hash digits.
        /// </summary>
        protected override string ValidateIdentifier(string identifier)
        {
            string result = base.ValidateIdentifier(identifier);
            if (result.Length > maxIdentifierLength)
            {
                // The cast keeps the bit pattern, so a negative hash such as -1 becomes
                // 4294967295. The digits are then never negative and are at most 10 long.
                uint hashCode = (uint)identifier.GetHashCode();
                // Padding to 11 digits gives a hash part of fixed width. With the 18-character
                // prefix, the variable text is at most 29 characters, whatever the format adds
                // around it.
                result = string.Format(o8L, identifier.Substring(0, identifier.Length > 18 ? 18 : identifier.Length), hashCode.ToString().PadLeft(11, '0'));
            }
            return result;
        }

        /// <summary>
        /// Shortening for primary key names works the same way, but the prefix is capped at 15
        /// characters of the table name. That leaves at most 26 variable characters, 15 plus 11.
        /// </summary>
        protected override string FormatPrimaryKeyName(string tableName)
        {
            string name = base.FormatPrimaryKeyName(tableName);
            if (name.Length > maxIdentifierLength)
            {
                // The hash is taken over the table name, not over the over-long formatted name.
                // Two tables that share their first 15 characters therefore still get different
                // hash digits.
                uint hashCode = (uint)tableName.GetHashCode();
                name = string.Format(CultureInfo.InvariantCulture, o8L, tableName.Substring(0, tableName.Length > 15 ? 15 : tableName.Length), hashCode.ToString().PadLeft(11, '0'));
            }
            return name;
        }

        /// <summary>
        /// Unique key names keep at most 10 characters of the table name, the 11-digit hash and the
        /// key index padded to 3 digits. For example, index 7 becomes 007, for at most 24 variable
        /// characters.
        /// </summary>
        protected override string FormatUniqueKeyName(string tableName, int keyIndex)
        {
            string name = base.FormatUniqueKeyName(tableName, keyIndex);
            if (name.Length > maxIdentifierLength)
            {
                uint hashCode = (uint)tableName.GetHashCode();
                // An index of 1000 or more is not cut to 3 digits, so it lengthens the name by the
                // extra digits.
                name = string.Format(CultureInfo.InvariantCulture, o8L, tableName.Substring(0, tableName.Length > 10 ? 10 : tableName.Length), hashCode.ToString().PadLeft(11, '0'), keyIndex.ToString().PadLeft(3, '0'));
            }
            return name;
        }

        /// <summary>
        /// Foreign key names combine at most 5 characters of each table name, a hash of both table
        /// names joined together, and up to 3 characters of the key column left-padded with '0'. A
        /// column ID therefore becomes 0ID.
        /// </summary>
        protected override string FormatForeignKeyName(string tableName, string referencedTableName, string keyColumn)
        {
            string name = base.FormatForeignKeyName(tableName, referencedTableName, keyColumn);
            if (name.Length > maxIdentifierLength)
            {
                // Concatenating both names before hashing makes the digits depend on the pair. The
                // same child table referencing two different parents gets different names even
                // when the 5-character prefixes match.
                uint hashCode = (uint)(tableName + referencedTableName).GetHashCode();
                name = string.Format(o8L, tableName.Substring(0, tableName.Length > 5 ? 5 : tableName.Length), referencedTableName.Substring(0, referencedTableName.Length > 5 ? 5 : referencedTableName.Length), hashCode.ToString().PadLeft(11, '0'), keyColumn.Substring(0, keyColumn.Length > 3 ? 3 : keyColumn.Length).PadLeft(3, '0'));
            }
            return name;
        }

        /// <summary>
        /// Appends dimensions to the type name already in the builder, chosen by the upper-cased
        /// server type name. Non-positive precision or length usually appends nothing, except in
        /// the length group, where clamping replaces them with the cap.
        /// </summary>
        protected override void AddTypeDimensions(string validServerDataTypeName, int maxLength, int precision, int scale, bool isLong, StringBuilder commonTypeNameBuilder)
        {
            // Upper-casing with the invariant culture makes the case labels match whatever casing
            // the type name arrives in.
            string savedTypeName = validServerDataTypeName.ToUpperInvariant();
            switch (savedTypeName)
            {
                case o8L:
                    // Precision 10 with scale 2 appends (10,2), and precision 10 with scale 0
                    // appends (10). A positive scale with zero precision appends nothing, because
                    // scale alone cannot be written.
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

                case o8L:
                    if (precision > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;

                // For these two names a precision above 9 is cut to 9, so a requested 12 is
                // written as (9). Zero precision leaves the bare type name.
                case o8L:
                case o8L: //timestamp
                    if (precision > 0)
                    {
                        if (precision > 9) precision = 9;
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(')');
                    }
                    break;

                case o8L:
                case o8L:
                case o8L:
                case o8L:
                    // These four names replace the whole builder content instead of appending,
                    // because the precision sits inside the type name rather than at its end. The
                    // suffix that follows is picked by a substring test on the original name. Zero
                    // precision leaves the builder untouched.
                    if (precision > 0)
                    {
                        if (precision > 9) precision = 9;
                        commonTypeNameBuilder.Clear();
                        commonTypeNameBuilder.Append(o8L);
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(precision);
                        commonTypeNameBuilder.Append(')');
                        if (validServerDataTypeName.ToUpperInvariant().Contains(o8L))
                        {
                            commonTypeNameBuilder.Append(o8L);
                        }
                        else
                        {
                            commonTypeNameBuilder.Append(o8L);
                        }
                    }
                    break;

                case o8L:
                case o8L:
                case o8L:
                case o8L:
                case o8L:
                case o8L:
                    // The outer group has six labels but this inner switch handles five. The sixth
                    // type keeps its incoming maxLength and gets parentheses only when that value
                    // is already positive.
                    switch (validServerDataTypeName.ToUpper())
                    {
                        case o8L:
                            // Each clamp turns a non-positive or over-cap length into the cap. For
                            // example, 0 or 5000 against the 4000 cap both become 4000, while 300
                            // stays 300; after these five cases maxLength is always positive.
                            maxLength = (maxLength > 0 && maxLength <= maxRawLength ? maxLength : maxRawLength);
                            break;
                        case o8L:
                            maxLength = (maxLength > 0 && maxLength <= maxNvarCharLength ? maxLength : maxNvarCharLength);
                            break;
                        case o8L:
                            maxLength = (maxLength > 0 && maxLength <= maxVarCharLength ? maxLength : maxVarCharLength);
                            break;
                        case o8L:
                            maxLength = (maxLength > 0 && maxLength <= maxNvarCharLength / 2 ? maxLength : maxNvarCharLength / 2);
                            break;
                        case o8L:
                            maxLength = (maxLength > 0 && maxLength <= maxVarCharLength / 2 ? maxLength : maxVarCharLength / 2);
                            break;
                    }
                    if (maxLength > 0)
                    {
                        commonTypeNameBuilder.Append('(');
                        commonTypeNameBuilder.Append(maxLength);
                        // One type name, compared without regard to case, gets an extra unit
                        // suffix inside the parentheses, just before the closing one.
                        if (String.Equals(validServerDataTypeName, o8L, StringComparison.OrdinalIgnoreCase))
                        {
                            commonTypeNameBuilder.Append(o8L);
                        }
                        commonTypeNameBuilder.Append(')');
                    }
                    break;
            }
        }

        /// <summary>
        /// Oracle marks bind variables with a colon, so generated parameters take the form :name.
        /// </summary>
        public override string ParameterPrefix
        {
            get { return ":"; }
        }

        /// <summary>
        /// Returns the server type name for a column's provider type. For several types it also
        /// writes Precision, Scale or Length back onto the column object, so callers see a changed
        /// column after this call.
        /// </summary>
        protected override string ServerDataType(FieldDto column)
        {
            switch (column.DataType)
            {
                case ProviderDataType.Variant:
                case ProviderDataType.Binary:
                    return o8L;
                case ProviderDataType.Boolean:
                    // Precision 1 with scale 0 holds the two boolean values as single digits.
                    column.Precision = 1;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.SByte:
                case ProviderDataType.Byte:
                    // Each integer precision is the digit count of that type's largest value: 3
                    // for 255, 5 for 32767, 10 for 4294967295 and 2147483647, 19 for
                    // 9223372036854775807, and 20 for 18446744073709551615 in the UInt64 case.
                    // Signed and unsigned types of one width share the wider count.
                    column.Precision = 3;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.Int16:
                case ProviderDataType.UInt16:
                    column.Precision = 5;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.Int32:
                case ProviderDataType.UInt32:
                    column.Precision = 10;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.Int64:
                    column.Precision = 19;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.UInt64:
                    column.Precision = 20;
                    column.Scale = 0;
                    return o8L;
                case ProviderDataType.Double:
                    // Floating types carry no precision or scale. The type name depends on whether
                    // the server major version is 10 or later.
                    column.Precision = 0;
                    column.Scale = 0;
                    return IsNewOracleDateTime ? o8L : o8L;
                case ProviderDataType.Single:
                    column.Precision = 0;
                    column.Scale = 0;
                    return IsNewOracleDateTime ? o8L : o8L;
                case ProviderDataType.Currency:
                    // A Currency precision from 1 to 19 is kept, and anything else becomes 19; the
                    // scale is always forced to 4. For example, precision 0 becomes 19,4 and
                    // precision 12 becomes 12,4.
                    column.Precision = (column.Precision > 0 && column.Precision <= 19 ? column.Precision : 19);
                    column.Scale = 4;
                    return o8L;
                case ProviderDataType.Decimal:
                case ProviderDataType.VarNumeric:
                    return o8L;
                case ProviderDataType.Date:
                case ProviderDataType.SmallDateTime:
                    return o8L;
                case ProviderDataType.Time:
                case ProviderDataType.Interval:
                    return o8L;
                case ProviderDataType.DateTime:
                case ProviderDataType.DateTime2:
                case ProviderDataType.Timestamp:
                    return o8L;
                case ProviderDataType.DateTimeOffset:
                    return o8L;
                case ProviderDataType.Guid:
                    // Sixteen is the byte size of a Guid, which matches the 16-byte literal
                    // written by ConvertConditionValueToString.
                    column.Length = 16;
                    return o8L;
                case ProviderDataType.AnsiString:
                    // Ansi strings switch type above 4000, while Unicode strings switch above
                    // 2000, half of maxVarCharLength. For example, a Unicode length of 3000 takes
                    // the long form but an Ansi length of 3000 does not.
                    return column.Length > maxVarCharLength ? o8L : o8L;
                case ProviderDataType.String:
                    return column.Length > maxVarCharLength / 2 ? o8L : o8L;
                case ProviderDataType.AnsiStringLong:
                    return o8L;
                case ProviderDataType.StringLong:
                    return o8L;
                case ProviderDataType.Undefined:
                default:
                    // Undefined and unknown types get length -1, and the length clamping in
                    // AddTypeDimensions then treats it as not given.
                    column.Length = -1;
                    return o8L;
            }
        }

        /// <summary>
        /// Builds a merge-style statement from the target and source table names followed by column
        /// lists. With a non-empty keyColumns map it emits key pairs and the source's key columns;
        /// otherwise it emits the writable columns of each table.
        /// </summary>
        public override string GenerateMergeTablesSql_Update(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null)
        {
            StringBuilder sb = new StringBuilder(o8L);
            sb.Append(GetValidTableName(toTable.Name));
            sb.Append(o8L);

            sb.Append(GetValidTableName(fromTable.Name));
            sb.Append(o8L);

            // A null map makes the null-conditional produce null, and null > 0 is false, so null
            // and empty maps both take the else branch.
            if (keyColumns?.Count() > 0)
            {
                sb.Append(o8L);
                // Each map entry is rendered as its key name paired with its value name, both
                // passed through GetValidName.
                sb.Append(string.Join(o8L, keyColumns.Select(kvp => string.Format(o8L, GetValidName(kvp.Key), GetValidName(kvp.Value)))));
                sb.Append(o8L);

                sb.Append(o8L);
                // Only source columns whose names appear as map keys are listed, in the source
                // table's column order, not the map's order.
                sb.Append(string.Join(o8L, fromTable.Columns.Where(c => keyColumns.ContainsKey(c.Name)).Select(c => string.Format(o8L, GetValidName(c.Name)))));
            }
            else
            {
                sb.Append(o8L);
                // Autoincrement, timestamp and read-only columns are excluded from both lists.
                // Each table is filtered on its own, so the lists line up only when both tables
                // have the same writable columns in the same order.
                sb.Append(string.Join(o8L, toTable.Columns.Where(c => !c.IsAutoincrement && !c.IsTimestamp && !c.IsReadOnly).Select(c => string.Format(o8L, GetValidName(c.Name)))));
                sb.Append(o8L);

                sb.Append(o8L);
                sb.Append(string.Join(o8L, fromTable.Columns.Where(c => !c.IsAutoincrement && !c.IsTimestamp && !c.IsReadOnly).Select(c => string.Format(o8L, GetValidName(c.Name)))));
            }

            return sb.ToString();
        }

        /// <summary>
        /// A name that Split reports as two parts has each part validated and quoted separately,
        /// then joined with SchemaSeparator. This way the length limit applies to the schema and
        /// the table name on their own, not to the joined text.
        /// </summary>
        public override string GetValidTableName(string name)
        {
            string nameSpace, tableName;
            if (Split(name, false, out nameSpace, out tableName))
            {
                return Quote(ValidateIdentifier(nameSpace)) + SchemaSeparator + Quote(ValidateIdentifier(tableName));
            }
            // Single-part names are unquoted first so the base handling does not see quote
            // characters as part of the name.
            return base.GetValidTableName(Unquote(name));
        }

        public override string GetFK_AddText(string childTableName, RelationDto relation)
        {
            // The constraint name is built from the unquoted child table name but the related
            // table name as given, so it falls under the same length shortening as other foreign
            // key names.
            string relationName = FormatForeignKeyName(Unquote(childTableName), relation.RelatedTable, relation.Column);
            return string.Format(o8L, GetValidTableName(childTableName),
                relationName, GetValidName(relation.Column), GetValidTableName(relation.RelatedTable), GetValidName(relation.RelatedColumn));
        }
        public override string GetFK_GetNameText(string tableName, RelationDto relation)
        {
            // Table and column go into the format raw, with only the table name unquoted and no
            // validation or quoting applied.
            return string.Format(o8L, Unquote(tableName), relation.Column);
        }

        public override string GetFK_DropText(string tableName, string constraintName)
        {
            return string.Format(o8L, GetValidTableName(tableName), GetValidName(constraintName));
        }

        /// <summary>
        /// The statement is the fixed prefix, the validated table name, a fixed connector and the
        /// full column definition from GetColumnDefinition.
        /// </summary>
        public override string GetModifyColumnText(string tableName, FieldDto column)
        {
            StringBuilder result = new StringBuilder(o8L);
            result.Append(GetValidTableName(tableName)).Append(o8L);
            result.Append(GetColumnDefinition(column));
            return result.ToString();
        }

        /// <summary>
        /// After the base changes, equality and inequality on long text or binary columns are
        /// rewritten. The field and the value become two arguments of a function call, and the
        /// compared value becomes the constant 0, while the operator is kept. This needs at least
        /// one element in conditionValues.
        /// </summary>
        protected override void ModifyCondition(ref object conditionField, FunctionDto conditionFunction, ProviderDataType dType, ref ConditionOperator conditionOperator, IList conditionValues)
        {
            base.ModifyCondition(ref conditionField, conditionFunction, dType, ref conditionOperator, conditionValues);
            switch (conditionOperator)
            {
                case ConditionOperator.Equal:
                case ConditionOperator.NotEqual:
                    // For example, field = 'x' on a long string column becomes a call taking the
                    // field and 'x', compared with = against 0. NotEqual keeps its own operator,
                    // so the same call is compared with <> instead.
                    if ((dType == ProviderDataType.AnsiStringLong || dType == ProviderDataType.StringLong))
                    {
                        conditionField = new FunctionDto()
                        {
                            Name = o8L,
                            Values = new List<ExpressionDto>() { GetExpressionDto(conditionField), GetExpressionDto(conditionValues[0]) }
                        };
                        conditionValues[0] = new ConstantDto() { Value = 0 };
                    }
                    if (dType == ProviderDataType.Binary)
                    {
                        ExpressionDto valueExpr = GetExpressionDto(conditionValues[0]);
                        ConstantDto constant = valueExpr as ConstantDto;
                        // Only a non-null string constant is wrapped in a one-argument conversion
                        // call first. Other value expressions are passed to the comparison call
                        // unchanged.
                        if (constant != null && constant.Value != null && constant.Value is string)
                        {
                            valueExpr = new FunctionDto()
                            {
                                Name = o8L,
                                Values = new List<ExpressionDto>() { constant }
                            };
                        }
                        conditionField = new FunctionDto()
                        {
                            Name = o8L,
                            Values = new List<ExpressionDto>() { GetExpressionDto(conditionField), valueExpr }
                        };
                        conditionValues[0] = new ConstantDto() { Value = 0 };
                    }
                    break;
            }
        }

        /// <summary>
        /// Produces the SQL literal for a condition value by testing its runtime type in a fixed
        /// order. Values no branch handles, including NaN doubles, fall through to the base
        /// conversion.
        /// </summary>
        protected override string ConvertConditionValueToString(object value, ProviderDataType dType, ConditionOperator oper)
        {
            if (value is string)
            {
                string stringValue = (string)value;
                switch (dType)
                {
                    case ProviderDataType.String:
                        // Only non-empty strings compared by equality or inequality on a Unicode
                        // column get this wrapping. Empty strings and other operators fall through
                        // to the later checks and the base.
                        if (!string.IsNullOrEmpty(stringValue) && (oper == ConditionOperator.Equal || oper == ConditionOperator.NotEqual))
                        {
                            return o8L + EscapeSingleQuote(stringValue) + o8L;
                        }
                        break;
                }
            }
            // A DateTimeOffset is converted to UTC before reaching the DateTime branch below, so
            // its offset is dropped but the instant it names is kept.
            if (value is DateTimeOffset)
            {
                value = ((DateTimeOffset)value).UtcDateTime;
            }
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                // Three formats are chosen by precision. A value with Millisecond 250 uses the
                // millisecond format, one at 10:30:00 uses the time format, and one at exactly
                // midnight uses the date-only format.
                if (date.Millisecond != 0)
                    return o8L + date.ToString(o8L, CultureInfo.InvariantCulture) + o8L;
                else
                    if (date.Hour != 0 || date.Minute != 0 || date.Second != 0)
                    return o8L + date.ToString(o8L, CultureInfo.InvariantCulture) + o8L;
                else
                    return o8L + date.ToString(o8L, CultureInfo.InvariantCulture) + o8L;
            }

            if (value is TimeSpan)
            {
                TimeSpan time = (TimeSpan)value;
                // A TimeSpan of 1 day 2:03:04.500 passes 1, 2, 3, 4 and 500 to the longer format.
                // With zero milliseconds only the four larger parts are passed. A negative
                // TimeSpan has negative Milliseconds and so takes the shorter form.
                if (time.Milliseconds > 0)
                    return o8L + string.Format(CultureInfo.InvariantCulture, o8L, time.Days, time.Hours, time.Minutes, time.Seconds, time.Milliseconds) + o8L;
                else
                    return o8L + string.Format(CultureInfo.InvariantCulture, o8L, time.Days, time.Hours, time.Minutes, time.Seconds) + o8L;
            }

            // Time and interval columns compared with a string keep the given text, escaped and
            // wrapped, instead of going to the base conversion.
            if (dType == ProviderDataType.Time || dType == ProviderDataType.Interval)
            {
                string stringValue = value as string;
                if (!string.IsNullOrEmpty(value as string))
                {
                    return o8L + EscapeSingleQuote(stringValue) + o8L;
                }
            }

            if (value is Guid)
            {
                byte[] bytes = ((Guid)value).ToByteArray();
                // ToByteArray yields 16 bytes in .NET's mixed byte order. The literal is their
                // binary string followed by the byte count, 16.
                return o8L + ByteArrayToBinaryString(bytes) + o8L + bytes.Length.ToString(CultureInfo.InvariantCulture) + o8L;
            }

            if (value is byte[])
            {
                return o8L + ByteArrayToBinaryString((byte[])value) + o8L;
            }

            if (value is bool)
            {
                return ((bool)value) ? o8L : o8L;
            }

            // Negative and positive infinity are rejected with separate messages. The negative
            // test must run first because IsInfinity is true for both.
            if (value is double)
            {
                double doubleValue = (double)value;
                if (Double.IsNegativeInfinity(doubleValue))
                    throw new NotSupportedException(o8L);

                if (Double.IsInfinity(doubleValue))
                    throw new NotSupportedException(o8Lx);
            }

            return base.ConvertConditionValueToString(value, dType, oper);
        }

        /// <summary>
        /// Returns false, so this generator reports that it does not use AS for aliases.
        /// </summary>
        public override bool UseAsForAlias
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Joins the statements with stmtDelimiter placed on its own line between them. There is no
        /// delimiter before the first or after the last statement, and an empty sequence returns an
        /// empty string.
        /// </summary>
        public override string GetScript<T>(Func<T, string> getStatement, IEnumerable<T> args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (T arg in args)
            {
                if (sb.Length > 0)
                    sb.AppendLine(stmtDelimiter);
                sb.Append(getStatement(arg));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Produces a script that drops and then recreates the tracking table, followed by three
        /// more statements built from the source table's primary key columns. Each of those three
        /// uses its own suffixed object name.
        /// </summary>
        protected override string GetTrackingSql_Create(ObjectDto table)
        {
            ObjectDto trackingTable = GetTrackingTable(table);
            // The primary key columns fix every list below. A table with no primary key yields
            // empty lists in the generated statements.
            List<FieldDto> primaryColumns = new List<FieldDto>(table.Columns.Where(c => c.IsPrimaryKey == true));
            string onCondition = GetValidTableName(table.Name);
            string tableName = GetValidTableName(trackingTable.Name);
            string inColumns;

            StringBuilder sb = new StringBuilder();
            // The drop comes before the create so that running the script again rebuilds the
            // tracking table from scratch.
            sb.Append(GetDropTableText(trackingTable)).AppendLine().AppendLine(stmtDelimiter).AppendLine();
            sb.Append(GetCreateTableText(trackingTable, true)).AppendLine().AppendLine(stmtDelimiter);

            inColumns = string.Join(o8L, primaryColumns.Select(c => GetValidName(c.Name)));
            string pkColumns = string.Join(o8L, primaryColumns.Select(c => GetValidName(c.Name)));
            // This repeats the tracking table's first column name once per primary key column. For
            // example, two key columns give that name twice, joined by the separator.
            string trackingKeyColumns = string.Join(o8L, primaryColumns.Select(c => GetValidName(trackingTable.Columns[0].Name)));
            // Each pair links a source key column to the tracking table's first column, and
            // keyCondition below links each key column to itself.
            string setColumns = string.Join(o8L, primaryColumns.Select(c => o8L + GetValidName(c.Name) + o8L + GetValidName(trackingTable.Columns[0].Name)));
            string keyCondition = string.Join(o8L, primaryColumns.Select(c => o8L + GetValidName(c.Name) + o8L + GetValidName(c.Name)));

            sb.Append(o8L + tableName + o8L + inColumns + o8L + inColumns + o8Lx + onCondition + o8L);
            // The object names come from AppendSuffixToTableName, so they pass through
            // GetValidTableName and its length shortening like any table name.
            sb.Append(o8L + GetValidTableName(AppendSuffixToTableName(table.Name, o8Lh)) + o8L + onCondition + o8Lx + tableName + o8Lx + setColumns + o8Lx + tableName + o8L + inColumns + o8Lx + pkColumns + o8L);

            sb.AppendFormat(o8L + GetValidTableName(AppendSuffixToTableName(table.Name, o8Lz)) + o8Lx + onCondition + o8Lx + tableName + o8Lx + keyCondition + o8Lx + tableName + o8L + inColumns + o8Lx + pkColumns + o8Lx + tableName + o8Lx + keyCondition + o8L);

            sb.AppendFormat(o8L + GetValidTableName(AppendSuffixToTableName(table.Name, o8L)) + o8Lx + onCondition + o8Lx + tableName + o8Lx + keyCondition + o8Lx + tableName + o8L + inColumns + o8Lx + trackingKeyColumns + o8Lx + tableName + o8Lx + keyCondition + o8L);
            return sb.ToString();
        }


        /// <summary>
        /// Available only for server major version 10 or later; older versions throw
        /// NotSupportedException.
        /// </summary>
        public override string GetTrackingSql_Enable()
        {
            if (IsNewOracleDateTime)
                return o8L;
            else
                throw new NotSupportedException(o8L);
        }

        public override string GetTrackingSql_Disable()
        {
            if (IsNewOracleDateTime)
                return o8L;
            else
                throw new NotSupportedException(o8L);
        }

        /// <summary>
        /// This generator has no such condition, so any call throws NotSupportedException.
        /// </summary>
        protected override void WriteAutoGeneratedPrimaryKeyCondition(StringBuilder str, ColumnRefDto pkColumn)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only a column reference yields a type, looked up in the given tables. Constants,
        /// functions and any other expression give Undefined, which the callers treat as not a long
        /// string and not a time.
        /// </summary>
        private static ProviderDataType GetColumnDataType(IDictionary<string, ObjectDto> table, ExpressionDto expr)
        {
            if (expr.Type == ExpressionType.Column)
            {
                return GetEtlDataTypeFromColumn(table, (ColumnRefDto)expr);
            }
            return ProviderDataType.Undefined;
        }

        /// <summary>
        /// Renders a generic function as Oracle SQL by its name. Most names map to a renamed call,
        /// an aggregate call or a fixed text, and names not listed fall through to the base
        /// generator.
        /// </summary>
        protected override void WriteFunction(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, FunctionDto function)
        {
            switch (function.Name)
            {
                case o8L:
                    WriteAggregateFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteAggregateFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteAggregateFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteAggregateFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                case o8L:
                    WriteFunctionCall(sourceTables, str, o8L, function.Values);
                    break;
                // Needs at least two arguments and writes the optional third only when present;
                // fewer than two throws on the index.
                case o8L:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, function.Values[0], true);
                    str.Append(o8L);
                    WriteValue(sourceTables, str, function.Values[1], true);
                    if (function.Values.Count > 2)
                    {
                        str.Append(o8L);
                        WriteValue(sourceTables, str, function.Values[2], true);
                    } str.Append(o8L);
                    break;
                // For ordinary columns the three arguments are written in order. For long text
                // columns the second and third swap places, and a missing third argument is
                // replaced by a fixed literal.
                case o8L:
                    {
                        ProviderDataType ctype = GetColumnDataType(sourceTables, function.Values[0]);
                        // Non-column first arguments give Undefined here, so they take the
                        // ordinary string form.
                        bool stringParam = ctype != ProviderDataType.AnsiStringLong && ctype != ProviderDataType.StringLong;
                        if (stringParam)
                        {
                            str.Append(o8L);
                            WriteValue(sourceTables, str, function.Values[0], true);
                            str.Append(o8L);
                            WriteValue(sourceTables, str, function.Values[1], true);
                            str.Append(o8L);
                            if (function.Values.Count > 2)
                            {
                                str.Append(o8L);
                                WriteValue(sourceTables, str, function.Values[2], true);
                            }
                        }
                        else
                        {
                            str.Append(o8L);
                            WriteValue(sourceTables, str, function.Values[0], true);
                            str.Append(o8L);
                            if (function.Values.Count > 2)
                                WriteValue(sourceTables, str, function.Values[2], true);
                            else
                                str.Append(o8L);
                            str.Append(o8L);
                            WriteValue(sourceTables, str, function.Values[1], true);
                            str.Append(o8L);
                        }
                        str.Append(')');
                    }
                    break;
                case o8L:
                    // The flag only marks the first item, so the separator is written between
                    // items and never before the first.
                    bool asterisk = true;
                    foreach (ExpressionDto item in function.Values)
                    {
                        if (asterisk)
                            asterisk = false;
                        else
                            str.Append(o8L);
                        WriteValue(sourceTables, str, item, true);
                    };
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    str.Append(o8L);
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(o8L);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    break;
                case o8L:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, function.Values[0], true);
                    str.Append(o8L);
                    break;
                // The accessor output is wrapped in an outer call, so the extracted part is
                // converted before use.
                case o8L:
                    str.Append(o8L);
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    str.Append(')');
                    break;
                // The first argument is read by the accessor and then passed again, with all the
                // other arguments, through WriteValueList.
                case o8L:
                    str.Append(o8L);
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    str.Append(o8L);
                    WriteValueList(sourceTables, str, function.Values, true);
                    str.Append(o8L);
                    break;
                // The same value is read twice with two different date parts, joined by fixed
                // text.
                case o8L:
                    str.Append(o8L);
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    str.Append(o8L);
                    AppendDateTimeAccessor(sourceTables, str, o8L, function.Values[0]);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, function.Values[0], true);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, function.Values[0], true);
                    str.Append(')');
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    str.Append(o8L);
                    CaseUnicodeStringLongToVarchar(sourceTables, str, function.Values);
                    str.Append(o8L);
                    break;
                case o8L:
                    AppendCaseExpression(sourceTables, str, function.Values);
                    break;
                case o8L:
                    {
                        // Any function with this name must be a SqlRowNumberFunction, or the cast
                        // throws. PrepareColumnsForPaging builds one when an ordering is given.
                        SqlRowNumberFunction f = (SqlRowNumberFunction)function;
                        str.Append(o8L);
                        WriteOrderBy(str, f.OrderBy, f.Columns, f.SourceTableAliases);
                        str.Append(')');
                    }
                    break;
                case o8L:
                    str.Append(o8L);
                    break;
                // These two names are written with their own name and arguments unchanged.
                case o8L:
                case o8L:
                    WriteFunctionCall(sourceTables, str, function.Name, function.Values);
                    break;
                default:
                    base.WriteFunction(sourceTables, str, function);
                    break;
            }
        }

        /// <summary>
        /// Writes a part-extraction expression for one value. Only six date part names are
        /// accepted, and any other throws InvalidOperationException.
        /// </summary>
        private void AppendDateTimeAccessor(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, string datePart, ExpressionDto expression)
        {
            str.Append(o8L);
            bool castToTimestamp;
            // These three parts read the value as it is, so it is never cast.
            if (datePart == o8L || datePart == o8L || datePart == o8L)
            {
                castToTimestamp = false;
            }
            else if (datePart == o8L || datePart == o8L || datePart == o8L)
            {
                ProviderDataType dataType = GetColumnDataType(sourceTables, expression);
                // The other three parts cast the value first, unless it is a Time or Interval
                // column. Any non-column expression counts as Undefined and is therefore cast.
                castToTimestamp = dataType != ProviderDataType.Time && dataType != ProviderDataType.Interval;
            }
            else
            {
                throw new InvalidOperationException(string.Format(o8L, datePart));
            }
            str.Append(datePart);
            str.Append(o8L);
            if (castToTimestamp)
                str.Append(o8L);
            WriteValue(sourceTables, str, expression, true);
            if (castToTimestamp)
                str.Append(o8L);
            str.Append(o8L);
        }

        /// <summary>
        /// Writes a conversion of the first argument to the type named by the second argument,
        /// which must be a ConstantDto holding a ProviderDataType. Any other second argument throws
        /// on the cast.
        /// </summary>
        private void AppendCaseExpression(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> argumentList)
        {
            ExpressionDto expression = argumentList[0];
            ProviderDataType valueType = (ProviderDataType)((ConstantDto)argumentList[1]).Value;
            string typeName;

            // String, numeric and binary types write a one-argument conversion and return early.
            // Date, time, Guid and interval types only choose typeName and reach the shared cast
            // form at the end.
            switch (valueType)
            {
                case ProviderDataType.AnsiString:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.String:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.AnsiStringLong:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.StringLong:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.Boolean:
                case ProviderDataType.Decimal:
                case ProviderDataType.Single:
                case ProviderDataType.SByte:
                case ProviderDataType.Int16:
                case ProviderDataType.Int32:
                case ProviderDataType.Int64:
                case ProviderDataType.Double:
                case ProviderDataType.Byte:
                case ProviderDataType.UInt16:
                case ProviderDataType.UInt32:
                case ProviderDataType.UInt64:
                case ProviderDataType.Currency:
                case ProviderDataType.VarNumeric:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.Date:
                case ProviderDataType.SmallDateTime:
                    typeName = o8L;
                    break;
                case ProviderDataType.DateTime:
                case ProviderDataType.DateTime2:
                case ProviderDataType.Timestamp:
                    typeName = o8L;
                    break;
                case ProviderDataType.DateTimeOffset:
                    typeName = o8L;
                    break;
                case ProviderDataType.Guid:
                    typeName = o8L;
                    break;
                case ProviderDataType.Variant:
                case ProviderDataType.Binary:
                    str.Append(o8L);
                    WriteValue(sourceTables, str, expression, true);
                    str.Append(')');
                    return;
                case ProviderDataType.Time:
                case ProviderDataType.Interval:
                    typeName = o8L;
                    break;
                // Undefined and unknown types return without writing anything, so the caller's
                // output has no text for this argument.
                case ProviderDataType.Undefined:
                default:
                    return;
            }

            str.Append(o8L);
            WriteValue(sourceTables, str, expression, true);
            str.Append(o8L);
            str.Append(typeName);
            str.Append(')');
        }

        /// <summary>
        /// Writes only the first argument, and any further arguments are ignored. A null or empty
        /// list writes a fixed literal instead, so the caller's wrapping still gets an operand.
        /// </summary>
        private void CaseUnicodeStringLongToVarchar(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> argumentList)
        {

            if (argumentList == null || argumentList.Count == 0)
            {
                str.Append(o8L);
                return;
            }
            WriteValue(sourceTables, str, argumentList[0], true);
        }

        /// <summary>
        /// Only before version 12 and with a positive offset does this change the select list. It
        /// labels every column and adds a row-number column, which the outer query written by
        /// GeneratePagingSql filters on. In every other case the columns come back unchanged.
        /// </summary>
        protected override IEnumerable<ResultColumnDto> PrepareColumnsForPaging(IEnumerable<ResultColumnDto> columns, int limit, int offset, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
        {
            if (!IsOracle12c && offset > 0)
            {
                // Only columns without a Size that reference a table column count. At least one is
                // required, and any with a Size makes the method throw.
                IEnumerable<ColumnRefDto> refs = columns.Where(i => i.Size.HasValue != true).Select(i => i.Expression).OfType<ColumnRefDto>();
                if (!refs.Any())
                    throw new NotSupportedException(o8L);
                if (refs.Any(i => i.Size.HasValue))
                    throw new NotSupportedException(o8Lz);
                int index = 1;
                foreach (ResultColumnDto column in columns)
                {
                    // Labels are set on the column objects themselves, so the changes are visible
                    // to anyone holding the same objects. Columns that already have a label keep
                    // it.
                    if (string.IsNullOrEmpty(column.Label))
                    {
                        ColumnRefDto cRef = column.Expression as ColumnRefDto;
                        if (cRef != null)
                        {
                            column.Label = cRef.Column;
                        }
                        else
                        {
                            // The counter rises only for unlabeled non-reference columns. For
                            // example, unlabeled columns A, expr and expr get labels A, then the
                            // prefix with 1, then the prefix with 2.
                            column.Label = o8Lx + index++.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                FunctionDto rowNum;
                // With an ordering, the row number follows it through SqlRowNumberFunction.
                // Without one, a plain function of fixed name supplies the row position.
                if (orderBy != null && orderBy.Any())
                {
                    rowNum = new SqlRowNumberFunction(orderBy, columns, sourceTableAliases);
                }
                else
                {
                    rowNum = new FunctionDto() { Name = o8L };
                }
                ResultColumnDto rowNumColumn = new ResultColumnDto()
                {
                    Label = o8L,
                    Expression = rowNum
                };
                // A new list is returned with the row-number column last, and the input sequence
                // is not modified.
                List<ResultColumnDto> result = new List<ResultColumnDto>();
                result.AddRange(columns);
                result.Add(rowNumColumn);
                return result;
            }
            return columns;
        }

        /// <summary>
        /// Before version 12, a plain limit with no offset, no DISTINCT and no ordering is applied
        /// as an extra AND condition on the row position. GeneratePagingSql returns early for
        /// exactly this case, so the limit is written once.
        /// </summary>
        protected override FilterGroupDto PrepareFilterForPaging(FilterGroupDto filter, int limit, int offset, bool distinct, IEnumerable<OrderByColumn> orderBy)
        {
            if (!IsOracle12c && limit > 0 && offset <= 0 && !distinct && (orderBy == null || !orderBy.Any()))
            {
                FilterGroupDto limitationExpr = CreateLimitationExpr(limit);
                return FilterBuilder.AppendFilter(filter, GroupOperator.And, limitationExpr);
            }
            return filter;

        }

        /// <summary>
        /// Appends or wraps the query text to apply limit and offset. Version 12 and later append
        /// native clauses to the end. Older versions wrap the whole query in an outer select that
        /// filters on row position.
        /// </summary>
        protected override void GeneratePagingSql(StringBuilder str, IEnumerable<ResultColumnDto> columns, int limit, int offset, bool distinct, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
        {
            if (IsOracle12c)
            {
                str.AppendLine();
                // With offset 20 and limit 10 the offset clause is written with 20, then the fetch
                // clause uses its after-offset wording with 10. A limit without an offset uses the
                // other wording.
                if (offset > 0)
                {
                    str.Append(o8L);
                    str.Append(offset.ToString(CultureInfo.InvariantCulture));
                    str.Append(o8L);
                }

                if (limit > 0)
                {
                    if (offset <= 0)
                    {
                        str.Append(o8L);
                    }
                    else
                    {
                        str.Append(o8L);
                    }
                    str.Append(limit.ToString(CultureInfo.InvariantCulture));
                    str.Append(o8L);
                }
            }
            else
            {
                if (limit > 0 && offset <= 0)
                {
                    // This is the case PrepareFilterForPaging already handled in the WHERE filter,
                    // so nothing more is written.
                    if (!distinct && (orderBy == null || !orderBy.Any()))
                        return;
                    // Every line is indented by inserting the prefix after each newline before the
                    // query is wrapped, so the inner query stays readable.
                    str.Replace(Environment.NewLine, Environment.NewLine + o8L);
                    str.Insert(0, o8L + Environment.NewLine + o8L);
                    str.AppendLine();
                    str.AppendLine(o8Lx);
                    FilterGroupDto limitationExpr = CreateLimitationExpr(limit);
                    str.Append(o8L);
                    str.AppendFormat(o8Lh, FilterGroupToSql(sourceTableAliases, limitationExpr, true));
                    return;
                }

                // This branch runs when the offset is positive, and also when both limit and
                // offset are non-positive, since the previous test then fails.
                StringBuilder columnsStr = new StringBuilder(o8L);
                // Columns with a Size are left out of the outer list, and the rest are copied so
                // the outer select can write them without touching the originals.
                ResultColumnDto[] tmp = columns.Where(i => i.Size.HasValue != true).Select(i => new ResultColumnDto(i)).ToArray();
                WriteValueList(sourceTableAliases, columnsStr, tmp, false);
                columnsStr.AppendLine(o8Lz);
                columnsStr.Append(o8L);
                str.Replace(Environment.NewLine, Environment.NewLine + o8L);
                str.Insert(0, columnsStr.ToString());
                str.AppendLine();
                str.AppendLine(o8Lx);

                // The outer filter keeps rows whose row-number column is above offset. For
                // example, with offset 20 the first row kept is row 21.
                FieldConditionDto rowNumFilter = new FieldConditionDto();
                rowNumFilter.Expression = new ColumnRefDto() { Column = o8L };
                rowNumFilter.Operator = ConditionOperator.GreaterThan;
                rowNumFilter.Arguments = new List<ExpressionDto>() {
                        new ConstantDto() { Value = offset }
                    };

                FilterGroupDto filter = new FilterGroupDto() { Operator = GroupOperator.And };
                filter.Items.Add(rowNumFilter);

                // With a positive limit a second condition caps the row number by a function of
                // the offset and the limit, such as 20 and 10. Without a limit only the lower
                // bound applies.
                if (limit > 0)
                {
                    FieldConditionDto rowNumMax = new FieldConditionDto();
                    rowNumMax.Expression = new ColumnRefDto() { Column = o8L };
                    rowNumMax.Operator = ConditionOperator.LessThanOrEqual;
                    rowNumMax.Arguments = new List<ExpressionDto>() {
                        new FunctionDto() { Name = o8L, Values = new List<ExpressionDto>() {
                            new ConstantDto() { Value = offset },
                            new ConstantDto() { Value = limit }
                        } }
                    };
                    filter.Items.Add(rowNumMax);
                }
                str.Append(o8L);
                str.AppendFormat(o8Lh, FilterGroupToSql(sourceTableAliases, filter, true));
            }

        }

        /// <summary>
        /// Builds an AND group holding one condition: a row-position function of fixed name less
        /// than or equal to the limit. For example, a limit of 10 compares that function with 10.
        /// </summary>
        private static FilterGroupDto CreateLimitationExpr(int limit)
        {
            FieldConditionDto filterField = new FieldConditionDto();
            filterField.Expression = new FunctionDto() { Name = o8L };
            filterField.Operator = ConditionOperator.LessThanOrEqual;
            filterField.Arguments = new List<ExpressionDto>()
            {
                new ConstantDto() {Value = limit }
            };
            return new FilterGroupDto()
            {
                Operator = GroupOperator.And,
                Items = { filterField }
            };
        }

        /// <summary>
        /// Keeps columns that have no unique key, or whose unique key does not allow nulls. Columns
        /// in a null-allowing unique key are dropped.
        /// </summary>
        protected override FieldDto[] GetUniqueColumns(FieldDto[] сolumns)
        {
            return сolumns.Where(c => c.UniqueKey == null || !c.UniqueKey.AllowsNull).ToArray();
        }

        /// <summary>
        /// True for 12.1 and 12.2, and it selects native paging. Major 12 alone is enough, unlike
        /// the identifier limit, which also needs minor 2.
        /// </summary>
        private bool IsOracle12c
        {
            get { return serverVersion.Major >= 12; }
        }

        /// <summary>
        /// True for every instance except 9.2. It selects the floating type names and allows the
        /// tracking enable and disable scripts.
        /// </summary>
        private bool IsNewOracleDateTime
        {
            get { return serverVersion.Major >= 10; }
        }
    }
}
