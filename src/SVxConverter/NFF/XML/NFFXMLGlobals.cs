/*
 * Holds the fixed names of the XML layer (root element, declaration values, boolean text and
 * gestalt keys), the text for each gestalt data source, and one shared manager that turns a data
 * island's XML into a typed island object. ReadDataIsland builds a fresh island from each factory
 * in turn and asks it whether the XML is of its kind. On the first match it stores the XML in that
 * island and returns it.
 */
using System;
using System.Collections.Generic;

namespace SVxConverter.NFF.XML
{
	public static class TNFFXmlGlobals
	{
		public const string kNFFXMLElementPlNFF = "PlNFF";
		public const string kNFFXMLDeclarationVersion = "1.0";
		public const string kNFFXMLDeclarationEncoding = "utf-16";
		public const string kNFFXMLDeclarationStandalone = "yes";
		public const string kNFFXMLAttributeDataIsland = "DataIsland";
		public const string kNFFXMLStringTrue = "true";
		public const string kNFFXMLStringFalse = "false";

		public const string kNFFGestaltProgramIdentity = "ProgramIdentity";
		public const string kNFFGestaltUserIdentity = "UserIdentity";
		public const string kNFFGestaltMachineIdentity = "MachineIdentity";
		public const string kNFFGestaltRegisteredOrganization = "RegisteredOrganization";
		public const string kNFFGestaltRegisteredOwner = "RegisteredOwner";
		public const string kNFFGestaltDataTypeSource = "DataTypeSource";
		public const string kNFFGestaltMemCheckPerformed = "MemCheckPerformed";
		public const string kNFFGestaltMemCheckFTPServerActive = "MemCheckFTPServerActive";
		public const string kNFFGestaltMemCheckMemoryUse = "MemCheckMemoryUse";
		public const string kNFFGestaltMemCheckMemoryCap = "MemCheckMemoryCap";
		public const string kNFFGestaltMemCheckMCPlatform = "MemCheckMCPlatform";
		public const string kNFFGestaltMemCheckMCSystem = "MemCheckMCSystem";
		public const string kNFFGestaltMemCheckMCVersion = "MemCheckMCVersion";

		/// <summary>
		/// Gives the text for each of the six listed data sources.
		/// </summary>
		public static readonly Dictionary<TNFFGestaltDataTypeSource, string> kNFFGestaltDataTypeSourceNames = new Dictionary<TNFFGestaltDataTypeSource, string>
		{
			{ TNFFGestaltDataTypeSource.gdtsUnknown, "Unknown" },
			{ TNFFGestaltDataTypeSource.gdtsRoad, "Road" },
			{ TNFFGestaltDataTypeSource.gdtsTIN, "TIN" },
			{ TNFFGestaltDataTypeSource.gdtsGrid, "Grid" },
			{ TNFFGestaltDataTypeSource.gdtsLinework, "Linework" },
			{ TNFFGestaltDataTypeSource.dsExplicitDataEntry, "ExplicitDataEntry" }
		};
	}

	// Registry of the known data islands: reads an island's XML into a new island of the kind it names
	public class NFFXMLDataIslandManager
	{
		private static readonly NFFXMLDataIslandManager FInstance = new NFFXMLDataIslandManager();
		/// <summary>
		/// Order matters: the gestalt island is tried before the instructions island, so XML that
		/// both accept becomes a gestalt island.
		/// </summary>
		private readonly List<Func<TNFFXMLDataIsland>> FFactories = new List<Func<TNFFXMLDataIsland>> { TNFFGestaltDataIsland.Create, TNFFInstructionsDataIsland.Create };

		protected NFFXMLDataIslandManager()
		{}

		public static NFFXMLDataIslandManager Instance
		{
			get { return FInstance; }
		}

		/// <summary>
		/// Returns a new island object on each call, or null when no factory's island matches; in
		/// that case no island is given the XML.
		/// </summary>
		public TNFFXMLDataIsland ReadDataIsland( string XML )
		{
			foreach ( var factory in FFactories )
			{ TNFFXMLDataIsland island = factory();
				if ( island.Matches( XML ) )
				{ island.XML = XML;
					return island;
				}
			}
			return null;
		}
	}
}
