using System;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents the connection property metadata for actions.
	/// </summary>
	/// <remarks>
	/// <para>
	/// <b>ActionPropertyDef</b> class is used to describe a connection property that is
	/// used at parsing command.</para>
	/// <para><b>ActionPropertyDef</b> class cannot be used to change a property values.</para>
	/// </remarks>
	public class ActionPropertyDef : ProviderPropertyDef
	{
		private string _resolve;
		private bool _hidden;

		/// <summary>
		/// Initializes a new instance of the <see cref="ActionPropertyDef" /> class.
		/// </summary>
		public ActionPropertyDef() { }

		/// <summary>
		/// Gets or sets resolve method name if Type is "Resolve" or "StaticResolve".
		/// </summary>
		public string Resolve
		{
			get { return _resolve; }
			set { _resolve = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the property is a hidden one.
		/// </summary>
		public bool Hidden 
		{
			get { return _hidden; }
			set { _hidden = value; }
		}
	}
}
