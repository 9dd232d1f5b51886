/*
 * Models one surface found in a LandXML file during import, together with the issues raised about
 * it before it is created. LandXmlSurfaceBlock keeps the XML node, a bit set of the descriptions
 * the file offers, the chosen description, and the choice between the file's name and a user name.
 * Each issue class wraps a block: one carries a description choice, the other a name.
 * GetUniqueSurfaceName checks a proposed name against the project's 3D models and the other
 * surface blocks in the file, adding a numbered suffix until the name is free.
 */
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using Brimeto.Vce.Core.Utilities;

namespace Brimeto.Vce.Data.LandXML
{
	public class LandXmlSurfaceBlock : ILandXmlBlock
	{
		/// <summary>
		/// The values are distinct bits, so several fit in one int. SourceDataAndDefinition is
		/// never added directly; it is kept set exactly while both SourceData and Definition are
		/// present.
		/// </summary>
		public enum LandXmlSurfaceDescription
		{
			SourceData		= 1,
			Definition		= 2,
			Watersheds		= 4,
			SourceDataAndDefinition = 8,
		}

		private XElement							node		= null; 
		private bool							isProcessed	= false;
		private LandXmlSurfaceDescription		currentDescription;
		private int								availableDescriptions;
		private string							originalName;
		private string							userName;
		private bool							replaceExistingSurface;

		public LandXmlSurfaceBlock(XElement node, List<LandXmlSurfaceDescription> availableDescriptions, LandXmlSurfaceDescription description, string originalName, string userName, bool replaceSurface)
		{
			this.node = node;
			// At least one of SourceData, Definition or Watersheds must be listed, otherwise
			// ArgumentException is thrown. A list holding only SourceDataAndDefinition fails this
			// check.
			if ( ! availableDescriptions.Contains(LandXmlSurfaceDescription.SourceData) &
				!availableDescriptions.Contains(LandXmlSurfaceDescription.Definition) &
				!availableDescriptions.Contains(LandXmlSurfaceDescription.Watersheds))
			{
				throw new ArgumentException("No appropriate description of the surface");
			}

			// Descriptions are added before Description is assigned, because its setter checks
			// against them. For example, the list {SourceData, Definition} with description
			// SourceDataAndDefinition is accepted, since adding both derives bit 8. With that same
			// list, description Watersheds throws.
			foreach( LandXmlSurfaceDescription desc in availableDescriptions)
				AddAvailableDescription(desc);

			Description = description;
			this.originalName = originalName;
			UserName = userName;
			ReplaceExistingSurface = replaceSurface;
		}

		public string CurrentName
		{
			// When replacing, the file's original name is used; otherwise userName is used.
			get{ return replaceExistingSurface ? originalName : userName; }
		}

		public string OriginalName 
		{
			get{ return originalName; }
		}

		public string UserName 
		{
			get{ return userName; }
			set{ userName = value; }
		}

		public string ExtendedName
		{
			get
			{
				// Uses ordinal comparison. For example, CurrentName "Ground(2)" and OriginalName
				// "Ground" give "Ground(2) [Ground]".
				if (CurrentName == OriginalName)
					return CurrentName;

				return CurrentName + " [" + OriginalName + "]";
			}
		}


		public bool ReplaceExistingSurface
		{
			get{ return replaceExistingSurface; }
			set{ replaceExistingSurface = value; }
		}

		public LandXmlSurfaceBlock.LandXmlSurfaceDescription Description
		{
			get
			{
				return currentDescription;
			}
			set
			{
				if( ! IsAvailableDescription(value))
					throw new ArgumentException("This description is not allowed");

				currentDescription = value;
			}
		}

		public XElement Node
		{
			get{ return node;}
		}

		public bool IsProcessed
		{
			get{ return isProcessed;}
		}

		public bool IsAvailableDescription(LandXmlSurfaceDescription description)
		{
			// Tests one flag. With availableDescriptions 11 (1|2|8), Definition gives 11&2 = 2, so
			// true; Watersheds gives 11&4 = 0, so false.
			return (availableDescriptions & (int)description) != 0;
		}

