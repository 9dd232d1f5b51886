// Stand-in for the host CAD framework (Brimeto.Vce.Interfaces.*): the interfaces and enums the
// project's files use. Not the host's code; written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brimeto.Vce.Interfaces.SnapIn
{
    /// <summary>
    /// An entity of a project, known by its serial number.
    /// </summary>
    public partial interface ISnapIn
    {
        uint SerialNumber { get; }
    }

    /// <summary>
    /// A container of entities: Add creates the entity and registers it.
    /// </summary>
    public partial interface IMemberManagement : ISnapIn, IEnumerable
    {
        ISnapIn Add(Type type);

        void Remove(uint serialNumber);
    }

    public partial interface ICollectionOfEntities : IEnumerable
    {
        int Count { get; }

        void CopyTo(ISnapIn[] array, int index);
    }

    public partial interface IProjectEntity
    {
        object GetSite();
    }

    /// <summary>
    /// Container calls made on a container held as ISnapIn.
    /// </summary>
    public static partial class SnapInContainerExtensions
    {
        public static ISnapIn Add(this ISnapIn container, Type type)
        {
            return ((IMemberManagement)container).Add(type);
        }

        public static void Remove(this ISnapIn container, uint serialNumber)
        {
            ((IMemberManagement)container).Remove(serialNumber);
        }
    }

    public enum ImitationTypeCategories
    {
        Model3D
    }

    public enum DTMSharpness
    {
        NotSmoothed,
        Boundary,
        Standout
    }

    public static partial class ICollectionHelpers
    {
        /// <summary>
        /// True when no other entity of the category in the container has this name (case ignored).
        /// </summary>
        public static bool IsUniqueNameInImitationCategory(string name, ImitationTypeCategories category, ISnapIn except, IMemberManagement container)
        {
            foreach (object member in container)
            {
                Gem.Model3D model = member as Gem.Model3D;
                if (model != null && model != except && string.Equals(model.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

namespace Brimeto.Vce.Interfaces.Core
{
    public partial interface ITransactionCollector
    {
    }
}

namespace Brimeto.Vce.Interfaces.Client
{
    using Brimeto.Vce.Interfaces.SnapIn;
    using Brimeto.Vce.Interfaces.Units;

    public partial interface IProject
    {
        IMemberManagement GetMemberContainer(MandatoryContainers container);

        IUnits Units { get; }
    }

    /// <summary>
    /// The project's containers. World, WorldView_MandatoryContainer, BackgroundData and Alignments
    /// are the WorldView's entity set in this stand-in; LayerCollection is Layers.
    /// </summary>
    public enum MandatoryContainers
    {
        WorldView,
        World,
        WorldView_MandatoryContainer,
        BackgroundData,
        Alignments,
        Layers,
        LayerCollection = Layers,
        MASTER_LINE_STYLE_COLLECTION
    }

    public enum CommandGranularity
    {
        MinimalPersistence,
        Year
    }

    public partial interface ITransactionControl
    {
        void AddBeginMark(CommandGranularity granularity, string description);

        void AddEndMark(CommandGranularity granularity);
    }

    public partial interface IViewMember
    {
        System.Drawing.Color Color { get; set; }
    }
}

namespace Brimeto.Vce.Interfaces.Units
{
    /// <summary>
    /// Linear units. LTUnknown is the zero value; the LT* and plain spellings are one value each.
    /// </summary>
    public enum LinearType
    {
        LTUnknown = 0,
        LTMillimeter,
        LTCentimeter,
        LTMeter,
        LTKilometer,
        LTInternationalFoot,
        LTUSSurveyFoot,
        LTInch,
        LTMile,
        Default,
        NotSet,
        Millimeter = LTMillimeter,
        Centimeter = LTCentimeter,
        Meter = LTMeter,
        Kilometer = LTKilometer,
        Foot = LTInternationalFoot,
        USSurveyFoot = LTUSSurveyFoot,
        Inch = LTInch,
        Mile = LTMile
    }

    /// <summary>
    /// Angular units. ATUnknown (= NotSet) is the zero value; ATRadians = Radian.
    /// </summary>
    public enum AngularType
    {
        ATUnknown = 0,
        ATRadians,
        ATGons,
        ATDecimalDegree,
        ATDMS,
        AngularBase,
        WholeCircleBearing,
        NotSet = ATUnknown,
        Radian = ATRadians
    }

    /// <summary>
    /// Vertical angles: Percent = Grade_InPercent (100 x rise / run), Slope_AsPercent (rise / run), Angle (radians).
    /// </summary>
    public enum VerticalAngleType
    {
        Angle,
        Percent,
        Slope_AsPercent,
        Grade_InPercent = Percent
    }

    public partial interface ILinearUnits
    {
        LinearType DisplayType { get; }

        double Convert(LinearType from, double value, LinearType to);
    }

    public partial interface IAngularUnits
    {
        AngularType DisplayType { get; }

        double Convert(AngularType from, double value, AngularType to);
    }

    public partial interface IUnits
    {
        ILinearUnits Linear { get; }

        IAngularUnits Angular { get; }

        object VerticalAngle { get; }

        object Station { get; }
    }
}
