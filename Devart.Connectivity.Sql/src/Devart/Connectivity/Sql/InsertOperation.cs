/*
 * Validates a parsed INSERT against the target table's metadata and rebuilds it as a remote INSERT
 * whose values are all parameters, plus a refresh SELECT when the statement has RETURNING. The
 * constructor does all preparation once; Execute merges the caller's parameters into the generated
 * ones, runs the remote operation and, with RETURNING, feeds its result into the refresh
 * operation. Literal values and defaults for omitted required fields become parameters named with
 * a per-instance random prefix. The nested RemoteOperationBase builds the result for one inserted
 * row, either from returned key values or by reselecting the row by primary key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
  public abstract class InsertOperation<TService, TQuery> : DmlOperationBase<TService, SqlInsert>
    where TService : ISqlConnectorService
  {
    /// <summary>
    /// Created in Prepare and disposed in Dispose.
    /// </summary>
    protected IOperation remoteOperation;

    protected IOperation refreshOperation;
    protected FieldInfoCollection refreshColumns;

    /// <summary>
    /// Stays null when every value is already a parameter and no required field is missing;
    /// otherwise holds the extracted parameters plus the generated ones.
    /// </summary>
    protected IParameters mergedParameters;

    public InsertOperation(TService service, SqlInsert statement)
      : base(service, statement)
    {
      Prepare(statement);
    }

    protected override void Dispose(bool disposing)
    {
      // The finally block makes base disposal run even if disposing the remote operation throws.
      try
      {
        if (disposing)
        {
          if (remoteOperation != null)
          {
            remoteOperation.Dispose();
            remoteOperation = null;
          }

          refreshOperation = null;

          mergedParameters = null;
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    public override IResultSet Execute(IParameters parameters = null, SqlOperationBehavior behavior = SqlOperationBehavior.Default)
    {
      // SchemaOnly runs nothing and reports only the RETURNING columns, or an empty collection.
      if (behavior == SqlOperationBehavior.SchemaOnly)
        return new StatisticsResultSet(0, refreshColumns ?? new FieldInfoCollection());

      OperationUtilities.PrepareParameters(parameters, Service.UtcDates);
      
      // Without generated parameters, the caller's set is passed through untouched.
      if (mergedParameters != null && parameters != null)
        mergedParameters.Merge(parameters);

      IResultSet result = remoteOperation.Execute(mergedParameters ?? parameters);

      // The remote result is wrapped as BulkParameters for the refresh query, and the remote
      // affected-row count is kept.
      if (refreshOperation != null)
        return new ReturningResultSet(MdObject, refreshColumns, refreshOperation, new BulkParameters(result), result.RecordsAffected);

      return result;
    }
    
    private void Prepare(SqlInsert statement)
    {
      if (!MdObject.Flags.HasFlag(ObjectFlags.Createable))
        throw new InvalidOperationException(String.Format("Table '{0}' does not support INSERT statement.", MdObject.Name));

      // This list is changed in PrepareRemoteStatement: listed columns are removed and the rest
      // are appended with default values.
      List<IMetadataObjectField> requiredFields = GetRequiredFields(MdObject, statement);

      if (statement.HasReturning)
        VerifyReturning(MdObject, statement.Returning);
      
      VerifyColumnsAndValues(MdObject, statement.Columns, statement.Values, true);
      
      SqlSelect refreshStatement = null;
      // refreshStatement and refreshColumns are only set when the insert has RETURNING.
      SqlInsert remoteStatement = PrepareRemoteStatement(statement, requiredFields, ref refreshStatement);

      remoteOperation = CreateRemoteOperation(remoteStatement);

      if (refreshStatement != null)
        refreshOperation = Service.CreateSqlOperation(refreshStatement, true);
    }

    private SqlInsert PrepareRemoteStatement(SqlInsert insert, List<IMetadataObjectField> requiredFields, ref SqlSelect refreshSelect)
    {
      SqlInsert remoteInsert = new SqlInsert();

      remoteInsert.Table = (SqlTable)insert.Table.Clone();

      if (insert.Returning != null)
      {
        remoteInsert.Returning = (SqlSelect)insert.Returning.Clone();

        refreshSelect = PrepareAggregateRefreshStatement(remoteInsert, out refreshColumns);
      }
      
      foreach (SqlColumn column in insert.Columns)
      {
        remoteInsert.AddColumn((SqlColumn)column.Clone());

        // Removing explicitly listed columns leaves only the required fields the statement
        // omitted.
        if (requiredFields != null && requiredFields.Contains(MdObject.GetField(column.Name)))
          requiredFields.Remove(MdObject.GetField(column.Name));
      }

      if (requiredFields != null)
      {
        foreach (IMetadataObjectField field in requiredFields)
        {
          remoteInsert.AddColumn(new SqlColumn()
            {
              Name         = field.Name,
              TableName    = field.Parent.Name,
              ColumnType = SqlDataType.Unknown
            });
        }
      }

      string prefix = null;

      for (int i = 0; i < insert.Values.Count; i++)
      {
        SqlNode value = insert.Values[i];

        // Parameter values keep their names; both the clone and the original take the column's SQL
        // type.
        if (value.Type == SqlNodeType.Parameter)
        {
          SqlDataType sqlType = OperationUtilities.DbTypeToSqlType(MdObject.GetField(insert.Columns[i].Name).DbType);

          SqlParameter remoteParameter = (SqlParameter)value.Clone();
          remoteParameter.DataType = sqlType;
          ((SqlParameter)value).DataType = sqlType;

          remoteInsert.AddValue(remoteParameter);
        }
        else
        {
          // Created lazily on the first non-parameter value, so an all-parameter insert never
          // builds a merged set.
          if (mergedParameters == null)
          {
            prefix = "_" + Guid.NewGuid().ToString("N");
            mergedParameters = ParameterExtractor.Extract(insert) ?? new Parameters();
          }

          // The name is the prefix followed by the value index, e.g. the value at index 2 becomes
          // prefix + "2".
          string paramName = prefix + i.ToString();

          DbType paramType = MdObject.GetField(insert.Columns[i].Name).DbType;
          
          object paramValue = ConvertValue(value);
          
          remoteInsert.AddValue(new SqlParameter(paramName, OperationUtilities.DbTypeToSqlType(paramType)));

          mergedParameters.Add(paramName, paramType, paramValue);
        }
      }

      // Indexes continue after the values: with 3 values and 2 omitted required fields the names
      // end in "3" and "4", so they never clash with value parameters.
      if (requiredFields != null && requiredFields.Count > 0)
      {
        if (mergedParameters == null)
        {
          prefix = "_" + Guid.NewGuid().ToString("N");
          mergedParameters = ParameterExtractor.Extract(insert) ?? new Parameters();
        }
        
        int index = insert.Values.Count;
        
        foreach (IMetadataObjectField field in requiredFields)
        {
          string paramName = prefix + index.ToString();
          DbType paramType = field.DbType;

          remoteInsert.AddValue(new SqlParameter(paramName, OperationUtilities.DbTypeToSqlType(paramType)));
          mergedParameters.Add(paramName, paramType, field.DefaultValue);
          
          index++;
        }
      }
      
      return remoteInsert;
    }

    
    protected abstract class RemoteOperationBase : ServiceRemoteOperation<TService, TQuery, SqlInsert>
    {
      public RemoteOperationBase(TService service, SqlInsert statement)
        : base(service, statement)
      {
      }
      
      /// <summary>
      /// DescribeFields returns null without RETURNING, so a non-null Fields marks a RETURNING
      /// insert.
      /// </summary>
      protected bool HasReturning
      {
        get { return Fields != null; }
      }

      protected bool IsIdReturning { get; set; }

      /// <summary>
      /// Three cases: no RETURNING gives a one-row statistics result; key-only RETURNING is
      /// answered from the id alone; otherwise the row is reselected.
      /// </summary>
      protected virtual IResultSet CreateResultSet<T>(T id, bool bypassCache)
      {
        if (HasReturning)
        {
          if (IsIdReturning)
          {
            return new IdResultSet<T>(Fields, 1, new T[] { id });
          }

          SqlSelect resultSelect = CreateRefreshSqlForCreateResultSet(id);

          IResultSet innerResult = Service.CreateSqlOperation(resultSelect, bypassCache).Execute();

          return new ResultSetWrapper(innerResult, 1, false);
        }

        return new StatisticsResultSet(1);
      }

      protected virtual SqlSelect CreateRefreshSqlForCreateResultSet<T>(T id)
      {
        SqlSelect sqlSelect = (SqlSelect)statement.Returning.Clone();

        // First throws when the table has no primary field.
        IMetadataObjectField primary = MdObject.Fields.First(f => f.Primary);

        // Filters the RETURNING select to the row whose primary key equals the new id.
        sqlSelect.Where = new SqlBinary
        {
          Operation = BinaryOperation.Equals,
          Right = new SqlColumn
          {
            Name = primary.Name,
            ColumnType = OperationUtilities.DbTypeToSqlType(primary.DbType)
          },

          Left = new SqlConstant(id, OperationUtilities.DbTypeToSqlType(primary.DbType))
        };

        return sqlSelect;
      }

      protected override IMetadataObject GetObject(SqlInsert statement)
      {
        return Metadata.GetObject(statement.Table.Name);
      }

      protected override FieldInfoCollection DescribeFields(IMetadataObject mdObject, SqlInsert statement)
      {
        if (statement.HasReturning)
        {
          var fields = OperationUtilities.DescribeFields(mdObject, statement.Returning.Columns);

          // When every returned column is a key the id alone fills the result; an empty column
          // list also counts as true.
          IsIdReturning = fields.All(x => x.IsKey);

          return fields;
        }

        return null;
      }
    }
  }
}
