/*
 * A generic mutable holder for one value of type T, which starts at default(T) until set.
 */
namespace Devart.Obreza.ConnectionProviders
{
    public class ValueDto<T>
    {
        private T _value;

        public ValueDto()
        {
        }

        public T Value
        {
            get
            {
                return this._value;
            }
            set
            {
                this._value = value;
            }
        }
    }
}
