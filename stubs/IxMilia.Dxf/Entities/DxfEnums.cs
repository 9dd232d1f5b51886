// Stands in for IxMilia.Dxf (not served here): the entity enums, with the names DxfToSnapIn uses.
namespace IxMilia.Dxf.Entities
{
    /// <summary>TEXT group code 72.</summary>
    public enum DxfHorizontalTextJustification
    {
        Left = 0,
        Center = 1,
        Right = 2,
        Aligned = 3,
        Middle = 4,
        Fit = 5
    }

    /// <summary>TEXT group code 73.</summary>
    public enum DxfVerticalTextJustification
    {
        Baseline = 0,
        Bottom = 1,
        Middle = 2,
        Top = 3
    }

    /// <summary>MTEXT group code 72.</summary>
    public enum DxfDrawingDirection
    {
        LeftToRight = 1,
        RightToLeft = 2,
        TopToBottomColumn = 3,
        BottomToTop = 4,
        ByStyle = 5,
        TopToBottomRow = 6
    }

    /// <summary>MTEXT group code 73.</summary>
    public enum DxfMTextLineSpacingStyle
    {
        AtLeast = 1
    }

    /// <summary>MTEXT group code 90.</summary>
    public enum DxfBackgroundFillSetting
    {
        NoFill = 0
    }

    /// <summary>LEADER group code 72.</summary>
    public enum DxfLeaderPathType
    {
        Straight = 0
    }

    /// <summary>LEADER group code 73.</summary>
    public enum DxfLeaderCreationAnnotationType
    {
        FromBlockReference = 2,
        Redimension = 3
    }

    /// <summary>POLYLINE group code 75.</summary>
    public enum DxfPolylineCurvedAndSmoothSurfaceType
    {
        QuadraticBspline = 5,
        CubicBspline = 6
    }
}
