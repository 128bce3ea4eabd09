/*
 * On start, initializes the AdMob plugin and shows a smart banner anchored bottom-left.
 */
using UnityEngine;

public class CallAds : MonoBehaviour {
	// Use this for initialization
	void Start () {
		AdMobAndroid.init("YOUR_ADMOB_AD_UNIT_ID");
		AdMobAndroid.createBanner (AdMobAndroidAd.smartBanner,AdMobAdPlacement.BottomLeft);
	}
	
}
