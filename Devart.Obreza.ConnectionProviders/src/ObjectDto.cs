using System.Diagnostics;
using Newtonsoft.Json;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// An object (table, view, entity) of a data source: its fields, its relations and what may be done with it.
	/// </summary>
	[DebuggerDisplay("Object {Name}")]
	public class ObjectDto : ObjectBaseDto
	{
		public ObjectDto()
		{
			Createable = true;
			Updateable = true;
			Deletable = true;
			Queryable = true;
		}

		// The name a query gives the object, and the name it had at the data source before a rename.
		public string Alias { get; set; }

		public string OriginalName { get; set; }

		[JsonIgnore]
		public bool HasColumns => Columns != null && Columns.Length > 0;

		[JsonIgnore]
		public bool HasParentRelations => ParentRelations != null && ParentRelations.Length > 0;

		[JsonIgnore]
		public bool HasChildRelations => ChildRelations != null && ChildRelations.Length > 0;

		public FieldDto[] Columns { get; set; }

		public RelationDto[] ParentRelations { get; set; }

		public RelationDto[] ChildRelations { get; set; }

		public bool Createable { get; set; }

		public bool Updateable { get; set; }

		public bool Deletable { get; set; }

		public bool Queryable { get; set; }

		public PropertiesDto PublicProperties { get; set; }
	}
}
