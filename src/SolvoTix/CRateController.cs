/*
 * Schedules the rate menu on top of the event-timer base class. Awake points the base's persisted
 * time key at this controller's key. StartTimer starts the timer unless the menu has already been
 * shown MaxMenuShow times. When the timer fires, it runs the user callback, increments the
 * persisted show count, resets the timer and opens the menu through menuManager.
 */
using System;
using UnityEngine;

namespace SolvoTix
{
  public class CRateController : CEventController
  {
    //------------------------------------------------------------------------//
    // PUBLIC FIELDS
    //------------------------------------------------------------------------//

    public string RateMenuName = "RateMenu";                    [SerializeField][Tooltip( "Reference na manazer, ktery umi otevirat menu" )] CMenuManager menuManager;
    [HideInInspector]
    public int MaxMenuShow = 7;


    public bool HideParent = false;

    //------------------------------------------------------------------------//
    // PRIVATE FIELDS
    //------------------------------------------------------------------------//

    private bool _isPaused = false;
    /// <summary>
    /// Persisted show count; once it reaches MaxMenuShow (7 by default), StartTimer returns false.
    /// </summary>
    private string menuShownKey = "CRateControllerRateMenuShown";
    private string rateTimeKey = "CRateControllerRateTime";

    ////////////////////////////////////////////////////////////////////////////

    public bool IsPaused {
      get { return _isPaused; }
      set { _isPaused = value; ChangeState( value ); }
    }

    /// <summary>
    /// Reads and writes the base class's timeBetweenEvent.
    /// </summary>
    public long RateMenuTime {
      get { return timeBetweenEvent; }
      set { timeBetweenEvent = value; }
    }

    void Awake()
    {
      CAssert.AutoCheck( this );
      // Set in Awake so the base timer stores its time under this controller's key.
      eventTimeKey = rateTimeKey;
    }

    public bool StartTimer( bool pPause, Action pUserCallback = null )
    {
      if( PlayerPrefs.GetInt( menuShownKey, 0 ) >= MaxMenuShow )
        return false;
      // The timer starts paused if either the argument or the IsPaused property asks for it.
      StartEventTimer( pPause || IsPaused, () => {
        if( pUserCallback != null )
          pUserCallback();
        PlayerPrefs.SetInt( menuShownKey, PlayerPrefs.GetInt( menuShownKey, 0 ) + 1 );
        ResetEventTime( true );
        menuManager.ShowMenu( RateMenuName, HideParent );
      } );
      return true;
    }

    /// <summary>
    /// The result of StartTimer is dropped, so reaching the show cap stops the timer without any
    /// signal.
    /// </summary>
    public void ResetAndStartTimer( bool pResetAnyway )
    {
      ResetEventTime( pResetAnyway );
      StartTimer( IsPaused );
    }
  }
}
