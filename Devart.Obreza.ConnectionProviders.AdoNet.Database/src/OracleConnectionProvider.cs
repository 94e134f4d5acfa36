/*
 * Builds Oracle connection strings and connections for a generic database layer, and translates
 * Oracle column, parameter and value types into ProviderDataType values. GetConnectionString
 * validates a PropertiesDto and fills an OracleConnectionStringBuilder. OpenConnection and
 * GetSqlGenerator build on it: the first opens a connection from that string, the second picks a
 * SQL generator from the server version. Type handling runs in stages. GetPrividerType and
 * NeedSpecificConverter read schema-table rows and pass into GetEtlDataType. GetValue and
 * GetSpecificValue then read column values through OracleDataReader's provider-specific getters.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Devart.Obreza.ConnectionProviders.AdoNet.Database.SQLGenerators;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Devart.Data.Oracle;
using Devart.Obreza.ConnectionProviders;
using Devart.Common;
using Devart.Data;

namespace Devart.Obreza.ConnectionProviders.AdoNet.Database
{
	/// <summary>
	/// Specialises DatabaseConnectionProvider for Oracle through overrides. Its only state is the
	/// static type table; SqlGenerator always returns the static Instance10 generator.
	/// </summary>
	public class OracleConnectionProvider : DatabaseConnectionProvider
	{
		/// <summary>
		/// Lookup from integer provider type codes to ProviderDataType, exposed through the
		/// TypeMapping override. Several codes share one target type, so the mapping cannot be
		/// reversed.
		/// </summary>
		private static Dictionary<int, ProviderDataType> numberAndTimestampOpDbType = new Dictionary<int, ProviderDataType>()
		{
			{ 22, ProviderDataType.Binary },

			{ 3, ProviderDataType.ByteArray },
			{ 15, ProviderDataType.ByteArray },
			{ 2, ProviderDataType.ByteArray },

			{ 5, ProviderDataType.String },
			{ 28, ProviderDataType.String },

			{ 6, ProviderDataType.Text },

			{ 16, ProviderDataType.String },
			{ 18, ProviderDataType.String },
			{ 17, ProviderDataType.Text },
			{ 29, ProviderDataType.Text },

			{ 14, ProviderDataType.Text },

			{ 8, ProviderDataType.DateTime },

			{ 25, ProviderDataType.DateTime2 },
			{ 26, ProviderDataType.DateTimeOffset },
			{ 27, ProviderDataType.DateTimeOffset },

			{ 12, ProviderDataType.String },
			{ 13, ProviderDataType.String },

			{ 4, ProviderDataType.Boolean },
			{ 31, ProviderDataType.Byte },
			{ 32, ProviderDataType.Int16 },
			{ 11, ProviderDataType.Int32 },
			{ 33, ProviderDataType.Int64 },
			{ 9, ProviderDataType.Double },
			{ 10, ProviderDataType.Single },
			{ 19, ProviderDataType.Decimal },

			{ 1, ProviderDataType.Object },
			{ 21, ProviderDataType.Object },
			{ 30, ProviderDataType.Object },

			{ 7, ProviderDataType.Text },
			{ 20, ProviderDataType.Text },
			{ 24, ProviderDataType.Text }
		};

		public const string ConnectionType = "Oracle";

		public OracleConnectionProvider()
		{
		}

		/// <summary>
		/// Fixed default generator, independent of any server. GetConnectionString also uses this
		/// one, not the version-specific result of GetSqlGenerator.
		/// </summary>
		public override ISQLGenerator SqlGenerator => OracleSQLGenerator.Instance10;

		/// <summary>
		/// Chooses a generator by server major and minor version. 12.1 gives Instance12R1; 12.2 or
		/// 19.x give Instance12R2; 10.x or 11.x give Instance10; anything lower gives Instance9R2.
		/// If the version cannot be read, Instance10 is returned.
		/// </summary>
		public override ISQLGenerator GetSqlGenerator(DbConnection baseConnection)
		{
			// The cast throws InvalidCastException for any connection that is not an
			// OracleConnection.
			OracleConnection connection = (OracleConnection)baseConnection;
			
			Version serverVersion = null;
			if (connection.State == ConnectionState.Open)
			{
				serverVersion = connection.ShortServerVersion;
			}
			else
			{
				// A closed connection is opened only long enough to read the version, so it is
				// left closed as it was passed in. Any failure is swallowed, and serverVersion
				// stays null, which leads to the Instance10 default.
				try
				{
					connection.Open();
					serverVersion = connection.ShortServerVersion;
					connection.Close();
				}
				catch
				{
				}
			}

			if (serverVersion != null)
			{
				if (serverVersion.Major >= 12)
				{
					if (serverVersion.Major == 12 && serverVersion.Minor == 1)
					{
						return OracleSQLGenerator.Instance12R1;
					}
					return OracleSQLGenerator.Instance12R2;
				}
				if (serverVersion.Major >= 10)
				{
					return OracleSQLGenerator.Instance10;
				}
					
				return OracleSQLGenerator.Instance9R2;
			}

			return OracleSQLGenerator.Instance10;
		}

		public override AdoNetProvider ProviderType => AdoNetProvider.OracleDirect;

		/// <summary>
		/// Translates the property bag into a connection string. It throws ProviderException when
		/// server, user name, or both SID and service name are missing or empty. Optional keys that
		/// are absent keep the builder's own defaults.
		/// </summary>
		public override string GetConnectionString(PropertiesDto connection)
		{
			string strConnection;
			OracleConnectionStringBuilder builder = new OracleConnectionStringBuilder();

			// Server
			strConnection = null;
			// TryGet failing and an empty value are treated alike, so an empty "server" is
			// rejected just as a missing one is.
			if (!connection.TryGet("server", out strConnection) || string.IsNullOrEmpty(strConnection))
				throw new ProviderException(ProviderResources.ServerRequired);
			builder.Server = strConnection;

			// Port
			int port;
			// Port is set only when the value reads as an int; otherwise the builder's default
			// port stays.
			if (connection.TryGet("port", out port))
				builder.Port = port;

			// SID or Service Name
			if (!connection.TryGet("serviceName", out strConnection) || string.IsNullOrEmpty(strConnection))
			{
				// A non-empty serviceName wins, and sid is consulted only when serviceName is
				// missing or empty. Exactly one of ServiceName or Sid is set.
				if (!connection.TryGet("sid", out strConnection) || string.IsNullOrEmpty(strConnection))
					throw new ProviderException(ProviderResources.EitherSidorServiceNameMustBeSpecified);
				builder.Sid = strConnection;
			}
			else
				builder.ServiceName = strConnection;

			// User name
			strConnection = null;
			if (!connection.TryGet("userName", out strConnection) || string.IsNullOrEmpty(strConnection))
				throw new ProviderException(ProviderResources.OracleUserNameRequired);
			builder.UserId = strConnection;

			// Password
			if (connection.TryGet("password", out strConnection))
				builder.Password = strConnection;

			// DBAOption
			if (connection.TryGet("DBAOption", out strConnection))
			{
				// "NONE" leaves ConnectMode unset. Any other value is parsed case-insensitively as
				// an OracleConnectMode, and an unknown name makes Enum.Parse throw
				// ArgumentException rather than ProviderException.
				if (strConnection != "NONE")
					builder.ConnectMode = (OracleConnectMode)Enum.Parse(typeof(OracleConnectMode), strConnection, true);
			}

			// Unicode
			builder.Unicode = connection.GetOrDefault("unicode", true);

			// TrimFixedChar
			builder.TrimFixedChar = connection.GetOrDefault("trimFixedChar", true);

			// NumericAsBoolean
			if (connection.GetOrDefault("numericAsBoolean", true))
				builder.NumberMappings.Add(OracleNumberType.Integer, 1, typeof(bool));

			// CommandTimeout
			int commandTimeout;
			// A negative or non-integer timeout is ignored, and the builder default remains. Zero
			// is accepted and passed through.
			if (connection.TryGet("commandTimeout", out commandTimeout) && commandTimeout >= 0)
				builder.DefaultCommandTimeout = commandTimeout;

			// ConnectionTimeout
			int connectionTimeout;
			if (connection.TryGet("connectionTimeout", out connectionTimeout) && connectionTimeout >= 0)
				builder.ConnectionTimeout = connectionTimeout;

			// Protocol is compared upper-cased, so "ssh" and "Ssl" match too. Values other than
			// SSH or SSL, including the TCP default, add no transport settings.
			string protocol = connection.GetOrDefault("protocol", "TCP").ToUpper();
			if (protocol == "SSH")
			{
				// sshAuthType is optional, but when present it must name an SshAuthenticationType
				// member, case-insensitively, or a ProviderException is raised.
				if (connection.TryGet("sshAuthType", out strConnection))
				{
					SshAuthenticationType authType;
					if (!Enum.TryParse(strConnection, true, out authType))
						throw new ProviderException(ProviderResources.InvalidSSHAuthenticationTypeError);
					builder.SshAuthenticationType = authType;
				}

				// SshHost
				strConnection = null;
				if (!connection.TryGet("sshhost", out strConnection) || string.IsNullOrEmpty(strConnection))
					throw new ProviderException(ProviderResources.SSHHostRequired);
				builder.SshHost = strConnection;

				// SshPort
				if (connection.ContainsKey("sshport"))
				{
					// A present but non-integer sshport is an error, unlike the top-level port,
					// which is silently skipped.
					if (!connection.TryGet("sshport", out port))
						throw new ProviderException(ProviderResources.InvalidSSHPortError);
					builder.SshPort = port;
				}

				// SshUser
				strConnection = null;
				if (!connection.TryGet("sshuser", out strConnection) || string.IsNullOrEmpty(strConnection))
					throw new ProviderException(ProviderResources.SSHUserRequired);
				builder.SshUser = strConnection;

				// SshPassword
				if (connection.TryGet("sshpassword", out strConnection))
					builder.SshPassword = strConnection;

				if (builder.SshAuthenticationType == SshAuthenticationType.PublicKey)
				{
					// SshPrivateKeyFile
					strConnection = null;
					if (!connection.TryGet("sshprivatekeyfile", out strConnection) || string.IsNullOrEmpty(strConnection))
						throw new ProviderException(ProviderResources.SSHPrivateKeyFileRequired);

					builder.SshPrivateKey = string.Format("file://{0}", strConnection);

					// SshPassphrase
					if (connection.TryGet("sshpassphrase", out strConnection))
						builder.SshPassphrase = strConnection;
				}
			}
			else if (protocol == "SSL")
			{
				// SslCert
				if (connection.TryGet("sslCert", out strConnection) && !string.IsNullOrEmpty(strConnection))
					builder.SslCert = strConnection;

				// SslKey
				if (connection.TryGet("sslKey", out strConnection) && !string.IsNullOrEmpty(strConnection))
					builder.SslKey = strConnection;


				// SslServerCertDN
				if (connection.TryGet("sslServerCertDN", out strConnection) && !string.IsNullOrEmpty(strConnection))
					builder.SslServerCertDN = strConnection;
			}

			// When enabled, every new session first runs the generator's tracking-disable SQL as
			// its initialization command.
			if (connection.GetOrDefault("keepUnloggedChanges", false))
				builder.InitializationCommand = SqlGenerator.GetTrackingSql_Disable();

			builder.Direct = true; // Already default, but to be safe
			builder.Pooling = true;	// Already default, but to be safe

			return builder.ConnectionString;
		}

		/// <summary>
		/// The cast means only OracleConnection instances can be pinged.
		/// </summary>
		public override bool Ping(DbConnection connection)
		{
			return ((OracleConnection)connection).Ping();
		}

		/// <summary>
		/// Builds the string first, so validation errors surface before any network work. If Open
		/// fails, the connection is disposed and the error is rethrown as ProviderException with
		/// the original message and inner exception.
		/// </summary>
		public override DbConnection OpenConnection(PropertiesDto connection)
		{
			OracleConnection conn = new OracleConnection(GetConnectionString(connection));
			try
			{
				conn.Open();
			}
			catch (Exception ex)
			{
				conn.Dispose();
				throw new ProviderException(ex.Message, ex);
			}
			return conn;
		}

		/// <summary>
		/// Matching is case-insensitive, so "BIGINT" and "Int8" both become NUMBER. Unlisted names
		/// fall through to the base mapping.
		/// </summary>
		protected override string GetSynonym(string name)
		{
			switch (name.ToLower())
			{
				case "bigint":
				case "int2":
				case "int4":
				case "int8":
					return "NUMBER";
				case "character":
					return "CHAR";
				case "integer":
					return "NUMBER";
				case "datetime":
					return "DATE";
				case "datetime year to s":
				case "datetime year to second":
					return "TIMESTAMP(0)";
				default:
					return base.GetSynonym(name);
			}
		}


		/// <summary>
		/// Every restriction it builds uses the connection's user ID, upper-cased, as the owner.
		/// Oracle stores unquoted names in upper case, so "scott" matches objects owned by SCOTT.
		/// Only tablecolumns adds a second value, the object name, and it is passed as given. Other
		/// collections get null.
		/// </summary>
		protected override string[] GetRestriction(string collName, string schema, string objectName, DbConnection conn)
		{
			if (collName.ToLower() == "foreignkeychildren")
			{
				return new[] { ((OracleConnection)conn).UserId.ToUpper() };
			}
			
			if (collName.ToLower() == "partitions")
			{
				return new[] {((OracleConnection)conn).UserId.ToUpper() };
			}
			
			if (collName.ToLower() == "tablecolumns")
			{
				return new[] { ((OracleConnection)conn).UserId.ToUpper(), objectName };
			}

			return null;
		}
		
		/// <summary>
		/// Returning null drops index-organised-table overflow segments from the table list. The
		/// check runs only when the metadata has an IOT_TYPE column.
		/// </summary>
		protected override ObjectDto ProcessTableMetadata(DataRow row, bool isView)
		{
			// Get tables not IOT overflow
			if (row.Table.Columns.Contains("IOT_TYPE"))
			{
				if (row["IOT_TYPE"] as string == "IOT_OVERFLOW")
					return null;
			}

			return base.ProcessTableMetadata(row, isView);
		}
		
		protected override Dictionary<int, ProviderDataType> TypeMapping
		{
			get { return numberAndTimestampOpDbType; }
		}
		
		/// <summary>
		/// Reads size, precision and scale from a schema-table row, with DBNull or null read as 0.
		/// It writes them back through the ref parameters and returns the mapped type. NUMBER(1,0)
		/// is handled here before GetEtlDataType. It is Boolean when the reader reports a bool data
		/// type, as the numericAsBoolean mapping in GetConnectionString causes, and Byte otherwise.
		/// </summary>
		public override ProviderDataType GetPrividerType(DataRow schema, ref int length, ref int precision, ref int scale)
		{
			OracleDbType providerType = (OracleDbType)(int)schema[SchemaTableColumn.ProviderType];

			var size = schema[SchemaTableColumn.ColumnSize];
			length = size == DBNull.Value || size == null ? 0 : (int)size;

			// Precision and scale are unboxed as short, so the schema table is expected to hold
			// Int16 values there; any other boxed type throws InvalidCastException.
			precision = (size = schema[SchemaTableColumn.NumericPrecision]) == DBNull.Value || size == null ? 0 : (short)size;
			scale = (size = schema[SchemaTableColumn.NumericScale]) == DBNull.Value || size == null ? 0 : (short)size;

			if (providerType == OracleDbType.Number && precision == 1 && scale == 0)
			{
				//for boolean
				if ((Type)schema[SchemaTableColumn.DataType] == typeof(bool))
				{
					precision = 0; scale = 0;
					return ProviderDataType.Boolean;
				}
				
				return ProviderDataType.Byte;
			}
			
			return GetEtlDataType((int)providerType, ref length, ref precision, ref scale);
		}


		/// <summary>
		/// Refines the base mapping for Oracle-specific cases and may rewrite length, precision and
		/// scale for the caller. Any case not decided here falls through to base.GetEtlDataType.
		/// </summary>
		protected override ProviderDataType GetEtlDataType(int providerType, ref int length, ref int precision, ref int scale)
		{
			OracleDbType opType = (OracleDbType)providerType;

			if (opType == OracleDbType.Integer || opType == OracleDbType.Double)
			{
				// A Double with no declared precision is reported as Double with precision 126 and
				// scale 129 written back. The Number branch recognises that same pair as Double.
				if (opType == OracleDbType.Double && precision == 0 && scale <= 0)
				{
					precision = 126;
					scale = 129;
					return ProviderDataType.Double;
				}

				// Integer widths follow precision when scale is 0: 3 gives Byte, 5 gives Int16, 9
				// gives Int32 and 19 gives Int64. Precision 20 or a non-zero scale is left to the
				// base mapping.
				if (precision <= 3 && scale == 0)
					return ProviderDataType.Byte;

				if (precision > 3 && precision <= 5 && scale == 0)
					return ProviderDataType.Int16;

				if (precision > 5 && precision <= 9 && scale == 0)
					return ProviderDataType.Int32;

				if (precision > 9 && precision <= 19 && scale == 0)
					return ProviderDataType.Int64;
			}
			else if (opType == OracleDbType.Number)
			{
				if (precision == 19 && scale == 0)
					return ProviderDataType.Int64;

				// The byte cast keeps only the low 8 bits of scale, so a scale of 129 or of -127
				// both match 129.
				if (precision == 126 && (byte)scale == 129)
					return ProviderDataType.Double;
				if (precision == 63 && (byte)scale == 129)
					return ProviderDataType.Double;
				// Unconstrained NUMBER, with precision 0, is widened to Decimal(28,10) so callers
				// get a concrete precision and scale.
				if (precision == 0 && scale <= 0)
				{
					precision = 28; scale = 10;
					return ProviderDataType.Decimal;
				}
			}
			else if (opType == OracleDbType.TimeStamp)
			{
				// TIMESTAMP(0) becomes DateTime. Fractional precision is capped at 7, so
				// TIMESTAMP(9) becomes DateTime2 with scale 7.
				if (scale == 0)
					return ProviderDataType.DateTime;
				else if (scale > 7)
					scale = 7;
				return ProviderDataType.DateTime2;
			}
			else if (opType == OracleDbType.Raw)
			{
				// A RAW(16) column is treated as a Guid; other RAW lengths go to the base mapping.
				if (length == 16)
					return ProviderDataType.Guid;
			}
			else if (opType == OracleDbType.IntervalDS || opType == OracleDbType.IntervalYM)
			{
				// Interval columns get length 400 before the base mapping, matching their later
				// text form in GetValue and GetSpecificValue.
				length = 400;
			}

			return base.GetEtlDataType(providerType, ref length, ref precision, ref scale);
		}

		/// <summary>
		/// Maps a CLR type plus Oracle type name. The exact names TIMESTAMP WITH TIME ZONE and
		/// TIMESTAMP WITH LOCAL TIME ZONE give DateTimeOffset, and any other DateTime gives
		/// DateTime2. TimeSpan, or int tagged INTERVAL, is carried as String.
		/// </summary>
		public override ProviderDataType TypeToEtlType(Type type, string providerTypeName)
		{
			if (type == typeof(DateTime))
			{
				if (providerTypeName == "TIMESTAMP WITH LOCAL TIME ZONE" || providerTypeName == "TIMESTAMP WITH TIME ZONE")
					return ProviderDataType.DateTimeOffset;
				else
					// timestamp
					return ProviderDataType.DateTime2;
			}
			else if (type == typeof(TimeSpan) || (type == typeof(int) && providerTypeName == "INTERVAL"))
					return ProviderDataType.String;
			else
				return base.TypeToEtlType(type, providerTypeName);
		}

		/// <summary>
		/// Reads value of fieled of specified etl type from Oracle data reader.
		/// </summary>
		public override object GetValue(DbDataReader reader, int ordinal, ProviderDataType etlType)
		{
			// Uses the provider-specific field type rather than the CLR one to tell intervals and
			// timestamps apart before deciding how to read.
			OracleDataReader oracleReader = (OracleDataReader)reader;
			Type providerType = oracleReader.GetProviderSpecificFieldType(ordinal);

			if (etlType == ProviderDataType.Unknown || etlType == ProviderDataType.String)
			{
				// Intervals are returned as text when the target is String or not yet known.
				if (providerType == typeof(OracleIntervalDS))
					return oracleReader.GetOracleIntervalDS(ordinal).ToString();
				if (providerType == typeof(OracleIntervalYM))
					return oracleReader.GetOracleIntervalYM(ordinal).ToString();
			}

			if (etlType == ProviderDataType.Unknown)
			{
				// With an unknown target, TZ and LTZ timestamps keep their offset as
				// DateTimeOffset, while plain timestamps return the DateTime value.
				if (providerType == typeof(OracleTimeStamp))
				{
					OracleTimeStamp stamp = oracleReader.GetOracleTimeStamp(ordinal);
					if (stamp.TimeStampType == OracleDbType.TimeStampTZ || stamp.TimeStampType == OracleDbType.TimeStampLTZ)
						return new DateTimeOffset(stamp.Value, stamp.TimeZoneOffset);
					return stamp.Value;
				}
			}
			
			if (etlType == ProviderDataType.DateTimeOffset)
				return oracleReader.GetDateTimeOffset(ordinal);

			// Decimal and VarNumeric are returned as the text of the provider-specific value
			// rather than as System.Decimal.
			if (etlType == ProviderDataType.VarNumeric || etlType == ProviderDataType.Decimal)
				return reader.GetProviderSpecificValue(ordinal).ToString();

			return base.GetValue(reader, ordinal, etlType);
		}

		/// <summary>
		/// Mirrors GetPrividerType's schema reading, without the NUMBER(1,0) special case. It
		/// returns true for exactly three cases: NUMBER mapped to Decimal, intervals mapped to
		/// String, and TZ or LTZ timestamps mapped to DateTimeOffset. These are the types
		/// GetSpecificValue reads with Oracle getters.
		/// </summary>
		public override bool NeedSpecificConverter(DataRow schema)
		{
			int providerType = (int)schema[SchemaTableColumn.ProviderType];
			var size = schema[SchemaTableColumn.ColumnSize];
			int length = size == DBNull.Value || size == null ? 0 : (int)size;
			int precision = (size = schema[SchemaTableColumn.NumericPrecision]) == DBNull.Value || size == null ? 0 : (short)size;
			int scale = (size = schema[SchemaTableColumn.NumericScale]) == DBNull.Value || size == null ? 0 : (short)size;
			ProviderDataType etlType = GetEtlDataType(providerType, ref length, ref precision, ref scale);

			if (etlType == ProviderDataType.Decimal && providerType == (int)OracleDbType.Number)
				return true;

			if (etlType == ProviderDataType.String)
			{
				if (providerType == (int)OracleDbType.IntervalDS || providerType == (int)OracleDbType.IntervalYM)
					return true;
			}

			if (etlType == ProviderDataType.DateTimeOffset)
			{
				if (providerType == (int)OracleDbType.TimeStampLTZ || providerType == (int)OracleDbType.TimeStampTZ)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the provider-specific value and passes it through Convert.ChangeType into T. Types
		/// not handled here go to the base implementation.
		/// </summary>
		public override T GetSpecificValue<T>(DbDataReader reader, int ordinal, int providerType)
		{
			OracleDataReader r = (OracleDataReader)reader;

			if (providerType == (int)OracleDbType.Number)
				return (T)Convert.ChangeType(r.GetOracleNumber(ordinal).Value, typeof(T));

			if (providerType == (int)OracleDbType.IntervalDS)
				return (T)Convert.ChangeType(r.GetOracleIntervalDS(ordinal).ToString(), typeof(T));

			if (providerType == (int)OracleDbType.IntervalYM)
				return (T)Convert.ChangeType(r.GetOracleIntervalYM(ordinal).ToString(), typeof(T));

			if (providerType == (int)OracleDbType.TimeStampLTZ || providerType == (int)OracleDbType.TimeStampTZ)
			{
				DateTimeOffset retVal;
				// If the TZ or LTZ value cannot be read as DateTimeOffset, the exception is
				// swallowed and DateTimeOffset.MinValue is returned in its place.
				try
				{
					retVal = r.GetDateTimeOffset(ordinal);
				}
				catch
				{
					retVal = DateTimeOffset.MinValue;
				}
				return (T)Convert.ChangeType(retVal, typeof(T));
			}

			return base.GetSpecificValue<T>(reader, ordinal, providerType);
		}

		/// <summary>
		/// Both inputs are quote-escaped and placed into SQL text. The owner is always the
		/// connection user, upper-cased, and the table name is unquoted by the static generator
		/// first. With child false, the query lists the table's foreign-key columns with their
		/// referenced table and columns. UPDATE_RULE is the constant 3, and DELETE_RULE codes come
		/// from the CASE. With child true, it returns the union of tables this one references and
		/// tables that reference it through a primary or unique key, all within the same owner.
		/// </summary>
		protected override string CreateForeignKeysSql(DbConnection connection, string table, bool child)
		{
			string schema = EscapeSingleQuotes(((OracleConnection)connection).UserId.ToUpper());
			string tableName = EscapeSingleQuotes(SqlGenerator.Unquote(table));
			if (!child)
				return String.Format(@"SELECT
								'{0}' AS FKEY_CATALOG,
								r.OWNER AS FKEY_OWNER,
								r.CONSTRAINT_NAME AS FK_NAME,
								r.R_OWNER AS PKEY_OWNER,
								p.TABLE_NAME AS PKEY_TABLE_NAME,
								r.TABLE_NAME AS FKEY_TABLE_NAME,
								rc.COLUMN_NAME AS FKEY_COLUMN_NAME,
								rcp.COLUMN_NAME AS PKEY_COLUMN_NAME,
								rcp.POSITION AS ORDINAL,
								3 AS UPDATE_RULE,
								(CASE r.DELETE_RULE
									WHEN 'CASCADE' THEN 0
									WHEN 'NO ACTION' THEN 3
									WHEN 'SET DEFAULT' THEN 5
									WHEN 'SET NULL' THEN 2
									ELSE NULL END) AS DELETE_RULE
								FROM ALL_CONSTRAINTS r
									INNER JOIN ALL_CONSTRAINTS p ON p.CONSTRAINT_NAME = r.R_CONSTRAINT_NAME AND p.OWNER = r.R_OWNER
									INNER JOIN ALL_CONS_COLUMNS rc ON rc.TABLE_NAME = r.TABLE_NAME AND rc.OWNER = r.OWNER AND rc.CONSTRAINT_NAME = r.CONSTRAINT_NAME
									INNER JOIN ALL_CONS_COLUMNS rcp ON rcp.TABLE_NAME = p.TABLE_NAME AND rcp.OWNER = p.OWNER AND rcp.CONSTRAINT_NAME = p.CONSTRAINT_NAME
								WHERE r.CONSTRAINT_TYPE = 'R' and r.OWNER = '{0}' and r.TABLE_NAME = '{1}'
								ORDER BY FKEY_COLUMN_NAME", schema, tableName);
			else
				return String.Format(@"SELECT p.TABLE_NAME AS TABLE_NAME
								FROM ALL_CONSTRAINTS r
								INNER JOIN ALL_CONSTRAINTS p ON p.CONSTRAINT_NAME = r.R_CONSTRAINT_NAME AND p.OWNER = r.R_OWNER
								WHERE r.CONSTRAINT_TYPE = 'R' AND r.OWNER = '{0}' AND r.R_OWNER = '{0}' AND r.TABLE_NAME = '{1}'


UNION
								SELECT r.TABLE_NAME AS TABLE_NAME
								FROM ALL_CONSTRAINTS r
								INNER JOIN ALL_CONSTRAINTS p ON p.CONSTRAINT_NAME = r.R_CONSTRAINT_NAME AND p.OWNER = r.R_OWNER
								WHERE r.CONSTRAINT_TYPE = 'R' 

AND r.R_OWNER = '{0}' AND r.OWNER = '{0}'   AND p.TABLE_NAME = '{1}' AND p.CONSTRAINT_TYPE IN ('P', 'U')
ORDER BY TABLE_NAME", schema, tableName);
		}

		public override bool IsConnectionLostError(Exception e)
		{
			var print = e as OracleException;
			// An OracleException that Oci.IsFatalError reports as fatal counts as a lost
			// connection. Everything else is left to the base check.
			if (print != null && Oci.IsFatalError(print))
			{
				return true;
			}
			return base.IsConnectionLostError(e);
		}
		
		
		public override DbProviderFactory ProviderFactory => OracleProviderFactory.Instance;

		public override DbLoader CreateLoader()
		{
			return new OracleLoader();
		}

		public override DbScript CreateScript()
		{
			return new OracleScript();
		}
		
		public override void DeriveParameters(DbCommand command)
		{
			OracleCommandBuilder.DeriveParameters((OracleCommand)command);
		}

		/// <summary>
		/// Derives the parameter's type through the same GetEtlDataType mapping used for columns.
		/// Only the resulting type code is kept; any length, precision or scale it rewrites is
		/// discarded.
		/// </summary>
		protected override QueryParameterDto CreateQueryParameter(DbParameter parameter)
		{
			QueryParameterDto param = new QueryParameterDto() { Name = parameter.ParameterName };

			OracleDbType providerType = ((OracleParameter)parameter).OracleDbType;
			int length = parameter.Size, precision = ((OracleParameter)parameter).Precision, scale = ((OracleParameter)parameter).Scale;
			ProviderDataType type = GetEtlDataType((int)providerType, ref length, ref precision, ref scale);

			param.Type = (int)type;
			return param;
		}

		/// <summary>
		/// This provider reports that it does not support returning clauses.
		/// </summary>
		public override bool SupportsReturning => false;
	}
}
