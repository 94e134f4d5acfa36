using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System;
using System.ComponentModel.Design.Serialization;

namespace Devart.Data.QuickBooksDesktop
{
    /// <summary>
    /// Represents an SQL statement or stored procedure to execute at the data source.
    /// </summary>
    [System.ComponentModel.Designer("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandDesigner, Devart.Data.QuickBooksDesktop.Design")]
    [System.Drawing.ToolboxBitmap(typeof(QuickBooksDesktopCommand), "Images.QuickBooksDesktopCommand.bmp")]
    [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
    [ToolboxItem(true)]
    [DesignerSerializer("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandSerializer, Devart.Data.QuickBooksDesktop.Design",
      "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design")]
    [Devart.Common.ResDescriptionAttribute("DbCommand_Description")]
    [DesignTimeVisible(true)]
    public class QuickBooksDesktopCommand : SqlShimCommand
    {
        #region Fields

        QuickBooksDesktopParameterCollection parameters;

        #endregion Fields

        #region Constructors

        ///<overloads>Instantiates a new instance of the <see cref="QuickBooksDesktopCommand"/> class.</overloads>
        ///<summary>
        ///Instantiates a new instance of the <see cref="QuickBooksDesktopCommand"/> class. 
        ///</summary>
        public QuickBooksDesktopCommand()
            : base()
        {
            // nothing to do
        }

        ///<summary>
        ///Instantiates a new instance of the <see cref="QuickBooksDesktopCommand"/> class and sets the 
        ///<see cref="Devart.Data.QuickBooksDesktop.QuickBooksDesktopCommand.CommandText CommandText"/> to <c>commandText</c>.  
        ///</summary>
        ///<param name="commandText">The text of the query.</param> 
        public QuickBooksDesktopCommand(string commandText)
            : this()
        {
            this.CommandText = commandText;
        }

        ///<summary>
        ///Instantiates a new instance of the <see cref="QuickBooksDesktopCommand"/> class with the text of the query
        ///and the <see cref="QuickBooksDesktopConnection"/>. 
        ///</summary>
        ///<param name="commandText">The text of query.</param>
        ///<param name="connection">A <see cref="QuickBooksDesktopConnection"/> that represents the connection to a data source.</param>
        public QuickBooksDesktopCommand(string commandText, QuickBooksDesktopConnection connection)
            : this()
        {
            this.CommandText = commandText;
            this.Connection = connection;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="QuickBooksDesktopConnection"/> used by this <see cref="QuickBooksDesktopCommand"/>.
        /// </summary>
        /// <value>
        /// The connection to a data source (<see cref="QuickBooksDesktopConnection"/>.
        /// </value>
        [TypeConverter("Devart.Common.Design.ParentTypeConverter, Devart.Data.Design")]
        [Category("Behavior")]
        [Devart.Common.ResDescriptionAttribute("DbCommand_Connection")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [MergableProperty(false)]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopConnectionEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public new QuickBooksDesktopConnection Connection
        {
            get { return (QuickBooksDesktopConnection)DbConnection; }
            set
            {
                if (DbConnection != value)
                {
                    PropertyChanging();
                    DbConnection = value;
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="QuickBooksDesktopParameterCollection"/>.
        /// </summary>
        /// <value>
        /// The parameters of the <see cref="QuickBooksDesktopCommand"/>.
        /// </value>
        [Category("Data")]
        [Devart.Common.ResDescriptionAttribute("DbCommand_Parameters")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandParametersEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        [MergableProperty(false)]
        public new QuickBooksDesktopParameterCollection Parameters
        {
            get
            {
                if (this.parameters == null)
                    this.parameters = new QuickBooksDesktopParameterCollection(this);
                return this.parameters;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.Parameters; }
        }

        #endregion Properties

        #region Methods

        public new QuickBooksDesktopParameter CreateParameter()
        {
            return new QuickBooksDesktopParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        protected override void ClearParameters()
        {
            if (parameters != null)
                parameters.Clear();
        }

        /// <overloads>Executes a Transact-SQL statement against the connection and returns a DbDataReader.</overloads>
        /// <summary>
        /// Executes the command text against the connection with the default behavior.
        /// </summary>
        /// <returns>A <see cref="QuickBooksDesktopDataReader"></see> object.</returns>
        public new QuickBooksDesktopDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Executes the command text against the connection with the <paramref name="behavior" />.
        /// </summary>
        ///<param name="behavior">One of the <see cref="System.Data.CommandBehavior"/> values, 
        ///indicating options for statement execution and data retrieval.</param>
        /// <returns>A <see cref="QuickBooksDesktopDataReader"></see> object.</returns>
        public new QuickBooksDesktopDataReader ExecuteReader(CommandBehavior behavior)
        {
            return (QuickBooksDesktopDataReader)base.ExecuteReader(behavior);
        }

        #endregion

        #region Command build

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue("")]
        [Category("Data")]
        [Devart.Common.ResDescriptionAttribute("DbCommand_CommandText")]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandTextEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public override string CommandText
        {
            get { return base.CommandText; }
            set
            {
                base.CommandText = value;
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(CommandType.Text)]
        [Category("Data")]
        [Devart.Common.ResDescriptionAttribute("DbCommand_CommandType")]
        [Editor("Devart.Data.QuickBooksDesktop.Design.QuickBooksDesktopCommandTypeEditor, Devart.Data.QuickBooksDesktop.Design",
          "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public override CommandType CommandType
        {
            get
            {
                return base.CommandType;
            }

            set
            {
                if (value == CommandType.StoredProcedure)
                    throw new NotSupportedException("Stored Procedures not supported.");
                base.CommandType = value;
            }
        }
        #endregion Command build

        #region ICloneable Members
        /// <summary>
        /// Creates a clone of this <see cref="QuickBooksDesktopCommand"/>.
        /// </summary>
        /// <returns>The cloned <see cref="QuickBooksDesktopCommand"/>.</returns>
        public new QuickBooksDesktopCommand Clone()
        {
            return (QuickBooksDesktopCommand)base.Clone();
        }

        /// <summary>
        /// This member overrides <see cref="SqlShimCommand.InternalClone"/>.
        /// </summary>
        protected override SqlShimCommand InternalClone()
        {
            QuickBooksDesktopCommand cloned = (QuickBooksDesktopCommand)base.InternalClone();
            if (this.parameters != null)
            {
                foreach (QuickBooksDesktopParameter parameter in Parameters)
                    cloned.Parameters.Add(parameter.Clone());
            }

            return cloned;
        }
        #endregion

        #region IDbCommand Members

        internal override SqlShimDataReader CreateReader(Devart.Connectivity.IResultSet resultSet, CommandBehavior behavior)
        {
            return new QuickBooksDesktopDataReader(this, resultSet, behavior);
        }

        protected override DbException WrapException(Exception ex)
        {
            if (ex is QuickBooksDesktopException)
                return (QuickBooksDesktopException)ex;
            return new QuickBooksDesktopException(ex.Message, ex);
        }
        #endregion
    }
}
