/*
 * Holds SQL Server connection settings as fields behind properties, with attributes giving each
 * one a form label, a required flag, a position from 101 to 108, and a link to ConnectionMode. The
 * alias is linked to mode value 2, while the server, credentials, database and the three flags are
 * linked to values 0 and 1. The two groups are split across modes, not combined. Encrypt,
 * certificate trust and the DATETIME2 option are also marked Advanced and share an inline style
 * class.
 */
using System.ComponentModel;
using Devart.Obreza.Providers;

namespace Devart.Obreza.Providers.AdoNet
{
    public class SqlServerConnectionProperties : DatabaseConnectionProperties
    {
        public SqlServerConnectionProperties()
        {
        }

        private string agentAlias;
        /// <summary>
        /// The alias is the only property linked to ConnectionMode value 2, and OrderNumber 101
        /// places it ahead of the server fields.
        /// </summary>
        [Display("Alias")]
        [Required(true)]
        [OrderNumber(101)]
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 2)]
        public string AgentAlias
        {
            get { return agentAlias; }
            set { agentAlias = value; }
        }


        private string dataSource;
        /// <summary>
        /// The server is required together with the user ID, password and database, all linked to
        /// values 0 and 1.
        /// </summary>
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [Required(true)]
        [Display("Server")]
        [OrderNumber(102)]
        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        private string userId;
        [OrderNumber(103)]
        [Required(true)]
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [Display("User ID")]
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }


        private string password;
        /// <summary>
        /// PasswordPropertyText is the System.ComponentModel attribute that marks this text for
        /// masked display.
        /// </summary>
        [Display("Password")]
        [Required(true)]
        [PasswordPropertyText]
        [OrderNumber(104)]
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private string database;
        [Required(true)]
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [OrderNumber(105)]
        [Display("Database")]
        public string Database
        {
            get { return database; }
            set { database = value; }
        }

        private bool encrypt;
        /// <summary>
        /// Display takes nameof(Encrypt), so renaming the property also renames its shown label.
        /// </summary>
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [Advanced()]
        [ClassList("form-group-inline")]
        [Display(nameof(Encrypt))]
        [OrderNumber(106)]
        public bool Encrypt
        {
            get { return encrypt; }
            set { encrypt = value; }
        }

        private bool trustServerCertificate;

        /// <summary>
        /// This flag shares the Advanced marker and the form-group-inline class with Encrypt and
        /// Usedatetime2.
        /// </summary>
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [Display("Trust Server Certificate")]
        [Advanced()]
        [OrderNumber(107)]
        [ClassList("form-group-inline")]
        public bool TrustServerCertificate
        {
            get { return trustServerCertificate; }
            set { trustServerCertificate = value; }
        }

        private bool usedatetime2;
        /// <summary>
        /// DefaultValue(false) only describes the default, which matches the bool field's own
        /// initial false, and does not set the field.
        /// </summary>
        [OrderNumber(108)]
        [Advanced()]
        [ClassList("form-group-inline")]
        [DependOn(nameof(DatabaseConnectionProperties.ConnectionMode), 0, 1)]
        [DefaultValue(false)]
        [Display("Use DATETIME2 data type")]
        public bool Usedatetime2
        {
            get { return usedatetime2; }
            set { usedatetime2 = value; }
        }
    }
}
