/*
 * Names one object to fetch, with flags for including its fields, parent relations and child
 * relations, all on by default.
 */
using System;
using System.ComponentModel;

namespace Devart.Obreza.Providers.AdoNet
{
	[ActionDisplayName("Get Object")]
	public class GetObjectAction : IActionBase
	{
		/// <summary>
		/// Sets all three flags to true so they match their DefaultValue(true) attributes.
		/// </summary>
		public GetObjectAction()
		{
      Fields = true;
      ParentRelations = true;
      ChildRelations = true;
    }

		[Required]
		[RefreshSchema]
		public string Name { get; set; }

    [DefaultValue(true)]
    [RefreshSchema]
    public bool Fields { get; set; }

    [DefaultValue(true)]
    [RefreshSchema]
    public bool ParentRelations { get; set; }

    [DefaultValue(true)]
    [RefreshSchema]
    public bool ChildRelations { get; set; }
  }
}
