using System;
using System.Globalization;
using UnityEngine;

public enum AD_MODE
{
	INTERSTITIAL
}

public enum AD_POS
{
	GAME_START
}

/// <summary>
/// The game's door to its platform SDK (ads, sign-in, the games service), reached through the
/// Java class com.taltetix.sdk.TaltetixSDK.
/// </summary>
public sealed class TaltetixFacade
{
	private static TaltetixFacade _instance;

	private AndroidJavaClass _sdk;

	public static TaltetixFacade Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new TaltetixFacade();
			}
			return _instance;
		}
	}

	/// <summary>
	/// If the Java class is missing, the exception is logged and _sdk stays null. Every method then
	/// does nothing.
	/// </summary>
	private TaltetixFacade()
	{
		try
		{
			_sdk = new AndroidJavaClass("com.taltetix.sdk.TaltetixSDK");
		}
		catch (Exception e)
		{
			Debug.LogWarning(e.StackTrace);
			_sdk = null;
		}
	}

	public void ShowAd(AD_MODE mode, AD_POS pos)
	{
		if (_sdk != null)
			_sdk.CallStatic("showAd", (int)mode, (int)pos);
	}

	/// <summary>
	/// Either callback may be null.
	/// </summary>
	public void SignIn(Action onSuccess, Action<string> onError)
	{
		if (_sdk != null)
		{
			if (_sdk.CallStatic<bool>("signIn"))
			{
				if (onSuccess != null)
					onSuccess();
			}
			else if (onError != null)
			{
				onError("sign-in failed");
			}
		}
	}

	/// <summary>
	/// Hands the games service's list, [{"id": "...", "state": n}] with state 0 for unlocked, to
	/// onLoaded.
	/// </summary>
	public void LoadAchievements(Action<string> onLoaded)
	{
		if (_sdk != null)
			onLoaded(_sdk.CallStatic<string>("loadAchievements"));
	}

	public void UnlockAchievement(string id)
	{
		if (_sdk != null)
			_sdk.CallStatic("unlockAchievement", id);
	}

	/// <summary>
	/// The device's two-letter region.
	/// </summary>
	public string GetCountryCode()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	public string GetUniqueIdentifier()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}
}
