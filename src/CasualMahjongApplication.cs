/*
 * Fills in the app-specific constants that the shared application base asks for, such as display
 * name, store and bundle identifiers, version and analytics id. Each override returns a fixed
 * value on every get, except the Facebook app id, which is read from FB.AppId each time.
 */
using System;
using QuaneLio.Common.App;
using QuaneLio.Common.Localization;
using QuaneLio.MahjongBase.Context;
using UnityEngine;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.RemoteConfiguration.API;
using QuaneLio.Common.RemoteConfiguration.API;
using QuaneLio.MahjongBase.RemoteConfiguration.Impl;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Rating.Impl;
using QuaneLio.Common.Rating;
using QuaneLio.MahjongBase.Strings;

public class CasualMahjongApplication : BaseApplication
{
	/// <summary>
	/// Passes the locale helper straight to the base; this class adds no state of its own.
	/// </summary>
	public CasualMahjongApplication (LocaleHelper localeHelper) : base(localeHelper)
	{
	}
	
	public override LorvoVanAppNumber AppNumber
	{
		get
		{
			return LorvoVanAppNumber.CasualMahjong;
		}
	}

	public override string ApplicationName
	{
		get
		{
			return "Casual Mahjong";
		}
	}

	public override string AppStoreURLApplicationName
	{
		get
		{
			return "casualmahjong";
		}
	}

	public override string BundleID
	{
		get
		{
			return "com.quanelio.games.casualmahjong";
		}
	}

	public override string Version
	{
		get
		{
			return "1.5.6";
		}
	}

	public override string IconURL
	{
		get
		{
			return "http://share.example/Resources/Facebook/shareIcon.png";
		}
	}

	public override string FacebookAppID
	{
		get
		{
			return FB.AppId;
		}
	}

	public override string GoogleAnalyticsTrackingID
	{
		get
		{
			return "YOUR_GOOGLE_ANALYTICS_TRACKING_ID";
		}
	}

	/// <summary>
	/// Always true for this game.
	/// </summary>
	public override bool IsMultiTouchEnabled
	{
		get
		{
			return true;
		}
	}
}
