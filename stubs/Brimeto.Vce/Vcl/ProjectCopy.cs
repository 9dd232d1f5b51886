// Stand-in for the host CAD framework: the objects a project copy (VCL import) meets. The project's
// unique objects (containers and settings, created on first call under a fixed serial number), the
// named styles the copy matches by name, the VCL raw-data block, the project boundary, the external
// services (CIS) settings and plan sets. Types the copy only tests for are declared without members.
using System;
using System.Collections;
using System.Linq;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Interfaces.Client;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Core.Components
{
    public partial class EntityContainerBase
    {
        /// <summary>
        /// The first member of the type whose name (case ignored) is this one, or null.
        /// </summary>
        internal T Named<T>(Func<T, string> name, string value) where T : class
        {
            return this.OfType<T>().FirstOrDefault(m => string.Equals(name(m), value, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class FilePropertiesContainer : EntityContainerBase
    {
        public static FilePropertiesContainer ProvideFilePropertiesContainer(Project project)
        {
            return project.Provide<FilePropertiesContainer>();
        }
    }

    public partial class MediaFolderContainer : EntityContainerBase
    {
        public static MediaFolderContainer ProvideMediaFolderContainer(Project project)
        {
            return project.Provide<MediaFolderContainer>();
        }
    }

    /// <summary>
    /// The project's section boundaries (one instance per project).
    /// </summary>
    public partial class SectionBoundaryContainer : EntityContainerBase
    {
        public static SectionBoundaryContainer ProvideSectionBoundaryContainer(Project project)
        {
            return project.Provide<SectionBoundaryContainer>();
        }
    }

    public partial class LayerGroup : SnapInTransact
    {
        public string Name { get; set; }
    }

    public partial class LayerGroupCollection : EntityContainerBase
    {
        public static LayerGroupCollection GetLayerGroupCollection(Project project, bool create)
        {
            return create ? project.Provide<LayerGroupCollection>() : project.Entities.OfType<LayerGroupCollection>().FirstOrDefault();
        }
    }

    public partial class TextStyle
    {
        /// <summary>
        /// The style's Name.
        /// </summary>
        public string StyleName
        {
            get { return Name; }
            set { Name = value; }
        }
    }

    /// <summary>
    /// The project's text styles (the stand-in keeps them in the project).
    /// </summary>
    public partial class TextStyleCollection : EntityContainerBase
    {
        public TextStyle GetTextStyle(string name)
        {
            return OwnerProject.Entities.OfType<TextStyle>().FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class DimensionStyle : SnapInTransact
    {
        public string StyleName { get; set; }
    }

    public partial class DimensionStyleCollection : EntityContainerBase
    {
        public DimensionStyle GetDimensionStyle(string name)
        {
            return Named<DimensionStyle>(s => s.StyleName, name);
        }
    }

    public partial class LineLabelStyle : SnapInTransact
    {
        public string Name { get; set; }
    }

    public partial class PointLabelStyle : SnapInTransact
    {
        public string Name { get; set; }
    }

    public partial class PolygonLabelStyle : SnapInTransact
    {
        public string Name { get; set; }
    }

    public partial class LabelStyleCollection : EntityContainerBase
    {
        public LineLabelStyle GetLineLabelStyle(string name)
        {
            return Named<LineLabelStyle>(s => s.Name, name);
        }

        public PointLabelStyle GetPointLabelStyle(string name)
        {
            return Named<PointLabelStyle>(s => s.Name, name);
        }

        public PolygonLabelStyle GetPolygonLabelStyle(string name)
        {
            return Named<PolygonLabelStyle>(s => s.Name, name);
        }
    }

    public partial class LineLabelTableStyle : SnapInTransact
    {
        public string StyleName { get; set; }
    }

    public partial class PointLabelTableStyle : SnapInTransact
    {
        public string StyleName { get; set; }
    }

    public partial class PolygonLabelTableStyle : SnapInTransact
    {
        public string StyleName { get; set; }
    }

    public partial class LabelTableStyleCollection : EntityContainerBase
    {
        public LineLabelTableStyle GetLineLabelTableStyle(string name)
        {
            return Named<LineLabelTableStyle>(s => s.StyleName, name);
        }

        public PointLabelTableStyle GetPointLabelTableStyle(string name)
        {
            return Named<PointLabelTableStyle>(s => s.StyleName, name);
        }

        public PolygonLabelTableStyle GetPolygonLabelTableStyle(string name)
        {
            return Named<PolygonLabelTableStyle>(s => s.StyleName, name);
        }
    }

    public partial class SymbolCollection : EntityContainerBase
    {
        public SurveyCAD.ProjectSymbol this[string name]
        {
            get { return Named<SurveyCAD.ProjectSymbol>(s => s.SymbolName, name); }
        }
    }

    public partial class BlockView : EntityContainerBase
    {
        public string Name { get; set; }
    }

    public partial class BlockCollection : EntityContainerBase
    {
        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public ISnapIn this[string name]
        {
            get { return Named<BlockView>(b => b.Name, name); }
        }
    }
}

namespace Brimeto.Vce.SurveyCAD
{
    public partial class ProjectSymbol : SnapInTransact
    {
        public string SymbolName { get; set; }
    }
}

namespace Brimeto.Vce.Coordinates
{
    public partial class PointCollection : EntityContainerBase
    {
        public static PointCollection ProvidePointCollection(Project project)
        {
            return project.Provide<PointCollection>();
        }
    }
}

namespace Brimeto.Vce.Gem
{
    public partial class ConstructionMaterialCollection : EntityContainerBase
    {
    }

    public static partial class TakeoffSettings
    {
        public static ConstructionMaterialCollection ProvideConstructionMaterialCollection(Project project)
        {
            return project.Provide<ConstructionMaterialCollection>();
        }
    }
}

namespace Brimeto.Vce.Alignment
{
    public partial class SurfaceSliceView : EntityContainerBase
    {
        public static SurfaceSliceView ProvideUniqueInstance(Project project)
        {
            return project.Provide<SurfaceSliceView>();
        }
    }
}

namespace Brimeto.Vce.Alignment.RoadIntersection2
{
    public partial class RoadIntersectionUpmostContainer : EntityContainerBase
    {
        public static RoadIntersectionUpmostContainer ProvideObject(Project project)
        {
            return project.Provide<RoadIntersectionUpmostContainer>();
        }
    }
}

namespace Brimeto.Vce.Piling
{
    public partial class PileType : SnapInTransact
    {
        public string Name { get; set; }

        public static PileTypeCollection ProvidePileTypeCollection(Project project)
        {
            return project.Provide<PileTypeCollection>();
        }
    }

    public partial class PileTypeCollection : EntityContainerBase
    {
    }
}

namespace Brimeto.Vce.Utility
{
    public partial class InspectionCollection : EntityContainerBase
    {
        public static InspectionCollection ProvideInspectionCollection(Project project)
        {
            return project.Provide<InspectionCollection>();
        }
    }

    public partial class InspectionCriteriaCollection : EntityContainerBase
    {
        public string Name { get; set; }
    }

    public partial class InspectionCriteria : SnapInTransact
    {
        public string Question { get; set; }

        public string PipeProperty { get; set; }

        public string NodeProperty { get; set; }
    }

    /// <summary>
    /// An inspection in the world view; Criteria is the serial number of the inspection criteria it answers.
    /// </summary>
    public partial class Inspection : SnapInTransact
    {
        public uint Criteria { get; set; }
    }
}

namespace Brimeto.Vce.Corridor
{
    public partial class CorridorStrata : SnapInTransact
    {
    }

    public partial class CorridorBoringLogCollection : EntityContainerBase
    {
        public static CorridorBoringLogCollection ProvideCorridorBoringLogCollection(Project project)
        {
            return project.Provide<CorridorBoringLogCollection>();
        }
    }

    public partial class Level : SnapInTransact
    {
        public string Name { get; set; }

        public LevelContainer Container
        {
            get { return (LevelContainer)Site; }
        }
    }

    /// <summary>
    /// The corridor levels; DefaultSerialNumber is the default level's.
    /// </summary>
    public partial class LevelContainer : EntityContainerBase
    {
        public uint DefaultSerialNumber { get; set; }

        public Level Default
        {
            get { return OwnerProject.Lookup(DefaultSerialNumber) as Level; }
        }

        public static LevelContainer ProvideLevelContainer(Project project)
        {
            return project.Provide<LevelContainer>();
        }
    }
}

namespace Brimeto.Vce.Data.Construction
{
    /// <summary>
    /// The raw-data record of an imported VCL file.
    /// </summary>
    public partial class VclDataBlock : RawData.RawDataBlock
    {
    }

    public enum BoundaryType
    {
        Standard,
        ProjectEntity
    }

    public partial class Boundary
    {
        public BoundaryType TypeBoundary { get; set; }

        /// <summary>
        /// The serial number of the project's project boundary, or 0.
        /// </summary>
        public static uint GetProjectBoundary(Project project)
        {
            Boundary boundary = ((WorldView)project.GetMemberContainer()).OfType<Boundary>().FirstOrDefault(b => b.TypeBoundary == BoundaryType.ProjectEntity);
            return boundary == null ? 0 : boundary.SerialNumber;
        }
    }
}

namespace Brimeto.Vce.Data.Construction.DynamicCompaction
{
    public partial class DynamicCompaction : EntityContainerBase
    {
        public static DynamicCompaction GetDynamicCompactionCollection(Project project, bool create)
        {
            return create ? project.Provide<DynamicCompaction>() : project.Entities.OfType<DynamicCompaction>().FirstOrDefault();
        }
    }
}

namespace Brimeto.Vce.Data.Construction.Settings
{
    /// <summary>
    /// The project's link to the CIS service; an empty ProjectID means none.
    /// </summary>
    public partial class CisSettings
    {
        public string ProjectID { get; set; } = string.Empty;

        public string ProjectName { get; set; } = string.Empty;
    }

    public partial class ExternalServicesSettings : SnapInTransact
    {
        public CisSettings Cis { get; set; } = new CisSettings();

        public static ExternalServicesSettings Get(Project project)
        {
            return project.Provide<ExternalServicesSettings>();
        }
    }
}

namespace Brimeto.Vce.PlanSet
{
    public partial class PlanSetSheetViews : EntityContainerBase
    {
    }

    public partial class PlanSetSheetView : EntityContainerBase
    {
        public static PlanSetSheetViews GetPlanSetContainer(Project project)
        {
            return project.Provide<PlanSetSheetViews>();
        }
    }
}

namespace Brimeto.Vce.Core.Features
{
    using Brimeto.Vce.Interfaces.Feature;
    using Brimeto.Vce.Interfaces.FeatureCoding;
    using Brimeto.Vce.Interfaces.FeatureDefinitions;

    /// <summary>
    /// The project's feature coding settings; the stand-in holds no feature library.
    /// </summary>
    public partial class FeatureSettings : SnapInTransact
    {
        public IFeatureCodeManager FeatureCodeManager { get; set; }

        public IFeatureManager FeatureManager { get; set; }

        public IFeatureDefinitionBlock FeatureDefinitionBlock { get; set; }

        public IFeatureDefinitionBlockContainer FeatureDefinitionBlockContainer { get; set; }
    }
}

namespace Brimeto.Vce.Interfaces.Feature
{
    public partial interface IFeatureManager : ISnapIn
    {
    }
}

namespace Brimeto.Vce.Interfaces.FeatureCoding
{
    public partial interface IFeatureCodeManager : ISnapIn
    {
    }
}

namespace Brimeto.Vce.Interfaces.FeatureDefinitions
{
    public partial interface IFeatureDefinitionBlockContainer : ISnapIn, IEnumerable
    {
        IFeatureDefinitionBlock Add();
    }

    public partial interface IFeatureDefinitionBlock : ISnapIn
    {
        IFeatureDefinitionContainer FeatureDefinitions { get; }
    }

    public partial interface IFeatureDefinitionContainer
    {
        IFeatureDefinition Lookup(string code);
    }

    public partial interface IFeatureDefinition : ISnapIn
    {
        string Code { get; }

        IAttributeDefinitionContainer AttributeDefinitions { get; }
    }

    public partial interface IAttributeDefinitionContainer
    {
        bool ContainsName(string name);

        IAttributeDefinition this[string name] { get; }
    }

    public partial interface IAttributeDefinition : ISnapIn
    {
    }

    public partial interface ILineDefinition : ISnapIn
    {
        string Name { get; }

        ILineDefinitionContainer Container { get; }
    }

    public partial interface ILineDefinitionContainer : ISnapIn
    {
        bool ContainsName(string name);

        ILineDefinition this[string name] { get; }
    }
}

namespace Brimeto.Vce.FeatureDefinitions
{
    using Brimeto.Vce.Interfaces.FeatureDefinitions;

    public partial class AttributeDefinition : SnapInTransact, IAttributeDefinition
    {
        public string Name { get; set; }

        public IFeatureDefinition Container
        {
            get { return Site as IFeatureDefinition; }
        }
    }
}
