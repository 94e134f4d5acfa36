/*
 * FROM clause helpers. TableReference folds a FROM list and explicit joins into a left-deep
 * SqlJoin tree, and JoinListItem exposes the condition of a wrapped join.
 */
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql.Internal.Parser
{
  internal class ListItem
  {
    public ListItem(SqlNode item, string alias)
    {
      Item = item;
      Alias = alias;
    }

    public SqlNode Item { get; protected set; }
    public string Alias { get; protected set; }
  }

  internal class JoinListItem : ListItem
  {
    public JoinListItem(SqlNode item)
      : base(item, null)
    {}

    /// <summary>
    /// For items that are not SqlJoin, the getter returns null and the setter does nothing.
    /// </summary>
    public SqlNode JoinCondition
    {
      get 
      {
        if (Item is SqlJoin)
          return ((SqlJoin)Item).Condition;

        return null;
      }
      set 
      {
        if (Item is SqlJoin)
          ((SqlJoin)Item).Condition = value;
      }
    }
  }

  internal class TableReference
  {
    public TableReference()
    {
    }

    private SqlInput firstItem;
    private SqlJoin currentJoinItem;
    private int joinCount = 0;

    /// <summary>
    /// Comma-separated items become cross joins nested on the left: adding a, b, c yields
    /// Cross(Cross(a, b), c).
    /// </summary>
    public void AddFromListItem(SqlInput item)
    {
      if (firstItem == null)
        firstItem = item;
      else if (currentJoinItem != null)
      {
        SqlJoin join = new SqlJoin();
        join.JoinType = SqlJoinType.Cross;
        join.Left = currentJoinItem;
        join.Right = item;
        currentJoinItem = join;
        joinCount++;
      }
      else
      {
        currentJoinItem = new SqlJoin();
        currentJoinItem.JoinType = SqlJoinType.Cross;
        currentJoinItem.Left = firstItem;
        currentJoinItem.Right = item;
        joinCount++;
      }
    }

    /// <summary>
    /// Sets the join's Left to the tree built so far and makes the join the new root. Its Right and
    /// condition stay as the caller set them.
    /// </summary>
    public void AddJoinItem(SqlJoin item)
    {
      if (currentJoinItem == null)
      {
        currentJoinItem = item;
        currentJoinItem.Left = firstItem;
      }
      else
      {
        item.Left = currentJoinItem;
        currentJoinItem = item;
      }

      joinCount++;
    }

    /// <summary>
    /// Returns the join tree if any join was added, otherwise the first item, or null when nothing
    /// was added.
    /// </summary>
    public SqlInput Close()
    {
      if (currentJoinItem == null)
      {
        if (firstItem != null)
          return firstItem;
        else
          return null;
      }
      else
        return currentJoinItem;
    }
  }
}
