/*
 * Holds fixed, case-sensitive lists of function names, grouped as aggregate, scalar-valued and
 * binary, plus a combined list. The static constructor fills them once before first use. Lookups
 * use Enumerable.Contains with default string equality.
 */
using System.Linq;

namespace Devart.Obreza.ConnectionProviders
{
    public static class RegisteredFunctions
    {
        /// <summary>
        /// Runs once, before any member is first used. The order matters: All is built from
        /// ScalarValued and Aggregates, so both must be assigned first or Union would receive null.
        /// </summary>
        static RegisteredFunctions()
        {
            Aggregates = new string[] {
                "ANY",
                "AVG",
                "COUNT",
                "MAX",
                "MIN",
                "MAXNESTED",
                "MINNESTED",
                "MEDIAN",
                "STDEV"
            };

            ScalarValued = new string[] {
                "DATE",
                "DATETIME",
                "NOW",
                "UTCDATE",
                "DATEADD",
                "DATESUB",
                "DATEDIFF",
                "ADDSECOND",
                "ADDMINUTE",
                "ADDHOUR",
                "ADDDAY",
                "ADDWEEK",
                "ADDMONTH",
                "ADDYEAR",
                "DATEPART",
                "YEAR",
                "MONTH",
                "DAY",
                "HOUR",
                "MINUTE",
                "SECOND",
                "DAYOFYEAR",
                "WEEKDAYNAME",
                "WEEKDAYNUMBER",
                "WEEKOFYEAR",
                "WEEKOFMONTH",
                "DAYDIFF",
                "WEEKDIFF",
                "MONTHDIFF",
                "YEARDIFF",
                "HOURDIFF",
                "MINUTEDIFF",
                "SECONDDIFF",
                "INT",
                "FLOAT",
                "STR",
                "TRIMLEFT",
                "TRIMRIGHT",
                "TRIM",
                "TOUPPERCASE",
                "TOLOWERCASE",
                "LEN",
                "LEFT",
                "RIGHT",
                "EXT",
                "FIND",
                "FORMAT",
                "REVERSE",
                "ROUND",
                "SINGLE",
                "SUBSTR",
                "SUBSTRING",
                "BOOL",
                "CASE",
                "CAST",
                "NULL",
                "DECIMAL",
                "DOUBLE",
                "LONG",
                "NOT",
                "ISNULL",
                "LIKE",
                "NOTLIKE",
                "NUMERIC",
                "SMARTJOIN",
                "INDEXOF"
            };

            // These five names also appear in ScalarValued. ADDDAY and ADDWEEK are left out of
            // this subset.
            BinaryFunctions = new string[] {
                "ADDHOUR",
                "ADDMINUTE",
                "ADDMONTH",
                "ADDSECOND",
                "ADDYEAR"
            };

            // Union drops duplicates and keeps first-seen order, so the scalar names come first
            // and the aggregate names follow.
            All = ScalarValued.Union(Aggregates).ToArray();
        }

        private static string[] _Aggregates;
        /// <summary>
        /// Registered aggregate functions.
        /// </summary>
        public static string[] Aggregates
        {
            get
            {
                return _Aggregates;
            }
            private set
            {
                _Aggregates = value;
            }
        }

        private static string[] _ScalarValued;
        /// <summary>
        /// Registered scalar-valued functions.
        /// </summary>
        public static string[] ScalarValued
        {
            get
            {
                return _ScalarValued;
            }
            private set
            {
                _ScalarValued = value;
            }
        }

        private static string[] _All;
        /// <summary>
        /// A snapshot taken in the static constructor. Changing Aggregates or ScalarValued entries
        /// later does not update it.
        /// </summary>
        public static string[] All
        {
            get
            {
                return _All;
            }
            private set
            {
                _All = value;
            }
        }

        private static string[] _BinaryFunctions;
        /// <summary>
        /// Has no public accessor, so callers reach it only through IsBinary.
        /// </summary>
        private static string[] BinaryFunctions 
        {
            get
            {
                return _BinaryFunctions;
            }
            set
            {
                _BinaryFunctions = value;
            }
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive: "AVG" returns true, "avg" returns false, and
        /// null returns false.
        /// </summary>
        public static bool IsAggregate(string functionName)
        {
            return Aggregates.Contains(functionName);
        }

        public static bool IsScalarValued(string functionName)
        {
            return ScalarValued.Contains(functionName);
        }

        /// <summary>
        /// True only for the five names in BinaryFunctions. For example, "ADDDAY" returns false
        /// even though it is scalar-valued.
        /// </summary>
        public static bool IsBinary(string functionName)
        {
            return BinaryFunctions.Contains(functionName);
        }
    }
}
