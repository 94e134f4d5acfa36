/*
 * Generates PostgreSQL-specific SQL text by overriding hooks of the shared SQLGenerator base:
 * identifier quoting and splitting of schema-qualified names, type mapping with length and
 * precision suffixes, literal and function rendering for query conditions, LIMIT/OFFSET paging,
 * merge deletes, and trigger-based change tracking. Schema-qualified names are split into schema
 * and table, and each part is handled on its own before being rejoined with a dot. Names longer
 * than PostgreSQL's 63-character identifier limit are cut short and given a hash suffix. One
 * shared instance is exposed, and it holds no mutable state of its own.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Text;
using System.Data.Common;
using System.Collections.Generic;
using Devart.Data.PostgreSql;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators
{
	public class PgSqlSQLGenerator : SQLGenerator
	{
		/// <summary>
		/// Protected, so the shared Instance below is the usual entry point while subclasses can
		/// still derive from this generator.
		/// </summary>
		protected PgSqlSQLGenerator() : base('"', '"', "ProjectionAlias")
		{
		}

		public static readonly PgSqlSQLGenerator Instance = new PgSqlSQLGenerator();

		public override string Quote(string name)
		{
			return PgSqlUtils.QuoteIfNeed(name);
		}

		/// <summary>
		/// A name that splits into schema and table has each part unquoted separately and rejoined
		/// with a dot; any other name is unquoted whole.
		/// </summary>
		public override string Unquote(string name)
		{
			string schema, table;

			if (Split(name, false, out schema, out table))
			{
				return PgSqlUtils.UnQuoteName(schema) + "." + PgSqlUtils.UnQuoteName(table);
			}

			return PgSqlUtils.UnQuoteName(name);
		}

		#region Change tracking

		/// <summary>
		/// For a schema-qualified name, only the table part gets the suffix and the schema is
		/// re-quoted in front of it, so the result stays in the original schema.
		/// </summary>
		protected override string AppendSuffixToTableName(string name, string suffix)
		{
			string schema, table;

			if (Split(name, false, out schema, out table))
			{
				return Quote(schema) + "." + base.AppendSuffixToTableName(table, suffix);
			}

			return base.AppendSuffixToTableName(name, suffix);
		}

		/// <summary>
		/// Builds one script: drop and recreate the tracking table, index it on the source table's
		/// key-member columns, then create a function and an AFTER trigger for each of insert,
		/// update and delete. Each trigger first deletes any tracking row for the affected key and
		/// then inserts the key again, so a key appears at most once. CREATE OR REPLACE and DROP
		/// TRIGGER IF EXISTS let the script be run again over an existing setup.
		/// </summary>
		protected override string GetTrackingSql_Create(ObjectDto table)
		{
			var trackingTable = GetTrackingTable(table);
			// Only key-member columns identify a row in the tracking table; every DELETE and
			// INSERT below is built from this list.
			List<FieldDto> pkColumns = new List<FieldDto>(table.Columns.Where(c => c.IsKeyMember));
			var serverTableName = GetValidTableName(table.Name);
			var trTableShortName = GetValidTableName(trackingTable.Name);
			// The unquoted source name is the base for the function and trigger names derived
			// below.
			var serverTableShortName = Unquote(table.Name);
			StringBuilder sb = new StringBuilder(GetDropTableText(trackingTable));
			sb.Append(';');
			sb.AppendLine();
			sb.AppendLine(GetCreateTableText(trackingTable, true));
			sb.Append(';');
			sb.AppendLine();
			sb.AppendFormat("CREATE INDEX ON {0}({1})", trTableShortName,
				Join(",", pkColumns.Select(c => PgSqlUtils.QuoteIfNeed(c.Name)).ToArray()),
				serverTableName);
			sb.Append(';');
			sb.AppendLine();

			sb.AppendFormat(
				"CREATE OR REPLACE FUNCTION {1}() RETURNS trigger AS $$ BEGIN {3}; {4}; RETURN NEW; END; $$ LANGUAGE plpgsql;\r\nDROP TRIGGER IF EXISTS {2} ON {0};\r\nCREATE TRIGGER {2} AFTER INSERT ON {0} FOR EACH ROW EXECUTE PROCEDURE {1}();",
				serverTableName,
				GetValidTableName(AppendSuffixToTableName(serverTableShortName, "_ins_func")),
				GetValidTableName(AppendSuffixToTableName(serverTableShortName.Replace('.', '_'), "_ins_trg")),
				string.Format("DELETE FROM {0} WHERE ", trTableShortName) +
					Join(" AND ", pkColumns.Select(c => string.Format("{0} = NEW.{0}", PgSqlUtils.QuoteIfNeed(c.Name))).ToArray()),
				string.Format("INSERT INTO {0} ({1}) VALUES ({2})", trTableShortName,
					Join(",", pkColumns.Select(c => PgSqlUtils.QuoteIfNeed(c.Name)).ToArray()),
					Join(",", pkColumns.Select(c => "NEW." + PgSqlUtils.QuoteIfNeed(c.Name)).ToArray())));

			sb.AppendLine();
			// In the update trigger the rows for the OLD key and the NEW key are both removed and
			// only the NEW key is inserted, so a change to a key value leaves a single tracking
			// row under the new key.
			sb.AppendFormat(
				"CREATE OR REPLACE FUNCTION {1}() RETURNS trigger AS $$ BEGIN {3}; {5}; {4}; RETURN NEW; END; $$ LANGUAGE plpgsql;\r\nDROP TRIGGER IF EXISTS {2} ON {0};\r\nCREATE TRIGGER {2} AFTER UPDATE ON {0} FOR EACH ROW EXECUTE PROCEDURE {1}();",
				serverTableName,
				GetValidTableName(AppendSuffixToTableName(serverTableShortName, "_upd_func")),
				GetValidTableName(AppendSuffixToTableName(serverTableShortName.Replace('.', '_'), "_upd_trg")),
				string.Format("DELETE FROM {0} WHERE ", trTableShortName) +
					Join(" AND ", pkColumns.Select(c => string.Format("{0} = OLD.{0}", PgSqlUtils.QuoteIfNeed(c.Name))).ToArray()),
				string.Format("INSERT INTO {0} ({1}) VALUES ({2})", trTableShortName,
					Join(",", pkColumns.Select(c => PgSqlUtils.QuoteIfNeed(c.Name)).ToArray()),
					Join(",", pkColumns.Select(c => "NEW." + PgSqlUtils.QuoteIfNeed(c.Name)).ToArray())),
				string.Format("DELETE FROM {0} WHERE {1}", trTableShortName,
					Join(" AND ", pkColumns.Select(c => string.Format("{0} = NEW.{0}", PgSqlUtils.QuoteIfNeed(c.Name))).ToArray())));

			sb.AppendLine();
			// The delete trigger records the OLD key, since no NEW row exists after a delete, and
			// returns OLD.
			sb.AppendFormat(
				"CREATE OR REPLACE FUNCTION {1}() RETURNS trigger AS $$ BEGIN {3}; {4}; RETURN OLD; END; $$ LANGUAGE plpgsql;\r\nDROP TRIGGER IF EXISTS {2} ON {0};\r\nCREATE TRIGGER {2} AFTER DELETE ON {0} FOR EACH ROW EXECUTE PROCEDURE {1}();",
				serverTableName,
				GetValidTableName(AppendSuffixToTableName(serverTableShortName, "_del_func")),
				GetValidTableName(AppendSuffixToTableName(serverTableShortName.Replace('.', '_'), "_del_trg")),
				string.Format("DELETE FROM {0} WHERE ", trTableShortName) +
					Join(" AND ", pkColumns.Select(c => string.Format("{0} = OLD.{0}", PgSqlUtils.QuoteIfNeed(c.Name))).ToArray()),
				string.Format("INSERT INTO {0} ({1}) VALUES ({2})", trTableShortName,
					Join(",", pkColumns.Select(c => PgSqlUtils.QuoteIfNeed(c.Name)).ToArray()),
					Join(",", pkColumns.Select(c => "OLD." + PgSqlUtils.QuoteIfNeed(c.Name)).ToArray())),
				string.Format("DELETE FROM {0} WHERE {1}", trTableShortName,
					Join(" AND ", pkColumns.Select(c => string.Format("{0} = OLD.{0}", PgSqlUtils.QuoteIfNeed(c.Name))).ToArray())));

			return sb.ToString();
		}

		/// <summary>
		/// Returns a plain query, so a caller that executes the text gets a valid statement; the
		/// triggers themselves are left in place.
		/// </summary>
		public override string GetTrackingSql_Disable()
		{
			return "SELECT CURRENT_TIMESTAMP";
		}

		public override string GetTrackingSql_Enable()
		{
			return "SELECT CURRENT_TIMESTAMP";
		}

		/// <summary>
		/// Any call throws NotSupportedException.
		/// </summary>
		protected override void WriteAutoGeneratedPrimaryKeyCondition(StringBuilder str, ColumnRefDto pkColumn)
		{
			throw new NotSupportedException();
		}

		#endregion

		#region MERGE TABLES CLAUSE

		/// <summary>
		/// Emits PostgreSQL's DELETE ... USING form, which removes target rows that have a matching
		/// key row in the source aliased as src. With keys {Id} and tables T and S the result is,
		/// quoting aside, DELETE FROM T USING S AS src WHERE src.Id = T.Id;.
		/// </summary>
		public override string GenerateMergeTablesSql_Delete(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns)
		{
			StringBuilder str = new StringBuilder("DELETE FROM ");
			str.Append(GetValidTableName(toTable.Name));
			str.Append(" USING ");
			str.Append(GetValidTableName(fromTable.Name));
			str.Append(" AS src");
			str.Append(" WHERE ");

			// Only the dictionary's keys are used as column names. A null or empty dictionary
			// falls back to the target table's key-member columns.
			if ((keyColumns == null ? 0 : keyColumns.Count()) > 0)
			{
				str.Append(String.Join(" AND ", keyColumns.Select(kc => "src." + GetValidName(kc.Key) + " = " + GetValidTableName(toTable.Name) + "." + GetValidName(kc.Key))));
			}
			else
			{
				str.Append(string.Join(" AND ", toTable.Columns.Where(c => c.IsKeyMember).Select(c => "src." + GetValidName(c.Name) + " = " + GetValidTableName(toTable.Name) + "." + GetValidName(c.Name))));
			}

			str.Append(';');

			return str.ToString();
		}

		#endregion

		/// <summary>
		/// Example: a 30-character name fits within 63 and is returned as validated by the base. A
		/// name past the limit keeps at most its first 51 characters, followed by "_NE_" and the
		/// unsigned hash of the original identifier, left-padded with zeros to 11 digits.
		/// </summary>
		protected override string ValidateIdentifier(string identifier)
		{
			string validIdentifier = base.ValidateIdentifier(identifier);

			if (validIdentifier.Length > 63)
			{
				uint unsignedHashCode = (uint)identifier.GetHashCode();
				validIdentifier = string.Format(
					"{0}_NE_{1}",
					identifier.Substring(0, (identifier.Length > 51) ? 51 : identifier.Length),
					unsignedHashCode.ToString().PadLeft(11, '0'));
			}

			return validIdentifier;
		}

		/// <summary>
		/// Example: a 100-character table name keeps its first 48 characters, then "_PK_", then an
		/// 11-digit zero-padded hash, for 48 + 4 + 11 = 63 characters.
		/// </summary>
		protected override string FormatPrimaryKeyName(string tableName)
		{
			string keyName = base.FormatPrimaryKeyName(tableName);

			if (keyName.Length > 63)
			{
				uint unsignedHashCode = (uint)tableName.GetHashCode();
				keyName = string.Format(
					"{0}_PK_{1}",
					tableName.Substring(0, (tableName.Length > 48) ? 48 : tableName.Length),
					unsignedHashCode.ToString().PadLeft(11, '0'));
			}

			return keyName;
		}

		/// <summary>
		/// Example: with a long table name and keyIndex 2, the name is the first 40 characters,
		/// "_UQ_", an 11-digit hash and "002", for 40 + 4 + 11 + 1 + 3 = 59 characters. The index
		/// keeps several unique keys on one table apart.
		/// </summary>
		protected override string FormatUniqueKeyName(string tableName, int keyIndex)
		{
			string keyName = base.FormatUniqueKeyName(tableName, keyIndex);

			if (keyName.Length > 63)
			{
				uint unsignedHashCode = (uint)tableName.GetHashCode();
				keyName = string.Format(
					"{0}_UQ_{1}_{2}",
					tableName.Substring(0, (tableName.Length > 40) ? 40 : tableName.Length),
					unsignedHashCode.ToString().PadLeft(11, '0'),
					keyIndex.ToString().PadLeft(3, '0'));
			}

			return keyName;
		}

		/// <summary>
		/// Both table names are cut to 15 characters and hashed together, so two long tables
		/// referencing different targets still get different names. The key column is zero-padded
		/// on the left to at least 13 characters.
		/// </summary>
		protected override string FormatForeignKeyName(string tableName, string referencedTableName, string keyColumn)
		{
			string keyName = base.FormatForeignKeyName(tableName, referencedTableName, keyColumn);

			if (keyName.Length > 63)
			{
				uint unsignedHashCode = (uint)(tableName + referencedTableName).GetHashCode();
				keyName = string.Format("{0}_{1}FK_{2}_{3}",
					tableName.Substring(0, (tableName.Length > 15) ? 15 : tableName.Length),
					referencedTableName.Substring(0, (referencedTableName.Length > 15) ? 15 : referencedTableName.Length),
					unsignedHashCode.ToString().PadLeft(11, '0'),
					keyColumn.ToString().PadLeft(13, '0'));
			}

			return keyName;
		}

		/// <summary>
		/// The type name is lowercased first, so mixed-case names such as "Varchar" still match.
		/// Example: numeric with precision 10 and scale 2 gives "(10,2)", with precision 10 and
		/// scale 0 gives "(10)", and varchar with maxLength int.MaxValue gets no suffix and stays
		/// unbounded. Types not listed here get nothing appended.
		/// </summary>
		protected override void AddTypeDimensions(string validServerDataTypeName, int maxLength, int precision, int scale, bool isLong, StringBuilder commonTypeNameBuilder)
		{
			switch (validServerDataTypeName.ToLower())
			{
				case "numeric":
				case "decimal":
					{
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
					}
				case "varchar":
				case "char":
					{
						if (maxLength > 0 && maxLength < int.MaxValue)
						{
							commonTypeNameBuilder.Append('(');
							commonTypeNameBuilder.Append(maxLength);
							commonTypeNameBuilder.Append(')');
						}
						break;
					}
				case "bit":
				case "bit varying":
				case "varbit":
					{
						if (maxLength > 0 && maxLength < int.MaxValue)
						{
							commonTypeNameBuilder.Append('(');
							commonTypeNameBuilder.Append(maxLength);
							commonTypeNameBuilder.Append(')');
						}
						break;
					}
			}
		}

		/// <summary>
		/// Maps the provider type to a PostgreSQL column type name; unlisted types fall back to
		/// varchar.
		/// </summary>
		protected override string ServerDataType(FieldDto column)
		{
			switch (column.DataType)
			{
				case ProviderDataType.Boolean: return "boolean";
				case ProviderDataType.Guid: return "uuid";
				case ProviderDataType.Object:
				case ProviderDataType.Variant: return "varchar";
				case ProviderDataType.Single:
				case ProviderDataType.Double: return "double precision";
				case ProviderDataType.Int16: return "smallint";
				case ProviderDataType.Byte: return "smallint";
				case ProviderDataType.Int32: return "integer";
				case ProviderDataType.SByte: return "smallint";
				case ProviderDataType.UInt32: return "bigint";
				case ProviderDataType.UInt16: return "integer";
				// Int64 becomes numeric, and the passed column's Precision is set to 20 as a side
				// effect that the caller's object keeps.
				case ProviderDataType.Int64:
					{
						column.Precision = 20;
						return "numeric";
					}
				case ProviderDataType.Long: return "bigint";
				case ProviderDataType.DateTime: return "Timestamp";
				case ProviderDataType.Date: return "date";
				case ProviderDataType.Decimal: return "decimal";
				case ProviderDataType.UInt64: return "decimal";
				case ProviderDataType.Null: return "date";
				case ProviderDataType.Binary:
				case ProviderDataType.ByteArray: return "Bytea";
				case ProviderDataType.Char: return "char";
				case ProviderDataType.AnsiString:
				case ProviderDataType.Text:
				case ProviderDataType.Json: return "text";
				case ProviderDataType.Xml: return "xml";
				case ProviderDataType.Time: return "time";
				case ProviderDataType.DateTimeOffset: return "timestamptz";
				case ProviderDataType.String: return "Varchar";

				default: return "varchar";
			}
		}

		/// <summary>
		/// Each part of a schema-qualified name is validated and quoted on its own, so the
		/// 63-character rule applies to the schema and the table separately rather than to the
		/// joined string.
		/// </summary>
		public override string GetValidTableName(string name)
		{
			string schema, table;

			if (Split(name, false, out schema, out table))
			{
				return Quote(ValidateIdentifier(schema)) + "." + Quote(ValidateIdentifier(table));
			}

			return base.GetValidTableName(name);
		}

		/// <summary>
		/// Writes the field and, for the six text-pattern operators, casts it to varchar so the
		/// pattern comparison can work on a column that is not text.
		/// </summary>
		protected override void ConvertConditionField(IDictionary<string, ObjectDto> sourceTables, StringBuilder result, object field, ProviderDataType dType, ConditionOperator oper, IList values)
		{
			base.WriteValue(sourceTables, result, field, true);
			if (oper == ConditionOperator.BeginsWith || oper == ConditionOperator.EndsWith || oper == ConditionOperator.Contains || oper == ConditionOperator.NotContains
				|| oper == ConditionOperator.NotBeginsWith || oper == ConditionOperator.NotEndsWith)
			{
				result.Append("::varchar");
			}
		}

		/// <summary>
		/// The checks run in a fixed order: a Guid is rendered as a uuid literal before the String
		/// type is considered, and a String-typed value gets a varchar cast. Byte arrays become an
		/// E'' escape string literal, and special double values become float literals.
		/// </summary>
		protected override string ConvertConditionValueToString(object value, ProviderDataType dType, ConditionOperator oper)
		{
			if (value is Guid)
			{
				return "'" + value.ToString() + "'::uuid";
			}
			if (dType == ProviderDataType.String)
			{
				return base.ConvertConditionValueToString(value, dType, oper) + "::varchar";
			}
			if (value is byte[])
			{
				return "E'" + ByteArrayToBinaryString(((byte[])value)) + "'";
			}
			if (value is double)
			{
				double dValue = (double)value;
				// Negative infinity must be tested first, because Double.IsInfinity is also true
				// for it and would otherwise produce positive 'Infinity'.
				if (Double.IsNegativeInfinity(dValue))
				{
					return "-'Infinity'::float";
				}
				else if (Double.IsInfinity(dValue))
				{
					return "'Infinity'::float";
				}
				else if (Double.IsNaN(dValue))
				{
					return "'NaN'::float";
				}
			}

			return base.ConvertConditionValueToString(value, dType, oper);
		}

		/// <summary>
		/// Parameter placeholders in generated SQL start with a colon.
		/// </summary>
		public override string ParameterPrefix
		{
			get { return ":"; }
		}

		/// <summary>
		/// Maps the generator's function names to PostgreSQL expressions; any name not listed is
		/// passed to the base implementation.
		/// </summary>
		protected override void WriteFunction(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, FunctionDto function)
		{
			switch (function.Name)
			{
				case "StdDevSamp":
					{
						WriteAggregateFunctionCall(sourceTables, str, "stddev_samp", function.Values);
						break;
					}
				case "StdDevPop":
					{
						WriteAggregateFunctionCall(sourceTables, str, "stddev_pop", function.Values);
						break;
					}
				case "VarSamp":
					{
						WriteAggregateFunctionCall(sourceTables, str, "var_samp", function.Values);
						break;
					}
				case "VarPop":
					{
						WriteAggregateFunctionCall(sourceTables, str, "var_pop", function.Values);
						break;
					}
				case "Abs":
					{
						WriteFunctionCall(sourceTables, str, "abs", function.Values);
						break;
					}
				case "Round":
					{
						WriteFunctionCall(sourceTables, str, "round", function.Values);
						break;
					}
				case "ToLower":
					{
						WriteFunctionCall(sourceTables, str, "lower", function.Values);
						break;
					}
				case "ToUpper":
					{
						WriteFunctionCall(sourceTables, str, "upper", function.Values);
						break;
					}
				// The second value is written first and the first value second, inside a call to a
				// server function of that name, and the result is cast to timestamp.
				case "LocalDate":
					{
						str.Append("cast_to_timestamp_with_timezone(");
						WriteValue(sourceTables, str, function.Values[1], true);
						str.Append(",");
						WriteValue(sourceTables, str, function.Values[0], true);
						str.Append(')');
						str.Append("::timestamp");
						break;
					}
				// With two or three values, the start position is cast to int and the optional
				// length follows. With any other count, an empty "substr()" is written.
				case "Substring":
					{
						str.Append("substr(");
						if (function.Values.Count == 2 || function.Values.Count == 3)
						{
							WriteValue(sourceTables, str, function.Values[0], true);
							str.Append(",");
							WriteValue(sourceTables, str, function.Values[1], true);
							str.Append("::int");
							if (function.Values.Count == 3)
							{
								str.Append(",");
								WriteValue(sourceTables, str, function.Values[2], true);
							}
						}
						str.Append(')');
						break;
					}
				// The values are joined with the || operator; with no values, nothing is written.
				case "Concat":
					{
						bool first = true;
						foreach (ExpressionDto value in function.Values)
						{
							if (first)
								first = false;
							else
								str.Append(" || ");
							WriteValue(sourceTables, str, value, true);
						}
						break;
					}
				case "CurrentDateTime":
					{
						str.Append("CURRENT_TIMESTAMP");
						break;
					}
				case "CurrentUtcDateTime":
					{
						str.Append("(CURRENT_TIMESTAMP AT TIME ZONE 'UTC')");
						break;
					}
				case "YearNumber":
					{
						str.Append("date_part('year', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "QuarterNumber":
					{
						str.Append("date_part('quarter', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "MonthNumber":
					{
						str.Append("date_part('month', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "DayNumber":
					{
						str.Append("date_part('day', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "Hour":
					{
						str.Append("date_part('hour', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "Minute":
					{
						str.Append("date_part('minute', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "Second":
					{
						str.Append("date_part('second', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "ChangeTimeZone":
					{
						str.Append("(");
						WriteValue(sourceTables, str, function.Values[0], true);
						str.Append(" at time zone ");
						WriteValue(sourceTables, str, function.Values[1], true);
						str.Append(")");
						break;
					}
				case "Year":
					{
						str.Append("to_char(");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(", 'YYYY')");
						break;
					}
				// Produces the year, then " Q", then the quarter number, both cast to varchar.
				case "Quarter":
					{
						str.Append("date_part('year', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(")::varchar || ' Q' || date_part('quarter', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(")::varchar");
						break;
					}
				// The month is left-padded to two digits, so month 3 becomes "03" after the year
				// and a dash.
				case "Month":
					{
						str.Append("date_part('year', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(")::varchar || '-' || lpad(date_part('month', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(")::varchar, 2, '0')");
						break;
					}
				case "Day":
					{
						str.Append("to_char(");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(", 'YYYY-MM-DD')");
						break;
					}
				case "TruncateDate":
					{
						str.Append("date_trunc('day', ");
						WriteValueList(sourceTables, str, function.Values, true);
						str.Append(')');
						break;
					}
				case "Yesterday":
					{
						str.Append("(CURRENT_DATE - 1)");
						break;
					}
				case "Today":
					{
						str.Append("CURRENT_DATE");
						break;
					}
				case "Tomorrow":
					{
						str.Append("(CURRENT_DATE + 1)");
						break;
					}
				// With no argument the month and year functions below measure from
				// CURRENT_TIMESTAMP; the interval is added to or subtracted from the truncated
				// start of the period.
				case "PreviousMonth":
					{
						str.Append("date_trunc('month', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(") - interval '1 month'");
						break;
					}
				case "CurrentMonth":
					{
						str.Append("date_trunc('month', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(')');
						break;
					}
				case "NextMonth":
					{
						str.Append("date_trunc('month', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(") + interval '1 month'");
						break;
					}
				case "PreviousYear":
					{
						str.Append("date_trunc('year', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(") - interval '1 year'");
						break;
					}
				case "CurrentYear":
					{
						str.Append("date_trunc('year', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(')');
						break;
					}
				case "NextYear":
					{
						str.Append("date_trunc('year', ");
						WriteFirstFunctionParameter(sourceTables, str, function.Values);
						str.Append(") + interval '1 year'");
						break;
					}
				case "cast":
					{
						WriteCastFunction(sourceTables, str, function.Values);
						break;
					}
				default: base.WriteFunction(sourceTables, str, function); break;
			}
		}

		/// <summary>
		/// values[1] must be a ConstantDto holding a ProviderDataType. A type not listed writes
		/// nothing at all, not even the first value.
		/// </summary>
		protected virtual void WriteCastFunction(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> values)
		{
			ExpressionDto firstValue = values[0];
			ProviderDataType dataType = (ProviderDataType)((ConstantDto)values[1]).Value;
			string typeName;
			switch (dataType)
			{
				case ProviderDataType.Object:
				case ProviderDataType.Variant:
				case ProviderDataType.Single:
				case ProviderDataType.Double:
					{
						typeName = "double precision";
						break;
					}
				case ProviderDataType.Byte:
				case ProviderDataType.SByte:
				case ProviderDataType.Int16:
					{
						typeName = "SmallInt";
						break;
					}
				case ProviderDataType.UInt16:
				case ProviderDataType.Int32:
					{
						typeName = "Integer";
						break;
					}
				case ProviderDataType.Long:
				case ProviderDataType.UInt32:
				case ProviderDataType.Int64:
					{
						typeName = "BigInt";
						break;
					}
				case ProviderDataType.Date:
					{
						typeName = "date";
						break;
					}
				case ProviderDataType.DateTime:
					{
						typeName = "timestamp";
						break;
					}
				case ProviderDataType.Decimal:
				case ProviderDataType.UInt64:
					{
						typeName = "decimal";
						break;
					}
				case ProviderDataType.String:
					{
						typeName = "varchar";
						break;
					}
				case ProviderDataType.Char:
				case ProviderDataType.AnsiString:
				case ProviderDataType.Text:
				case ProviderDataType.Null:
				case ProviderDataType.Xml:
				case ProviderDataType.Json:
					{
						typeName = "text";
						break;
					}
				case ProviderDataType.DateTimeOffset:
					{
						typeName = "timestamptz";
						break;
					}
				case ProviderDataType.Time:
					{
						typeName = "time";
						break;
					}
				case ProviderDataType.Boolean:
					{
						typeName = "boolean";
						break;
					}
				case ProviderDataType.Guid:
					{
						typeName = "uuid";
						break;
					}
				case ProviderDataType.Binary:
				case ProviderDataType.ByteArray:
					{
						typeName = "bytea";
						break;
					}

				default: return;
			}
			str.Append("CAST(");
			WriteValue(sourceTables, str, firstValue, true);
			str.Append(" as ");
			str.Append(typeName);
			str.Append(')');
		}

		/// <summary>
		/// A null or empty list stands for the current moment, CURRENT_TIMESTAMP; otherwise only
		/// the first value is written.
		/// </summary>
		private void WriteFirstFunctionParameter(IDictionary<string, ObjectDto> sourceTables, StringBuilder str, List<ExpressionDto> values)
		{
			if (values == null || values.Count == 0)
			{
				str.Append("CURRENT_TIMESTAMP");
			}
			else
			{
				WriteValue(sourceTables, str, values[0], true);
			}
		}

		/// <summary>
		/// Example: limit 10 and offset 20 give "LIMIT 10 OFFSET 20", limit 0 and offset 20 give
		/// "OFFSET 20", and both at zero leave only the line break. Numbers use invariant culture
		/// so no locale-specific digit grouping appears.
		/// </summary>
		protected override void GeneratePagingSql(StringBuilder str, IEnumerable<ResultColumnDto> columns, int limit, int offset, bool distinct, IEnumerable<OrderByColumn> orderBy, Dictionary<string, ObjectDto> sourceTableAliases)
		{
			str.AppendLine();
			if (limit > 0)
			{
				str.Append("LIMIT ");
				str.Append(limit.ToString(CultureInfo.InvariantCulture));
			}

			if (offset > 0)
			{
				if (limit > 0)
				{
					str.Append(' ');
				}
				str.Append("OFFSET ");
				str.Append(offset.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Looks up a foreign-key constraint name in information_schema by child table and column.
		/// The schema filter is added only when the name splits into schema and table. Descending
		/// order with LIMIT 1 returns at most one name when several constraints match.
		/// </summary>
		public override string GetFK_GetNameText(string childTableName, RelationDto relation)
		{
			StringBuilder sb = new StringBuilder( @"SELECT ""tc"".""constraint_name"" FROM ""information_schema"".""table_constraints"" tc
    INNER JOIN ""information_schema"".""key_column_usage"" ccu ON ccu.""constraint_name"" = tc.""constraint_name"" AND ccu.""table_name"" = tc.""table_name""
    WHERE ");
			string schemaName, tableName;
			if (Split(childTableName, false, out schemaName, out tableName))
			{
				sb.Append(@" ""tc"".""table_schema"" = '"+EscapeLiteral(schemaName)+"' AND");
			}
			else
			{
				tableName = childTableName;
			}
			sb.Append(@" ""tc"".""table_name"" = '" + EscapeLiteral(tableName) + @"' and tc.constraint_type = 'FOREIGN KEY' and ccu.""column_name"" = '" + EscapeLiteral(relation.Column) +
				@"'  order by tc.constraint_name desc limit 1;");

			return sb.ToString();
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a SQL string literal; a null value
		/// stays null.
		/// </summary>
		private static string EscapeLiteral(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Produces ALTER TABLE name ALTER COLUMN column TYPE definition, with the type definition
		/// built by the base from the column's settings.
		/// </summary>
		public override string GetModifyColumnText(string tableName, FieldDto column)
		{
			var sb = new StringBuilder("ALTER TABLE ");
			sb.Append(GetValidTableName(tableName)).Append(" ALTER COLUMN ");
			sb.Append(GetValidName(column.Name) + " TYPE " + GetServerDataTypeDefinition(column, isColumnAutoincrement: true));
			return sb.ToString();
		}
	}
}
