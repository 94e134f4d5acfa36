using System;

namespace Devart.Obreza.ConnectionProviders
{
    /// <summary>
    /// Represents a model of a select result column.
    /// </summary>
    public class ResultColumnDto : ICloneable
    {
        private ExpressionDto _expression;
        private string _label;
        private bool _disabled;
        private int _dataType;

        public ResultColumnDto()
        {
        }

        /// <summary>
        /// Expression.
        /// </summary>
        public ExpressionDto Expression {
            get { return this._expression; }
            set { this._expression = value; }
        }

        /// <summary>
        /// Name or alias of a result column.
        /// </summary>
        public string Label {
            get { return this._label; }
            set { this._label = value; }
        }

        /// <summary>
        /// Value indicating whether a column is disabled for a query.
        /// </summary>
        public bool Disabled {
            get { return this._disabled; }
            set { this._disabled = value; }
        }

        /// <summary>
        /// Mapped <see cref="ProviderDataType"/> type.
        /// </summary>
        public int DataType {
            get { return this._dataType; }
            set { this._dataType = value; }
        }

        public object Clone()
        {
            var rv = new ResultColumnDto
                         {
                             Label = this.Label,
                             Disabled = this.Disabled,
                             DataType = this.DataType,
                             Expression = (ExpressionDto)this.Expression?.Clone()
                         };

            return rv;
        }
    }
}
