using System;

namespace Devart.Obreza.ConnectionProviders
{
	/// <summary>
	/// A column of a source named in a filter (the older form of <see cref="ColumnRefDto"/>).
	/// </summary>
	public class AliasDto : ICloneable
	{
		public AliasDto()
		{
		}

		public string Source { get; set; }

		public string Column { get; set; }

		public string Label { get; set; }

		public object Clone()
		{
			return new AliasDto { Source = Source, Column = Column, Label = Label };
		}
	}
}
