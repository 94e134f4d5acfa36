/*
 * Rewrites a SQL tree. Tables are renamed through a lookup map, and DateTime constants are
 * converted to local time unless UTC dates are requested. When names are not case-sensitive, the
 * lookup uses the upper-cased table name, so the map only matches upper-case keys in that mode. A
 * matched table is cloned and the clone is renamed, rather than the visited node being edited.
 */
using System;
using System.Collections.Generic;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  internal static class TableNameReplacer
  {
    internal static SqlNode Perform(SqlNode statement, Dictionary<string, string> nameMap, bool utcDates, bool caseSensitiveNames)
    {
      using (Visitor visitor = new Visitor(nameMap, utcDates, caseSensitiveNames))
      {
        return visitor.Visit(statement);
      }
    }

    sealed class Visitor : SqlRewriter
    {
      public override void Dispose()
      {
        nameMap = null;
      }

      public override SqlNode VisitTable(SqlTable expr)
      {
        // Tables marked as defining queries are never renamed and fall through to the base
        // rewrite.
        if (!expr.IsDefiningQuery)
        {
          string newTableName;
          if (nameMap.TryGetValue(caseSensitiveNames ? expr.Name : expr.Name.ToUpper(), out newTableName))
          {
            SqlTable t = (SqlTable)expr.Clone();
            t.Name = newTableName;
            return t;
          }
        }
        return base.VisitTable(expr);
      }

      /// <summary>
      /// Every constant is replaced by a new node. With utcDates false, a DateTime value is passed
      /// through ToLocalTime; values of any other type are copied unchanged.
      /// </summary>
      public override SqlNode VisitConstant(SqlConstant expr)
      {
        SqlConstant cExpr = new SqlConstant();
        cExpr.ValueType = expr.ValueType;
        if (expr.ValueType == SqlDataType.DateTime && !utcDates)
          cExpr.Value = ((DateTime)expr.Value).ToLocalTime();
        else
          cExpr.Value = expr.Value;

        return cExpr;
      }

      Dictionary<string, string> nameMap;
      bool utcDates;
      bool caseSensitiveNames;

      internal Visitor(Dictionary<string, string> nameMap, bool utcDates, bool caseSensitiveNames)
      {
        this.nameMap = nameMap;
        this.utcDates = utcDates;
        this.caseSensitiveNames = caseSensitiveNames;
      }
    }
  }
}
