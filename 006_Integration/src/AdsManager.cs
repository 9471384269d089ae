/*
 * Exposes entry points for hiding a banner and showing an interstitial ad; the interstitial closed
 * handler calls InitInterstitial again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class AdsManager : MonoBehaviour {
	void Awake () {
	}

	// Use this for initialization
	void Start () {

	}

	public void hideBanner(){
	}

	private void InitInterstitial(){
	}

	private void InterstitialClosed(System.Object sender, EventArgs args){
		InitInterstitial ();
	}

	public void ShowInterstitial(){
	}
}
