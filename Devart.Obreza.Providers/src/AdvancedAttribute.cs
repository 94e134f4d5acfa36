/*
 * Empty marker attribute that can be placed only on properties.
 */
namespace Devart.Obreza.Providers
{
    using System;

    [AttributeUsage(AttributeTargets.Property)]
    public class AdvancedAttribute : Attribute
    {
    }
}
