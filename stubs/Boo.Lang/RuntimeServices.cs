// Stands in for the Boo runtime's late-bound helpers (Boo.Lang.Runtime.RuntimeServices) that the
// decompiled scripts call for conversions, string concatenation and equality.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (toType == typeof(string)) return value.ToString();
			return Convert.ChangeType(value, toType);
		}

		// Every call in src/ joins texts: "a" + b.
		public static string op_Addition(object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}
	}
}
