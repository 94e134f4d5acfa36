/*
 * Provides the shared base for statements that hold parallel Columns and Values lists, where the
 * generator pairs Columns[i] with Values[i]. Both lists start null and are created on first use by
 * AddColumn and AddValue. Subclasses copy them into a clone through CloneColumnsAndValues.
 */
#region Using directives
using System.Collections.Generic;
using System.Reflection;
#endregion
namespace Devart.Connectivity.Sql.Expressions
{
  public abstract class SqlUpdateStatementBase : SqlDmlStatement
  {
    [Obfuscation(Exclude = true)]
    public List<SqlColumn> Columns;

    [Obfuscation(Exclude = true)]
    public List<SqlNode> Values;

    public SqlUpdateStatementBase(SqlNodeType type)
      : base(type)
    {
    }

    /// <summary>
    /// Creates the list on first use, so Columns stays null until a column is added; insert
    /// generation omits the column list whether it is null or empty.
    /// </summary>
    public void AddColumn(SqlColumn col)
    {
      if (Columns == null)
        Columns = new List<SqlColumn>();
      Columns.Add(col);
    }

    /// <summary>
    /// Created lazily like Columns; callers must add values in the same order as their columns.
    /// </summary>
    public void AddValue(SqlNode val)
    {
      if (Values == null)
        Values = new List<SqlNode>();
      Values.Add(val);
    }

    /// <summary>
    /// Gives the clone new lists holding clones of each item, with columns cast back to SqlColumn;
    /// null lists stay null in the clone.
    /// </summary>
    protected void CloneColumnsAndValues(SqlUpdateStatementBase clone)
    {
      if (Columns != null)
      {
        clone.Columns = new List<SqlColumn>(Columns.Count);
        foreach (SqlNode arg in Columns)
          clone.Columns.Add((SqlColumn)arg.Clone());
      }
      if (Values != null)
      {
        clone.Values = new List<SqlNode>(Values.Count);
        foreach (SqlNode arg in Values)
          clone.Values.Add((SqlNode)arg.Clone());
      }
    }
  }
}
