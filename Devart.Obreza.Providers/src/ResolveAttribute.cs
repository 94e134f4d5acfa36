/*
 * Defines an attribute, allowed only on properties, that carries one string name given to its
 * constructor.
 */
namespace Devart.Obreza.Providers
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class ResolveAttribute : Attribute
    {
        private string name;

        public ResolveAttribute(string name)
        {
            // Assigned through the setter with no check, so a null or empty name is kept as given.
            Name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    }
}
