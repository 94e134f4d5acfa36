/*
 * Turns database object names into code identifiers using the settings held in one NamingRules
 * instance. Convert strips at most one listed prefix and one listed suffix, can change the
 * grammatical number of the last word, rewrites letter case, underscores and other characters in
 * ConvertName, and then wraps the result with the fixed prefix and suffix. The static Pluralize
 * and Singularize methods split off the last word with SplitSentence and check it against the
 * shared Immutables list and Exceptions dictionary; if neither decides the result, they apply
 * ordered suffix rules through TryReplaceSuffix and ReplaceSuffix. The two rule methods call each
 * other with their default rule turned off, which lets each one recognize a word already in the
 * target form without recursing further. The static constructor fills both tables once, and the
 * shown code only reads them afterwards.
 */
using System;
using System.Collections.Generic;

namespace Devart.Obreza
{
  /// <summary>
  /// Represents a set of rules for converting names.
  /// Can be used to convert table, column, view and other names.
  /// </summary>
  /// <remarks><para>Use the <see cref="NamingRules"/> class to convert names by specified rules.
  /// For instance, table names can be converted to specified case, remove some built-in tokens 
  /// (_ * /) or be singularized.</para>
  /// <para>The convert will be performed according to the following steps:
  /// <list type="number">
  /// <item>
  /// <term>
  /// Remove the specified prefixes, for instance: "tbl_People" -> "People".
  /// </term>
  /// </item>
  /// <item>
  /// <term>
  /// Remove the specified suffixes, for instance: "People_vw" -> "People".
  /// </term>
  /// </item>
  /// <item>
  /// <term>
  /// Pluralize or singularize the result.
  /// </term>
  /// </item>
  /// <item>
  /// <term>
  /// Change the case of letters to the given one.
  /// </term>
  /// </item>
  /// <item>
  /// <term>
  /// Remove underscores.
  /// </term>
  /// </item>
  /// <item>
  /// <term>Remove invalid(built-in token (* /) or digit at start) characters.</term>
  /// </item>
  /// <item>
  /// <term>
  /// Add the specified prefix.
  /// </term>
  /// </item>
  /// <item>
  /// <term>
  /// Add the specified suffix.
  /// </term>
  /// </item>
  /// </list>
  /// </para>
  /// </remarks>
  public class NamingRules
  {
    /// <summary>
    /// Splits the RemovePrefixes and RemoveSuffixes strings into separate entries, so "tbl_;t_"
    /// lists two prefixes. Empty entries from doubled or trailing separators are skipped during
    /// matching.
    /// </summary>
    public const char Separator = ';';
    private NameCase codeCase;
    private Pluralization pluralization;
    private string addPrefix;
    private string addSuffix;
    /// <summary>
    /// Stored as one Separator-joined string, not a list. Convert splits it again on every call.
    /// </summary>
    private string removePrefixes;
    private string removeSuffixes;
    private bool removeUnderscores;
    private bool removeInvalidCharacters;
    /// <summary>
    /// Lowercase pronouns and determiners that Pluralize and Singularize return unchanged when they
    /// form the last word of a name. Shared by all instances.
    /// </summary>
    static List<string> Immutables;
    /// <summary>
    /// Irregular singular and plural pairs, consulted before the suffix rules. Static and shared;
    /// filled by InitializeDictionaries.
    /// </summary>
    static PluralizationDictionary Exceptions;

    /// <summary>
    /// Defaults: nothing is added or removed, case and number stay as they are, underscores are
    /// kept, and characters other than letters, digits and underscores are dropped.
    /// </summary>
    public NamingRules()
      : this(string.Empty, string.Empty, string.Empty, string.Empty, NameCase.Unchanged, Pluralization.Unchanged
      , false, true)
    {
    }

    /// <summary>
    /// Like the parameterless constructor, keeps underscores and removes invalid characters.
    /// </summary>
    public NamingRules(NameCase nameCase)
      : this(nameCase, Pluralization.Unchanged, false, true)
    {
    }

    public NamingRules(Pluralization pluralization)
      : this(NameCase.Unchanged, pluralization, false, true)
    {
    }

    public NamingRules(NameCase nameCase, Obreza.Pluralization pluralization, bool removeUnderscores, bool removeInvalidCharacters)
      : this(string.Empty, string.Empty, string.Empty, string.Empty, nameCase, pluralization, removeUnderscores, removeInvalidCharacters)
    {
    }

    /// <summary>
    /// The other constructors chain here. Null strings are stored as given: Convert treats a null
    /// removal list as nothing to remove, and a null AddPrefix or AddSuffix concatenates as empty
    /// text.
    /// </summary>
    public NamingRules(string addPrefix, string addSuffix, string removePrefixes, string removeSuffixes,
      NameCase codeCase, Pluralization pluralization, bool removeUnderscores, bool removeInvalidCharacters)
    {
      this.addPrefix = addPrefix;
      this.addSuffix = addSuffix;
      this.removePrefixes = removePrefixes;
      this.removeSuffixes = removeSuffixes;
      this.codeCase = codeCase;
      this.pluralization = pluralization;
      this.removeUnderscores = removeUnderscores;
      this.removeInvalidCharacters = removeInvalidCharacters;
    }

    /// <summary>
    /// Runs once, before the first use of the class, so the static tables are ready even when
    /// Pluralize or Singularize is called without an instance.
    /// </summary>
    static NamingRules()
    {
      InitializeDictionaries();
    }

    /// <summary>
    /// Each property setter only stores the value. Convert reads the current values on every call,
    /// so a change takes effect at the next conversion.
    /// </summary>
    public NameCase CodeCase
    {
      get { return this.codeCase; }
      set
      {
        if (this.codeCase != value)
        {
          this.codeCase = value;
        }
      }
    }
    public string AddPrefix
    {
      get { return addPrefix; }
      set
      {
        if (addPrefix != value)
        {
          addPrefix = value;
        }
      }
    }
    public string AddSuffix
    {
      get { return this.addSuffix; }
      set
      {
        if (this.addSuffix != value)
        {
          this.addSuffix = value;
        }
      }
    }
    public string RemovePrefixes
    {
      get { return this.removePrefixes; }
      set
      {
        if (this.removePrefixes != value)
        {
          this.removePrefixes = value;
        }
      }
    }
    public string RemoveSuffixes
    {
      get { return this.removeSuffixes; }
      set
      {
        if (this.removeSuffixes != value)
        {
          this.removeSuffixes = value;
        }
      }
    }
    public bool RemoveUnderscores
    {
      get { return this.removeUnderscores; }
      set
      {
        if (this.removeUnderscores != value)
        {
          this.removeUnderscores = value;
        }
      }
    }
    public bool RemoveInvalidCharacters
    {
      get { return this.removeInvalidCharacters; }
      set
      {
        if (this.removeInvalidCharacters != value)
        {
          this.removeInvalidCharacters = value;
        }
      }
    }
    public Pluralization Pluralization
    {
      get { return this.pluralization; }
      set
      {
        if (this.pluralization != value)
        {
          this.pluralization = value;
        }
      }
    }

