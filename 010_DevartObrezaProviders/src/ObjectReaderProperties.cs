using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Named facts about the run that gave a reader (rows affected, the native command, timings),
	/// handed back with the reader's rows.
	/// </summary>
	public class ObjectReaderProperties : Dictionary<string, object>
	{
		public ObjectReaderProperties()
			: base(StringComparer.OrdinalIgnoreCase)
		{
		}

		public ObjectReaderProperties(IDictionary<string, object> values)
			: base(values, StringComparer.OrdinalIgnoreCase)
		{
		}
	}
}
