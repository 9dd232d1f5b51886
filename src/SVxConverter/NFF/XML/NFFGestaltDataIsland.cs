/*
 * Carries identity strings, a data type source and optional memory check details as attributes of
 * one XML element, extending the base data island's read and write hooks. WriteToXML lets the base
 * set the island name attribute first. It then adds the identity strings, the source's name from
 * the shared name table and the memory check flag. The remaining memory check attributes are
 * written only when that flag is set. ReadFromXML follows the same order and stops after the flag
 * when it is false, so both directions agree on which attributes exist.
 */
using System;
using System.Xml.Linq;

namespace SVxConverter.NFF.XML
{
	public class TNFFGestaltDataIsland: TNFFXMLDataIsland
	{ private string programIdentity;
		private string userIdentity;
		private string machineIdentity;
		private string registeredOrganization;
		private string registeredOwner;

		/// <summary>
		/// Set to unknown by the constructor and reset to unknown at the start of every read.
		/// </summary>
		private TNFFGestaltDataTypeSource dataTypeSource;

		private bool memCheckPerformed;
		private bool memCheckFTPServerActive;
		private uint memCheckMemoryUse;
		private uint memCheckMemoryCap;
		private string memCheckMCPlatform;
		private string memCheckMCSystem;
		private string memCheckMCVersion;

		public string ProgramIdentity { get { return programIdentity; } set { programIdentity = value; } }
		public string UserIdentity { get { return userIdentity; } set { userIdentity = value; } }
		public string MachineIdentity { get { return machineIdentity; } set { machineIdentity = value; } }
		public string RegisteredOrganization { get { return registeredOrganization; } set { registeredOrganization = value; } }
		public string RegisteredOwner { get { return registeredOwner; } set { registeredOwner = value; } }

		public TNFFGestaltDataTypeSource DataTypeSource { get { return dataTypeSource; } set { dataTypeSource = value; } }

		public bool MemCheckPerformed { get { return memCheckPerformed; } set { memCheckPerformed = value; } }
		public bool MemCheckFTPServerActive { get { return memCheckFTPServerActive; } set { memCheckFTPServerActive = value; } }
		public uint MemCheckMemoryUse { get { return memCheckMemoryUse; } set { memCheckMemoryUse = value; } }
		public uint MemCheckMemoryCap { get { return memCheckMemoryCap; } set { memCheckMemoryCap = value; } }
		public string MemCheckMCPlatform { get { return memCheckMCPlatform;  }  set {  memCheckMCPlatform = value; } }
		public string MemCheckMCSystem { get { return memCheckMCSystem; } set { memCheckMCSystem = value; } }
		public string MemCheckMCVersion { get { return memCheckMCVersion; }  set {  memCheckMCVersion = value; } }

		protected TNFFGestaltDataIsland(): base()
		{
			DataTypeSource = TNFFGestaltDataTypeSource.kNFFGestaltUnknown;
		}

		public static TNFFGestaltDataIsland Create()
		{
			return new TNFFGestaltDataIsland();
		}

		public override string Name { get { return "Gestalt";} }
		

		protected override bool ReadFromXML( XElement Node )
		{ 
			// A false result from the base read returns before any field is changed.
			if ( ! base.ReadFromXML( Node ) )
				return false;

			// Reset so that a source name with no match in the table leaves unknown rather than
			// the previous value.
			DataTypeSource = TNFFGestaltDataTypeSource.kNFFGestaltUnknown;

			// Any exception while reading, such as a malformed boolean or integer, makes the read
			// return false; fields assigned before the failure keep their new values.
			try
			{
				// Missing identity attributes come back as empty strings, and writing a null value
				// removes the attribute, so a null identity reads back as an empty string.
				ProgramIdentity = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltProgramIdentity );
				string		s ;
				UserIdentity    = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltUserIdentity );
				MachineIdentity = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMachineIdentity );
				RegisteredOrganization = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltRegisteredOrganization );
				RegisteredOwner = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltRegisteredOwner );
	 
				// A missing attribute defaults to the unknown source's own name. The loop compares
				// against each table entry ignoring case and takes the first match, so an
				// upper-case spelling of a listed name still maps to its key.
				s = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltDataTypeSource, TNFFXmlGlobals.kNFFGestaltDataTypeSourceNames[TNFFGestaltDataTypeSource.kNFFGestaltUnknown] );
				foreach ( var ss in TNFFXmlGlobals.kNFFGestaltDataTypeSourceNames )
					if ( String.Compare( s, ss.Value, StringComparison.CurrentCultureIgnoreCase ) == 0 )
					{ DataTypeSource = ss.Key;
						break;
					}
	 
				// The flag is assigned inside the condition. When it is false the method returns
				// success early and the other memory check fields keep whatever values they held.
				if ( ! ( MemCheckPerformed = ReadBooleanAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckPerformed, false) ) )
					return true;
	 
				MemCheckFTPServerActive = ReadBooleanAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckFTPServerActive, false );
				// Stored as int in XML and cast back: in an unchecked context 3000000000 is
				// written as -1294967296 and read back as 3000000000.
				MemCheckMemoryUse   = (uint)ReadIntegerAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMemoryUse, 0 );
				MemCheckMemoryCap   = (uint)ReadIntegerAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMemoryCap, 0 );
				MemCheckMCPlatform	= ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCPlatform );
				MemCheckMCSystem	  = ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCSystem );
				MemCheckMCVersion		= ReadStringAttributeFromNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCVersion );
			}
			catch
			{ return false; }

			return true;
		}

		protected override void WriteToXML( XElement Node )
		{
			base.WriteToXML( Node );

			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltProgramIdentity, ProgramIdentity );
			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltUserIdentity, UserIdentity );
			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMachineIdentity, MachineIdentity );
			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltRegisteredOrganization, RegisteredOrganization );
			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltRegisteredOwner, RegisteredOwner );
			
			// Looks up the source's name in the same table that ReadFromXML matches against.
			AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltDataTypeSource, TNFFXmlGlobals.kNFFGestaltDataTypeSourceNames[DataTypeSource] );

			AddBooleanAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckPerformed, MemCheckPerformed );
			if ( MemCheckPerformed )
			{ AddBooleanAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckFTPServerActive, MemCheckFTPServerActive );
				AddIntegerAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMemoryUse, (int)MemCheckMemoryUse );
				AddIntegerAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMemoryCap, (int)MemCheckMemoryCap );
				AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCPlatform, MemCheckMCPlatform );
				AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCSystem, MemCheckMCSystem );
				AddStringAttributeToNode( Node, TNFFXmlGlobals.kNFFGestaltMemCheckMCVersion, MemCheckMCVersion );
			}
		}
	}
}