    /// <summary>
    /// The steps run in a fixed order. Pluralization sees the name after prefix and suffix removal
    /// but before case changes and underscore removal, so SplitSentence can still use underscores,
    /// spaces and case boundaries to find the last word. Null or empty input is returned as is.
    /// </summary>
    public string Convert(string name)
    {
      if (string.IsNullOrEmpty(name))
      {
        return name;
      }

      // Comparing with the whole list stops a name that equals the list text, such as list "tbl"
      // and name "tbl", from being stripped. Entries are tried in list order, case-sensitively,
      // and only the first match is removed: with "tbl;tbl_" the name "tbl_People" becomes
      // "_People", while "tbl_;tbl" gives "People".
      if (!string.IsNullOrEmpty(this.RemovePrefixes) && this.RemovePrefixes != name)
      {
        foreach (string removedPrefix in this.RemovePrefixes.Split(Separator))
        {
          if (removedPrefix != string.Empty && name.StartsWith(removedPrefix))
          {
            name = name.Remove(0, removedPrefix.Length);
            break;
          }
        }
      }

      // Follows the same rule at the end of the name: one suffix, the first match in list order.
      // With "_vw", the name "People_vw" becomes "People".
      if (!string.IsNullOrEmpty(this.RemoveSuffixes) && this.RemoveSuffixes != name)
      {
        foreach (string removedSuffix in this.RemoveSuffixes.Split(Separator))
        {
          if (removedSuffix != string.Empty && name.EndsWith(removedSuffix))
          {
            int suffixIndex = name.Length - removedSuffix.Length;
            name = name.Remove(suffixIndex);
            break;
          }
        }
      }

      // Singularize and Pluralize jump into the Unchanged branch, so every valid setting ends in
      // ConvertName and the added prefix and suffix. Any other enum value throws
      // InvalidOperationException.
      switch (this.Pluralization)
      {
        case Pluralization.Singularize:
          name = NamingRules.Singularize(name);
          goto case Pluralization.Unchanged;
        case Pluralization.Pluralize:
          name = NamingRules.Pluralize(name);
          goto case Pluralization.Unchanged;
        case Pluralization.Unchanged:
          // ConvertName can return an empty string, for example for "123" (leading digits are
          // dropped) or for "**" when invalid characters are removed. In that case the name from
          // before this step is kept, so the result is never empty.
          string convertedName = this.ConvertName(name);
          name = !string.IsNullOrEmpty(convertedName) ? convertedName : name;

          // The added text does not pass through ConvertName, so its case and characters are used
          // as given. For example, AddPrefix "T" with name "order_line", Capitalized and
          // underscores removed gives "TOrderLine".
          name = this.AddPrefix + name + this.AddSuffix;
          return name;
        default:
          throw new InvalidOperationException("Unexpected Pluralization found.");
      }
    }

    /// <summary>
    /// Builds the identifier in one pass into a char buffer the length of the input. That is enough
    /// because each input character yields at most one output character. newNameLength is both the
    /// write position and the final length.
    /// </summary>
    string ConvertName(string name)
    {
      if (name != null && name.Length > 0)
      {
        var data = new char[name.Length];
        int newNameLength = 0;
        // Counts only the underscores that are written to the output; removed underscores do not
        // increase it.
        int invalidCharIndex = 0;
        // Holds the position of the latest underscore, whether kept or removed. It starts at -2 so
        // that underscoreIndex == i - 1 cannot match at i = 0.
        int underscoreIndex = -2;

        for (int i = 0; i < name.Length; i++)
        {
          char nextChar = name[i];
          // The word-start marker is set before the removal check, so even a removed underscore
          // makes the next letter count as the start of a word for the Capitalized and FirstLetter
          // cases.
          if (nextChar == '_')
          {
            underscoreIndex = i;
            if (this.RemoveUnderscores)
            {
              continue;
            }
            data[newNameLength] = nextChar;
            invalidCharIndex++;
          }
          else if (char.IsLetter(nextChar))
          {
            switch (this.CodeCase)
            {
              case NameCase.Capitalized:
                // Uppercases the first letter written and any letter right after an input
                // underscore, and lowercases all other letters. "ORDER_DETAILS" becomes
                // "OrderDetails" with underscores removed, or "Order_Details" with them kept. A
                // letter after dropped leading digits counts as first, so "1abc" gives "Abc".
                if (newNameLength == 0 || invalidCharIndex == i + 1 || underscoreIndex == i - 1)
                {
                  data[newNameLength] = char.ToUpperInvariant(nextChar);
                }
                else
                {
                  data[newNameLength] = char.ToLowerInvariant(nextChar);
                }
                break;
              // Uppercases word starts like Capitalized but leaves other letters as they are, so
              // "order_DETAILS" with underscores kept becomes "Order_DETAILS".
              case NameCase.FirstLetterUppercase:
                if (newNameLength == 0 || invalidCharIndex == i + 1 || underscoreIndex == i - 1)
                {
                  data[newNameLength] = char.ToUpperInvariant(nextChar);
                }
                else
                {
                  data[newNameLength] = nextChar;
                }
                break;
              // Lowercases only word-start letters and leaves the rest, so "OrderDetails" becomes
              // "orderDetails".
              case NameCase.FirstLetterLowercase:
                if (newNameLength == 0 || invalidCharIndex == i + 1 || underscoreIndex == i - 1)
                {
                  data[newNameLength] = char.ToLowerInvariant(nextChar);
                }
                else
                {
                  data[newNameLength] = nextChar;
                }
                break;
              // The invariant-culture conversions give the same result on every machine, whatever
              // the current culture's casing rules.
              case NameCase.Lower:
                data[newNameLength] = char.ToLowerInvariant(nextChar);
                break;
              case NameCase.Upper:
                data[newNameLength] = char.ToUpperInvariant(nextChar);
                break;
              case NameCase.Unchanged:
                data[newNameLength] = nextChar;
                break;
            }
          }
          else if (char.IsDigit(nextChar))
          {
            // A digit is dropped while nothing has been written yet, so the output never starts
            // with a digit: "2ndOrder" becomes "ndOrder". A kept leading underscore counts as
            // output, so "_2nd" keeps its digit.
            if (newNameLength != 0 && invalidCharIndex != i + 1)
            {
              data[newNameLength] = nextChar;
            }
            else
            {
              continue;
            }
          }
          else //to convert reserved words in name we need to remove incorrect chars
          {
            // Any character that is not an underscore, letter or digit, such as a space, '*', '/'
            // or '-', is dropped, or written as '_' when RemoveInvalidCharacters is false. That
            // written '_' does not update underscoreIndex, so it does not start a new word:
            // "order-line" with Capitalized gives "Order_line".
            if (this.RemoveInvalidCharacters)
            {
              continue;
            }
            else
            {
              data[newNameLength] = '_';
            }
          }

          newNameLength++;
        }

        // Can be empty when every character was dropped; Convert then falls back to its own input.
        return new string(data, 0, newNameLength);
      }

      return string.Empty;
    }

