/*
 * Defines an attribute, allowed only on properties, that holds one string name passed to its
 * constructor.
 */
namespace Devart.Obreza.Providers
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class SubTypeAttribute : Attribute
    {
        private string name;

        public SubTypeAttribute(string name)
        {
            Name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
            // Name stays writable after construction and is stored without any validation.
            set
            {
                name = value;
            }
        }
    }
}
