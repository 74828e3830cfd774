/*
 * Gives derived GUI scenes shared game services by forwarding each property to the one
 * MahjongContextBase in the scene. The context is found with FindObjectOfType on first use and
 * then cached, and the rating helper is cached the same way. OnGUI sets the context's skin after
 * the base step, so a derived OnGUI that calls base first draws with that skin. The device back
 * button goes to an abstract handler that each concrete scene must supply.
 */
using QuaneLio.Common.Advertising.API;
using QuaneLio.Common.App;
using QuaneLio.Common.BL.Impl.SocialFacebook;
using QuaneLio.Common.Localization;
using QuaneLio.Common.Rating.API;
using QuaneLio.Common.Scenes;
using QuaneLio.Common.UI.Impl;
using QuaneLio.MahjongBase.Advertising;
using QuaneLio.MahjongBase.Analytics;
using QuaneLio.MahjongBase.Context;
using QuaneLio.MahjongBase.Display;
using QuaneLio.MahjongBase.Sound;
using QuaneLio.MahjongBase.Strings;
using QuaneLio.MahjongBase.UIProviders;
using QuaneLio.MahjongBase.Windows.ModalWindows.Factory;
using UnityEngine;

public abstract class GUIBase : SceneBase
{
  private IRatingHelper _ratingHelper;

  public override void OnBackButtonPressed()
  {
    HandleDeviceBackButtonPressed();
  }
  
  protected abstract void HandleDeviceBackButtonPressed();
  
  protected override IAdBackButtonHandler AdBackButtonHandler
  {
    // Read again on every access, so callers get whichever interstitial controller is current at
    // that moment, not the one from scene start.
    get { return MahjongContext.AdvertisingManager.CurrentInterstitialAdController; }
  }
  
  protected override GUIHelper GUIHelper
  {
    get { return MahjongContext.GUIHelper; }
  }
  
  protected GUISkin GUISkin
  {
    get {return MahjongContext.GameGUISkin;}
  }

  /// <summary>
  /// The context fills this from the game scale factor on first read and keeps that value from then
  /// on.
  /// </summary>
  protected int GUIScaleFactor
  {
    get {return MahjongContext.GUIScaleFactor;}
  }

  /// <summary>
  /// The context halves the game factor on tablets and keeps it at least 1. For example, 3 becomes
  /// 1 by integer division, and 1 becomes 0 and is raised to 1.
  /// </summary>
  protected int ModalScaleFactor
  {
    get {return MahjongContext.ModalDialogScaleFactor;}
  }

  protected override void OnGUI()
  {
    base.OnGUI();

    // Set after base.OnGUI, so anything the base drew used the previous skin.
    GUI.skin = GUISkin;
  }

  protected GUITextureProvider GuiTextureProvider
  {
    get {return MahjongContext.GUITextureProvider;}
  }

  protected ModalWindowDrawerFactory ModalWindowDrawerFactory
  {
    get {return MahjongContext.ModalWindowDrawerFactory;} 
  }

  public override ModalWindowManager ModalWindowManager
  {
    get {return MahjongContext.ModalWindowManager;}
  }

  protected StringHelper StringHelper
  {
    get{return MahjongContext.StringHelper;}
  }

  protected LocaleHelper LocaleHelper
  {
    get{return MahjongContext.LocaleHelper;}
  }

  protected FacebookManager FacebookManager
  {
    get {return MahjongContext.FacebookManager;}
  }

  protected MahjongAnalyticsManager AnalyticsManager
  {
    get {return MahjongContext.MahjongAnalyticsManager;}
  }
  
  protected MahjongAdvertisingManager MahjongAdvertisingManager
  {
    get {return MahjongContext.MahjongAdvertisingManager;}
  }

  protected IAdvertisingManager AdvertisingManager
  {
    get {return MahjongContext.AdvertisingManager;}
  }

  protected SoundManager SoundManager
  {
    get {return MahjongContext.SoundManager;}
  }

  protected IDisplaySettings DisplaySettings
  {
    get {return MahjongContext.DisplaySettings;}
  }

  protected IApplication MahjongApplication
  {
    get {return MahjongContext.Application;}
  }

  protected IRatingHelper RatingHelper
  {
    get
    {
      // Cached only once a non-null value comes back; until then every access asks the context
      // again.
      if (_ratingHelper == null)
      {
        _ratingHelper = MahjongContext.RatingHelper;
      }

      return _ratingHelper;
    }
  }

  private MahjongContextBase _mahjongContext;

  protected MahjongContextBase MahjongContext
  {
    get
    {
      if (_mahjongContext == null)
      {
        // The scene search is slow, so it runs only until a context is found. After that the
        // cached reference serves every property above.
        _mahjongContext = GameObject.FindObjectOfType<MahjongContextBase>();
      }

      return _mahjongContext;
    }
  }
}
