/*
 * Holds a table name and an ExcludeUserChanges flag for an action; unlike the GetChangesActionBase
 * family, it names its table by string rather than taking a query model.
 */
namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	public class GetDeletedAction : IActionBase
	{
		private string _table;
		private bool _excludeUserChanges;
		public GetDeletedAction()
		{
		}

		[SubType("object:queryable")]
		[Required(true)]
		public string Table
		{
			get { return _table; }
			set { _table = value; }
		}
		public bool ExcludeUserChanges
		{
			get { return _excludeUserChanges; }
			set { _excludeUserChanges = value; }
		}
	}
}
