/*
 * Runs the single stored procedure querycolumns, which lists the visible fields of a metadata
 * object. The outer operation declares its one string parameter and hands execution to the nested
 * DescribeCallOperation. That class lowercases the procedure and argument names when constructed
 * and rejects any other procedure. On Execute it builds a locked FieldInfoCollection from the
 * named table's non-hidden fields and returns it in an IdResultSet. ExecuteAsync only wraps the
 * synchronous result.
 */
using Devart.Connectivity;
using System;
using Devart.Connectivity.Sql;
using Devart.Connectivity.Sql.Expressions;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Devart.Data.QuickBooksDesktop
{
    internal sealed class QuickBooksDesktopCallOperation : ProcedureCallOperation<IQuickBooksDesktopService>
    {
        public QuickBooksDesktopCallOperation(IQuickBooksDesktopService service, SqlStoredProcedure procedure) :
            base(service, procedure)
        {
        }

        /// <summary>
        /// Name matching ignores case; for any other name, null is returned and no parameters are
        /// declared here.
        /// </summary>
        protected override List<IMetadataProcedureParameter> GetProcedureParameters(string procedureName)
        {
            string procName = procedureName.ToLowerInvariant();
            switch (procName)
            {
                case "querycolumns":
                    return new List<IMetadataProcedureParameter> {
                        new MetadataParameter() { DbType = DbType.String }
                    };
                default:
                    return null;
            }
        }

        protected override IOperation CreateRemoteOperation(SqlStoredProcedure procedure)
        {
            return new DescribeCallOperation(this.Service, procedure);
        }

        private sealed class DescribeCallOperation : OperationBase
        {
            readonly string procName;
            readonly string[] argNames;
            IQuickBooksDesktopService service;

            internal DescribeCallOperation(IQuickBooksDesktopService service, SqlStoredProcedure procedure)
            {
                this.service = service;

                this.procName = procedure.Name.ToLower();
                // Each argument must be a SqlConstant; its value, lowercased, is later used as the
                // name of the parameter that carries the table name.
                this.argNames = procedure.Arguments.Select(a => (((SqlConstant)a).Value as string).ToLower()).ToArray();

                string procName = this.procName.ToLowerInvariant();
                // Unknown procedures fail when the operation is built, before any parameter is
                // read.
                switch (procName)
                {
                    case "querycolumns":
                        break;
                    default:
                        throw new NotSupportedException(string.Format("Stored procedure '{0}' is not supported.", this.procName));
                }
            }

            public override System.Threading.Tasks.Task<IResultSet> ExecuteAsync(IParameters parameters, System.Threading.CancellationToken cancellationToken = default) => System.Threading.Tasks.Task.FromResult(Execute(parameters));

            public override IResultSet Execute(IParameters parameters)
            {
                FieldInfoCollection fieldInfos;
                string procName = this.procName.ToLowerInvariant();
                switch (procName)
                {
                    case "querycolumns":
                        {
                            // For a call like querycolumns('t'), the table name is the value of
                            // the parameter named t, and that object's fields are filtered by
                            // their Hidden flag.
                            string table = (string)parameters[argNames[0]].Value;
                            fieldInfos = new FieldInfoCollection();
                            foreach (IMetadataObjectField column in this.service.Metadata.GetObject(table).Fields.Where(f => !((QuickBooksDesktopMetadataField)f).Hidden))
                                fieldInfos.Add(new FieldInfo(column));
                            fieldInfos.Lock();
                            int[] recordsAffected = new int[0];
                            // The column descriptions are passed with 0 and an empty
                            // records-affected array.
                            return new IdResultSet<int>(fieldInfos, 0, recordsAffected);
                        }
                    default:
                        throw new InvalidOperationException(this.procName);
                }
            }

            /// <summary>
            /// Clears the service reference only on explicit dispose.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.service = null;
                }
            }
        }
    }
}
