using TTMLib;
using SVxConverter.NFF.Linework;
using SVxConverter.NFF.Types;
using SVxConverter.NFF.XML;

namespace SVxConverter.NFF
{
// TNFFSVDRoadingFile is a sub type of NFF, which has restricted TNFFFileType/TNFFFileVersion combinations
public class TNFFSVDRoadingFile : TNFFFile
{
	internal override bool HasGuidanceAlignments()
	{
		return true;
	}
	public static TNFFSVDRoadingFile Create()
	{
		// A roading file is always an alignment file at ILX 4.0 with grid size 100.
		var result = new TNFFSVDRoadingFile
		{
			NFFFileType = TNFFFileType.Alignment,
			FileVersion = TNFFFileVersions.ILX_v4_0,
			GridSize = 100,
			Gestalt =
			{
				DataTypeSource = TNFFGestaltDataTypeSource.dtsUnknown
			}
		};
		return result;
	}
	// LoadFromFIle, does normail file open IO and test of FileType versus FileVersion. Then applys any file implmentation specific checks or configuration of Self.
	public override bool LoadFromFile(string Filename, OpenFileStreamFunc openFileFunc)
	{
		bool result = base.LoadFromFile(Filename, openFileFunc);
		if (result == true)
		{
			ConfigureGuidanceAlignmentSubtypes();
		}
		return result;
	}
	// Saves the Instance to a file, overriding existing content.
	public override void SaveToFile(string Filename, SaveInfo saveInfo, ref TNFFErrorStatus ErrorStatus)
	{
		// Bit 2 is set on every alignment for the write. Afterwards it is recomputed, so in memory
		// only main alignments keep it.
		for (int i = 0; i < GuidanceAlignments.Count; i++)
		{
			var gae = GuidanceAlignments[i];
			gae.HeaderFlags = (byte)(gae.HeaderFlags | 2);
		}
		base.SaveToFile(Filename, saveInfo, ref ErrorStatus);
		ConfigureGuidanceAlignmentSubtypes();
	}
	// ConfigureGuidanceAlignmentSubtypes necessarely has to scan every single Build GuidableAlignment, so its better to do this once a file has finished gathering data
	internal void ConfigureGuidanceAlignmentSubtypes()
	{
		for (int i = 0; i < GuidanceAlignments.Count; i++)
		{
			var CurrentGuidanceAlignment = NamedGuidanceIDs.Locate(GuidanceAlignments[i].GuidanceID);
			// An alignment with no named guidance entry, or one that is not a main alignment, has
			// bit 2 cleared.
			if (CurrentGuidanceAlignment != null && CurrentGuidanceAlignment.GuidanceAlignmentType == TTMGuidanceAlignmentType.MainGuidanceAlignment)
			{
				var gae = GuidanceAlignments[i];
				gae.HeaderFlags = (byte)(gae.HeaderFlags | 2);
			}
			else
			{
				TNFFGuidableAlignmentEntity gae = GuidanceAlignments[i];
				gae.HeaderFlags = (byte)(gae.HeaderFlags & ~2);
			}
		}
	}
	/// <summary>
	/// Alignments are left unchanged for this file type.
	/// </summary>
	internal override void AlignGuidance(TNFFGuidableAlignmentEntity GuidanceAlignment)
	{
		// Intenmtionally EMPTY
	}
}
}
