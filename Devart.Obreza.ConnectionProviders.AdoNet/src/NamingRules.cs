namespace Devart.Obreza.ConnectionProviders.AdoNet
{
	/// <summary>
	/// The naming rules of Devart.Obreza, built from this namespace's Pluralization.
	/// </summary>
	public class NamingRules : Devart.Obreza.NamingRules
	{
		public NamingRules(Pluralization pluralization)
			: base((Devart.Obreza.Pluralization)pluralization)
		{
		}
	}
}
