namespace Devart.Obreza
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides two method to Search singular known plural form of word and provides
    /// plural form of singular known word.
    /// </summary>
    internal class PluralizationDictionary
    {
        private Dictionary<string, string> SingularToPlural;
        private Dictionary<string, string> PluralToSingular;

        /// <summary>
        /// Initializes a new instance of the <see cref="PluralizationDictionary"/> class.
        /// </summary>
        internal PluralizationDictionary()
        {
            this.SingularToPlural = new Dictionary<string, string>();
            this.PluralToSingular = new Dictionary<string, string>();
        }

        /// <summary>
        /// Adds the singular form and plural form of word to search.
        /// </summary>
        /// <example>
        /// Array Pluraliztion dictionary
        /// ----------------------------
        /// |    Singular    |   Plural   |
        /// ----------------------------
        /// |    person    |    people    |
        /// ----------------------------
        /// |    male    |    males    |
        /// ----------------------------
        /// |    female    |    females    |
        /// ----------------------------
        /// </example>
        /// <param name="singularWord">The singular.</param>
        /// <param name="pluralWord">The plural.</param>
        internal void Add(string singularWord, string pluralWord)
        {
            SingularToPlural.Add(singularWord, pluralWord);
            PluralToSingular.Add(pluralWord, singularWord);
        }

        /// <summary>Determines whether the singular word is exist in dictionary.</summary>
        /// <param name="word">The singular word.</param>
        /// <returns>
        ///   <c>true</c> if the singular word is exist in dictionary, otherwise, <c>false</c>.
        /// </returns>
        internal bool ContainsSingular(string word)
        {
            return SingularToPlural.ContainsKey(word);
        }

        /// <summary>Determines whether the plural word is exist in dictionary.</summary>
        /// <param name="word">The plural word.</param>
        /// <returns>
        ///   <c>true</c> if the plural word is exist in dictionary, otherwise, <c>false</c>.
        /// </returns>
        internal bool ContainsPlural(string word)
        {
            return PluralToSingular.ContainsKey(word);
        }

        /// <summary>
        /// Tries to get the plural form of singular word.
        /// </summary>
        /// <param name="singularWord">The singular word to search in Dictionary.</param>
        /// <param name="pluralWord">The plural form of given singular word.</param>
        /// <returns>
        ///   <c>true</c> if the specified world is contains in dictionary, otherwise, <c>false</c>.
        /// </returns>
        internal bool TryGetPlural(string singularWord, out string pluralWord)
        {
            return SingularToPlural.TryGetValue(singularWord, out pluralWord);
        }

        /// <summary>
        /// Tries to get the singular form of plural word.
        /// </summary>
        /// <param name="pluralWord">The plural word to search in Dictionary.</param>
        /// <param name="singularWord">The singular form of given plural word.</param>
        /// <returns>
        ///   <c>true</c> if the specified world is contains in dictionary, otherwise, <c>false</c>.
        /// </returns>
        internal bool TryGetSingular(string pluralWord, out string singularWord)
        {
            return PluralToSingular.TryGetValue(pluralWord, out singularWord);
        }
    }
}
