/*
 * Models a SELECT query with a distinct flag, columns, a From input, Where and Having conditions,
 * GROUP BY and ORDER BY lists, and a Limit. List fields start null and are created on first use by
 * the Add methods, and the Has properties treat a null list and an empty list alike. Clone
 * deep-copies every part, keeping empty lists as empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Devart.Connectivity.Sql.Expressions
{
  public sealed class SqlSelect : SqlInput
  {
    public bool IsDistinct;

    [Obfuscation(Exclude = true)]
    public List<SqlColumn> Columns;
    public SqlInput From;
    public SqlNode Where;
    public SqlNode Having;
    [Obfuscation(Exclude = true)]
    public List<OrderItem> OrderBy;
    [Obfuscation(Exclude = true)]
    public List<SqlNode> GroupBy;
    public SqlLimit Limit;

    public SqlSelect()
      : base(SqlNodeType.Select)
    {
    }

    /// <summary>
    /// True only for a non-null list with at least one column; HasGroupBy and HasOrderBy apply the
    /// same rule to their lists.
    /// </summary>
    public bool HasColumns
    {
      get { return Columns != null && Columns.Count > 0; }
    }

    public bool HasGroupBy
    {
      get { return GroupBy != null && GroupBy.Count > 0; }
    }

    public bool HasOrderBy
    {
      get { return OrderBy != null && OrderBy.Count > 0; }
    }

    public void AddColumn(SqlColumn column)
    {
      if (Columns == null)
        Columns = new List<SqlColumn>();
      Columns.Add(column);
    }

    /// <summary>
    /// When Columns is null, the range is copied into a new list, so later additions do not change
    /// the caller's collection; a null range throws in either branch.
    /// </summary>
    public void AddRangeOfColumns(ICollection<SqlColumn> range)
    {
      if (Columns == null)
        Columns = new List<SqlColumn>(range);
      else
        Columns.AddRange(range);
    }

    /// <summary>
    /// Wraps the expression in a new OrderItem with the given direction and creates the list on
    /// first use.
    /// </summary>
    public void AddOrderBy(SqlNode expr, bool asc)
    {
      if (OrderBy == null)
        OrderBy = new List<OrderItem>();
      OrderBy.Add(new OrderItem(expr, asc));
    }

    public void AddGroupBy(SqlNode expr)
    {
      if (GroupBy == null)
        GroupBy = new List<SqlNode>();
      GroupBy.Add(expr);
    }

    /// <summary>
    /// Scalar fields are copied first, then each optional child and each list is deep-copied. A
    /// null list stays null and an empty list becomes a new empty list.
    /// </summary>
    public override object Clone()
    {
      var select = new SqlSelect();
      select.Alias = Alias;
      select.Scoped = Scoped;
      select.IsDistinct = IsDistinct;
      if (From != null)
        select.From = (SqlInput)From.Clone();
      if (Where != null)
        select.Where = (SqlNode)Where.Clone();
      if (Having != null)
        select.Having = (SqlNode)Having.Clone();
      if (Limit != null)
        select.Limit = (SqlLimit)Limit.Clone();

      if (Columns != null)
      {
        select.Columns = new List<SqlColumn>(Columns.Count);
        foreach (var expr in Columns)
          select.Columns.Add((SqlColumn)expr.Clone());
      }

      if (GroupBy != null)
      {
        select.GroupBy = new List<SqlNode>(GroupBy.Count);
        foreach (var expr in GroupBy)
          select.GroupBy.Add((SqlNode)expr.Clone());
      }

      // Each OrderItem is cloned whole, so both its expression and its direction are copied.
      if (OrderBy != null)
      {
        select.OrderBy = new List<OrderItem>(OrderBy.Count);
        foreach (var item in OrderBy)
          select.OrderBy.Add((OrderItem)item.Clone());
      }
      return select;
    }

    public override SqlNode Accept(SqlRewriter visitor)
    {
      return visitor.VisitSelect(this);
    }

    public override void Accept(SqlVisitor visitor)
    {
      visitor.VisitSelect(this);
    }
  }
}
