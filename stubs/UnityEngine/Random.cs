// Stand-in for Unity's Random (the engine can't run here): a seeded xorshift128 generator, which the
// console player seeds from the clock at each launch and EngineHost.Reset (the tests' start) with 0;
// Range(int, int) excludes the maximum, Range(float, float) and value include both ends.
// `seed` is a float property here because the scripts assign float expressions to it.

namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;

		static Random() { seed = 0f; }

		public static float seed
		{
			set
			{
				s0 = (uint)(int)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			return min + (int)(Next() % (uint)(max - min));
		}
	}
}
