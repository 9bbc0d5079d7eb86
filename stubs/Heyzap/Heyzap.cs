// Stand-in for the Heyzap ad SDK, which can't be had here: ads are printed, not shown.
using System;

namespace Heyzap {

	public static class HeyzapAds {
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start (string publisherId, int flags) {
			Console.WriteLine ("Heyzap started for " + publisherId);
		}
	}

	public static class HZVideoAd {
		static bool available;

		public static void Fetch () {
			available = true;
		}

		public static bool IsAvailable () {
			return available;
		}

		public static void Show () {
			if (available) {
				Console.WriteLine ("Heyzap video ad shown");
				available = false;
			}
		}
	}

	public static class HZInterstitialAd {
		public static void Show () {
			Console.WriteLine ("Heyzap interstitial shown");
		}
	}
}
