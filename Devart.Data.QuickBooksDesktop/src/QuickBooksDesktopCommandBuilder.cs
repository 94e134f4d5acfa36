using System.ComponentModel;
using System;

namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>
    /// This class's main purpose is to simplify database operations.
    /// </summary>
    [System.ComponentModel.Designer("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandBuilderDesigner, Devart.Data.QuickBooksDesktop.Design")]
    [System.Drawing.ToolboxBitmap(typeof(QuickBooksDesktopCommandBuilder), "Images.QuickBooksDesktopCommandBuilder.bmp")]
    [ToolboxItem(true)]
    [Devart.Common.ResDescriptionAttribute("DbCommandBuilder_Description")]
    public class QuickBooksDesktopCommandBuilder : SqlShimCommandBuilder
    {
        #region Constructors

        public QuickBooksDesktopCommandBuilder()
            : base()
        {
            // nothing to do
        }

        public QuickBooksDesktopCommandBuilder(QuickBooksDesktopDataAdapter adapter)
            : this()
        {
            this.DataAdapter = adapter;
        }
        #endregion

        public static void DeriveParameters(QuickBooksDesktopCommand command)
        {
            SqlShimCommandBuilder.DeriveParameters(command);
        }

        #region DB command building

        /// <overloads>
        /// Creates the automatically generated Transact-SQL statements that are used to refresh rows in the data table.
        /// </overloads>
        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for INSERT operations.
        /// </summary>
        /// <returns>
        /// The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform insertions at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetInsertCommand()
        {
            return (QuickBooksDesktopCommand)base.GetInsertCommand();
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for INSERT operations, if specified - use
        /// parameter names for column names.
        /// </summary>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform insertions at the data source.</returns>
        public new QuickBooksDesktopCommand GetInsertCommand(bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetInsertCommand(useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for INSERT operations, if specified - use
        /// parameter names for column names.
        /// </summary>
        /// <param name="fields">Fields that need to be parametrized. Fields with same name
        /// will get the same parameter in the generated SQL and two be using the same QuickBooksDesktopParameter value 
        /// in executed command.</param>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform insertions at the data source.</returns>
        public new QuickBooksDesktopCommand GetInsertCommand(string[] fields, bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetInsertCommand(fields, useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for UPDATE operations.
        /// </summary>
        /// <returns>
        /// The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform updates at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetUpdateCommand()
        {
            return (QuickBooksDesktopCommand)base.GetUpdateCommand();
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for UPDATE operations, 
        /// if specified - use parameter names for column names.
        /// </summary>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform updates at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetUpdateCommand(bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetUpdateCommand(useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for UPDATE operations, 
        /// if specified - use parameter names for column names.
        /// </summary>
        /// <param name="fields">Fields that need to be parametrized. Fields with same name
        /// will get the same parameter in the generated SQL and two be using the same QuickBooksDesktopParameter value 
        /// in executed command.</param>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform updates at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetUpdateCommand(string[] fields, bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetUpdateCommand(fields, useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for DELETE operations.
        /// </summary>
        /// <returns>
        /// The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform deletions at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetDeleteCommand()
        {
            return (QuickBooksDesktopCommand)base.GetDeleteCommand();
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for DELETE operations,
        /// if specified - use parameter names for column names.
        /// </summary>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform deletions at the data source.
        /// </returns>
        public new QuickBooksDesktopCommand GetDeleteCommand(bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetDeleteCommand(useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for REFRESH operations.
        /// </summary>
        /// <returns>
        /// The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform selections at the data source.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new QuickBooksDesktopCommand GetRefreshCommand()
        {
            return (QuickBooksDesktopCommand)base.GetRefreshCommand();
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for REFRESH operations,
        /// if specified - use parameter names for column names.
        /// </summary>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform selections at the data source.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new QuickBooksDesktopCommand GetRefreshCommand(bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetRefreshCommand(useColumnsForParameterNames);
        }

        /// <summary>
        /// Gets the automatically generated QuickBooksDesktopCommand object required for REFRESH operations, 
        /// if specified - use parameter names for column names.
        /// </summary>
        /// <param name="fields">Fields that need to be parametrized. Fields with same name
        /// will get the same parameter in the generated SQL and two be using the same QuickBooksDesktopParameter value 
        /// in executed command.</param>
        /// <param name="useColumnsForParameterNames">true, to use column name for parameter name; 
        /// false to use @p1, @p2.</param>
        /// <returns>The automatically generated <see cref="QuickBooksDesktopCommand"/> object required to 
        /// perform selections at the data source.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new QuickBooksDesktopCommand GetRefreshCommand(string[] fields, bool useColumnsForParameterNames)
        {
            return (QuickBooksDesktopCommand)base.GetRefreshCommand(fields, useColumnsForParameterNames);
        }

        /// <summary>
        /// Name of updating table. Can be specified directly, or automatically derived from SelectCommand.CommandText
        /// when passed. Can be used in refresh command building.
        /// </summary>
        [Category("Update")]
        [Editor("Devart.Common.Design.CommandBuilderUpdatingTableEditor, Devart.Data.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public new string UpdatingTable
        {
            get { return base.UpdatingTable; }
            set { base.UpdatingTable = value; }
        }

        /// <summary>
        /// List of fields to update when UPDATE SQL is built.
        /// </summary>
        [Devart.Common.ResDescriptionAttribute("DbCommandBuilder_UpdatingFields")]
        [Category("Update")]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandBuilderUpdatingFieldsEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [MergableProperty(false)]
        public override string UpdatingFields
        {
            get
            {
                if (updatingFieldsList == null)
                    return String.Empty;
                return String.Join(",", updatingFieldsList);
            }
            set
            {
                if (UpdatingFields != value)
                {
                    if (Devart.Common.Utils.IsEmpty(value))
                        updatingFieldsList = null;
                    else
                        updatingFieldsList = Devart.Common.Utils.SplitItems(value);
                    RefreshSchema();
                }
            }
        }

        /// <summary>
        /// List of fields to filter UPDATE for.
        /// </summary>
        [Category("Update")]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandBuilderUpdatingFieldsEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public new string KeyFields
        {
            get { return base.KeyFields; }
            set { base.KeyFields = value; }
        }

        /// <summary>
        /// Specifies whether to set value in every field while performing UPDATE or to set only those fields,
        /// that has modified value.
        /// </summary>
        [Category("Update")]
        public new bool SetAllValues
        {
            get { return base.SetAllValues; }
            set { base.SetAllValues = value; }
        }

        /// <summary>
        /// Gets or sets the QuickBooksDesktopDataAdapter for which the InsertCommand,
        /// UpdateCommand, DeleteCommand and RefreshCommand are generated.
        /// </summary>
        /// <value>A QuickBooksDesktopDataAdapter object.</value>
        [System.ComponentModel.DefaultValue(null)]
        [Devart.Common.ResDescriptionAttribute("DbCommandBuilder_DataAdapter")]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopDataAdapterEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [Category("Data")]
        public new QuickBooksDesktopDataAdapter DataAdapter
        {
            get { return (QuickBooksDesktopDataAdapter)base.DataAdapter; }
            set { base.DataAdapter = value; }
        }
        #endregion
    }
}
