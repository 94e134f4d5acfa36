using System;
using System.Collections.Generic;

namespace Devart.Obreza.Providers
{
    public static class ActionTypeExtensions
    {
        /// <summary>
        /// Converts an enumeration of ActionType to Byte value.
        /// </summary>
        /// <param name="values">ActionType values</param>
        /// <returns>Byte value, 0 if input parameter is empty.</returns>
        public static byte ToByteValue(this ActionType[] values)
        {
            Byte sum = 0;
            foreach (var value in values)
            {
                var byteValue = (byte)value;
                if (byteValue != 0)
                {
                    sum |= byteValue;
                }
            }
            return sum;
        }

        /// <summary>
        /// Converts an enumeration of action types to Byte value.
        /// </summary>
        /// <param name="values">Action type</param>
        /// <returns>Byte value, 0 if input action type is empty</returns>
        public static byte ActionTypesToByteValue(this string[] values)
        {
            Byte sum = 0;
            foreach (var value in values)
            {
                var byteValue = (byte)(ActionType)Enum.Parse(typeof (ActionType), value);
                if (byteValue != 0)
                {
                    sum |= byteValue;
                }
            }
            return sum;
        }

        /// <summary>
        /// Converts exten Byte value into an enumeration of ActionType.        
        /// </summary>
        /// <param name="value">Byte value</param>
        /// <returns>ActionType values, empty array if input Byte value equals 0</returns>
        public static ActionType[] ToActionTypes(this byte value)
        {
            var actionTypes = new List<ActionType>();
            if (value != 0)
            {
                foreach (ActionType actionType in Enum.GetValues(typeof(ActionType)))
                {
                    var byteValue = (byte)actionType;
                    if ((value & byteValue) != 0)
                    {
                        actionTypes.Add(actionType);
                    }
                }
            }
            return actionTypes.ToArray();
        }
    }
}
