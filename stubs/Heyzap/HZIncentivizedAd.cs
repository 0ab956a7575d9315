// Stands in for the Heyzap ads SDK's rewarded video (Heyzap.HZIncentivizedAd): a video is available after
// Fetch, and showing it completes at once.
namespace Heyzap
{
	public static class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		static bool available;
		static AdDisplayListener listener;

		public static void Fetch()
		{
			available = true;
		}

		public static bool IsAvailable()
		{
			return available;
		}

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static void Show()
		{
			if (!available) return;
			available = false;
			if (listener == null) return;
			listener("incentivized_result_complete", "");
			listener("hide", "");
		}
	}
}
