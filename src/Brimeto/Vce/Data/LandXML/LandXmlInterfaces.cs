/*
 * Contracts shared by the LandXML import. Blocks wrap an XML node and are marked once processed,
 * and issues point at a block and report whether they are resolved. Importers pre-process a file
 * into an IPreProcessedImport, which is then passed to Import; Import reports through
 * needRecomputeProject whether the project must be recomputed.
 */
using System.Xml.Linq;
using Brimeto.Vce.Data.Interfaces;
using Brimeto.Vce.Interfaces.Client;

namespace Brimeto.Vce.Data.LandXML
{
	public interface ILandXmlBlock
	{
		XElement Node{ get;}
		bool IsProcessed{ get; }
		void SetProcessed();
	}

	public interface ILandXmlImportIssue
	{
		ILandXmlBlock	Block{ get;}
		bool IsResolved{ get; }
		
	}

	public interface IPreProcessImporter
	{
		string CommandKey { get; }

		IPreProcessedImport PreProcess(string fileName, IProject iProject, ImportInformation importInformation);

		IImportedFile Import(IPreProcessedImport preProcFile, out bool needRecomputeProject );
	}

	public interface ILandXmlEntityImporter
	{
		bool						ProcessAfterRawData{ get; }
		void						PreProcess(LandXmlPreProcessedImport preProcImport);
		LandXmlProcessedInfo		Process(LandXmlFileInfo<ILandXmlBlock> fileInfo);
	}

	public enum ImportCrossSectOptions
	{
		Corridor = 0,
		StoredCrossSection = 1,
	}
}
