using System.Diagnostics;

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

		public string DisplayName { get; set; }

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
