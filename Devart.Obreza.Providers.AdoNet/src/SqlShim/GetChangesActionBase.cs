/*
 * Holds the settings shared by several action types: a query model and a flag for excluding user
 * changes, which stays false unless set.
 */
using Devart.Obreza.ConnectionProviders;

namespace Devart.Obreza.Providers.AdoNet.SqlShim
{
	public class GetChangesActionBase : IActionBase
	{
		private QueryModelDto _queryModel;
		private bool           _excludeUserChanges;

		public GetChangesActionBase()
		{
		}

		/// <summary>
		/// Both attributes only annotate the property; the setter itself stores any value, null
		/// included, without checking.
		/// </summary>
		[SubType("queryModel")]
		[Required(true)]
		public QueryModelDto QueryModel
		{
			get { return _queryModel; }
			set { _queryModel = value; }
		}
		public bool ExcludeUserChanges
		{
			get { return _excludeUserChanges; }
			set { _excludeUserChanges = value; }
		}
	}
}
