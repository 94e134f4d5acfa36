/*
 * Translates a SQL WHERE expression tree into the text of an OData-style $filter string, appending
 * each piece to the shared AcumaticaQuery as the tree is walked. VisitBinary routes comparisons
 * and and/or groups, VisitUnary handles IS NULL and IS NOT NULL, and VisitColumn writes the API
 * name of a column; LIKE, BETWEEN, IN, table and other unsupported operations throw
 * NotSupportedException. Output follows tree order: left operand, operator text, right operand.
 * Constants and parameters are written only by VisitComparison, which formats them with the left
 * column's metadata field.
 */
using System;
using System.Data;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Acumatica
{
  internal class AcumaticaFilterVisitor : SqlVisitor
  {
    private readonly AcumaticaMetadataObject mdObject;
    private readonly IParameters parameters;
    /// <summary>
    /// Receives all appended text; the shown caller writes the $filter= prefix before visiting.
    /// </summary>
    private readonly AcumaticaQuery query;

    internal AcumaticaFilterVisitor(AcumaticaQuery query, AcumaticaMetadataObject mdObject, IParameters parameters)
    {
      this.mdObject = mdObject;
      this.parameters = parameters;
      this.query = query;
    }

    public override void VisitBinary(SqlBinary expr)
    {
      switch (expr.Operation)
      {
        case BinaryOperation.Equals:
        case BinaryOperation.NotEquals:
        case BinaryOperation.GreaterThan:
        case BinaryOperation.GreaterThanOrEquals:
        case BinaryOperation.LessThan:
        case BinaryOperation.LessThanOrEquals:
          VisitComparison(expr);
          break;
        case BinaryOperation.And:
        case BinaryOperation.Or:
          VisitBinaryOrAnd(expr);
          break;
        default:
          throw new NotSupportedException(
            string.Format("Unsupported binary operation '{0}'.", expr.Operation));
      }
    }

    /// <summary>
    /// Wraps every and/or in parentheses, so nested groups come out as (X eq 1 and (Y eq 2 or Z eq
    /// 3)), which keeps SQL grouping without tracking operator priority.
    /// </summary>
    private void VisitBinaryOrAnd(SqlBinary expr)
    {
      query.UrisAppend("(");
      Visit(expr.Left);
      query.UrisAppend(BinaryOperationToString(expr.Operation));
      Visit(expr.Right);
      query.UrisAppend(")");
    }

    /// <summary>
    /// The left side is cast to a column, and that column's metadata field supplies the DbType used
    /// to format the right-hand value. A parameter on the right is written as a placeholder keyed
    /// by its ordinal in the parameter set rather than as its value.
    /// </summary>
    private void VisitComparison(SqlBinary expr)
    {
      var mdField = mdObject.GetField(((SqlColumn) expr.Left).Name);

      Visit(expr.Left);
      query.UrisAppend(BinaryOperationToString(expr.Operation));

      if (expr.Right is SqlConstant rightConstant)
        query.UrisAppendValue(rightConstant.Value, mdField.DbType, mdField);
      else
        if (expr.Right is SqlParameter rightParam)
      {
        var ordinal = parameters.GetOrdinal(rightParam.Name);
        query.UrisAppendPlaceholder(ordinal, mdField);
      }
    }

    public override void VisitUnary(SqlUnary expr)
    {
      switch (expr.Operation)
      {
        // IS NULL becomes text such as Name eq null, and IS NOT NULL uses ne instead of eq.
        case UnaryOperation.IsNull:
          Visit(expr.Argument);
          query.UrisAppend(BinaryOperationToString(BinaryOperation.Equals));
          query.UrisAppend("null");
          break;
        case UnaryOperation.IsNotNull:
          Visit(expr.Argument);
          query.UrisAppend(BinaryOperationToString(BinaryOperation.NotEquals));
          query.UrisAppend("null");
          break;
        default:
          throw new NotSupportedException(string.Format("Unsupported unary operation '{0}'.", expr.Operation));
      }
    }

    /// <summary>
    /// A sub-field is prefixed by its API path joined with slashes, so path [Contact] with API name
    /// Email gives Contact/Email; a plain field writes only its API name.
    /// </summary>
    public override void VisitColumn(SqlColumn expr)
    {
      var mdField = mdObject.GetNativeField(expr.Name);
      if (mdField.IsSubField)
      {
        query.UrisAppend(string.Join("/", mdField.ApiPath));
        query.UrisAppend("/");
      }

      query.UrisAppend(mdField.ApiName);
    }

    /// <summary>
    /// Literals and parameters on the right of a comparison are written directly by
    /// VisitComparison, so reaching this method means one stands elsewhere, such as the argument of
    /// IS NULL.
    /// </summary>
    public override void VisitConstant(SqlConstant expr)
    {
      throw new NotSupportedException();
    }

    public override void VisitParameter(SqlParameter expr)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// LIKE, BETWEEN, IN and table references have no translation and abort the whole filter.
    /// </summary>
    public override void VisitLike(SqlLike expr)
    {
      throw new NotSupportedException();
    }

    public override void VisitBetween(SqlBetween expr)
    {
      throw new NotSupportedException();
    }

    public override void VisitIn(SqlIn expr)
    {
      throw new NotSupportedException();
    }

    public override void VisitTable(SqlTable expr)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Operator keywords are padded with spaces so callers can append operands directly around
    /// them.
    /// </summary>
    private static string BinaryOperationToString(BinaryOperation op)
    {
      switch (op)
      {
        case BinaryOperation.And:
          return " and ";
        case BinaryOperation.Or:
          return " or ";
        case BinaryOperation.Equals:
          return " eq ";
        case BinaryOperation.NotEquals:
          return " ne ";
        case BinaryOperation.GreaterThan:
          return " gt ";
        case BinaryOperation.GreaterThanOrEquals:
          return " ge ";
        case BinaryOperation.LessThan:
          return " lt ";
        case BinaryOperation.LessThanOrEquals:
          return " le ";
        default:
          throw new NotSupportedException(string.Format("Unsupported binary operation '{0}'.", op));
      }
    }
  }
}
