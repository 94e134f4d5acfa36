namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Describes one option of an action or trigger for the editor that sets it.
	/// </summary>
	public class ProviderPropertyDef
	{
		public ProviderPropertyDef()
		{
		}

		public string Name { get; set; }

		/// <summary>The editor type: the CLR type name, or the one a <see cref="SubTypeAttribute"/> gives.</summary>
		public string Type { get; set; }

		/// <summary>The name the option goes by outside.</summary>
		public string Property { get; set; }

		public string[] Validators { get; set; }

		public string[] OnChange { get; set; }

		public object DefaultValue { get; set; }

		/// <summary>The options to reset when this one changes.</summary>
		public string[] ClearOn { get; set; }
	}
}
