using System;
using UnityEngine;

// Stand-in for the ad service, the receiver of InGameGUI's messages to the object named "AdMob".
// It shows no ad: it prints each request it gets.
public class AdMob : MonoBehaviour
{
	public void showInterstitial ()
	{
		Console.WriteLine("AdMob: showInterstitial");
	}
	
	public void showInterstitialImmediate ()
	{
		Console.WriteLine("AdMob: showInterstitialImmediate");
	}
	
	public void showBanner ()
	{
		Console.WriteLine("AdMob: showBanner");
	}
	
	public void showLeadboltInterstitial (int level)
	{
		Console.WriteLine("AdMob: showLeadboltInterstitial " + level);
	}
	
	public void showLeadboltVideo (int video)
	{
		Console.WriteLine("AdMob: showLeadboltVideo " + video);
	}
}
