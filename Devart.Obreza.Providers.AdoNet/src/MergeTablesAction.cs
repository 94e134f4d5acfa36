/*
 * A merge between two required table objects, with a required operation name, a Dirty flag and an
 * optional map of key columns.
 */
using System.Collections.Generic;

namespace Devart.Obreza.Providers.AdoNet
{
	public class MergeTablesAction : IActionBase
	{
		public MergeTablesAction()
		{
		}

		[Required]
		public Devart.Obreza.ConnectionProviders.ObjectDto FromTable { get; set; }

		[Required]
		public Devart.Obreza.ConnectionProviders.ObjectDto ToTable { get; set; }
		
		[Required]
		public string Operation { get; set; }
		
		public bool Dirty { get; set; }

		/// <summary>
		/// Left null by the constructor; no key columns exist unless the caller assigns a
		/// dictionary.
		/// </summary>
		public Dictionary<string, string> KeyColumns { get; set; }
	}
}
