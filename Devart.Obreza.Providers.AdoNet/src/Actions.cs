/*
 * Declares parameter classes for delete, insert and update actions. Each holds a Table name, and
 * the insert and update ones also hold a column list; what these values do is set only by the
 * attributes on them, which are read elsewhere. The Single* classes are tagged for the import and
 * export wizards with a number result. UpdateAction is tagged as a simple action with
 * multi-destination parameters. The variant subclasses keep their base class and change only the
 * attributes on its properties.
 */
using Devart.Obreza.ConnectionProviders.AdoNet;

namespace Devart.Obreza.Providers.AdoNet
{
	[ActionDisplayName("Delete")]
	[ActionParametersType(new ActionParametersType[]
	{
		ActionParametersType.Simple
	})]
	[ActionResultType(ActionResultType.Number)]
	[ActionType(new ActionType[]
	{
		ActionType.ImportWizard,
		ActionType.ExportWizard
	})]
	public class SingleDeleteAction : IActionBase
	{
		[Required(true)]
		[RefreshParameters]
		[RefreshSchema]
		[SubType("object:deletable")]
		public string Table { get; set; }
	}
	[ActionDisplayName("Insert")]
	[ActionParametersType(new ActionParametersType[]
	{
		ActionParametersType.Simple
	})]
	[ActionResultType(ActionResultType.Number)]
	[ActionType(new ActionType[]
	{
		ActionType.ImportWizard,
		ActionType.ExportWizard
	})]
	public class SingleInsertAction : IActionBase
	{
		[ClearOn("Table")]
		[RefreshSchema]
		[SubType("object-columns")]
		public virtual string[] Returning { get; set; }

		[RefreshParameters]
		[Required(true)]
		[RefreshSchema]
		[SubType("object:createable")]
		public string Table { get; set; }
	}
	/// <summary>
	/// Returning is redeclared with new, not override, so code that holds this object as a
	/// SingleInsertAction still reaches the base property, which lacks Hidden.
	/// </summary>
	public class SingleInsertWithoutReturningAction : SingleInsertAction
	{
		[Hidden]
		public new string[] Returning { get; set; }
	}
	[ActionDisplayName("Update")]
	[ActionParametersType(new ActionParametersType[]
	{
		ActionParametersType.Simple
	})]
	[ActionResultType(ActionResultType.Number)]
	[ActionType(new ActionType[]
	{
		ActionType.ImportWizard,
		ActionType.ExportWizard
	})]
	public class SingleUpdateAction : IActionBase
	{
		[ClearOn("Table")]
		[SubType("object-columns")]
		public virtual string[] Keys { get; set; }

		[RefreshParameters]
		[Property("table")]
		[SubType("object:updateable")]
		[Required(true)]
		[RefreshSchema]
		public virtual string Table { get; set; }
	}
	public class SingleUpdateKeysRequiredAction : SingleUpdateAction
	{
		/// <summary>
		/// Overriding Keys lets this variant add Required(true), which the base Keys does not
		/// carry.
		/// </summary>
		[ClearOn("Table")]
		[SubType("object-columns")]
		[Required(true)]
		public override string[] Keys { get; set; }

		[RefreshParameters]
		[RefreshSchema]
		[Property("table")]
		[SubType("object:updateable")]
		[Required(true)]
		public override string Table { get; set; }
	}
	/// <summary>
	/// Unlike the Single* actions, this class has no display name or result type attribute.
	/// </summary>
	[ActionType(new ActionType[]
	{
		ActionType.Simple
	})]
	[ActionParametersType(new ActionParametersType[]
	{
		ActionParametersType.MultiDestination
	})]
	public class UpdateAction : IActionBase
	{
		[ClearOn("Table")]
		[SubType("object-columns")]
		public virtual string[] Keys { get; set; }

		[RefreshParameters]
		[Property("table")]
		[Required(true)]
		[RefreshSchema]
		[SubType("object:updateable")]
		public virtual string Table { get; set; }
	}
	/// <summary>
	/// Follows the SingleUpdateKeysRequiredAction pattern: of the two overrides, only Keys differs
	/// from the base, by adding the Required flag.
	/// </summary>
	public class UpdateKeysRequiredAction : UpdateAction
	{
		[ClearOn("Table")]
		[Required(true)]
		[SubType("object-columns")]
		public override string[] Keys { get; set; }

		[RefreshParameters]
		[Required(true)]
		[RefreshSchema]
		[Property("table")]
		[SubType("object:updateable")]
		public override string Table { get; set; }
	}
}
