// A plain stand-in for the Google Mobile Ads plug-in: it shows no ad. Each call only logs what it was asked.
using UnityEngine;

namespace GoogleMobileAds.Api {
	public enum AdSize {
		SmartBanner
	}

	public enum AdPosition {
		Bottom
	}

	public static class MobileAds {
		public static void Initialize(string appId) {
			Debug.Log("Ads initialized for app " + appId);
		}
	}

	public class AdRequest {
		public class Builder {
			public AdRequest Build() => new AdRequest();
		}
	}

	public class BannerView {
		private readonly string adUnitId;
		private readonly AdPosition position;

		public BannerView(string adUnitId, AdSize size, AdPosition position) {
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request) {
			Debug.Log("Banner requested for ad unit " + adUnitId + " at " + position);
		}

		public void Destroy() {
			Debug.Log("Banner destroyed for ad unit " + adUnitId + " at " + position);
		}
	}
}
