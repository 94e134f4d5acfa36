using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Where an action may be used; the flags of one action are stored as one byte
	/// (see <see cref="ActionTypeExtensions"/>). Names the files use for the same use are aliases.
	/// </summary>
	[Flags]
	public enum ActionType : byte
	{
		None = 0,
		Import = 1,
		Export = 2,
		Raw = 4,
		Derived = 8,
		Internal = 16,
		Source = 32,
		Target = 64,
		Lookup = 128,

		Synchronization = Import | Export,
		ImportWizard = Import,
		ExportWizard = Export,
		Simple = Source | Target,
		Select = Source,
		ExecuteReader = Source,
		StaticViewSelect = Source,
		ExecuteScalar = Lookup,
		ExecuteNonQuery = Target,
		ExecuteNonQueryWithOutput = Target
	}
}
