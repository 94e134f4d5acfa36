/*
 * Converts action parameter kinds between enum arrays or name arrays and one byte in which the
 * kinds are ORed together as bit flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CS0109

namespace Devart.Obreza.Providers
{
	/// <summary>
	/// Represents the extension methods for collection of the ActionParameters types. 
	/// </summary>
	public static class ActionParametersTypeExtensions
	{
		public static byte ToByteValue(this ActionParametersType[] values)
		{
			byte result = 0;
			foreach(var value in values)
			{
				var type = (byte)value;
				if(type != 0)
					result |= type;
			}
			return result;
		}

		public static byte ActionParametersTypeToByteValue(this string[] values)
		{
			byte result = 0;
			foreach(var value in values)
			{
				// An unknown name makes Enum.Parse throw, and zero-valued kinds add no bits.
				var type = (byte)(ActionParametersType)Enum.Parse(typeof(ActionParametersType), value);
				if(type != 0)
					result |= type;
			}
			return result;
		}

		public static ActionParametersType[] ToActionParametersTypes(this byte value)
		{
			var typesList = new System.Collections.Generic.List<ActionParametersType>();
			// Zero yields an empty array, so zero-valued kinds never come back.
			if(value != 0)
			{
				foreach(ActionParametersType type in Enum.GetValues(typeof(ActionParametersType)))
				{
					var typeValue = (byte)type;
					// Any shared bit includes a kind, so byte 5 returns the kinds valued 1 and 4.
					if((value & typeValue) != 0)
						typesList.Add(type);
				}
			}
			return typesList.ToArray();
		}
	}
}