		public void RemoveAvailableDescription(LandXmlSurfaceDescription description)
		{
			// The derived flag cannot be removed directly; it goes only when SourceData or
			// Definition is removed. From 11, removing Definition gives 11&~2 = 9, then 9&~8 = 1.
			if(description == LandXmlSurfaceDescription.SourceDataAndDefinition)
				return;

			availableDescriptions &= ~(int)description;
			
			if(description == LandXmlSurfaceDescription.SourceData ||
				description == LandXmlSurfaceDescription.Definition)
				availableDescriptions &=  ~(int)LandXmlSurfaceDescription.SourceDataAndDefinition;
		}

		public void SetProcessed()
		{
			isProcessed = true;
		}

		private void AddAvailableDescription(LandXmlSurfaceDescription description)
		{
			if(description == LandXmlSurfaceDescription.SourceDataAndDefinition)
				return;

			availableDescriptions |= (int)description;
			
			// Adding Definition to 1 gives 3; with both bits now set, 8 is added, giving 11.
			if(IsAvailableDescription(LandXmlSurfaceDescription.SourceData) &
				IsAvailableDescription(LandXmlSurfaceDescription.Definition))
				availableDescriptions |= (int)LandXmlSurfaceDescription.SourceDataAndDefinition;

		}
	}

	public class LandXmlImportSurfaceDescriptionIssue : ILandXmlImportIssue
	{
		private LandXmlSurfaceBlock							block;
		private bool										isResolved				= false;
		private LandXmlSurfaceBlock.LandXmlSurfaceDescription	currentDescription;

		/// <summary>
		/// Starts from the block's chosen description. Later changes through Description stay in
		/// this issue and are not checked against the block's bit set.
		/// </summary>
		public LandXmlImportSurfaceDescriptionIssue(LandXmlSurfaceBlock surfaceBlock)
		{
			block			= surfaceBlock;
			Description		= block.Description;
		}

		public LandXmlSurfaceBlock.LandXmlSurfaceDescription Description
		{
			get{ return currentDescription; }
			set{ currentDescription = value; }
		}

		#region ILandXmlImportIssue Members

		public ILandXmlBlock Block
		{
			get { return block; }
		}

		public bool IsResolved
		{
			get { return isResolved; }
		}

		#endregion

		/// <summary>
		/// Defers to the block's bit set of available descriptions.
		/// </summary>
		public bool IsAvailableDescription(LandXmlSurfaceBlock.LandXmlSurfaceDescription description)
		{
			return block.IsAvailableDescription(description);
		}
	}

	public class LandXmlImportSurfaceNameIssue : ILandXmlImportIssue
	{
		#region NameDuplication enum
		public enum NameDuplication
		{
			NoDuplication = 0,
			DuplicatedInDatabase,
			DuplicatedInFile,
		}
		#endregion

		private readonly LandXmlPreProcessedImport		preProcessedImport;
		private readonly LandXmlSurfaceBlock			block;
		private bool									isResolved;
		private string									name;
		private bool									replaceExistingSurface;
		private bool									hasExistingSurfaceDependencies;

		/// <summary>
		/// The name and replace flag are copied from the block here, so later changes to the block
		/// are not seen by this issue.
		/// </summary>
		public LandXmlImportSurfaceNameIssue(LandXmlSurfaceBlock surfaceBlock, LandXmlPreProcessedImport preProcImport)
		{
			preProcessedImport				= preProcImport;
			block							= surfaceBlock;
			name							= block.CurrentName;
			replaceExistingSurface			= block.ReplaceExistingSurface;
			hasExistingSurfaceDependencies	= false;
		}

		public LandXmlImportSurfaceNameIssue(LandXmlSurfaceBlock surfaceBlock, bool hasDependencies, LandXmlPreProcessedImport preProcImport)
		{
			preProcessedImport				= preProcImport;
			block							= surfaceBlock;
			name							= block.CurrentName;
			replaceExistingSurface			= block.ReplaceExistingSurface;
			hasExistingSurfaceDependencies	= hasDependencies;
		}


