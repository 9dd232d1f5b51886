// Strings of the string table that TNFFGrid reads by number
internal static class NumberedStrings
{
    /// <summary>
    /// Only the three listed ids exist; any other id throws ArgumentOutOfRangeException.
    /// </summary>
    internal static string Lookup(int id)
    {
        switch (id)
        {
            case 35718:
                return "EdgeIndex";
            case 35809:
                return "//{0}";
            case 35824:
                return "{0}/{1}_{2}_{3}.ttm";
            default:
                throw new System.ArgumentOutOfRangeException("id");
        }
    }
}
