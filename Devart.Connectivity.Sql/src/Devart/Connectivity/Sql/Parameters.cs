/*
 * Keeps query parameters both in a name map and in a list ordered by insertion, so they can be
 * looked up by name or by position.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Devart.Common;
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Connectivity.Sql
{
	public class Parameters: IParameters
	{
		/// <summary>
		/// Keys are lowercased names, so lookups ignore case. The map and the list hold the same
		/// parameter objects.
		/// </summary>
		Dictionary<string, IParameter> map;
		List<IParameter> list;

		public Parameters()
			: base()
		{
			map = new Dictionary<string, IParameter>();
			list = new List<IParameter>();
		}

		public int Count
		{
			get { return map.Count; }
		}

		public IParameter this[int index]
		{
			get { return list[index]; }
		}
		
		public IParameter this[string name]
		{
			get { return GetParameter(name); }
		}
		
		public bool Contains(string name)
		{
			return GetParameter(name, false) != null;
		}

		/// <summary>
		/// A name that already exists, in any letter case, makes the map's Add throw.
		/// </summary>
		public void Add(string name, DbType dbType, object value = null)
		{
			Parameter parameter = new Parameter(name, dbType, value);
			map.Add(name.ToLower(), parameter);
			list.Add(parameter);
		}
		
		/// <summary>
		/// Only the map is re-keyed, so the parameter keeps its position in the list. An unknown
		/// name throws, because GetParameter is called with its default of throwing.
		/// </summary>
		public void RenameParameter(string name, string newName)
		{
			IParameter parameter = GetParameter(name);
			map.Remove(parameter.Name.ToLower());
			parameter.Name = newName;
			map.Add(parameter.Name.ToLower(), parameter);
		}
		
		/// <summary>
		/// Values are copied in two passes. First, each parameter also present in fromParameters
		/// takes its value by name. Then each positional name "?n" takes the value at index n-1 of
		/// fromParameters, so "?2" gets fromParameters[1].Value. The second pass runs later, so it
		/// overwrites any match by name.
		/// </summary>
		public void Merge(IParameters fromParameters)
		{
			foreach (IParameter fromParameter in fromParameters)
			{
				IParameter parameter = GetParameter(fromParameter.Name, false);
				if (parameter != null)
					parameter.Value = fromParameter.Value;
			}
			foreach (IParameter parameter in list)
			{
				if (parameter.Name.StartsWith("?"))
				{
					int paramIndex = int.Parse(parameter.Name.TrimStart(new char[] { '?' })) - 1;
					if (fromParameters.Count > paramIndex)
						parameter.Value = fromParameters[paramIndex].Value;
				}
			}
		}

		public int GetOrdinal(string name)
		{
			IParameter parameter;
			
			if (!map.TryGetValue(name.ToLower(), out parameter))
				throw new InvalidOperationException(string.Format("Unknown parameter '{0}'.", name));
			
			// The position comes from the list, so it reflects insertion order and is unchanged by
			// renames.
			return list.IndexOf(parameter);
		}
		
		public IParameter GetParameter(string name, bool throwError = true)
		{
			IParameter parameter;
			
			// The non-short-circuit & always runs the lookup. With throwError false, an unknown
			// name returns null and does not throw.
			if (!map.TryGetValue(name.ToLower(), out parameter) & throwError)
				throw new InvalidOperationException(string.Format("Unknown parameter '{0}'.", name));
			
			return parameter;
		}
		#region IEnumerable<IParameter> Members

		[System.Reflection.Obfuscation]
		public IEnumerator<IParameter> GetEnumerator()
		{
			return list.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members
		[System.Reflection.Obfuscation]
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
