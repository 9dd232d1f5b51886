using IxMilia.Dxf.Entities;
using System;
using System.Linq;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.Dxf.WPF
{
    public partial class DxfToSnapIn
    {
        #region Private Variable
        /// <summary>
        /// Serial returned whenever no line style can be resolved; layers added by GetLayer also
        /// get it.
        /// </summary>
        private const uint DefaultLineStyle = 7u;
        private const string DefaultTextStyle = "STANDARD";

        #endregion

        #region Private Functions
        /// <summary>
        /// Adds to the project a text style for each style the file's TEXT and MTEXT entities name.
        /// </summary>
        private void AddTextStyles(IxMilia.Dxf.DxfFile dxfFile, Project project)
        {
            var styleNames = dxfFile.Entities.OfType<DxfText>().Select(t => t.TextStyleName)
                .Concat(dxfFile.Entities.OfType<DxfMText>().Select(t => t.TextStyleName));
            foreach (var styleName in styleNames)
            {
                GetTextStyleSerial(project, styleName);
            }
        }

        /// <summary>
        /// Serial number of the project's text style of this name (case ignored); the style is added when missing.
        /// </summary>
        private uint GetTextStyleSerial(Project project, string styleName)
        {
            // Blank or null names fall back to STANDARD, and names are trimmed, so " Road " and
            // "ROAD" resolve to one style.
            var name = string.IsNullOrWhiteSpace(styleName) ? DefaultTextStyle : styleName.Trim();
            var textStyle = project.Entities.OfType<TextStyle>()
                .FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
            if (textStyle == null)
            {
                // The first spelling seen becomes the stored name. Later lookups ignore case and
                // reuse it, so a repeated name never adds a second style.
                textStyle = (TextStyle)project.Add(typeof(TextStyle));
                textStyle.Name = name;
            }
            return textStyle.SerialNumber;
        }

        /// <summary>
        /// Serial number of the line style of a DXF line type: BYLAYER takes the layer's line style,
        /// a name of the project's line styles (case ignored) that style, anything else the default line style 7.
        /// </summary>
        private uint GetLineStyle(Project project, string lineTypeName, string layer)
        {
            if (string.IsNullOrWhiteSpace(lineTypeName))
                return DefaultLineStyle;
            // BYLAYER with no layer returns the default style. AddLayers passes a null layer, so
            // resolving a layer's own line type never goes back into GetLayer.
            if (string.Equals(lineTypeName.Trim(), "BYLAYER", StringComparison.OrdinalIgnoreCase))
                return layer == null ? DefaultLineStyle : GetLayer(layer, project).LineStyle;

            // Any other name is found by a linear scan on every call, ignoring case; an unknown
            // name gives the default.
            var lineStyles = project.GetMemberContainer(MandatoryContainers.MASTER_LINE_STYLE_COLLECTION);
            foreach (var item in lineStyles)
            {
                var lineStyle = item as LineStyle;
                if (lineStyle != null && string.Equals(lineStyle.Name, lineTypeName.Trim(), StringComparison.OrdinalIgnoreCase))
                    return lineStyle.SerialNumber;
            }
            return DefaultLineStyle;
        }
        #endregion
    }
}
