/*
 * Rewrites a SQL tree so that parameters carry data types from a supplied collection and date-like
 * values become UTC DateTime constants. Unnamed parameters are named ?1, ?2 and so on and typed
 * from the collection entry at their position. Named parameters are typed from the entry with that
 * name, and a missing entry throws. String constants that match a cached pattern set become Date
 * or DateTime values, and a sign on a constant is folded into it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public static class SqlTreeNormalizer
  {
    private static readonly object dateTimePattenrsGuard = new object();
    private static volatile string[] dateTimePatterns = null;
    private static volatile CultureInfo dateTimePatternsCulture = null;

    /// <summary>
    /// Double-checked lock: the cache is rebuilt when it is empty or was built for a different
    /// current culture. It merges current-culture patterns, invariant-culture patterns and three
    /// fixed layouts, and the set removes duplicates.
    /// </summary>
    private static string[] GetDateTimePatterns()
    {
      if (dateTimePatterns == null || dateTimePatternsCulture != CultureInfo.CurrentCulture)
      {
        lock (dateTimePattenrsGuard)
        {
          if (dateTimePatterns == null || dateTimePatternsCulture != CultureInfo.CurrentCulture)
          {
            dateTimePatternsCulture = CultureInfo.CurrentCulture;
            var patternsList = new HashSet<string>(CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns());
            foreach (var x in CultureInfo.InvariantCulture.DateTimeFormat.GetAllDateTimePatterns())
              patternsList.Add(x);
            if (!patternsList.Contains("yyyy-MM-dd HH:mm:ss.FFF"))
              patternsList.Add("yyyy-MM-dd HH:mm:ss.FFF");
            if (!patternsList.Contains("yyyy-MM-dd HH:mm:ss.FFFZ"))
              patternsList.Add("yyyy-MM-dd HH:mm:ss.FFFZ");
            if (!patternsList.Contains("yyyy-MM-ddTHH:mm:ss.FFFZ"))
              patternsList.Add("yyyy-MM-ddTHH:mm:ss.FFFZ");

            dateTimePatterns = patternsList.ToArray();
          }
        }
      }
      return dateTimePatterns;
    }

    public static SqlNode Normalize(SqlNode node, IParameters parameters, bool utc)
    {
      using (Rewriter visitor = new Rewriter(parameters, utc))
      {
        return node.Accept(visitor);
      }
    }

    private class Rewriter : SqlRewriter
    {
      private IParameters parameters;
      private bool utc;
      /// <summary>
      /// Counts every visited parameter, named or not, so when a named parameter comes first, the
      /// unnamed one after it becomes "?2" and takes its type from parameters[1].
      /// </summary>
      private int pOrder = 0;

      internal Rewriter(IParameters parameters, bool utc)
      {
        this.parameters = parameters;
        this.utc = utc;
      }

      public override SqlNode VisitParameter(SqlParameter expr)
      {
        SqlParameter parameter = (SqlParameter)base.VisitParameter(expr);
        if (parameter.IsUnnamed)
        {
          // These names match the "?n" form that Parameters.Merge maps to position n-1.
          parameter.Name = "?" + (pOrder + 1).ToString();
          if (parameters != null && parameters.Count > pOrder)
            parameter.DataType = ((ISqlShimParameter)parameters[pOrder]).SqlType;
          else
            throw new InvalidOperationException(string.Format("A parameter with name '{0}' is missing in parameter collection.", parameter.Name));
        }
        else // named
        {
          if (parameters != null && parameters.Count > 0 && parameters.Contains(parameter.Name))
            parameter.DataType = ((ISqlShimParameter)parameters[parameter.Name]).SqlType;
          else
            throw new InvalidOperationException(string.Format("A parameter with name '{0}' is missing in parameter collection.", parameter.Name));
        }

        pOrder++;
        return parameter;
      }

      public override SqlNode VisitConstant(SqlConstant expr)
      {
        var rewritten = (SqlConstant) base.VisitConstant(expr);

        DateTime result;
        if (rewritten.ValueType == SqlDataType.String && DateTime.TryParseExact((string)rewritten.Value, GetDateTimePatterns(), null, DateTimeStyles.None, out result))
        {
          var originalValue = (string) rewritten.Value;

          SqlDataType type = SqlDataType.DateTime;
          bool newutc = utc;
          // A result with no kind and zero time, whose text contains no "00:00", is taken as a
          // pure date: it gets type Date and its ticks are marked UTC without shifting.
          if (result.Kind == DateTimeKind.Unspecified && result.TimeOfDay.Ticks == 0)
          {
            if (!originalValue.Contains("00:00") && !originalValue.Contains("00:00:00"))
            {
              newutc = true;
              type = SqlDataType.Date;
            }
          }
          else if (result.Kind == DateTimeKind.Local)
            newutc = false;

          rewritten.ValueType = type;
          // When newutc is true the ticks are relabelled UTC unchanged; otherwise ToUniversalTime
          // shifts an Unspecified or Local value by the local offset, so a Local result always
          // shifts.
          rewritten.Value = (newutc ? new DateTime(result.Ticks, DateTimeKind.Utc) : result.ToUniversalTime());
          rewritten.OriginalValue = originalValue;
        }
        else if (rewritten.ValueType == SqlDataType.DateTime
          || rewritten.ValueType == SqlDataType.Date)
        {
          // Constants already typed as dates are shifted to UTC only when utc is false.
          rewritten.Value = (utc ? rewritten.Value : ((DateTime) rewritten.Value).ToUniversalTime());
        }

        return rewritten;
      }

      public override SqlNode VisitUnary(SqlUnary expr)
      {
        // A plus or minus on a constant collapses into the constant itself, and minus turns the
        // value into a string with a leading "-", so 5 becomes "-5". The base call bypasses this
        // class's VisitConstant, so no date conversion applies here.
        if ((expr.Operation == UnaryOperation.Plus || expr.Operation == UnaryOperation.Minus) && expr.Argument.Type == SqlNodeType.Constant)
        {
          SqlConstant constant = (SqlConstant)base.VisitConstant((SqlConstant)expr.Argument);
          if (expr.Operation == UnaryOperation.Minus)
            constant.Value = "-" + constant.Value.ToString();
          return constant;
        }

        return base.VisitUnary(expr);
      }
    }
  }
}
