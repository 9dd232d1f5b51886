using System;
using SVxConverter.NFF.Types;

namespace SVxConverter.NFF
{
    /// <summary>
    /// Background (SVL) file: linework and guidance alignments, no surfaces.
    /// </summary>
    public class TNFFSiteBackgroundFile : TNFFFile
    {
        public TNFFSiteBackgroundFile()
        {
            // background is an alias of nffSVLFile, so this file reports the SVL file type.
            NFFFileType = TNFFFileType.background;
            FileVersion = NFFConstants.kNFFCurrentfileVersion;
        }
    }
}
