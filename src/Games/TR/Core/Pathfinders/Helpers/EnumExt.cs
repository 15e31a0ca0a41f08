/*
 * Adds a HasFlag extension for any enum that is true when every bit set in value is also set in
 * variable, so a zero value always matches.
 */
using System;

namespace Games.TR.Core.Pathfinders.Helpers
{
	public static class EnumExt 
	{
		public static bool HasFlag(this Enum variable, Enum value)
		{
			if (variable == null) 
				return false;

			if (value == null) 
				throw new ArgumentNullException("value");

			// value must be a named member of variable's enum type; a combined value with no name
			// of its own is rejected here.
			if (!Enum.IsDefined(variable.GetType(), value)) 
				throw new ArgumentException(string.Format("Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", value.GetType(), variable.GetType()));

			ulong num = Convert.ToUInt64(value);
			return (Convert.ToUInt64(variable) & num) == num;
		}
	}
}
