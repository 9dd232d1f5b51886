/*
 * Keeps data islands built from XML text by a shared manager, skipping text for which the manager
 * returns null. It finds islands by name ignoring case, returning the first match or null.
 */
using System;
using System.Collections.Generic;
using SVxConverter.NFF.XML;
using System.Linq;

namespace SVxConverter.NFF.XML
{
	public class TNFFXMLDataIslandList: List<TNFFXMLDataIsland>
	{

		protected TNFFXMLDataIslandList(): base()
		{}
		
		public static TNFFXMLDataIslandList Create()
		{
			return new TNFFXMLDataIslandList();
		}

		public void AddDataIsland( string XML )
		{ TNFFXMLDataIsland island = NFFXMLDataIslandManager.Instance.ReadDataIsland( XML );
			
			if ( island != null )
				base.Add( island );
		}

		public TNFFXMLDataIsland Locate( string Name )
		{ 
			return this.FirstOrDefault( ee => String.Compare( ee.Name, Name, StringComparison.CurrentCultureIgnoreCase ) == 0 );
		}
	}
}
