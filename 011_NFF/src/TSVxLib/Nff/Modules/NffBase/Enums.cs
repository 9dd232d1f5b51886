namespace SVxConverter.NFF
{
    public enum NFFGuidanceAlignmentType
    {
        gtMasterAlignment,
        gtSubAlignment,
        gtHinge,
        gtDitch,
        gtBatter,
    };
}
