/*
 * Builds paving alignment files. Both factories give an alignment-type file with grid size 100 and
 * explicit data entry as the gestalt source, and the parameterless one fixes the version at
 * Drop53169. Guidance alignments are always reported as present.
 */
using TTMLib;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.XML;

namespace SVxConverter.NFF
{
// TNFFSVLPavingFile is a sub type of NFF, which has restricted TNFFFileType/TNFFFileVersion combinations
public class TNFFSVLPavingFile : TNFFFile
{
	internal override bool HasGuidanceAlignments()
	{
		return true;
	}
	public static TNFFSVLPavingFile Create()
	{
		var result = Create(TNFFFileVersions.Drop53169);
		return result;
	}
	public static TNFFSVLPavingFile Create(TNFFFileVersions RequestedNFFFileVersion)
	{
		var result = new TNFFSVLPavingFile
		{
			NFFFileType = TNFFFileType.Alignment,
			FileVersion = RequestedNFFFileVersion,
			GridSize = 100,
			Gestalt =
			{
				DataTypeSource = TNFFGestaltDataTypeSource.dsExplicitDataEntry
			}
		};
		return result;
	}
	internal override void AlignGuidance(TNFFGuidableAlignmentEntity GuidanceAlignment)
	{
		// Passes the alignment to the base step unchanged.
		base.AlignGuidance(GuidanceAlignment);
	}
}
}
