/*
 * Starts the mobile ads SDK and shows a smart banner at the bottom of the screen, replacing it on
 * a frame-count timer.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class onLoad : MonoBehaviour {

	private int timer;
	private BannerView bannerView;

	[SerializeField]
	private string appId = "YOUR_ADMOB_APP_ID";
	[SerializeField]
	private string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";

	void Start () {
		MobileAds.Initialize(appId);
		RequestBanner();
	}

	private void RequestBanner()
    {
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		this.bannerView.LoadAd(request);
		}

	//Refresh the Ads.
	void Update () {
		timer = timer + 1;
		// Update runs once per frame, so this counts 1800 frames, about 30 seconds at 60 fps.
		if(timer >= 1800) {
			timer = 0;
			// The old banner is destroyed before a new one is requested.
			bannerView.Destroy();
			RequestBanner();
		}
	}
}
