/*
 * Turns an XML promo response shaped as xml, then list, then app elements into a
 * CPromoManager.Response. Each app becomes one AppInfo, and the settings element's text becomes
 * settingsJson. Null comes back for empty input, a missing xml or list element, any app without a
 * bundleid, or any parse exception.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;

namespace CraftingDead
{
	public class CLinqPromoResponseParser : SolvoTix.CPromoManager.Response.Parser
	{
		public SolvoTix.CPromoManager.Response ParseResponse( string response )
		{
			try
			{
				if( string.IsNullOrEmpty( response ) )
					return null;

				XDocument xdoc = XDocument.Parse( response );
				XElement xml = xdoc.Element( "xml" );
				if( xml == null )
					return null;
						
				XElement list = xml.Element( "list" );
				if( list == null )
					return null;
						
				IEnumerable<XElement> apps = list.Elements( "app" );
				// An empty list element still gives a Response with no apps.
				if( apps == null )
					return null;
				
				SolvoTix.CPromoManager.Response result = new SolvoTix.CPromoManager.Response();
						
				foreach( XElement app in apps )
				{
					string name = XElementChildStringValue( app, "name", string.Empty );
					string bundle_id = XElementChildStringValue( app, "bundleid", string.Empty );
					string url = XElementChildStringValue( app, "url", string.Empty );
					string url_more_games = XElementChildStringValue( app, "urlMoreGames", string.Empty );
					string image = XElementChildStringValue( app, "image", string.Empty );

					// One app missing its bundleid rejects the whole response, not just that
					// entry.
					if( string.IsNullOrEmpty( bundle_id ) )
						return null;
							
					result.appInfos.Add( new SolvoTix.CPromoManager.Response.AppInfo( name, bundle_id, url, url_more_games, image ) );
				}

				result.settingsJson = XElementChildStringValue( xml, "settings", string.Empty );

				return result;
			}
			catch( Exception )
			{
			}

			return null;
		}
				
		/// <summary>
		/// A missing child or empty text gives def. Otherwise the text is trimmed, so text of only
		/// spaces becomes an empty string rather than def.
		/// </summary>
		private string XElementChildStringValue( XElement xel, string childName, string def )
		{
			XElement child = xel.Element( childName );
			if( child == null )
				return def;
			if( string.IsNullOrEmpty( child.Value ) )
				return def;
			return child.Value.Trim();
		}
	}
}
