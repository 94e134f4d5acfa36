using System;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// How an action runs: executed for its data, or only described (the schema of its parameters,
	/// of its result, or the code it would run). Names the files use for the same behaviour are aliases.
	/// </summary>
	[Flags]
	public enum ProviderActionBehaviour
	{
		None = 0,
		Execute = 1,
		BuildStructure = 2,
		BuildMetadata = 4,
		GenerateCode = 8,
		Queue = 16,
		ReadInTransaction = 32,
		LookupBatchedMode = 64,
		ReturnKnownOnly = 128,
		ReturnUnknownAsIs = 256,
		Return = 512,
		ModifyData = 1024,

		Default = None,
		SelectData = Execute,
		SchemaOnly = BuildStructure,
		FetchSchema = BuildMetadata,
		DescribeOnly = BuildStructure
	}
}
