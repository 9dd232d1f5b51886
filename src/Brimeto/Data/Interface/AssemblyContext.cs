/*
 * Looks up localized strings for this assembly through one lazily created ResourceManager that
 * every caller shares. GetResourceString reads it for the current UI culture and substitutes a
 * descriptive message when a key has no entry.
 */
using System;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Reflection;

namespace Brimeto.Data.Interface
{
    public sealed class AssemblyContext
    {
        private static ResourceManager m_RM;

        private AssemblyContext(){}

        public static ResourceManager StringResources
        { 
            get
            {
                // Return the cached value...
                if (AssemblyContext.m_RM == null)
                {
                    // Built on first access and then reused.
                    AssemblyContext.m_RM = new ResourceManager (AssemblyContext.StringTableBaseName, typeof (AssemblyContext).GetTypeInfo().Assembly);
                }
                return m_RM;
            }
        }

        private static string StringTableBaseName
        {
            get
            {
                return "Brimeto.Data.Interface.StringTable";
            }
        }

        public static string GetResourceString( string key )
        {
            string myResStr = AssemblyContext.StringResources.GetString( key, CultureInfo.CurrentUICulture );

            // GetString returns null for an unknown key, so a key "Foo" yields "String resource
            // Foo missing from Brimeto.Data.Interface.StringTable".
            if (null == myResStr)
            {
                myResStr = String.Format( "String resource {0} missing from {1}", key, AssemblyContext.StringTableBaseName ); 
            }

            return myResStr;
        }
    }
}
