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
		{ TNFFXMLDataIsland ii = NFFXMLDataIslandManager.Instance.ReadDataIsland( XML );
			
			if ( ii != null )
				base.Add( ii );
		}

		public TNFFXMLDataIsland Locate( string Name )
		{ 
			return this.FirstOrDefault( ee => String.Compare( ee.Name, Name, StringComparison.CurrentCultureIgnoreCase ) == 0 );
		}
	}
}
