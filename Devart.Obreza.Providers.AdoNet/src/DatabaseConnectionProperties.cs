/*
 * Declares connection settings for database providers as plain get/set properties, each backed by
 * a private field with no validation. Attributes on each property supply display names, input
 * kinds, defaults and an ordering: connection mode comes first, then the agent choice, and the two
 * timeouts are marked advanced and placed last (201, 202). The agent choice is required and
 * declared as depending on the connection mode being one of the two agent modes.
 */
using Devart.Obreza.Providers;
using System.ComponentModel;


namespace Devart.Obreza.Providers.AdoNet
{
    public abstract class DatabaseConnectionProperties : AdoNetConnectionProperties
    {
        #region ConnectionMode

        private DatabaseConnectionMode connectionMode;

        [Display("Connection Mode"), SubType("radio")]
        [DefaultValue(DatabaseConnectionMode.Direct)]
        [OrderNumber(1)]
        public DatabaseConnectionMode ConnectionMode
        {
            get { return connectionMode; }
            set { connectionMode = value; }
        }
        #endregion

        #region AgentId

        /// <summary>
        /// Typed as object, so the agent identifier is stored exactly as assigned, with no
        /// conversion or check here.
        /// </summary>
        private object agentId;

        [Display("Agent"), SubType("select"), Required(true), OrderNumber(2),
        DependOn("ConnectionMode", DatabaseConnectionMode.Agent, DatabaseConnectionMode.AgentWithAlias),
        Resolve("getAgents")]
        public object AgentId
        {
            get { return agentId; }
            set { agentId = value; }
        }

		#endregion

		#region Timeouts
		private int commandTimeout;
	    private int connectionTimeout;

	    [Advanced, Natural, OrderNumber(201), DefaultValue(60)]
		public int CommandTimeout
	    {
		    get { return commandTimeout; }
		    set { commandTimeout = value; }
	    }

	    [Advanced, Natural, OrderNumber(202), DefaultValue(30)]
	    public int ConnectionTimeout
	    {
		    get { return connectionTimeout; }
		    set { connectionTimeout = value; }
	    }
		#endregion
	}
}
