/*
 * Describes a query that combines a base query with a list of foreign queries. It also carries the
 * link and foreign field names and the options that control how they are joined. It only holds
 * data and runs nothing itself.
 */
using System.Collections.Generic;

namespace Devart.Connectivity
{
    public sealed class AggregateQuery : QueryBase
    {
        public AggregateQuery(QueryBase baseQuery)
        {
            BaseQuery = baseQuery;
            ForeignQueries = new List<QueryBase>();
        }
        
        /// <summary>
        /// Starts the foreign list with a single child query, after the chained constructor has set
        /// up the base query and an empty list.
        /// </summary>
        public AggregateQuery(QueryBase baseQuery, QueryBase child) : this(baseQuery)
        {
            ForeignQueries.Add(child);
        }

        public QueryBase BaseQuery { get; private set; }

        public List<QueryBase> ForeignQueries { get; private set; }

        public string[] LinkKeyFields { get; set; }

        public string[] ForeignFields { get; set; }

        public bool OuterJoinMode { get; set; }

        public bool IgnoreJoinError { get; set; }

        public bool FindJustFirstRow { get; set; }

        public int Delay { get; set; }

        public int? Limit { get; set; }
    }
}
