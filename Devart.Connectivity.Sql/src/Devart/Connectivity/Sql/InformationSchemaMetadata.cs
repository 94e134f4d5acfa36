/*
 * Describes a fixed catalog of system objects, such as SYS_TABLES and SYS_COLUMNS, that can be
 * queried through the service metadata base class. LoadObjects registers eight objects in a set
 * order. Each object is built by a helper that adds the object and then its columns, one AddColumn
 * call per column. CreateObjectInternal marks every object it creates as queryable but not
 * createable, updateable or deletable, and LoadObject adds nothing more per object.
 */
using System;
using System.Data;
using System.Linq;

namespace Devart.Connectivity.Sql
{
	public sealed class InformationSchemaMetadata: ServiceMetadataBase
	{
		/// <summary>
		/// Shared instance; the constructor is internal, so code outside the assembly can only
		/// reach the catalog through this field.
		/// </summary>
		public static readonly InformationSchemaMetadata Instance = new InformationSchemaMetadata();
		
		internal InformationSchemaMetadata()
			: base(null)
		{
		}
		
		/// <summary>
		/// Takes the object from the base and then overrides its capability flags, so the system
		/// objects only support reads.
		/// </summary>
		protected override MetadataObject CreateObjectInternal()
		{
			MetadataObject mdObject = base.CreateObjectInternal();
			mdObject.Queryable = true;
			mdObject.Createable = false;
			mdObject.Updateable = false;
			mdObject.Deletable = false;
			return mdObject;
		}

		/// <summary>
		/// Every object and all of its columns are added here, so nothing is left for LoadObject to
		/// fill in later.
		/// </summary>
		protected override void LoadObjects()
		{
			AddSysTables();
			AddSysColumns();
			AddSysTableConstraints();
			AddSysReferentialConstraints();
			AddSysKeyColumnUsage();
			AddSysProcedures();
			AddSysProcedureParameters();
			AddSysProcedureResults();
		}
		
		/// <summary>
		/// Left empty, since each object's columns were already added by LoadObjects.
		/// </summary>
		protected override void LoadObject(MetadataObject mdObject)
		{
		}