    /// <summary>
    /// Changes only the last word of the name and keeps everything before it. The checks run in
    /// order: immutable word, a word Exceptions reports as plural, an irregular pair, a trailing
    /// digit, then the suffix rules. Null or empty input throws ArgumentNullException; names
    /// shorter than 3 characters are returned unchanged.
    /// </summary>
    public static string Pluralize(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (name.Length < 3)
        return name;

      string prefix;
      string suffix;
      // Example: "OrderDetail" splits into prefix "Order" and suffix "Detail". Only "Detail" is
      // tested and rewritten, and the prefix is joined back unchanged.
      SplitSentence(name, out prefix, out suffix);
      if (string.IsNullOrEmpty(suffix))
        return name;

      // Lookups use the lowercased last word because the list and dictionary hold lowercase text
      // and List.Contains compares case-sensitively. ReplaceSuffix later restores the case pattern
      // of the original word.
      string lowerSuffixName = suffix.ToLower();
      if (Immutables.Contains(lowerSuffixName))
        return name;

      if (Exceptions.ContainsPlural(lowerSuffixName))
        return name;
      string singularSuffix;
      // ReplaceSuffix swaps the whole last word for the dictionary form and copies its case. With
      // a replacement "children", "Child" gives "Children" and "CHILD" gives "CHILDREN".
      if (Exceptions.TryGetPlural(lowerSuffixName, out singularSuffix))
        return prefix + ReplaceSuffix(suffix, lowerSuffixName, singularSuffix);

      // A name ending in a digit only gets an s, uppercased when the name is all uppercase:
      // "Item2" gives "Item2s" and "ITEM2" gives "ITEM2S".
      if (char.IsDigit(name[name.Length - 1]))
        return AppendSuffix(name, "s");

      return PlularizeByRules(name, prefix, suffix, lowerSuffixName, true);
    }
    /// <summary>
    /// Tries the rules in order on the lowercased last word, and the first match wins. Endings such
    /// as "ay" are therefore caught before the general "y" rule: "day" gives "days", "city" gives
    /// "cities". Each match drops a fixed count of trailing letters and appends a new ending:
    /// "matrix" loses 1 letter, leaving "matri", and gains "ces".
    /// </summary>
    private static string PlularizeByRules(string name, string prefix, string suffix, string lowerSuffixName, bool useDefaultRule)
    {
      string newWord;
      // More traced cases: "woman" loses 2 letters and gains "en"; "calf" loses 1 and gains "ves";
      // "tooth" keeps only "t" and gains "eeth"; "box" keeps all letters and gains "es"; "bureau"
      // gains "x".
      if (TryReplaceSuffix(lowerSuffixName, new string[] { "trix" }, 1, "ces", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ch", "sh", "ss", "x" }, "es", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "cis", "sis", "xis" }, 2, "es", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ay", "ey", "iy", "oy", "uy" }, "s", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "y" }, 1, "ies", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "man" }, 2, "en", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "cis", "sis", "xis" }, 2, "es", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "knife", "life", "wife" }, 2, "ves", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "alf", "elf", "olf", "eaf", "arf", "thief", "loaf" }, 1, "ves", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "tooth" }, 4, "eeth", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "mouse" }, 4, "ice", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "goose" }, 4, "eece", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "zoon" }, 3, "oa", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "eau", "ieu" }, "x", out newWord))
        return prefix + ReplaceSuffix(suffix, lowerSuffixName, newWord);

      // The default rule runs only when called from Pluralize. A word that a singular rule would
      // change is taken as already plural and left as is, for example "Boxes". The check calls
      // SingularizeByRules with its own default off, so the two methods never recurse further.
      // Otherwise s is appended unless the word already ends in s: "Customer" gives "Customers",
      // and "Orders" stays.
      if (useDefaultRule)
      {
        if (NamingRules.SingularizeByRules(name, prefix, suffix, lowerSuffixName, false) != name)
          return name;
        if (lowerSuffixName[lowerSuffixName.Length - 1] != 's')
          return AppendSuffix(name, "s");
      }

      return name;
    }

    /// <summary>
    /// Mirrors Pluralize on the last word. The checks run in order: immutable word, a word
    /// Exceptions reports as singular, an irregular pair, a digit followed by s, then the suffix
    /// rules. The input limits are the same: null or empty throws, and names shorter than 3
    /// characters are returned unchanged.
    /// </summary>
    public static string Singularize(string name)
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException("name");
      if (name.Length < 3)
        return name;

      string prefix;
      string suffix;
      SplitSentence(name, out prefix, out suffix);

      string lowerSuffixName = suffix.ToLower();
      if (Immutables.Contains(lowerSuffixName))
        return name;

      if (Exceptions.ContainsSingular(lowerSuffixName))
        return name;
      string pluralSuffix;
      if (Exceptions.TryGetSingular(lowerSuffixName, out pluralSuffix))
        return prefix + ReplaceSuffix(suffix, lowerSuffixName, pluralSuffix);

      // "Item2s" drops the s and becomes "Item2". This check runs before the rules, so a
      // digit-plus-s ending never reaches them.
      if (lowerSuffixName[lowerSuffixName.Length - 1] == 's' && char.IsDigit(lowerSuffixName[lowerSuffixName.Length - 2]))
        return name.Remove(name.Length - 1);

      return SingularizeByRules(name, prefix, suffix, lowerSuffixName, true);
    }
    /// <summary>
    /// Traced cases: "matrices" cuts 3 letters to "matri" and gains "x"; "prices" loses only the s
    /// through "ces"; "boxes" and "classes" lose "es"; "cities" cuts "ies" and gains "y"; "women"
    /// becomes "woman"; "calves" becomes "calf"; "mice" becomes "mouse". The first matching rule
    /// wins, so the order of the chain matters.
    /// </summary>
    private static string SingularizeByRules(string name, string prefix, string suffix, string lowerSuffixName, bool useDefaultRule)
    {
      string newWord;
      if (TryReplaceSuffix(lowerSuffixName, new string[] { "trices" }, 3, "x", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ces" }, 1, string.Empty, out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ches", "shes", "ses", "xes" }, 2, string.Empty, out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ays", "eys", "iys", "oys", "uys" }, 1, string.Empty, out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "ies" }, 3, "y", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "men" }, 2, "an", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "knives", "lives", "wives" }, 3, "fe", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "alves", "elves", "olves", "eaves", "arves", "thieves", "loaves" }, 3, "f", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "teeth" }, 4, "ooth", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "mice" }, 3, "ouse", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "geece" }, 4, "oose", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "zoa" }, 2, "oon", out newWord) ||
        TryReplaceSuffix(lowerSuffixName, new string[] { "eaux", "ieux" }, 1, string.Empty, out newWord))
        return prefix + ReplaceSuffix(suffix, lowerSuffixName, newWord);

      // The default rule runs only when called from Singularize. A word that a plural rule would
      // change is taken as already singular and kept, for example "Address" through the "ss" rule.
      // Otherwise one trailing s is removed unless it follows another s: "Customers" gives
      // "Customer".
      if (useDefaultRule)
      {
        if (NamingRules.PlularizeByRules(name, prefix, suffix, lowerSuffixName, false) != name)
          return name;
        char lastDigit = lowerSuffixName[lowerSuffixName.Length - 1];
        char prevDigit = lowerSuffixName[lowerSuffixName.Length - 2];
        if (lastDigit == 's' && prevDigit != 's')
          return name.Remove(name.Length - 1);
      }

      return name;
    }

    /// <summary>
    /// Splits a name into everything before its last word (prefix) and the last word (suffix),
    /// which is the part the number rules act on. It tries the last underscore, then the last
    /// space, then the last change of letter case relative to the final letter. A split point is
    /// dropped if it would leave a last word shorter than 2 characters. With no split, the whole
    /// name is the suffix.
    /// </summary>
    private static void SplitSentence(string sentence, out string prefix, out string suffix)
    {
      // "ORDER_DETAIL" splits into "ORDER_" and "DETAIL". In "Order_A" the one-letter tail is too
      // short, so the space and case checks run instead.
      int index = sentence.LastIndexOf('_');
      if (index > 0 && sentence.Length - index < 3)
        index = -1;
      if (index < 0)
      {
        index = sentence.LastIndexOf(' ');
        if (index > 0 && sentence.Length - index < 3)
          index = -1;
      }
      if (index < 0)
      {
        char lastLetter = sentence[sentence.Length - 1];
        if (char.IsLetter(lastLetter))
        {
          // The scan stops before index 0, so a leading capital alone never splits: "Customer"
          // stays whole. "OrderDetail" finds "D" and splits into "Order" and "Detail"; the suffix
          // starts at the letter whose case differs.
          for (int i = sentence.Length - 2; i > 0; i--)
          {
            char c = sentence[i];
            if (char.IsUpper(lastLetter) && char.IsLower(c) || char.IsLower(lastLetter) && char.IsUpper(c))
            {
              index = i - 1;
              // If the nearest case change leaves too short a tail, no split is made at all; the
              // scan does not look further left.
              if (sentence.Length - index >= 3)
                break;
              index = -1;
              break;
            }
          }
        }
      }

      // With index -1 the prefix is empty and the suffix is the whole name.
      prefix = sentence.Substring(0, index + 1);
      suffix = sentence.Substring(index + 1);
    }

    /// <summary>
    /// Replaces the last wantedSuffix.Length characters of originalWord with newSuffix, and only
    /// that length is used, not the text. It copies case: an all-uppercase word gets an uppercase
    /// ending. If the replaced part starts with a capital, as many leading characters of newSuffix
    /// are uppercased as there are leading capitals in the replaced part. Otherwise newSuffix is
    /// used as given.
    /// </summary>
    private static string ReplaceSuffix(string originalWord, string wantedSuffix, string newSuffix)
    {
      // A word shorter than the part to replace is returned untouched.
      if (originalWord.Length < wantedSuffix.Length)
        return originalWord;

      int suffixStart = originalWord.Length - wantedSuffix.Length;
      string originalSuffix = originalWord.Substring(suffixStart);
      string replacedSuffixStart = originalWord.Substring(0, suffixStart);

      bool wordIsUpperCase = IsUppercaseString(originalWord);
      // The empty check matters when TryReplaceSuffix passes an empty cut entry, as for the "ies"
      // rule. There the new text is simply appended to the whole word.
      bool wordIsCapitalized = !string.IsNullOrEmpty(originalSuffix) ? char.IsUpper(originalSuffix[0]) : false;
      string newWord;
      if (wordIsUpperCase)
        newWord = replacedSuffixStart + newSuffix.ToUpperInvariant();
      else if (wordIsCapitalized)
      {
        // "Mouse" replaced by "mice" has one leading capital, so "M" + "ice" gives "Mice". "MOuse"
        // has a run of 2 capitals and gives "MIce". If the run is at least as long as newSuffix,
        // the whole new ending is uppercased.
        int i = 1;
        for (; i < originalSuffix.Length && char.IsUpper(originalSuffix[i]); i++)
          ;
        if (newSuffix.Length > i)
        {
          newWord = replacedSuffixStart + newSuffix.Substring(0, i).ToUpperInvariant() + newSuffix.Substring(i);
        }
        else
        {
          newWord = replacedSuffixStart + newSuffix.ToUpperInvariant();
        }
      }
      else
        newWord = replacedSuffixStart + newSuffix;
      return newWord;
    }

    /// <summary>
    /// Returns true only when the word has at least one uppercase letter and no lowercase ones.
    /// Digits and symbols are ignored, so "ITEM2" counts as uppercase and "123" does not.
    /// </summary>
    private static bool IsUppercaseString(string word)
    {
      bool hasUpperCaseChar = false;
      foreach (char digit in word)
      {
        if (char.IsLower(digit))
          return false;
        if (!hasUpperCaseChar && char.IsUpper(digit))
          hasUpperCaseChar = true;
      }

      return hasUpperCaseChar;
    }

    /// <summary>
    /// An empty word yields just the suffix. An all-uppercase word gets the suffix in uppercase.
    /// </summary>
    private static string AppendSuffix(string word, string addedSuffix)
    {
      if (string.IsNullOrEmpty(word))
        return addedSuffix;
      if (IsUppercaseString(word))
        return word + addedSuffix.ToUpperInvariant();
      return word + addedSuffix;
    }

    /// <summary>
    /// Returns the first list entry that ends the word, compared ordinally and ignoring case, or
    /// null if none does. It returns the entry rather than the word's own text, which gives callers
    /// the matched length.
    /// </summary>
    private static string EndsWithSuffix(string word, IEnumerable<string> suffixes)
    {
      foreach (string suffix in suffixes)
      {
        if (word.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
        {
          return suffix;
        }
      }
      return null;
    }

    /// <summary>
    /// Shorthand that keeps the whole matched ending and only appends newSuffix, as for "box"
    /// becoming "boxes".
    /// </summary>
    private static bool TryReplaceSuffix(string word, IEnumerable<string> suffixes, string newSuffix, out string newWord)
    {
      return NamingRules.TryReplaceSuffix(word, suffixes, 0, newSuffix, out newWord);
    }
    /// <summary>
    /// Cuts removedLastSymbolCount characters from both the word and the matched entry.
    /// ReplaceSuffix then puts back the shortened entry followed by newSuffix, so the net effect is
    /// dropping that many trailing characters and appending newSuffix. For "knife" with count 2 and
    /// "ves", both are cut to "kni", giving "knives". Returns false with newWord null when nothing
    /// matches.
    /// </summary>
    private static bool TryReplaceSuffix(string word, IEnumerable<string> suffixes, byte removedLastSymbolCount, string newSuffix, out string newWord)
    {
      newWord = null;
      string suffix = EndsWithSuffix(word, suffixes);
      if (suffix == null)
        return false;

      // A count larger than the matched entry would cut letters outside the ending, so it throws
      // InvalidOperationException instead.
      if (word.Length < removedLastSymbolCount || suffix.Length < removedLastSymbolCount)
        throw new InvalidOperationException("Unexpected symbol count.");

      string wordWithCutLastSymbols = word.Substring(0, word.Length - removedLastSymbolCount);
      string cutSuffix = suffix.Substring(0, suffix.Length - removedLastSymbolCount);
      newWord = NamingRules.ReplaceSuffix(wordWithCutLastSymbols, cutSuffix, cutSuffix + newSuffix);
      return true;
    }

    /// <summary>
    /// Fills the shared tables once, from the static constructor. Immutables holds lowercase words
    /// compared against the lowercased last word of a name. Each Exceptions.Add pairs a lowercase
    /// singular with its plural.
    /// </summary>
    private static void InitializeDictionaries()
    {
      NamingRules.Immutables = new List<string>(new string[] { "all", "another", "any", "anybody", "anyone", "anything", "both", "each", "other", "either", "everyone", "everybody", "everything", "her", "hers", "herself", "him", "himself", "his", "its", "itself", "mine", "most", "much", "myself", "nothing", "nobody", "none", "one", "oneself", "oneselves", "others", "our", "ourselves", "she", "some", "somebody", "someone", "something", "that", "their", "theirs", "them", "these", "they", "this", "those", "what", "whatever", "which", "whichever", "who", "whoever", "whom", "whomever", "whose", "you", "your", "yours", "yourself" });
      NamingRules.Exceptions = new PluralizationDictionary();

      NamingRules.Exceptions.Add("brother", "brothers");
      NamingRules.Exceptions.Add("child", "children");
      NamingRules.Exceptions.Add("cow", "cows");
      NamingRules.Exceptions.Add("ephemeris", "ephemerides");
      // Entries for words ending in -ie. By the rules alone, Singularize's "ies" rule would turn
      // "genies" into "geny".
      NamingRules.Exceptions.Add("genie", "genies");
      NamingRules.Exceptions.Add("money", "moneys");
      NamingRules.Exceptions.Add("mongoose", "mongooses");
      NamingRules.Exceptions.Add("mythos", "mythoi");
      NamingRules.Exceptions.Add("octopus", "octopuses");
      NamingRules.Exceptions.Add("ox", "oxen");
      NamingRules.Exceptions.Add("soliloquy", "soliloquies");
      NamingRules.Exceptions.Add("trilby", "trilbys");
      NamingRules.Exceptions.Add("synopsis", "synopses");
      // Short words ending in s. Pluralize's default rule never appends to a word already ending
      // in s, so these entries supply the -es plurals.
      NamingRules.Exceptions.Add("gas", "gases");
      NamingRules.Exceptions.Add("bus", "buses");
      NamingRules.Exceptions.Add("axis", "axes");
      NamingRules.Exceptions.Add("memo", "memos");
      NamingRules.Exceptions.Add("casino", "casinos");
      NamingRules.Exceptions.Add("silo", "silos");
      NamingRules.Exceptions.Add("stereo", "stereos");
      NamingRules.Exceptions.Add("studio", "studios");
      NamingRules.Exceptions.Add("lens", "lenses");
      NamingRules.Exceptions.Add("alias", "aliases");
      NamingRules.Exceptions.Add("pie", "pies");
      NamingRules.Exceptions.Add("corpus", "corpora");
      NamingRules.Exceptions.Add("viscus", "viscera");
      NamingRules.Exceptions.Add("hippopotamus", "hippopotami");
      NamingRules.Exceptions.Add("trace", "traces");
      // By the default rule alone, Pluralize would append s and give "persons".
      NamingRules.Exceptions.Add("person", "people");
      NamingRules.Exceptions.Add("chili", "chilies");
      NamingRules.Exceptions.Add("neurosis", "neuroses");
      NamingRules.Exceptions.Add("oasis", "oases");
      NamingRules.Exceptions.Add("thesis", "theses");
      NamingRules.Exceptions.Add("change", "changes");
      NamingRules.Exceptions.Add("lie", "lies");
      NamingRules.Exceptions.Add("calorie", "calories");
      NamingRules.Exceptions.Add("freebie", "freebies");
      NamingRules.Exceptions.Add("valve", "valves");
      NamingRules.Exceptions.Add("cloth", "clothes");
      NamingRules.Exceptions.Add("tie", "ties");
      NamingRules.Exceptions.Add("movie", "movies");
      NamingRules.Exceptions.Add("bonus", "bonuses");
      // "specimen" ends in "men", so without an entry Pluralize would treat it as already plural
      // and return it unchanged.
      NamingRules.Exceptions.Add("specimen", "specimens");
      NamingRules.Exceptions.Add("foot", "feet");
      NamingRules.Exceptions.Add("alumna", "alumnae");
      NamingRules.Exceptions.Add("alga", "algae");
      NamingRules.Exceptions.Add("vertebra", "vertebrae");
      NamingRules.Exceptions.Add("codex", "codices");
      NamingRules.Exceptions.Add("murex", "murices");
      NamingRules.Exceptions.Add("silex", "silices");
      NamingRules.Exceptions.Add("aphelion", "aphelia");
      NamingRules.Exceptions.Add("hyperbaton", "hyperbata");
      NamingRules.Exceptions.Add("perihelion", "perihelia");
      NamingRules.Exceptions.Add("asyndeton", "asyndeta");
      NamingRules.Exceptions.Add("noumenon", "noumena");
      NamingRules.Exceptions.Add("phenomenon", "phenomena");
      NamingRules.Exceptions.Add("criterion", "criteria");
      NamingRules.Exceptions.Add("organon", "organa");
      NamingRules.Exceptions.Add("prolegomenon", "prolegomena");
      // Entries for -um words with -a plurals. By the default rule alone, "datum" would become
      // "datums".
      NamingRules.Exceptions.Add("agendum", "agenda");
      NamingRules.Exceptions.Add("datum", "data");
      NamingRules.Exceptions.Add("extremum", "extrema");
      NamingRules.Exceptions.Add("bacterium", "bacteria");
      NamingRules.Exceptions.Add("desideratum", "desiderata");
      NamingRules.Exceptions.Add("stratum", "strata");
      NamingRules.Exceptions.Add("candelabrum", "candelabra");
      NamingRules.Exceptions.Add("erratum", "errata");
      NamingRules.Exceptions.Add("ovum", "ova");
      NamingRules.Exceptions.Add("forum", "fora");
      NamingRules.Exceptions.Add("addendum", "addenda");
      NamingRules.Exceptions.Add("stadium", "stadia");
      NamingRules.Exceptions.Add("automaton", "automata");
      NamingRules.Exceptions.Add("polyhedron", "polyhedra");
      NamingRules.Exceptions.Add("stamen", "stamina");
      NamingRules.Exceptions.Add("foramen", "foramina");
      NamingRules.Exceptions.Add("lumen", "lumina");
      NamingRules.Exceptions.Add("anathema", "anathemata");
      NamingRules.Exceptions.Add("enema", "enemata");
      NamingRules.Exceptions.Add("oedema", "oedemata");
      NamingRules.Exceptions.Add("bema", "bemata");
      NamingRules.Exceptions.Add("enigma", "enigmata");
      NamingRules.Exceptions.Add("sarcoma", "sarcomata");
      NamingRules.Exceptions.Add("carcinoma", "carcinomata");
      NamingRules.Exceptions.Add("gumma", "gummata");
      NamingRules.Exceptions.Add("schema", "schemata");
      NamingRules.Exceptions.Add("charisma", "charismata");
      NamingRules.Exceptions.Add("lemma", "lemmata");
      NamingRules.Exceptions.Add("soma", "somata");
      NamingRules.Exceptions.Add("diploma", "diplomata");
      NamingRules.Exceptions.Add("lymphoma", "lymphomata");
      NamingRules.Exceptions.Add("stigma", "stigmata");
      NamingRules.Exceptions.Add("dogma", "dogmata");
      NamingRules.Exceptions.Add("magma", "magmata");
      NamingRules.Exceptions.Add("stoma", "stomata");
      NamingRules.Exceptions.Add("drama", "dramata");
      NamingRules.Exceptions.Add("melisma", "melismata");
      NamingRules.Exceptions.Add("trauma", "traumata");
      NamingRules.Exceptions.Add("edema", "edemata");
      NamingRules.Exceptions.Add("miasma", "miasmata");
      NamingRules.Exceptions.Add("abscissa", "abscissae");
      NamingRules.Exceptions.Add("formula", "formulae");
      NamingRules.Exceptions.Add("medusa", "medusae");
      NamingRules.Exceptions.Add("amoeba", "amoebae");
      NamingRules.Exceptions.Add("hydra", "hydrae");
      NamingRules.Exceptions.Add("nebula", "nebulae");
      NamingRules.Exceptions.Add("antenna", "antennae");
      NamingRules.Exceptions.Add("hyperbola", "hyperbolae");
      NamingRules.Exceptions.Add("nova", "novae");
      NamingRules.Exceptions.Add("aurora", "aurorae");
      NamingRules.Exceptions.Add("lacuna", "lacunae");
      NamingRules.Exceptions.Add("parabola", "parabolae");
      // Entries for -ex words with -ices plurals. The "x" rule alone would give "vertexes".
      NamingRules.Exceptions.Add("apex", "apices");
      NamingRules.Exceptions.Add("latex", "latices");
      NamingRules.Exceptions.Add("vertex", "vertices");
      NamingRules.Exceptions.Add("cortex", "cortices");
      NamingRules.Exceptions.Add("pontifex", "pontifices");
      NamingRules.Exceptions.Add("vortex", "vortices");
      NamingRules.Exceptions.Add("index", "indices");
      NamingRules.Exceptions.Add("simplex", "simplices");
      NamingRules.Exceptions.Add("iris", "irides");
      NamingRules.Exceptions.Add("clitoris", "clitorides");
      NamingRules.Exceptions.Add("alto", "alti");
      NamingRules.Exceptions.Add("contralto", "contralti");
      NamingRules.Exceptions.Add("soprano", "soprani");
      NamingRules.Exceptions.Add("basso", "bassi");
      NamingRules.Exceptions.Add("crescendo", "crescendi");
      NamingRules.Exceptions.Add("tempo", "tempi");
      NamingRules.Exceptions.Add("canto", "canti");
      NamingRules.Exceptions.Add("solo", "soli");
      NamingRules.Exceptions.Add("aquarium", "aquaria");
      NamingRules.Exceptions.Add("interregnum", "interregna");
      NamingRules.Exceptions.Add("quantum", "quanta");
      NamingRules.Exceptions.Add("compendium", "compendia");
      NamingRules.Exceptions.Add("lustrum", "lustra");
      NamingRules.Exceptions.Add("rostrum", "rostra");
      NamingRules.Exceptions.Add("consortium", "consortia");
      NamingRules.Exceptions.Add("maximum", "maxima");
      NamingRules.Exceptions.Add("spectrum", "spectra");
      NamingRules.Exceptions.Add("cranium", "crania");
      NamingRules.Exceptions.Add("media", "media");
      NamingRules.Exceptions.Add("speculum", "specula");
      NamingRules.Exceptions.Add("curriculum", "curricula");
      NamingRules.Exceptions.Add("memorandum", "memoranda");
      NamingRules.Exceptions.Add("dictum", "dicta");
      NamingRules.Exceptions.Add("millenium", "millenia");
      NamingRules.Exceptions.Add("trapezium", "trapezia");
      NamingRules.Exceptions.Add("emporium", "emporia");
      NamingRules.Exceptions.Add("minimum", "minima");
      NamingRules.Exceptions.Add("ultimatum", "ultimata");
      NamingRules.Exceptions.Add("enconium", "enconia");
      NamingRules.Exceptions.Add("momentum", "momenta");
      NamingRules.Exceptions.Add("vacuum", "vacua");
      NamingRules.Exceptions.Add("gymnasium", "gymnasia");
      NamingRules.Exceptions.Add("optimum", "optima");
      NamingRules.Exceptions.Add("velum", "vela");
      NamingRules.Exceptions.Add("honorarium", "honoraria");
      NamingRules.Exceptions.Add("phylum", "phyla");
      // Entries for -us words. The default rule never appends s to them, so without an entry
      // "focus" would stay "focus".
      NamingRules.Exceptions.Add("focus", "foci");
      NamingRules.Exceptions.Add("nimbus", "nimbi");
      NamingRules.Exceptions.Add("succubus", "succubi");
      NamingRules.Exceptions.Add("fungus", "fungi");
      NamingRules.Exceptions.Add("nucleolus", "nucleoli");
      NamingRules.Exceptions.Add("torus", "tori");
      NamingRules.Exceptions.Add("genius", "genii");
      NamingRules.Exceptions.Add("radius", "radii");
      NamingRules.Exceptions.Add("umbilicus", "umbilici");
      NamingRules.Exceptions.Add("incubus", "incubi");
      NamingRules.Exceptions.Add("stylus", "styli");
      NamingRules.Exceptions.Add("uterus", "uteri");
      NamingRules.Exceptions.Add("stimulus", "stimuli");
      // Entries with the same form on both sides. By the rules alone, Singularize would cut the
      // final s and turn "status" into "statu".
      NamingRules.Exceptions.Add("apparatus", "apparatus");
      NamingRules.Exceptions.Add("impetus", "impetus");
      NamingRules.Exceptions.Add("prospectus", "prospectus");
      NamingRules.Exceptions.Add("cantus", "cantus");
      NamingRules.Exceptions.Add("nexus", "nexus");
      NamingRules.Exceptions.Add("sinus", "sinus");
      NamingRules.Exceptions.Add("coitus", "coitus");
      NamingRules.Exceptions.Add("plexus", "plexus");
      NamingRules.Exceptions.Add("status", "status");
      NamingRules.Exceptions.Add("bookingstatus", "bookingstatus");
      NamingRules.Exceptions.Add("hiatus", "hiatus");
      NamingRules.Exceptions.Add("afreet", "afreeti");
      NamingRules.Exceptions.Add("afrit", "afriti");
      NamingRules.Exceptions.Add("efreet", "efreeti");
      NamingRules.Exceptions.Add("cherub", "cherubim");
      NamingRules.Exceptions.Add("goy", "goyim");
      NamingRules.Exceptions.Add("seraph", "seraphim");
      NamingRules.Exceptions.Add("alumnus", "alumni");
      // Entries for words ending in -se. Singularize's "ses" rule drops two letters, so by the
      // rules alone "houses" would become "hous".
      NamingRules.Exceptions.Add("house", "houses");
      NamingRules.Exceptions.Add("case", "cases");
      NamingRules.Exceptions.Add("enterprise", "enterprises");
      NamingRules.Exceptions.Add("purchase", "purchases");
      NamingRules.Exceptions.Add("surprise", "surprises");
      NamingRules.Exceptions.Add("release", "releases");
      NamingRules.Exceptions.Add("disease", "diseases");
      NamingRules.Exceptions.Add("promise", "promises");
      NamingRules.Exceptions.Add("refuse", "refuses");
      NamingRules.Exceptions.Add("whose", "whoses");
      NamingRules.Exceptions.Add("phase", "phases");
      NamingRules.Exceptions.Add("noise", "noises");
      NamingRules.Exceptions.Add("nurse", "nurses");
      NamingRules.Exceptions.Add("rose", "roses");
      NamingRules.Exceptions.Add("franchise", "franchises");
      NamingRules.Exceptions.Add("supervise", "supervises");
      NamingRules.Exceptions.Add("farmhouse", "farmhouses");
      NamingRules.Exceptions.Add("suitcase", "suitcases");
      NamingRules.Exceptions.Add("recourse", "recourses");
      NamingRules.Exceptions.Add("impulse", "impulses");
      NamingRules.Exceptions.Add("license", "licenses");
      NamingRules.Exceptions.Add("diocese", "dioceses");
      NamingRules.Exceptions.Add("excise", "excises");
      NamingRules.Exceptions.Add("demise", "demises");
      NamingRules.Exceptions.Add("blouse", "blouses");
      NamingRules.Exceptions.Add("bruise", "bruises");
      NamingRules.Exceptions.Add("misuse", "misuses");
      NamingRules.Exceptions.Add("curse", "curses");
      NamingRules.Exceptions.Add("prose", "proses");
      NamingRules.Exceptions.Add("purse", "purses");
      NamingRules.Exceptions.Add("goose", "gooses");
      NamingRules.Exceptions.Add("tease", "teases");
      NamingRules.Exceptions.Add("poise", "poises");
      NamingRules.Exceptions.Add("vase", "vases");
      NamingRules.Exceptions.Add("fuse", "fuses");
      NamingRules.Exceptions.Add("muse", "muses");
      NamingRules.Exceptions.Add("slaughterhouse", "slaughterhouses");
      NamingRules.Exceptions.Add("clearinghouse", "clearinghouses");
      NamingRules.Exceptions.Add("endonuclease", "endonucleases");
      NamingRules.Exceptions.Add("steeplechase", "steeplechases");
      NamingRules.Exceptions.Add("intercourse", "intercourses");
      NamingRules.Exceptions.Add("commonsense", "commonsenses");
      NamingRules.Exceptions.Add("intersperse", "intersperses");
      NamingRules.Exceptions.Add("merchandise", "merchandises");
      NamingRules.Exceptions.Add("phosphatase", "phosphatases");
      NamingRules.Exceptions.Add("summerhouse", "summerhouses");
      NamingRules.Exceptions.Add("watercourse", "watercourses");
      NamingRules.Exceptions.Add("catchphrase", "catchphrases");
      NamingRules.Exceptions.Add("compromise", "compromises");
      NamingRules.Exceptions.Add("greenhouse", "greenhouses");
      NamingRules.Exceptions.Add("lighthouse", "lighthouses");
      NamingRules.Exceptions.Add("paraphrase", "paraphrases");
      NamingRules.Exceptions.Add("mayonnaise", "mayonnaises");
      NamingRules.Exceptions.Add("racecourse", "racecourses");
      NamingRules.Exceptions.Add("apocalypse", "apocalypses");
      NamingRules.Exceptions.Add("courthouse", "courthouses");
      NamingRules.Exceptions.Add("powerhouse", "powerhouses");
      NamingRules.Exceptions.Add("storehouse", "storehouses");
      NamingRules.Exceptions.Add("glasshouse", "glasshouses");
      NamingRules.Exceptions.Add("hypotenuse", "hypotenuses");
      NamingRules.Exceptions.Add("peroxidase", "peroxidases");
      NamingRules.Exceptions.Add("pillowcase", "pillowcases");
      NamingRules.Exceptions.Add("roundhouse", "roundhouses");
      NamingRules.Exceptions.Add("streetwise", "streetwises");
      NamingRules.Exceptions.Add("expertise", "expertises");
      NamingRules.Exceptions.Add("discourse", "discourses");
      NamingRules.Exceptions.Add("warehouse", "warehouses");
      NamingRules.Exceptions.Add("staircase", "staircases");
      NamingRules.Exceptions.Add("workhouse", "workhouses");
      NamingRules.Exceptions.Add("briefcase", "briefcases");
      NamingRules.Exceptions.Add("clubhouse", "clubhouses");
      NamingRules.Exceptions.Add("clockwise", "clockwises");
      NamingRules.Exceptions.Add("concourse", "concourses");
      NamingRules.Exceptions.Add("playhouse", "playhouses");
      NamingRules.Exceptions.Add("turquoise", "turquoises");
      NamingRules.Exceptions.Add("boathouse", "boathouses");
      NamingRules.Exceptions.Add("cellulose", "celluloses");
      NamingRules.Exceptions.Add("epitomise", "epitomises");
      NamingRules.Exceptions.Add("gatehouse", "gatehouses");
      NamingRules.Exceptions.Add("grandiose", "grandioses");
      NamingRules.Exceptions.Add("menopause", "menopauses");
      NamingRules.Exceptions.Add("penthouse", "penthouses");
      NamingRules.Exceptions.Add("racehorse", "racehorses");
      NamingRules.Exceptions.Add("transpose", "transposes");
      NamingRules.Exceptions.Add("almshouse", "almshouses");
      NamingRules.Exceptions.Add("customise", "customises");
      NamingRules.Exceptions.Add("footloose", "footlooses");
      NamingRules.Exceptions.Add("galvanise", "galvanises");
      NamingRules.Exceptions.Add("princesse", "princesses");
      NamingRules.Exceptions.Add("universe", "universes");
      NamingRules.Exceptions.Add("workhorse", "workhorses");
      // Entries for -sis words. Pluralize already reaches "analyses" through the "sis" rule, but
      // Singularize's "ses" rule alone would turn "analyses" into "analys".
      NamingRules.Exceptions.Add("analysis", "analyses");
      NamingRules.Exceptions.Add("crisis", "crises");
      NamingRules.Exceptions.Add("basis", "bases");
      NamingRules.Exceptions.Add("atherosclerosis", "atheroscleroses");
      NamingRules.Exceptions.Add("electrophoresis", "electrophoreses");
      NamingRules.Exceptions.Add("psychoanalysis", "psychoanalyses");
      NamingRules.Exceptions.Add("photosynthesis", "photosyntheses");
      NamingRules.Exceptions.Add("amniocentesis", "amniocenteses");
      NamingRules.Exceptions.Add("metamorphosis", "metamorphoses");
      NamingRules.Exceptions.Add("toxoplasmosis", "toxoplasmoses");
      NamingRules.Exceptions.Add("endometriosis", "endometrioses");
      NamingRules.Exceptions.Add("tuberculosis", "tuberculoses");
      NamingRules.Exceptions.Add("pathogenesis", "pathogeneses");
      NamingRules.Exceptions.Add("osteoporosis", "osteoporoses");
      NamingRules.Exceptions.Add("parenthesis", "parentheses");
      NamingRules.Exceptions.Add("anastomosis", "anastomoses");
      NamingRules.Exceptions.Add("peristalsis", "peristalses");
      NamingRules.Exceptions.Add("hypothesis", "hypotheses");
      NamingRules.Exceptions.Add("antithesis", "antitheses");
      NamingRules.Exceptions.Add("apotheosis", "apotheoses");
      NamingRules.Exceptions.Add("thrombosis", "thromboses");
      NamingRules.Exceptions.Add("diagnosis", "diagnoses");
      NamingRules.Exceptions.Add("synthesis", "syntheses");
      NamingRules.Exceptions.Add("paralysis", "paralyses");
      NamingRules.Exceptions.Add("prognosis", "prognoses");
      NamingRules.Exceptions.Add("cirrhosis", "cirrhoses");
      NamingRules.Exceptions.Add("sclerosis", "scleroses");
      NamingRules.Exceptions.Add("psychosis", "psychoses");
      NamingRules.Exceptions.Add("apoptosis", "apoptoses");
      NamingRules.Exceptions.Add("symbiosis", "symbioses");
      NamingRules.Exceptions.Add("consensus", "consensuses");
      NamingRules.Exceptions.Add("census", "censuses");
      NamingRules.Exceptions.Add("sphinx", "sphinxes");
      NamingRules.Exceptions.Add("larynx", "larynges");
      NamingRules.Exceptions.Add("lynx", "lynxes");
      NamingRules.Exceptions.Add("pharynx", "pharynxes");
      NamingRules.Exceptions.Add("phalanx", "phalanxes");
      // "louse" does not end in "mouse", so the rule for mice never reaches it, and by the rules
      // alone the default would append s.
      NamingRules.Exceptions.Add("louse", "lice");
    }
  }
}
