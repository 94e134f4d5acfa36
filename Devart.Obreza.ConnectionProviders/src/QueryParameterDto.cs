namespace Devart.Obreza.ConnectionProviders
{
    /// <summary>
    /// Represents a query parameter.
    /// </summary>
    public class QueryParameterDto
    {
        string _name;
        int _type;

        public QueryParameterDto()
        {
        }

        /// <summary>
        /// Parameter name.
        /// </summary>
        public string Name {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// Parameter type.
        /// </summary>
        public int Type {
            get { return this._type; }
            set { this._type = value; }
        }

        /// <summary>
        /// The directions a parameter may have, as the values its Type takes.
        /// </summary>
        public static class ParameterType
        {
            public const int Input = 1;
        }
    }
}
