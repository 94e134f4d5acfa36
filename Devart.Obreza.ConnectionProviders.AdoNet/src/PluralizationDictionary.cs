/*
 * Keeps a two-way word map for pluralization. Each Add records a singular-plural pair in both
 * directions, so either form can be checked or looked up.
 */
using System.Collections.Generic;

namespace Devart.Obreza.ConnectionProviders.AdoNet
{
    internal class PluralizationDictionary
    {
        Dictionary<string, string> singularToPlural;
        Dictionary<string, string> pluralToSingular;
        internal PluralizationDictionary()
        {
            singularToPlural = new Dictionary<string, string>();
            pluralToSingular = new Dictionary<string, string>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the singular or the plural is already a key.
        /// Lookups use the default case-sensitive string comparison.
        /// </summary>
        internal void Add(string singular, string plural)
        {
            singularToPlural.Add(singular, plural);
            pluralToSingular.Add(plural, singular);
        }

        internal bool ContainsSingular(string singular)
        {
            return singularToPlural.ContainsKey(singular);
        }

        internal bool ContainsPlural(string plural)
        {
            return pluralToSingular.ContainsKey(plural);
        }

        internal bool TryGetPlural(string singular, out string plural)
        {
            return singularToPlural.TryGetValue(singular, out plural);
        }

        internal bool TryGetSingular(string plural, out string singular)
        {
            return pluralToSingular.TryGetValue(plural, out singular);
        }
    }
}
