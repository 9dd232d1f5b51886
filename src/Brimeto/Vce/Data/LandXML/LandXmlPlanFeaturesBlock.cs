/*
 * Wraps one PlanFeatures XML node as a LandXML block for later processing.
 */
using System.Xml.Linq;

namespace Brimeto.Vce.Data.LandXML
{
    public class LandXmlPlanFeaturesBlock : LandXmlBlock
    {
        public LandXmlPlanFeaturesBlock(XElement node) : base(node)
        {
        }
    }

}
