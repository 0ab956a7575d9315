// Stands in for the Boo runtime's late-bound helpers (Boo.Lang.Runtime.RuntimeServices) that the
// decompiled scripts call for string concatenation, equality and unboxing.
using System;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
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
