/*
 * A singleton that sends screen views and events to the GoogleAnalyticsV4 component on its own
 * GameObject. Init fetches that component, which every send method uses.
 */
using UnityEngine;

namespace CraftingDead
{
	[SolvoTix.CSingleton( "Singletons/#CraftingDead.CGoogleAnalytics", true )]
	public class CGoogleAnalytics : SolvoTix.CSingleton<CGoogleAnalytics>
	{
		private GoogleAnalyticsV4 googleAnalytics;

		protected override void Init()
		{
			googleAnalytics = GetComponent<GoogleAnalyticsV4>();
		}

		public void FirstStartGameHit()
		{
			// Logs a fixed TechnicalFlow event with value 0.
			googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( "TechnicalFlow" ).SetEventAction( "The first hit" ).SetEventValue( 0 ) );
		}
		
		public void SendScreenHit( string pScreenName )
		{
			googleAnalytics.LogScreen( pScreenName );
		}

		public void SendLogEvent( EventHitBuilder pEvent )
		{
			googleAnalytics.LogEvent( pEvent );
		}
	}
}
