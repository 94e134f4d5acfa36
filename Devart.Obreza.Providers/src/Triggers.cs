/*
 * Declares two polling trigger types and an OAuth attribute, all described by attributes that
 * other code can read. NewRecordTrigger and NewUpdatedRecordTrigger have the same three
 * properties, Table, Columns and PollInterval, with the same attributes. They differ only in the
 * arguments to TriggerInfo. Each property is a plain get/set over a private field, with no checks
 * in the setter.
 */
using System;
using System.ComponentModel;

namespace Devart.Obreza.Providers
{
    [TriggerInfo("New Record", "GetNewSimple", ProviderTriggerType.PollingTimestamp)]
    public class NewRecordTrigger : TriggerBase
    {
        private string table;
        private string[] columns;
        private int pollInterval;

        [RefreshSchema]
        [Required(true)]
        [OrderNumber(1)]
        [SubType("object:queryable")]
        [RefreshParameters]
        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        [Required(true)]
        [ClearOn("Table")]
        [SubType("object-columns")]
        [RefreshSchema]
        [OrderNumber(10)]
        public string[] Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        /// <summary>
        /// The pollInterval field has no initializer, so a new instance holds 0 until PollInterval
        /// is assigned.
        /// </summary>
        [Natural]
        [DefaultValue(60)]
        [SubType("pollInterval")]
        [Required(true)]
        [OrderNumber(20)]
        public int PollInterval
        {
            get { return pollInterval; }
            set { pollInterval = value; }
        }
    }

    /// <summary>
    /// Each class keeps its own copy of the three properties, so a change to one class's properties
    /// is not carried over to the other.
    /// </summary>
    [TriggerInfo("New/Updated Record", "GetNewAndChangedSimple", ProviderTriggerType.PollingTimestamp)]
    public class NewUpdatedRecordTrigger : TriggerBase
    {
        private string table;
        private string[] columns;
        private int pollInterval;

        [OrderNumber(1)]
        [RefreshParameters]
        [Required(true)]
        [RefreshSchema]
        [SubType("object:queryable")]
        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        [RefreshSchema]
        [ClearOn("Table")]
        [SubType("object-columns")]
        [Required(true)]
        [OrderNumber(10)]
        public string[] Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        [Required(true)]
        [DefaultValue(60)]
        [SubType("pollInterval")]
        [OrderNumber(20)]
        [Natural]
        public int PollInterval
        {
            get { return pollInterval; }
            set { pollInterval = value; }
        }
    }

    /// <summary>
    /// Only properties can carry this attribute. The constructor sets TokenName and Provider. The
    /// other public fields are null unless given as named arguments where the attribute is applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OAuthAttribute : Attribute
    {
        public OAuthAttribute(string tokenName, string provider)
        {
            TokenName = tokenName;
            Provider = provider;
        }

        public string TokenName;
        public string Provider;
        public string[] Required;
        public string ParamsFuncScript;
        public string ResultFuncScript;
        public string ProviderIcon;
        public string ProviderName;
    }
}
