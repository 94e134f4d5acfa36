using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Devart.Obreza.ConnectionProviders.AdoNet
{
	/// <summary>
	/// The base of the database SQL generators: the shared generator of Devart.Obreza.Providers.Connectivity, seen as this
	/// namespace's ISQLGenerator, with the statements only the database providers ask for (rename, merge of two tables).
	/// </summary>
	public abstract class SQLGenerator : Devart.Obreza.Providers.Connectivity.SQLGenerator, ISQLGenerator
	{
		// The operation column of a change tracking table (see GetTrackingTable).
		protected const string trackingAction = "tr_operation";

		protected SQLGenerator(char nameStartQuote, char nameEndQuote, string stmtDelimiter = ";")
			: base(nameStartQuote, nameEndQuote, stmtDelimiter)
		{
		}

		public virtual string GetRenameTableText(string sourceName, string targetName)
		{
			return "ALTER TABLE " + GetValidTableName(sourceName) + " RENAME TO " + GetValidTableName(targetName);
		}

		public virtual string GetRenameColumnText(string tableName, string sourceName, string targetName)
		{
			return "ALTER TABLE " + GetValidTableName(tableName) + " RENAME COLUMN " + GetValidName(sourceName) + " TO " + GetValidName(targetName);
		}

		public string GetServerDataTypeDefinition(FieldDto column, bool includeDetails = false, bool isColumnAutoincrement = false)
		{
			return base.GetServerDataTypeDefinition(column, includeDetails);
		}

		string ISQLGenerator.GetServerDataTypeDefinition(FieldDto column, bool includeDetails)
		{
			return GetServerDataTypeDefinition(column, includeDetails);
		}

		// The key pairs (target column, source column) that match a row of fromTable to a row of toTable: the given ones,
		// else toTable's primary key on both sides.
		protected IEnumerable<KeyValuePair<string, string>> GetMergeKeys(ObjectDto toTable, Dictionary<string, string> keyColumns)
		{
			if (keyColumns != null && keyColumns.Count > 0)
				return keyColumns;
			return toTable.Columns.Where(c => c.PrimaryKey).Select(c => new KeyValuePair<string, string>(c.Name, c.Name));
		}

		private string MergeCondition(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns)
		{
			return string.Join(" AND ", GetMergeKeys(toTable, keyColumns).Select(k =>
				GetValidTableName(toTable.Name) + "." + GetValidName(k.Key) + " = " + GetValidTableName(fromTable.Name) + "." + GetValidName(k.Value)));
		}

		private IEnumerable<FieldDto> CommonColumns(ObjectDto toTable, ObjectDto fromTable)
		{
			return toTable.Columns.Where(c => fromTable.Columns.Any(f => f.Name == c.Name));
		}

		/// <summary>
		/// Copies the rows of fromTable into toTable; unless dirty, only those whose key is not in toTable yet.
		/// </summary>
		public virtual string GenerateMergeTablesSql_Insert(ObjectDto toTable, ObjectDto fromTable, bool dirty, Dictionary<string, string> keyColumns = null)
		{
			var columns = CommonColumns(toTable, fromTable).Where(c => c.Createable || c.PrimaryKey).Select(c => GetValidName(c.Name)).ToArray();
			var str = new StringBuilder("INSERT INTO ");
			str.Append(GetValidTableName(toTable.Name)).Append(" (").Append(string.Join(", ", columns)).Append(") SELECT ");
			str.Append(string.Join(", ", columns.Select(c => GetValidTableName(fromTable.Name) + "." + c)));
			str.Append(" FROM ").Append(GetValidTableName(fromTable.Name));
			if (!dirty)
				str.Append(" WHERE NOT EXISTS (SELECT 1 FROM ").Append(GetValidTableName(toTable.Name)).Append(" WHERE ")
					.Append(MergeCondition(toTable, fromTable, keyColumns)).Append(")");
			return str.ToString();
		}

		/// <summary>
		/// Sets the non-key columns of each toTable row from the fromTable row with the same key.
		/// </summary>
		public virtual string GenerateMergeTablesSql_Update(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null)
		{
			var keys = GetMergeKeys(toTable, keyColumns).Select(k => k.Key).ToList();
			var str = new StringBuilder("UPDATE ");
			str.Append(GetValidTableName(toTable.Name)).Append(" SET ");
			str.Append(string.Join(", ", CommonColumns(toTable, fromTable).Where(c => c.Updateable && !keys.Contains(c.Name)).Select(c =>
				GetValidName(c.Name) + " = (SELECT " + GetValidTableName(fromTable.Name) + "." + GetValidName(c.Name) + " FROM " + GetValidTableName(fromTable.Name)
				+ " WHERE " + MergeCondition(toTable, fromTable, keyColumns) + ")")));
			str.Append(" WHERE EXISTS (SELECT 1 FROM ").Append(GetValidTableName(fromTable.Name)).Append(" WHERE ")
				.Append(MergeCondition(toTable, fromTable, keyColumns)).Append(")");
			return str.ToString();
		}

		/// <summary>
		/// Deletes the toTable rows whose key is in fromTable.
		/// </summary>
		public virtual string GenerateMergeTablesSql_Delete(ObjectDto toTable, ObjectDto fromTable, Dictionary<string, string> keyColumns = null)
		{
			return "DELETE FROM " + GetValidTableName(toTable.Name) + " WHERE EXISTS (SELECT 1 FROM " + GetValidTableName(fromTable.Name)
				+ " WHERE " + MergeCondition(toTable, fromTable, keyColumns) + ")";
		}
	}
}
