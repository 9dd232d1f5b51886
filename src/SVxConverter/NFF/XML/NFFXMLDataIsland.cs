/*
 * Base for named data islands stored as a single XML element. GetXML builds a document, lets the
 * overridable WriteToXML fill the root and returns unformatted text. SetXML parses text, finds the
 * first such element and hands it to ReadFromXML. Subclasses override both hooks and call the base
 * first so the island name attribute is handled, and they use the typed attribute helpers to
 * convert values.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Globalization;
using System.Linq;
using System.Text;
using SVxConverter.NFF.XML;

namespace SVxConverter.NFF.XML
{
	public abstract class TNFFXMLDataIsland
	{
		public abstract string Name { get; }

		internal string GetXML()
		{
			XElement r = new XElement( TNFFXmlGlobals.kNFFXMLElementPlNFF );
			XDocument d = new XDocument( );
			d.Declaration = new XDeclaration( TNFFXmlGlobals.kNFFXMLDeclarationVersion, TNFFXmlGlobals.kNFFXMLDeclarationEncoding, TNFFXmlGlobals.kNFFXMLDeclarationStandalone);
			d.Add( r );

			WriteToXML( r );

			StringBuilder s = new StringBuilder(); 

			using ( var sw = new System.IO.StringWriter( s ) )
				d.Save( sw, SaveOptions.DisableFormatting );

			return s.ToString();
		}


		internal void SetXML( string AXML )
		{
			// Malformed text throws from Parse; a document without the expected element leaves the
			// island unchanged.
			XDocument d = XDocument.Parse( AXML );

			if ( d.Root == null )
				return;

			XElement n	  = d.Descendants( TNFFXmlGlobals.kNFFXMLElementPlNFF ).FirstOrDefault();

			if ( n == null )
				return;
			
			ReadFromXML( n );
		}

		public string XML
		{
			get { return GetXML(); }
			set { SetXML( value ); }
		}

		protected TNFFXMLDataIsland(): base()
		{}

		public virtual bool Matches( string XML )
		{
			// Matches only when the first expected element's island attribute equals Name exactly,
			// case included; a parse error or a missing element or attribute yields false.
			try
			{ XDocument d = XDocument.Parse( XML );

				if ( d.Root == null )
					return false;
					
				XElement nn	  = d.Descendants( TNFFXmlGlobals.kNFFXMLElementPlNFF ).First();

				return ( nn == null ? false : 
				                      nn.Attribute( TNFFXmlGlobals.kNFFXMLAttributeDataIsland ).Value == this.Name 
			             );
			}
			catch
			{ return false; }
		}

		protected virtual bool ReadFromXML( XElement Node )
		{
			return true;
		}

		protected virtual void WriteToXML( XElement Node )

		{
			Node.SetAttributeValue( TNFFXmlGlobals.kNFFXMLAttributeDataIsland, this.Name );
		}

		/// <summary>
		/// SetAttributeValue removes the attribute when value is null.
		/// </summary>
		protected void AddStringAttributeToNode( XElement Node, string attribName, string value )
		{
			Node.SetAttributeValue( attribName, value );
		}

		protected void AddIntegerAttributeToNode( XElement Node, string attribName, int value )
		{
			AddStringAttributeToNode( Node, attribName, value.ToString( CultureInfo.InvariantCulture ) );
		}

		protected void AddBooleanAttributeToNode( XElement Node, string attribName, bool value )
		{
			AddStringAttributeToNode( Node, attribName, value ? TNFFXmlGlobals.kNFFXMLStringTrue : TNFFXmlGlobals.kNFFXMLStringFalse );
		}

		protected string ReadStringAttributeFromNode( XElement node, string attribName )
		{
			return ReadStringAttributeFromNode( node, attribName, "" );
		}

		protected string ReadStringAttributeFromNode( XElement node, string attribName, string defaultValue )
		{
			string s = (string)node.Attribute( attribName );
			return s != null ? s : defaultValue;
		}

		protected bool ReadBooleanAttributeFromNode( XElement node, string attribName, bool defaultValue )
		{
			string s = (string)node.Attribute( attribName );
			// Lower-cased first because XmlConvert.ToBoolean accepts only lower-case true and
			// false (or 1 and 0), so TRUE becomes true.
			return s != null ? XmlConvert.ToBoolean( s.ToLower() ) : defaultValue;
		}

		protected int ReadIntegerAttributeFromNode( XElement node, string attribName, int defaultValue )
		{
			string s = (string)node.Attribute( attribName );
			// Non-numeric or out-of-range text throws, and the exception reaches the caller.
			return s != null ? XmlConvert.ToInt32(s) : defaultValue;
		}
	}
}
