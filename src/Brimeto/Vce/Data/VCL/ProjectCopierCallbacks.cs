/*
 * Decides, for each source entity a project copy cannot match on its own, which target-project
 * entity stands for it. MissingMatchCallback runs a fixed chain of TryMatch helpers. The first
 * helper that recognises the entity's type returns true and stops the chain, having done one of
 * three things: assigned an existing target entity through AssignMatch, scheduled a copy through
 * ScheduleDuplication, or left the entity unresolved. Helpers reach target counterparts through
 * the target concordance, whose numbered slots the code reads as the target Project and its shared
 * collections; GetMappedId translates the serials of already-matched source containers. Entities
 * no helper claims are duplicated, unless the target transaction collector is null.
 */
using System;
using System.ComponentModel;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Features;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.Feature;
using Brimeto.Vce.Interfaces.FeatureCoding;
using Brimeto.Vce.Interfaces.FeatureDefinitions;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Data.VCL
{
  public static partial class ProjectCopierCallbacks
  {
    /// <summary>
    /// Order decides the outcome. TryMatchFixedSerial runs first, so an entity with a serial below
    /// 1024 is matched by serial whatever its type, and the type-specific helpers only see higher
    /// serials. A helper returning false only means the type was not its own. Helpers above the
    /// collector check run in every case; those below it run only when a target transaction
    /// collector exists.
    /// </summary>
    public static void MissingMatchCallback(IMissingMatchDelegateArgs args)
    {
      if(TryMatchFixedSerial(args))
        return;
      if(TryMatchPointCollection(args))
        return;
      if(TryMatchProjectSymbol(args))
        return;
      if(TryMatchLayer(args))
        return;
      if(TryMatchSectionBoundary(args))
        return;
      if(TryMatchTextStyle(args))
        return;
      if(TryMatchDimensionStyle(args))
        return;
      if(TryMatchLineLabelStyle(args))
        return;
      if(TryMatchPointLabelStyle(args))
        return;
      if(TryMatchPolygonLabelStyle(args))
        return;
      if(TryMatchLineLabelTableStyle(args))
        return;
      if(TryMatchPointLabelTableStyle(args))
        return;
      if(TryMatchPolygonLabelTableStyle(args))
        return;
      if(TryMatchMaterialContainer(args))
        return;
      if(TryMatchPlanSetSheetViews(args))
        return;
      if(TryMatchLineStyleCollection(args))
        return;
      if(TryMatchLineStyle(args))
        return;
      if(TryMatchSurfaceSliceView(args))
        return;
      if(TryMatchFilePropertiesContainer(args))
        return;
      if(TryMatchMediaFolderContainer(args))
        return;
      if(TryMatchRawDataContainer(args))
        return;
      if(TryMatchPileTypeCollection(args))
        return;
      if(TryMatchPileType(args))
        return;
      if(TryMatchInspectionContainer(args))
        return;
      if(TryMatchInspectionType(args))
        return;
      if(TryMatchBlockName(args))
        return;
      if(TryMatchRoadIntersectionUpmostContainer(args))
        return;

      // These corridor, compaction and layer group helpers still sit above the collector check, so
      // their entities are resolved even when no target transaction collector exists.
      if(TryMatchCorridorStrata(args))
        return;
      if(TryMatchCorridorBoringLogCollection(args))
        return;
      if(TryMatchDynamicCompactionCollection(args))
        return;
      if(TryMatchLayerGroupCollection(args))
        return;
      if(TryMatchLayerGroup(args))
        return;

      // At the time of the paper edition export, the target transaction collector
      // is null (it will be replaced by the matcher for the paper edition).  So we skip the container/type matching.
      // 1) If the the collector is called back with a valid area, we want it to go ahead and do everything it would normally do.
      // 2) If the collector is called back with null, we just want to skip all features and label codes that are project-based.
      if (args.TargetTransactionCollector == null)
        return;

      //Feature code elements hook up to levels, which are component-element mixes and must be exported before the feature code elements
      if(TryMatchLevel(args))
        return;
      if(TryMatchLevelContainer(args))
        return;

      if(TryMatchCorridorCodeContainer(args))
        return;
      if(TryMatchCorridorCode(args))
        return;

      if(TryMatchFeatureCodeManager(args))
        return;
      if(TryMatchFeatureManager(args))
        return;

      if(TryMatchFeatureDefinitionBlockContainer(args))
        return;
      if(TryMatchFeatureDefinitionBlock(args))
        return;
      if(TryMatchFeatureDefinition(args))
        return;
      if(TryMatchLineDefinition(args))
        return;
      if(TryMatchAttributeDefinition(args))
        return;

      //if we make it this far, duplicate the entity at the transfer stage
      args.ScheduleDuplication();
    }

    /// <summary>
    /// Raw data containers are never copied. They map to the container that the target Project
    /// (concordance slot 1) provides, so copied raw data lands in the target's own container.
    /// </summary>
    private static bool TryMatchRawDataContainer(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is RawData.RawDataContainer))
        return false;

      Project projOut = args.TargetConcordance[1] as Project;
      args.AssignMatch(RawData.RawDataContainer.ProvideRawDataContainer(projOut));
      return true;
    }

    /// <summary>
    /// Same pattern as TryMatchRawDataContainer: the file properties container maps to the target
    /// project's counterpart instead of being duplicated.
    /// </summary>
    private static bool TryMatchFilePropertiesContainer(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is FilePropertiesContainer))
        return false;

      Project proj = args.TargetConcordance[1] as Project;
      args.AssignMatch(FilePropertiesContainer.ProvideFilePropertiesContainer(proj));
      return true;
    }

    /// <summary>
    /// The slice view maps to the instance ProvideUniqueInstance returns for the target project, so
    /// no second view is created.
    /// </summary>
    private static bool TryMatchSurfaceSliceView(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is Alignment.SurfaceSliceView))
        return false;

      Project proj = args.TargetConcordance[1] as Project;
      args.AssignMatch(Alignment.SurfaceSliceView.ProvideUniqueInstance(proj));
      return true;
    }

    /// <summary>
    /// The master line style collection is a mandatory member container of the target project. It
    /// is fetched by its key and cast to ISnapIn so AssignMatch accepts it.
    /// </summary>
    private static bool TryMatchLineStyleCollection(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is LineStyleCollection)
      {
        Project proj = (Project)args.TargetConcordance[1];
        args.AssignMatch((ISnapIn)proj.GetMemberContainer(MandatoryContainers.MASTER_LINE_STYLE_COLLECTION));
        return true;
      }
      return false;
    }

    /// <summary>
    /// The construction material collection maps to the one TakeoffSettings provides for the target
    /// project.
    /// </summary>
    private static bool TryMatchMaterialContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Gem.ConstructionMaterialCollection)
      {
        Project proj = (Project)args.TargetConcordance[1];
        args.AssignMatch(Gem.TakeoffSettings.ProvideConstructionMaterialCollection(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// Layers match by name against the LayerCollection in concordance slot 6. A source layer whose
    /// name the target lacks is duplicated, so it arrives as a new layer. Both outcomes return true
    /// and end the chain.
    /// </summary>
    private static bool TryMatchLayer(IMissingMatchDelegateArgs args)
    {
      Layer layer = args.SourceEntity as Layer;
      if(layer == null)
        return false;

      LayerCollection masterLayers = args.TargetConcordance[6] as LayerCollection;
      Layer masterLayer = masterLayers.GetLayer(layer.Name);
      if(masterLayer != null)
        args.AssignMatch(masterLayer);
      else
        args.ScheduleDuplication();

      return true;
    }

    /// <summary>
    /// Passes true to GetLayerGroupCollection, the same call TryMatchLayerGroup makes, so a
    /// collection and its groups resolve against one target collection.
    /// </summary>
    private static bool TryMatchLayerGroupCollection(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is LayerGroupCollection))
        return false;
      Project proj = args.TargetConcordance[1] as Project;
      args.AssignMatch(LayerGroupCollection.GetLayerGroupCollection(proj, true));
      return true;
    }

    /// <summary>
    /// Scans the target layer group collection for the first group whose name equals the source
    /// group's, ignoring case under the current culture. For example, source "Survey" matches
    /// target "SURVEY". Members that are not LayerGroup are skipped, and no hit means duplication.
    /// </summary>
    private static bool TryMatchLayerGroup(IMissingMatchDelegateArgs args)
    {
      LayerGroup lg = args.SourceEntity as LayerGroup;
      if(lg == null)
        return false;

      Project proj = args.TargetConcordance[1] as Project;
      LayerGroupCollection lgc= LayerGroupCollection.GetLayerGroupCollection(proj, true);

      foreach(ISnapIn l in lgc)
      {
        LayerGroup l2 = l as LayerGroup;
        if(l2 != null && string.Compare(l2.Name, lg.Name, true) == 0)
        {
          args.AssignMatch(l);
          return true;
        }
      }

      args.ScheduleDuplication();
      return true;
    }


    /// <summary>
    /// Text styles match by StyleName within the TextStyleCollection in slot 3. The dimension,
    /// label and label table style helpers below follow the same lookup-or-duplicate shape,
    /// differing only in slot and key.
    /// </summary>
    private static bool TryMatchTextStyle(IMissingMatchDelegateArgs args)
    {
      TextStyle ts = args.SourceEntity as TextStyle;
      if(ts == null)
      {
        return false;
      }
      
      TextStyleCollection tsc = args.TargetConcordance[3] as TextStyleCollection;
      TextStyle matchingTextStyle = tsc.GetTextStyle(ts.StyleName);
      if(matchingTextStyle != null)
        args.AssignMatch(matchingTextStyle);
      else
        args.ScheduleDuplication();

      return true;
    }

    /// <summary>
    /// Dimension styles use slot 29 and key on StyleName.
    /// </summary>
    private static bool TryMatchDimensionStyle(IMissingMatchDelegateArgs args)
    {
      DimensionStyle dim = args.SourceEntity as DimensionStyle;
      if(dim == null)
      {
        return false;
      }

      DimensionStyleCollection dsc = args.TargetConcordance[29] as DimensionStyleCollection;
      DimensionStyle matchingStyle = dsc.GetDimensionStyle(dim.StyleName);
      if(matchingStyle != null)
        args.AssignMatch(matchingStyle);
      else
        args.ScheduleDuplication();

      return true;
    }

    /// <summary>
    /// The three label style helpers share the LabelStyleCollection in slot 28 and key on Name, not
    /// StyleName.
    /// </summary>
    private static bool TryMatchLineLabelStyle(IMissingMatchDelegateArgs args)
    {
      LineLabelStyle lls = args.SourceEntity as LineLabelStyle;
      if(lls == null)
        return false;

      LabelStyleCollection lsc = args.TargetConcordance[28] as LabelStyleCollection;
      LineLabelStyle targetLabelStyle = lsc.GetLineLabelStyle(lls.Name);
      if(targetLabelStyle != null)
        args.AssignMatch(targetLabelStyle);
      else
        args.ScheduleDuplication();
      return true;
    }

    private static bool TryMatchPointLabelStyle(IMissingMatchDelegateArgs args)
    {
      PointLabelStyle pts = args.SourceEntity as PointLabelStyle;
      if(pts == null)
        return false;

      LabelStyleCollection lsc = args.TargetConcordance[28] as LabelStyleCollection;
      PointLabelStyle targetLabelStyle = lsc.GetPointLabelStyle(pts.Name);
      if(targetLabelStyle != null)
        args.AssignMatch(targetLabelStyle);
      else
        args.ScheduleDuplication();

      return true;
    }

    private static bool TryMatchPolygonLabelStyle(IMissingMatchDelegateArgs args)
    {
      PolygonLabelStyle pls = args.SourceEntity as PolygonLabelStyle;
      if(pls == null)
        return false;

      LabelStyleCollection lsc = args.TargetConcordance[28] as LabelStyleCollection;
      PolygonLabelStyle targetLabelStyle = lsc.GetPolygonLabelStyle(pls.Name); 
      if(targetLabelStyle != null)
        args.AssignMatch(targetLabelStyle);
      else
        args.ScheduleDuplication();

      return true;
    }


    /// <summary>
    /// The three label table style helpers share the LabelTableStyleCollection in slot 31 and key
    /// on StyleName.
    /// </summary>
    private static bool TryMatchLineLabelTableStyle(IMissingMatchDelegateArgs args)
    {
      LineLabelTableStyle lls = args.SourceEntity as LineLabelTableStyle;
      if(lls == null)
        return false;

      LabelTableStyleCollection lsc = args.TargetConcordance[31] as LabelTableStyleCollection;
      LineLabelTableStyle targetLabelTableStyle = lsc.GetLineLabelTableStyle(lls.StyleName);
      if(targetLabelTableStyle != null)
        args.AssignMatch(targetLabelTableStyle);
      else
        args.ScheduleDuplication();
      return true;
    }

    private static bool TryMatchPointLabelTableStyle(IMissingMatchDelegateArgs args)
    {
      PointLabelTableStyle pts = args.SourceEntity as PointLabelTableStyle;
      if(pts == null)
        return false;

      LabelTableStyleCollection lsc = args.TargetConcordance[31] as LabelTableStyleCollection;
      PointLabelTableStyle targetLabelTableStyle = lsc.GetPointLabelTableStyle(pts.StyleName);
      if(targetLabelTableStyle != null)
        args.AssignMatch(targetLabelTableStyle);
      else
        args.ScheduleDuplication();

      return true;
    }

    private static bool TryMatchPolygonLabelTableStyle(IMissingMatchDelegateArgs args)
    {
      PolygonLabelTableStyle pls = args.SourceEntity as PolygonLabelTableStyle;
      if(pls == null)
        return false;

      LabelTableStyleCollection lsc = args.TargetConcordance[31] as LabelTableStyleCollection;
      PolygonLabelTableStyle targetLabelStyle = lsc.GetPolygonLabelTableStyle(pls.StyleName); 
      if(targetLabelStyle != null)
        args.AssignMatch(targetLabelStyle);
      else
        args.ScheduleDuplication();

      return true;
    }


    /// <summary>
    /// Symbols are looked up through the SymbolCollection indexer in slot 5 by SymbolName. A null
    /// result from the indexer leads to duplication.
    /// </summary>
    private static bool TryMatchProjectSymbol(IMissingMatchDelegateArgs args)
    {
      SurveyCAD.ProjectSymbol sym = args.SourceEntity as SurveyCAD.ProjectSymbol;
      if(sym == null)
      {
        return false;
      }

      SymbolCollection sc = args.TargetConcordance[5] as SymbolCollection;
      SurveyCAD.ProjectSymbol matchingSym = sc[sym.SymbolName];
      if(matchingSym != null)
        args.AssignMatch(matchingSym);
      else
        args.ScheduleDuplication();

      return true;
    }

    /// <summary>
    /// The explicit cast throws InvalidCastException if slot 1 holds something other than a
    /// Project, where the as-casts in other helpers would yield null.
    /// </summary>
    private static bool TryMatchPointCollection(IMissingMatchDelegateArgs args)
    {
      if(!(args.SourceEntity is Coordinates.PointCollection))
        return false;
      Project proj = (Project)args.TargetConcordance[1];
      args.AssignMatch(Coordinates.PointCollection.ProvidePointCollection(proj));
      return true;
    }

    /// <summary>
    /// Feature code managers and feature managers are never duplicated. Each maps to the one owned
    /// by the target FeatureSettings, read from slot 18.
    /// </summary>
    private static bool TryMatchFeatureCodeManager(IMissingMatchDelegateArgs args)
    {
      IFeatureCodeManager src = args.SourceEntity as IFeatureCodeManager;
      if(src == null)
        return false;

      FeatureSettings targetFeatureSettings = args.TargetConcordance[18] as FeatureSettings;
      args.AssignMatch(targetFeatureSettings.FeatureCodeManager);
      return true;
    }

    private static bool TryMatchFeatureManager(IMissingMatchDelegateArgs args)
    {
      IFeatureManager src = args.SourceEntity as IFeatureManager;
      if(src == null)
        return false;

      FeatureSettings targetFeatureSettings = args.TargetConcordance[18] as FeatureSettings;
      args.AssignMatch(targetFeatureSettings.FeatureManager);
      return true;
    }

    /// <summary>
    /// Every source block maps to the target's current FeatureDefinitionBlock. When there is none,
    /// the first block in the target container becomes current, or a new block is added if the
    /// container is empty. This writes to the target settings, and TryMatchFeatureDefinition later
    /// reads that same FeatureDefinitionBlock property.
    /// </summary>
    private static bool TryMatchFeatureDefinitionBlock(IMissingMatchDelegateArgs args)
    {
      IFeatureDefinitionBlock src = args.SourceEntity as IFeatureDefinitionBlock;
      if(src == null)
      {
        return false;
      }

      FeatureSettings tgtFeatureSettings = args.TargetConcordance[18] as FeatureSettings;
      IFeatureDefinitionBlock tgtBlock =  tgtFeatureSettings.FeatureDefinitionBlock;
      // if no blocks are in the project, use the first one available.
      if (tgtBlock == null)
      {
        foreach (IFeatureDefinitionBlock fdb in tgtFeatureSettings.FeatureDefinitionBlockContainer)
        {
          // Only the first enumerated block is wanted, hence the immediate break.
          tgtBlock = fdb;
          break;
        }
        if (tgtBlock == null)
          tgtBlock = tgtFeatureSettings.FeatureDefinitionBlockContainer.Add();
        tgtFeatureSettings.FeatureDefinitionBlock = tgtBlock;
      }
      args.AssignMatch(tgtBlock);
      return true;
    }

    private static bool TryMatchFeatureDefinitionBlockContainer(IMissingMatchDelegateArgs args)
    {
      IFeatureDefinitionBlockContainer src = args.SourceEntity as IFeatureDefinitionBlockContainer;
      if(src == null)
      {
        return false;
      }

      FeatureSettings targetFeatureSettings = args.TargetConcordance[18] as FeatureSettings;
      args.AssignMatch(targetFeatureSettings.FeatureDefinitionBlockContainer);
      return true;
    }

    /// <summary>
    /// Definitions match by Code within the target's current block, and a missing code is
    /// duplicated. If a code is found but the target definition's runtime type differs from the
    /// source's, the method returns true with neither a match nor a duplication. This call then
    /// leaves the entity unresolved and still stops the chain.
    /// </summary>
    private static bool TryMatchFeatureDefinition(IMissingMatchDelegateArgs args)
    {
      IFeatureDefinition src = args.SourceEntity as IFeatureDefinition;
      if(src == null)
      {
        return false;
      }

      FeatureSettings targetFeatureSettings = args.TargetConcordance[18] as FeatureSettings;
      IFeatureDefinition match = targetFeatureSettings.FeatureDefinitionBlock.FeatureDefinitions.Lookup(src.Code);
      if(match == null)
      {
        args.ScheduleDuplication();
        return true;
      }

      if(src.GetType() != match.GetType())
        return true;

      args.AssignMatch(match);
      return true;
    }

    private static bool TryMatchLineDefinition(IMissingMatchDelegateArgs args)
    {
      ILineDefinition src = args.SourceEntity as ILineDefinition;
      if(src == null)
      {
        return false;
      }

      // The source container's serial is translated with GetMappedId and looked up in the target
      // concordance. If the container has no target counterpart yet, the method returns true
      // without resolving. Otherwise the line definition matches by Name within that container or
      // is duplicated.
      uint mappedID = args.GetMappedId(src.Container.SerialNumber);
      ILineDefinitionContainer targetLineDefinitionContainer = args.TargetConcordance.Lookup(mappedID) as ILineDefinitionContainer;
      if(targetLineDefinitionContainer == null)
        return true;   // Try again later

      else if(targetLineDefinitionContainer.ContainsName(src.Name))
        args.AssignMatch(targetLineDefinitionContainer[src.Name]);
      else
        args.ScheduleDuplication();

      return true;
    }

    private static bool TryMatchAttributeDefinition(IMissingMatchDelegateArgs args)
    {
      FeatureDefinitions.AttributeDefinition src = args.SourceEntity as FeatureDefinitions.AttributeDefinition;
      if(src == null)
      {
        return false;
      }

      // Three cases return true without assigning or duplicating: the owning feature definition
      // has no target counterpart yet, the target definition has no attribute of this Name, or the
      // attribute found has a different runtime type. Unlike line definitions, an attribute with
      // an unknown name is never duplicated here.
      uint mappedID = args.GetMappedId((src.Container).SerialNumber);
      IFeatureDefinition targetFeatureDefinition = args.TargetConcordance.Lookup(mappedID) as IFeatureDefinition;
      if(targetFeatureDefinition == null)
        return true; //try again later

      IAttributeDefinition targetAttributeDefinition;
      if(!targetFeatureDefinition.AttributeDefinitions.ContainsName(src.Name))
        return true;  // Try again later

      targetAttributeDefinition = targetFeatureDefinition.AttributeDefinitions[src.Name];
      if(targetAttributeDefinition.GetType() != src.GetType())
      {
        return true;  // Try again later, just in case the actual type should also have been accommodated
      }
      args.AssignMatch(targetAttributeDefinition);
      return true;
    }

    /// <summary>
    /// Serials 0 to 1023 are treated as reserved. The entity maps to whatever the target
    /// concordance holds at the same serial; for example, source serial 18 maps to target slot 18,
    /// the slot the feature helpers read as FeatureSettings. This is why the numbered slots used
    /// elsewhere never reach the type-specific helpers. Serials of 1024 or more return false and
    /// fall through.
    /// </summary>
    private static bool TryMatchFixedSerial(IMissingMatchDelegateArgs args)
    {
      uint origSerial = args.SourceEntity.SerialNumber;
      const uint KReservedSerials = 1024;
      if(origSerial < KReservedSerials)
      {
        args.AssignMatch(args.TargetConcordance[origSerial]);
        return true;
      }
      return false;
    }


    /// <summary>
    /// Same pattern as the other containers: the corridor code container maps to the one provided
    /// for the target project.
    /// </summary>
    private static bool TryMatchCorridorCodeContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Corridor.CodeContainer)
      {
        Project projOut = args.TargetConcordance[1] as Project;
        args.AssignMatch(Corridor.CodeContainer.ProvideCodeContainer(projOut));
        return true;
      }
      return false;
    }

    /// <summary>
    /// Corridor codes match by TemplateLabel through the indexer of the target's code container. A
    /// null result means the label is new to the target, and the code is duplicated.
    /// </summary>
    private static bool TryMatchCorridorCode(IMissingMatchDelegateArgs args)
    {
      Corridor.Code source = args.SourceEntity as Corridor.Code;
      if (source == null)
        return false;

      Corridor.Code target = Corridor.CodeContainer.ProvideCodeContainer((Project)args.TargetConcordance[1])[source.TemplateLabel];
      if (target != null)
        args.AssignMatch(target);
      else
        args.ScheduleDuplication();

      return true;
    }

    /// <summary>
    /// Strata are always duplicated and never matched to an existing target entity. Returning true
    /// also keeps them from reaching later helpers.
    /// </summary>
    private static bool TryMatchCorridorStrata(IMissingMatchDelegateArgs args)
    {
       if(args.SourceEntity is Corridor.CorridorStrata)
      {
        args.ScheduleDuplication();
        return true;
      }
       return false;
    }

    /// <summary>
    /// The boring log collection maps to the one provided for the target project, so copied logs
    /// join it.
    /// </summary>
    private static bool TryMatchCorridorBoringLogCollection(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Corridor.CorridorBoringLogCollection)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(Corridor.CorridorBoringLogCollection.ProvideCorridorBoringLogCollection(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// The plan set sheet view container maps to the one PlanSetSheetView.GetPlanSetContainer
    /// returns for the target project.
    /// </summary>
    private static bool TryMatchPlanSetSheetViews(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is PlanSet.PlanSetSheetViews)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(PlanSet.PlanSetSheetView.GetPlanSetContainer(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// The level container maps to the target's, the same container TryMatchLevel searches.
    /// </summary>
    private static bool TryMatchLevelContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Corridor.LevelContainer)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(Corridor.LevelContainer.ProvideLevelContainer(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// A source level that is its container's default maps to the target's default level when one
    /// exists. Otherwise levels match by exact, case-sensitive invariant-culture name. A name hit
    /// on the target's default level is duplicated instead of matched: a non-default source level
    /// named like the target default, say "default", becomes a new level rather than merging into
    /// it. No hit also means duplication.
    /// </summary>
    private static bool TryMatchLevel(IMissingMatchDelegateArgs args)
    {
      Corridor.Level level = args.SourceEntity as Corridor.Level;
      if(level == null)
        return false;

      Corridor.LevelContainer levelContainer = Corridor.LevelContainer.ProvideLevelContainer((Project)args.TargetConcordance[1]);
      if(level.Container.DefaultSerialNumber == level.SerialNumber)
      {
        Corridor.Level defaultLevel = levelContainer.Default;
        if(defaultLevel != null)
        {
          args.AssignMatch(defaultLevel);
          return true;
        }
      }

      foreach(ISnapIn s in levelContainer)
      {
        Corridor.Level lvl = s as Corridor.Level;
        if(lvl != null && string.Compare(lvl.Name, level.Name, StringComparison.InvariantCulture) == 0)
        {
          if(lvl.SerialNumber == levelContainer.DefaultSerialNumber)  //see Mantis 18027 - Corridor level named "default" changes to "level001" after exporting to another project
            args.ScheduleDuplication();
          else
            args.AssignMatch(lvl);

          return true;
        }
      }

      args.ScheduleDuplication();
      return true;
    }

    /// <summary>
    /// The media folder container maps to the one provided for the target project.
    /// </summary>
    private static bool TryMatchMediaFolderContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is MediaFolderContainer)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(MediaFolderContainer.ProvideMediaFolderContainer(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// Uses PileType.ProvidePileTypeCollection, the same call TryMatchPileType makes, so the
    /// collection and its members resolve against one target collection.
    /// </summary>
    private static bool TryMatchPileTypeCollection(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Piling.PileTypeCollection)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(Piling.PileType.ProvidePileTypeCollection(proj));
        return true;
      }
      return false;
    }

    /// <summary>
    /// A source DynamicCompaction entity maps to what GetDynamicCompactionCollection returns for
    /// the target project when passed true. This helper does no per-item matching.
    /// </summary>
    private static bool TryMatchDynamicCompactionCollection(IMissingMatchDelegateArgs args)
    {
      if (args.SourceEntity is Data.Construction.DynamicCompaction.DynamicCompaction)
      { 
        Project proj = args.TargetConcordance[1] as Project;
        Data.Construction.DynamicCompaction.DynamicCompaction matchingContainer = Data.Construction.DynamicCompaction.DynamicCompaction.GetDynamicCompactionCollection(proj, true);
        args.AssignMatch(matchingContainer);
        return true;
      }
      return false;
    }
    /// <summary>
    /// Returns true unresolved in three cases: the source is not an IProjectEntity, its site is not
    /// a PileTypeCollection, or the target provides no collection. Otherwise it matches the first
    /// target pile type with the same case-sensitive invariant-culture name, or duplicates the
    /// source.
    /// </summary>
    private static bool TryMatchPileType(IMissingMatchDelegateArgs args)
    {
      Piling.PileType pt = args.SourceEntity as Piling.PileType;
      if (pt == null)
        return false;

      IProjectEntity projectEntity = args.SourceEntity as IProjectEntity;
      if (projectEntity == null)
        return true;

      Project proj = args.TargetConcordance[1] as Project;
      Piling.PileTypeCollection pileTypes = Piling.PileType.ProvidePileTypeCollection(proj);

      if (!(projectEntity.GetSite() is Piling.PileTypeCollection) || pileTypes == null)
        return true;

      foreach (ISnapIn mm in pileTypes)
      {
        Piling.PileType pt2 = mm as Piling.PileType;
        if (pt2 != null && string.Compare(pt2.Name, pt.Name, StringComparison.InvariantCulture) == 0)
        {
          args.AssignMatch(mm);
          return true;
        }
      }

      args.ScheduleDuplication();
      return true;
    }

    /// <summary>
    /// Handles two types. The inspection collection maps to the target's. An inspection criteria
    /// collection maps to the target collection member with the same name. A criteria collection
    /// with no name hit returns false, so it continues to the remaining helpers and the final
    /// duplication.
    /// </summary>
    private static bool TryMatchInspectionContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Utility.InspectionCollection)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(Utility.InspectionCollection.ProvideInspectionCollection(proj));
        return true;
      }

      Utility.InspectionCriteriaCollection ic = args.SourceEntity as Utility.InspectionCriteriaCollection;
      if(ic != null)
      {
        Project proj = args.TargetConcordance[1] as Project;
        foreach(ISnapIn mm in Utility.InspectionCollection.ProvideInspectionCollection(proj))
        {
          Utility.InspectionCriteriaCollection ic2 = mm as Utility.InspectionCriteriaCollection;
          if(ic2 != null && string.Compare(ic2.Name, ic.Name, StringComparison.InvariantCulture) == 0)
          {
            args.AssignMatch(mm);
            return true;
          }
        }
      }
       return false;
    }

    /// <summary>
    /// Finds the target criteria collection named like the source criterion's site. Within it, it
    /// looks for a criterion equal on Question (case-sensitive, invariant culture), PipeProperty
    /// and NodeProperty. A criterion not sited in a criteria collection, or whose collection has no
    /// named counterpart in the target, returns true unresolved. A criterion with the same question
    /// but a different PipeProperty finds no match and is duplicated.
    /// </summary>
    private static bool TryMatchInspectionType(IMissingMatchDelegateArgs args)
    { 
      Utility.InspectionCriteria c = args.SourceEntity as Utility.InspectionCriteria;
      if(c == null)
        return false;
      Utility.InspectionCriteriaCollection cs = c.GetSite() as Utility.InspectionCriteriaCollection;
      if(cs == null)
        return true;
      string collName = cs.Name;
      Utility.InspectionCollection ic = Utility.InspectionCollection.ProvideInspectionCollection((Project)args.TargetConcordance[1]);
      Utility.InspectionCriteriaCollection target = null;
      foreach(ISnapIn mm in ic)
      {
        Utility.InspectionCriteriaCollection tmp = mm as Utility.InspectionCriteriaCollection;
        if(tmp != null && string.Compare(tmp.Name, collName, StringComparison.InvariantCulture) == 0)
        {
          target = tmp;
          break;
        }
      }
      if(target == null)
        return true;
      foreach(ISnapIn mm in target)
      {
        Utility.InspectionCriteria tmp = mm as Utility.InspectionCriteria;
        if(tmp != null && string.Compare(c.Question, tmp.Question, StringComparison.InvariantCulture) == 0
           && c.PipeProperty == tmp.PipeProperty
           && c.NodeProperty == tmp.NodeProperty)
          {
            args.AssignMatch(mm);
            return true;
          }

      }
      args.ScheduleDuplication();
       return true;
    }
    
    /// <summary>
    /// Block views match by Name against the BlockCollection in concordance slot 19. The indexer is
    /// only used after Contains confirms the name exists.
    /// </summary>
    private static bool TryMatchBlockName(IMissingMatchDelegateArgs args)
    {
      Core.Components.BlockView src = args.SourceEntity as Core.Components.BlockView;
      if (src == null)
        return false;

      BlockCollection blocks = args.TargetConcordance[19] as BlockCollection;
      if (blocks.Contains(src.Name))
      {
        ISnapIn in_snapin = blocks[src.Name];
        args.AssignMatch(in_snapin);
      }
      else // have to create the block for desitination snap-ins
      {
        args.ScheduleDuplication();
      }
     
      return true;
    }

    /// <summary>
    /// The road intersection top container maps to the object ProvideObject returns for the target
    /// project.
    /// </summary>
    private static bool TryMatchRoadIntersectionUpmostContainer(IMissingMatchDelegateArgs args)
    {
      if(args.SourceEntity is Alignment.RoadIntersection2.RoadIntersectionUpmostContainer)
      {
        Project proj = args.TargetConcordance[1] as Project;
        args.AssignMatch(Alignment.RoadIntersection2.RoadIntersectionUpmostContainer.ProvideObject(proj));
        return true;
      }
      return false;
    }
  }
}
