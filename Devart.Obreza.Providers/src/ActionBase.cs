using System.Diagnostics;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents the base class for actions.
	/// </summary>
	[DebuggerDisplay("{GetType().Name, nq}")]
	public class ActionBase : IActionBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ActionBase" /> class.
		/// </summary>
		public ActionBase()
		{
		}
	}
}
