/*
 * Lists guidance alignment kinds; MainGuidanceAlignment is another name for gtMasterAlignment,
 * with value zero.
 */
namespace SVxConverter.NFF
{
    public enum TTMGuidanceAlignmentType
    {
        gtMasterAlignment,
        gtSubAlignment,
        gtHinge,
        gtDitch,
        gtBatter,
        MainGuidanceAlignment = gtMasterAlignment,
    };
}
