/*
 * Attaches an integer ordering value to properties, which can be read and changed later through
 * Value.
 */
using System;

namespace Devart.Obreza.Providers
{
    /// <summary>
    /// Only properties can carry this attribute, and each property can carry it at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OrderNumberAttribute : Attribute
    {
        private int orderNumber;

        public OrderNumberAttribute(int value)
        {
            Value = value;
        }

        public int Value
        {
            get { return orderNumber; }
            set { orderNumber = value; }
        }
    }
}