		/// <summary>
		/// TABLE_NAME and TABLE_TYPE are the only filterable columns. The 128 passed for the
		/// Boolean and Int32 columns is ignored by AddColumn.
		/// </summary>
		private void AddSysTables()
		{
			MetadataObject mdObject = AddObject("SYS_TABLES");
			AddColumn(mdObject, "TABLE_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "TABLE_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "TABLE_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "TABLE_TYPE", DbType.String, 10, true);
			AddColumn(mdObject, "CUSTOM", DbType.Boolean, 128);
			AddColumn(mdObject, "CAN_QUERY", DbType.Boolean, 128);
			AddColumn(mdObject, "ALLOWED_OPERATIONS", DbType.Int32, 128);
			AddColumn(mdObject, "API_NAME", DbType.String, 128);
		}

		/// <summary>
		/// Has thirty-one columns, and only TABLE_NAME and COLUMN_NAME are filterable. IS_NULLABLE
		/// and IS_REQUIRED are three-character strings. The numeric length and precision columns
		/// are Int32 here.
		/// </summary>
		private void AddSysColumns()
		{
			MetadataObject mdObject = AddObject("SYS_COLUMNS");
			AddColumn(mdObject, "TABLE_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "TABLE_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "TABLE_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "COLUMN_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "ORDINAL_POSITION", DbType.Int32, 128);
			AddColumn(mdObject, "IS_NULLABLE", DbType.String, 3);
			AddColumn(mdObject, "COLUMN_DEFAULT", DbType.String, 128);
			AddColumn(mdObject, "DATA_TYPE", DbType.String, 128);
			AddColumn(mdObject, "CHARACTER_MAXIMUM_LENGTH", DbType.Int32, 128);
			AddColumn(mdObject, "CHARACTER_OCTET_LENGTH", DbType.Int32, 128);
			AddColumn(mdObject, "NUMERIC_PRECISION", DbType.Int32, 128);
			AddColumn(mdObject, "NUMERIC_PRECISION_RADIX", DbType.Int32, 128);
			AddColumn(mdObject, "NUMERIC_SCALE", DbType.Int32, 128);
			AddColumn(mdObject, "DATETIME_PRECISION", DbType.Int32, 128);
			AddColumn(mdObject, "CHARACTER_SET_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "CHARACTER_SET_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "CHARACTER_SET_NAME", DbType.String, 128);
			AddColumn(mdObject, "COLLATION_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "COLLATION_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "COLLATION_NAME", DbType.String, 128);
			AddColumn(mdObject, "DOMAIN_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "DOMAIN_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "DOMAIN_NAME", DbType.String, 128);
			AddColumn(mdObject, "ALLOWED_OPERATIONS", DbType.Int32, 128);
			AddColumn(mdObject, "HAS_DEFAULT", DbType.Boolean, 128);
			AddColumn(mdObject, "IS_COMPUTED", DbType.Boolean, 128);
			AddColumn(mdObject, "IS_UNIQUE", DbType.Boolean, 128);
			AddColumn(mdObject, "DB_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "NATIVE_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "API_NAME", DbType.String, 128);
			AddColumn(mdObject, "IS_REQUIRED", DbType.String, 3);
		}
		
		/// <summary>
		/// CONSTRAINT_NAME, TABLE_NAME and CONSTRAINT_TYPE are filterable. CONSTRAINT_TYPE is
		/// capped at 11 characters, and the two deferrability columns at 3.
		/// </summary>
		private void AddSysTableConstraints()
		{
			MetadataObject mdObject = AddObject("SYS_TABLE_CONSTRAINTS");
			AddColumn(mdObject, "CONSTRAINT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "TABLE_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "TABLE_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "TABLE_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "CONSTRAINT_TYPE", DbType.String, 11, true);
			AddColumn(mdObject, "IS_DEFERRABLE", DbType.String, 3);
			AddColumn(mdObject, "INITIALLY_DEFERRED", DbType.String, 3);
		}

		/// <summary>
		/// Four columns are filterable: CONSTRAINT_NAME, UNIQUE_CONSTRAINT_NAME, OBJECT and
		/// RELATED_OBJECT. FIELD and RELATED_FIELD can be read but not filtered. MATCH_OPTION is
		/// limited to 7 characters and the two rule columns to 9.
		/// </summary>
		private void AddSysReferentialConstraints()
		{
			MetadataObject mdObject = AddObject("SYS_REFERENTIAL_CONSTRAINTS");
			AddColumn(mdObject, "CONSTRAINT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "UNIQUE_CONSTRAINT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "UNIQUE_CONSTRAINT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "UNIQUE_CONSTRAINT_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "MATCH_OPTION", DbType.String, 7);
			AddColumn(mdObject, "UPDATE_RULE", DbType.String, 9);
			AddColumn(mdObject, "DELETE_RULE", DbType.String, 9);
			AddColumn(mdObject, "OBJECT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "OBJECT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "OBJECT", DbType.String, 128, true);
			AddColumn(mdObject, "FIELD", DbType.String, 128);
			AddColumn(mdObject, "RELATED_OBJECT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "RELATED_OBJECT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "RELATED_OBJECT", DbType.String, 128, true);
			AddColumn(mdObject, "RELATED_FIELD", DbType.String, 128);
		}
		
		/// <summary>
		/// Only CONSTRAINT_NAME and TABLE_NAME are filterable here. COLUMN_NAME and
		/// ORDINAL_POSITION can be read but not filtered.
		/// </summary>
		private void AddSysKeyColumnUsage()
		{
			MetadataObject mdObject = AddObject("SYS_KEY_COLUMN_USAGE");
			AddColumn(mdObject, "CONSTRAINT_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "CONSTRAINT_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "TABLE_CATALOG", DbType.String, 128);
			AddColumn(mdObject, "TABLE_SCHEMA", DbType.String, 128);
			AddColumn(mdObject, "TABLE_NAME", DbType.String, 128, true);
			AddColumn(mdObject, "COLUMN_NAME", DbType.String, 128);
			AddColumn(mdObject, "ORDINAL_POSITION", DbType.Int32, 128);
		}
		
		/// <summary>
		/// Procedure objects have no catalog or schema columns, and their names allow 255
		/// characters instead of 128.
		/// </summary>
		private void AddSysProcedures()
		{
			MetadataObject mdObject = AddObject("SYS_PROCEDURES");
			AddColumn(mdObject, "PROCEDURE_NAME", DbType.String, 255, true);
			AddColumn(mdObject, "CUSTOM", DbType.Boolean, 128);
			AddColumn(mdObject, "PARAMETERS_COUNT", DbType.Int32, 128);
			AddColumn(mdObject, "RESULT_FIELDS_COUNT", DbType.Int32, 128);
		}
		
		/// <summary>
		/// PROCEDURE_NAME and PARAMETER_NAME are the filterable pair. CHARACTER_MAXIMUM_LENGTH is
		/// Int64 here, unlike the Int32 column of the same name in SYS_COLUMNS.
		/// </summary>
		private void AddSysProcedureParameters()
		{
			MetadataObject mdObject = AddObject("SYS_PROCEDURE_PARAMETERS");
			AddColumn(mdObject, "PROCEDURE_NAME", DbType.String, 255, true);
			AddColumn(mdObject, "PARAMETER_NAME", DbType.String, 255, true);
			AddColumn(mdObject, "ORDINAL_POSITION", DbType.Int32, 128);
			AddColumn(mdObject, "DATA_TYPE", DbType.String, 128);
			AddColumn(mdObject, "DB_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "NATIVE_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "CHARACTER_MAXIMUM_LENGTH", DbType.Int64, 128);
			AddColumn(mdObject, "NUMERIC_PRECISION", DbType.Int32, 128);
			AddColumn(mdObject, "NUMERIC_SCALE", DbType.Int32, 128);
			AddColumn(mdObject, "IS_NULLABLE", DbType.String, 3);
			AddColumn(mdObject, "IS_ENUM", DbType.Boolean, 128);
			AddColumn(mdObject, "IS_MULTIENUM", DbType.Boolean, 128);
			AddColumn(mdObject, "IS_OPTIONAL", DbType.Boolean, 128);
			AddColumn(mdObject, "HAS_DEFAULT", DbType.Boolean, 128);
			AddColumn(mdObject, "VALUE_DEFAULT", DbType.String, 128);
			AddColumn(mdObject, "FLAGS", DbType.Int32, 128);
		}
		
		/// <summary>
		/// Result fields have no name column of their own, so ORDINAL_POSITION is what tells them
		/// apart, and PROCEDURE_NAME is the only filterable column.
		/// </summary>
		private void AddSysProcedureResults()
		{
			MetadataObject mdObject = AddObject("SYS_PROCEDURE_RESULTS");
			AddColumn(mdObject, "PROCEDURE_NAME", DbType.String, 255, true);
			AddColumn(mdObject, "ORDINAL_POSITION", DbType.Int32, 128);
			AddColumn(mdObject, "DATA_TYPE", DbType.String, 128);
			AddColumn(mdObject, "DB_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "NATIVE_TYPE", DbType.Int32, 128);
			AddColumn(mdObject, "CHARACTER_MAXIMUM_LENGTH", DbType.Int64, 128);
			AddColumn(mdObject, "NUMERIC_PRECISION", DbType.Int32, 128);
			AddColumn(mdObject, "NUMERIC_SCALE", DbType.Int32, 128);
			AddColumn(mdObject, "IS_NULLABLE", DbType.String, 3);
			AddColumn(mdObject, "IS_ENUM", DbType.Boolean, 128);
			AddColumn(mdObject, "IS_MULTIENUM", DbType.Boolean, 128);
			AddColumn(mdObject, "FLAGS", DbType.Int32, 128);
		}
		
		/// <summary>
		/// Every field it adds is nullable. The length is stored only for DbType.String, so
		/// AddColumn(obj, "ORDINAL_POSITION", DbType.Int32, 128) gives a nullable Int32 field with
		/// no length set. Filtering stays off unless the last argument is true.
		/// </summary>
		private MetadataField AddColumn(MetadataObject mdObject, string name, DbType dbType, int lenght = 128, bool filtrable = false)
		{
			MetadataField field = mdObject.AddField(name);
			field.Nullable = true;
			field.DbType = dbType;
			if (field.DbType == DbType.String)
				field.Length = lenght;
			field.Filterable = filtrable;
			return field;
		}
	}
}
