/*
 * Keeps one cross-promoted app in PlayerPrefs, with its image cached as a PNG in persistent data.
 * Hit requests the app list, passes the text to an injected parser, stores the first app not yet
 * installed, and forwards any settings JSON. SetAppInstalling opens a one-day install window.
 * During that window Hit does not run, and if the app is detected, SetPlayerRewarded marks it
 * installed, wipes the info and forces a new hit. SetResponseParser must be called before any hit
 * can happen.
 */
namespace SolvoTix
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.IO;
  using UnityEngine;
  using UnityEngine.UI;
  using UnityEngine.Networking;
  using CodeStage.AntiCheat.ObscuredTypes;

  [CSingleton( true )]
  public class CPromoManager : CSingleton<CPromoManager>
  {
    /// <summary>
    /// Parsed server reply: an optional settings JSON string and candidate apps in server order.
    /// </summary>
    public class Response
    {
      public class AppInfo
      {
        public AppInfo( string name, string bundleId, string shopUrl, string moreGamesUrl, string imageUrl )
        {
          Name = name;
          BundleId = bundleId;
          ShopUrl = shopUrl;
          MoreGamesUrl = moreGamesUrl;
          ImageUrl = imageUrl;
        }

        public string Name
        {
          get; private set;
        }

        public string BundleId
        {
          get; private set;
        }

        public string ShopUrl
        {
          get; private set;
        }

        public string MoreGamesUrl
        {
          get; private set;
        }

        public string ImageUrl
        {
          get; private set;
        }
      }

      /// <summary>
      /// Supplied through SetResponseParser; Hit does nothing while it is null.
      /// </summary>
      public interface Parser
      {
        Response ParseResponse( string response );
      }

      public string settingsJson;
      public List<AppInfo> appInfos = new List<AppInfo>();
    }

    /// <summary>
    /// The stored promo. Url and MoreGamesUrl each fall back to the other when empty, so one
    /// address is enough.
    /// </summary>
    public class AppInfo
    {
      public AppInfo( string name, string bundleId, string url, string moreGamesUrl, Texture2D image )
      {
        Name = name;
        BundleId = bundleId;
        this.url = url;
        this.moreGamesUrl = moreGamesUrl;
        Image = image;
      }

      public string Name
      {
        get; private set;
      }

      public string BundleId
      {
        get; private set;
      }

      /// <summary>
      /// For example, an empty shop URL with more-games URL "x" makes both properties return "x".
      /// The setter is empty, so the value comes only from the constructor.
      /// </summary>
      public string Url
      {
        get { return string.IsNullOrEmpty( url ) ? moreGamesUrl : url; }
        private set { }
      }

      public string MoreGamesUrl
      {
        get { return string.IsNullOrEmpty( moreGamesUrl ) ? url : moreGamesUrl; }
        private set { }
      }

      public Texture2D Image
      {
        get; private set;
      }

      private string url;
      private string moreGamesUrl;
    }

    private const string prefsAppName = "promoAppName";
    private const string prefsAppBundleId = "promoAppBundleId";
    private const string prefsAppUrl = "promoAppUrl";
    private const string prefsAppMoreGamesUrl = "promoAppMoreGamesUrl";
    private const string prefsAppImageUrl = "promoAppImageUrl";
    private const string prefsHitPeriodHours = "promoHitPeriodHours";
    private const string prefsNextHitTime = "promoNextHitTime";
    private const string prefsInstallTime = "promoInstallTime";
    private const string prefsInstalledAppPrefix = "promoInstalledApp";
    private static string imageFilePath { get { return Path.Combine( Application.persistentDataPath, "promoAppImage.png" ); } }

    private AppInfo appInfo;
    /// <summary>
    /// Default of 24 hours; Init replaces it with the stored value.
    /// </summary>
    private int hitPeriodHours = 24;

    /// <summary>
    /// The default DateTime means "not set", so the very first Hit passes the time check.
    /// </summary>
    private System.DateTime nextHitTime = new DateTime();
    /// <summary>
    /// The default value means no install is pending; any later value marks the end of the install
    /// window.
    /// </summary>
    private System.DateTime installTime = new DateTime();

    private bool inited;
    private Response.Parser responseParser;

    /// <summary>
    /// Null unless the stored info has a name and an image and the app is not detected as
    /// installed.
    /// </summary>
    public AppInfo PromoAppInfo
    {
      get { return !InfoValid( imageNeeded: true, nameNeeded: true ) || IsAppInstalled() ? null : appInfo; }
    }

    /// <summary>
    /// Needs only a bundle id and some URL; returns an empty string otherwise.
    /// </summary>
    public string MoreGamesAppInfo
    {
      get { return !InfoValid( imageNeeded: false, nameNeeded: false ) || IsAppInstalled() ? string.Empty : appInfo.MoreGamesUrl; }
    }

    /// <summary>
    /// The guard prevents reloading on repeated calls. LoadInfo runs first so invalid stored info
    /// is wiped before anything reads it.
    /// </summary>
    protected override void Init()
    {
      if( inited )
        return;
      inited = true;

      LoadInfo();
      hitPeriodHours = PlayerPrefs.GetInt( prefsHitPeriodHours, 24 );
      nextHitTime = GetDateTimePref( prefsNextHitTime );
      installTime = GetDateTimePref( prefsInstallTime );
    }

    public void SetResponseParser( Response.Parser responseParser )
    {
      this.responseParser = responseParser;
    }

    public void SetHitPeriodHours( int hitPeriodHours )
    {
      // For example, 0 becomes 1 and 500 becomes 168, which is one week.
      hitPeriodHours = Mathf.Clamp( hitPeriodHours, 1, 168 );
      this.hitPeriodHours = hitPeriodHours;
      PlayerPrefs.SetInt( prefsHitPeriodHours, hitPeriodHours );
    }

    /// <summary>
    /// The hit is not forced. If it is skipped because it is too early, no parser is set or an
    /// install window is open, the callback is never called.
    /// </summary>
    public void RefreshInfo( Action OnInfoRefreshed = null )
    {
      StartCoroutine( Hit( force: false, OnInfoRefreshed: OnInfoRefreshed ) );
    }

    /// <summary>
    /// Opens an install window one day from now; ignored when no valid info is stored.
    /// </summary>
    public void SetAppInstalling()
    {
      if( InfoValid( false, false ) )
      {
        installTime = DateTime.Now.AddDays( 1.0 );
        SetDateTimePref( prefsInstallTime, installTime );
      }
    }

    /// <summary>
    /// True only while the install window is still open, so an install detected more than a day
    /// later does not count.
    /// </summary>
    public bool AppInstallFinished()
    {
      return InfoValid( false, false ) && ( CheckInstallTime() >= DateTime.Now ) && IsAppInstalled();
    }

    public void SetPlayerRewarded()
    {
      if( AppInstallFinished() )
      {
        // The persisted flag makes IsAppInstalled answer true without a package query, so later
        // lists skip this app.
        PlayerPrefs.SetInt( prefsInstalledAppPrefix + appInfo.BundleId, 1 );
        DeleteInfo();

        installTime = new DateTime();
        SetDateTimePref( prefsInstallTime, installTime );

        // Forced so a replacement promo is fetched at once, ignoring nextHitTime.
        StartCoroutine( Hit( force: true ) );
      }
    }

    /// <summary>
    /// Built from the service address, a platform segment and this app's bundle identifier.
    /// </summary>
    private ObscuredString HitUrl
    {
      get
      {
        var rawUrl = "https://data.promo-service.example/req/apps/list2/";

        rawUrl += "android/";
        rawUrl += Application.bundleIdentifier;

        return rawUrl;
      }
    }

    /// <summary>
    /// A failed request schedules the next try one hour later; a success schedules it
    /// hitPeriodHours later. The first listed app that is not installed goes to SaveInfo. If the
    /// list is empty or every app is installed, the stored info is deleted and the callback runs.
    /// The loop variable shadows the appInfo field; the field changes only through SaveInfo or
    /// DeleteInfo.
    /// </summary>
    private IEnumerator Hit( bool force = false, Action OnInfoRefreshed = null )
    {
      if( ( force || nextHitTime <= DateTime.Now )
        && responseParser != null
        && CheckInstallTime() == new DateTime() )
      {
        var url = ( string )HitUrl;
        CDebug.Log( "Promo system: " + url );
        var www = new WWW( url );
        yield return www;

        if( !string.IsNullOrEmpty( www.error ) )
        {
          nextHitTime = DateTime.Now.AddHours( 1.0 );
          SetDateTimePref( prefsNextHitTime, nextHitTime );
        }
        else
        {
          CDebug.Log( "Promo system: " + www.text );
          nextHitTime = DateTime.Now.AddHours( hitPeriodHours );
          SetDateTimePref( prefsNextHitTime, nextHitTime );

          var response = responseParser.ParseResponse( www.text );
          if( response.appInfos != null )
          {
            var isAnyAppAvailable = false;
            foreach( var appInfo in response.appInfos )
            {
              if( !IsAppInstalled( appInfo.BundleId ) )
              {
                isAnyAppAvailable = true;
                SaveInfo( appInfo, OnInfoRefreshed );
                break;
              }
            }

            if( response.appInfos.Count == 0 || !isAnyAppAvailable )
            {
              DeleteInfo();
              if( OnInfoRefreshed != null )
              {
                OnInfoRefreshed();
              }
            }

            // This check sits inside the appInfos branch, so settings are forwarded only when the
            // app list is non-null.
            if( response.settingsJson != null )
            {
              COnlineSettings.Instance.SaveSettings( response.settingsJson );
            }
          }
        }
        www.Dispose();
      }
    }
      

    private bool IsAppInstalled()
    {
      if( appInfo == null )
        return false;

      return IsAppInstalled( appInfo.BundleId );
    }

    /// <summary>
    /// An empty id counts as not installed. The persisted install flag is checked first. Otherwise
    /// the Android package manager is asked for a launch intent for the package; any exception is
    /// logged and counts as not installed.
    /// </summary>
    private bool IsAppInstalled( string bundleId )
    {
      if( string.IsNullOrEmpty( bundleId ) )
        return false;

      var installed = false;

      installed = ( PlayerPrefs.GetInt( prefsInstalledAppPrefix + bundleId, 0 ) == 1 );
      if( installed )
      {
        return true;
      }

      // Declared outside the try so it can be tested and disposed after the using-scoped Java
      // objects are released.
      AndroidJavaObject launchIntent = null;
      try {
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") ;
        using AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        using AndroidJavaObject manager = currentActivity.Call<AndroidJavaObject>("getPackageManager");

Debug.Log( " ********LaunchOtherApp " );

        launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleId);
      }catch(Exception ex){
        Debug.Log("exception"+ex.Message);
      }

      if( launchIntent == null )
      {
        return false;
      }

      launchIntent.Dispose();
      return true;
    }

    /// <summary>
    /// The DateTime is stored as its ToBinary long written as a string. A missing key stores and
    /// returns the default DateTime.
    /// </summary>
    private DateTime GetDateTimePref( string name )
    {
      var data = PlayerPrefs.GetString( name );
      if( string.IsNullOrEmpty( data ) )
      {
        var defaultDate = new DateTime();
        SetDateTimePref( name, defaultDate );
        return defaultDate;
      }

      var binaryDate = Convert.ToInt64( data );
      return DateTime.FromBinary( binaryDate );
    }

    private void SetDateTimePref( string name, DateTime dateTime )
    {
      PlayerPrefs.SetString( name, dateTime.ToBinary().ToString() );
    }

    /// <summary>
    /// An install window that has already ended is reset to the default and persisted, so callers
    /// comparing with new DateTime() see no pending install. For example, an end time of yesterday
    /// becomes the default value.
    /// </summary>
    private DateTime CheckInstallTime()
    {
      if( installTime < DateTime.Now )
      {
        installTime = new DateTime();
        SetDateTimePref( prefsInstallTime, installTime );
      }
      return installTime;
    }

    /// <summary>
    /// An app is accepted only when it has a bundle id, at least one URL, and some field that
    /// differs from what is stored; otherwise only the callback runs. With an image URL, prefs and
    /// appInfo change only after the image has been downloaded and written. If the download or the
    /// write fails, nothing is stored and the callback is not called.
    /// </summary>
    private void SaveInfo( Response.AppInfo app, Action OnInfoRefreshed = null )
    {
      if( !string.IsNullOrEmpty( app.BundleId )
         && ( !string.IsNullOrEmpty( app.ShopUrl ) || !string.IsNullOrEmpty( app.MoreGamesUrl ) )
         && ( !PlayerPrefs.GetString( prefsAppName, string.Empty ).Equals( app.Name )
             || !PlayerPrefs.GetString( prefsAppBundleId, string.Empty ).Equals( app.BundleId )
             || !PlayerPrefs.GetString( prefsAppUrl, string.Empty ).Equals( app.ShopUrl )
             || !PlayerPrefs.GetString( prefsAppMoreGamesUrl, string.Empty ).Equals( app.MoreGamesUrl )
             || !PlayerPrefs.GetString( prefsAppImageUrl, string.Empty ).Equals( app.ImageUrl ) ) )
      {
        if( !string.IsNullOrEmpty( app.ImageUrl ) )
        {
          StartCoroutine( FetchImageAtUrl( app.ImageUrl, ( Texture2D texture ) =>
          {
            // Unity's bool conversion on the texture also rejects a destroyed texture.
            if( !texture )
              return;

            if( SaveImage( texture ) )
            {
              PlayerPrefs.SetString( prefsAppName, app.Name );
              PlayerPrefs.SetString( prefsAppBundleId, app.BundleId );
              PlayerPrefs.SetString( prefsAppUrl, app.ShopUrl );
              PlayerPrefs.SetString( prefsAppMoreGamesUrl, app.MoreGamesUrl );
              PlayerPrefs.SetString( prefsAppImageUrl, app.ImageUrl );
              appInfo = new AppInfo( app.Name, app.BundleId, app.ShopUrl, app.MoreGamesUrl, texture );
              if( OnInfoRefreshed != null )
              {
                OnInfoRefreshed();
              }
            }
          } ) );
        }
        else
        {
          PlayerPrefs.SetString( prefsAppName, app.Name );
          PlayerPrefs.SetString( prefsAppBundleId, app.BundleId );
          PlayerPrefs.SetString( prefsAppUrl, app.ShopUrl );
          PlayerPrefs.SetString( prefsAppMoreGamesUrl, app.MoreGamesUrl );
          PlayerPrefs.SetString( prefsAppImageUrl, app.ImageUrl );
          appInfo = new AppInfo( app.Name, app.BundleId, app.ShopUrl, app.MoreGamesUrl, null );
          if( OnInfoRefreshed != null )
          {
            OnInfoRefreshed();
          }
        }
      }
      else
      {
        if( OnInfoRefreshed != null )
        {
          OnInfoRefreshed();
        }
      }
    }

    /// <summary>
    /// Rebuilds the info from prefs and the cached PNG; the image URL is not needed because the
    /// image itself is loaded from disk. Info without a bundle id or any URL is wiped.
    /// </summary>
    private void LoadInfo()
    {
      string name = PlayerPrefs.GetString( prefsAppName, string.Empty );
      string bundleId = PlayerPrefs.GetString( prefsAppBundleId, string.Empty );
      string url = PlayerPrefs.GetString( prefsAppUrl, string.Empty );
      string moreGamesUrl = PlayerPrefs.GetString( prefsAppMoreGamesUrl, string.Empty );
      Texture2D image = LoadImage();

      appInfo = new AppInfo( name, bundleId, url, moreGamesUrl, image );

      if( !InfoValid( imageNeeded: false, nameNeeded: false ) )
      {
        DeleteInfo();
      }
    }

    /// <summary>
    /// Clears the five promo keys, the image file and the in-memory info. Install flags under the
    /// prefix are kept, so rewarded apps stay excluded.
    /// </summary>
    private void DeleteInfo()
    {
      PlayerPrefs.DeleteKey( prefsAppName );
      PlayerPrefs.DeleteKey( prefsAppBundleId );
      PlayerPrefs.DeleteKey( prefsAppUrl );
      PlayerPrefs.DeleteKey( prefsAppMoreGamesUrl );
      PlayerPrefs.DeleteKey( prefsAppImageUrl );
      File.Delete( imageFilePath );

      appInfo = null;
    }

    /// <summary>
    /// A bundle id and at least one URL are always required; a name and an image are required only
    /// when asked for.
    /// </summary>
    private bool InfoValid( bool imageNeeded = false, bool nameNeeded = false )
    {
      if( appInfo == null )
        return false;
      if( string.IsNullOrEmpty( appInfo.BundleId ) )
        return false;
      if( string.IsNullOrEmpty( appInfo.Url ) && string.IsNullOrEmpty( appInfo.MoreGamesUrl ) )
        return false;
      if( nameNeeded && string.IsNullOrEmpty( appInfo.Name ) )
        return false;
      if( imageNeeded && appInfo.Image == null )
        return false;
      return true;
    }

    /// <summary>
    /// The callback runs only on a successful download; on an error the caller receives nothing.
    /// </summary>
    private IEnumerator FetchImageAtUrl( string url, Action<Texture2D> OnGetTexture )
    {
      var www = new WWW( url );
      yield return www;
      if( string.IsNullOrEmpty( www.error ) )
      {
        if( OnGetTexture != null )
        {
          OnGetTexture.Invoke( www.texture );
        }
      }
      www.Dispose();
      www = null;
    }

    /// <summary>
    /// Any exception while encoding or writing is swallowed and reported as false.
    /// </summary>
    private bool SaveImage( Texture2D texture )
    {
      try
      {
        var imageBytes = texture.EncodeToPNG();
        File.WriteAllBytes( imageFilePath, imageBytes );
        return true;
      }
      catch { }
      return false;
    }

    private Texture2D LoadImage()
    {
      if( File.Exists( imageFilePath ) )
      {
        try
        {
          // 740×330 is only the starting size; Texture2D.LoadImage resizes the texture to the
          // decoded image.
          var texture = new Texture2D( 740, 330, TextureFormat.RGB24, false );
          var imageBytes = File.ReadAllBytes( imageFilePath );
          if( !texture.LoadImage( imageBytes ) )
            throw new IOException( "Not a picture: " + imageFilePath );
          return texture;
        }
        catch
        {
          // A file that cannot be read or decoded is removed so the failure does not repeat on
          // every start.
          File.Delete( imageFilePath );
        }
      }
      return null;
    }

  }
	
}
