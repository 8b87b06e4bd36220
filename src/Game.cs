using UnityEngine;

public class Game : MonoBehaviour {
	bool kapott = false;
	// Use this for initialization
	void Start () {
		AdmobAd.Instance().LoadInterstitialAd (true);
	}
	
	// Update is called once per frame
	void Update () {
		// Update runs every frame, so kapott allows one show per reload cycle.
		if ((((int) Time.time+1)%227)==0 && !kapott) {
			AdmobAd.Instance ().ShowInterstitialAd ();
			kapott = true;
	}

      if ((((int)Time.time + 1) % 229) == 0) {
          AdmobAd.Instance().LoadInterstitialAd(true);
          kapott = false;

      }
  }
}
