/*
 * Declares two public enums: NameCase with six members and Pluralization with three.
 */
namespace Devart.Obreza
{
    public enum NameCase
    {
        Unchanged,

        Capitalized,

        FirstLetterUppercase,

        FirstLetterLowercase,

        Lower,

        Upper
    }

    public enum Pluralization
    {
        Unchanged,
        Singularize,
        Pluralize
    }
}
