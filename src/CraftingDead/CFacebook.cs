using Facebook.Unity;
using UnityEngine;

namespace CraftingDead
{
	public class CFacebook
	{
		public CFacebook()
		{

		}
		
		
		//================================================== Function
		public CFacebook Init()
		{
			// Init is asynchronous; ActivateApp waits for InitCallback unless the SDK is already
			// up.
			if( !FB.IsInitialized )
			{
				FB.Init( InitCallback );
			}
			else // Already initialized, signal an app activation App Event
			{
				FB.ActivateApp();
			}

			return this;
		}
		
		private void InitCallback()
		{
			if( FB.IsInitialized )
			{
				// Signal an app activation App Event
				FB.ActivateApp();
			}
			else
			{
				// Facebook SDK did not initialize!
				SolvoTix.CDebug.Log( "Failed to Initialize the Facebook SDK" );
			}
		}
	}
}
