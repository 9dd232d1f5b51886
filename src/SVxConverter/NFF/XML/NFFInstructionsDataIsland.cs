/*
 * Identifies itself by the name Instructions and keeps the base XML handling, so it reads and
 * writes only the data island name attribute.
 */
using System.Collections.Generic;
using SVxConverter.NFF.XML;

namespace SVxConverter.NFF.XML
{
	public class TNFFInstructionsDataIsland: TNFFXMLDataIsland
	{
		private List<string> oldLines = new List<string>();

		protected TNFFInstructionsDataIsland(): base()
		{}

		public static TNFFInstructionsDataIsland Create()
		{
			return new TNFFInstructionsDataIsland();
		}
			
		public override string Name { get { return "Instructions"; } }		
	}
}
