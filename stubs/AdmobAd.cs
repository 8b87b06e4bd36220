// Stand-in for the AdMob ad plug-in: it shows no real ad. It keeps whether an interstitial is
// loaded and how many were shown; a show takes the loaded one.
public class AdmobAd {
	static AdmobAd instance = new AdmobAd();
	public bool loaded;
	public int shown;

	public static AdmobAd Instance () => instance;

	public void LoadInterstitialAd (bool option) {
		loaded = true;
	}

	public void ShowInterstitialAd () {
		if (loaded) {
			loaded = false;
			shown++;
		}
	}
}