		#region ILandXmlImportIssue Members

		public ILandXmlBlock Block
		{
			get { return block; }
		}

		public bool IsResolved
		{
			get { return isResolved; }
		}

		#endregion

		/// <summary>
		/// Finds a surface name that no 3D model in the project's WorldView and no surface block in
		/// fileInfo already uses. The project is searched first, then the file, and the result
		/// tells which one clashed first. hasDependencies is set only from the first project clash.
		/// </summary>
		public static NameDuplication GetUniqueSurfaceName(LandXmlFileInfo<ILandXmlBlock> fileInfo, string baseName, 
														out string uniqueName, out bool hasDependencies)
		{
			hasDependencies = false;
			NameDuplication duplication = NameDuplication.NoDuplication;
			// The project's models are collected once and reused by both passes.
			List<Gem.IModel3D> modelEntities = new List<Gem.IModel3D>();
			Gem.IModel3D vceSurface;
			Core.Components.Project project = (Core.Components.Project)fileInfo.Project;
			foreach (Brimeto.Vce.Interfaces.SnapIn.ISnapIn snapIn in ((Core.Components.WorldView)project.GetMemberContainer(Brimeto.Vce.Interfaces.Client.MandatoryContainers.WorldView)))
				if ((vceSurface = snapIn as Gem.IModel3D) != null)
					modelEntities.Add(vceSurface);

			uniqueName = baseName;
			// i is raised before each new candidate is built, so the first suffix is (2).
			int i = 1;

			bool retry;
			// Example: baseName "Ground" with models "ground" and "Ground(2)" clashes
			// case-insensitively twice and ends at "Ground(3)", with DuplicatedInDatabase.
			do
			{
				retry = false;
				foreach (Gem.IModel3D vceSurf in modelEntities)
				{
					if (string.Compare(vceSurf.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						if(duplication == NameDuplication.NoDuplication)
						{
							duplication = NameDuplication.DuplicatedInDatabase;

							// Only the first project clash queries the project's Concordance.
							// hasDependencies becomes true when that surface is observed by any
							// entity.
							Brimeto.Vce.Interfaces.SnapIn.ICollectionOfEntities observers = project.Concordance.GetIsObservedBy(((Brimeto.Vce.Interfaces.SnapIn.ISnapIn)vceSurf).SerialNumber);
							hasDependencies = observers.Count != 0;
						}

						i++;
						uniqueName	= baseName + string.Format("({0})", i);
						retry		= true;

						break;
					}
				}
			} while (retry);

			// Checks the candidate against the file's surface blocks by CurrentName with
			// case-sensitive ==, and records DuplicatedInFile only if no project clash was found.
			// Each pass also re-checks the project's models, because a suffix chosen for the file
			// can land on a model name. The loop repeats until a whole pass changes nothing.
			do
			{
				retry = false;
				foreach (ILandXmlBlock block in fileInfo)
				{
					if (block is LandXmlSurfaceBlock && ((LandXmlSurfaceBlock)block).CurrentName == uniqueName)
					{
						if (duplication == NameDuplication.NoDuplication)
							duplication = NameDuplication.DuplicatedInFile;

						i++;
						uniqueName	= baseName + string.Format("({0})", i);
						retry		= true;

						break;
					}
				}
				foreach (Gem.IModel3D vceSurf in modelEntities)
				{
					// Because of !retry, this check runs only when the file check found no clash.
					// After one bump, the remaining models are skipped until the next pass.
					if (!retry && string.Compare(vceSurf.Name, uniqueName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						i++;
						uniqueName	= baseName + string.Format("({0})", i);
						retry		= true;
					}
				}
			} while (retry);

			// NoDuplication means uniqueName equals baseName; any other value says where the first
			// clash was found.
			return duplication;
		}
	}
}
