/*
 * Fixed strings for the dump and log lines and for the load error; each {n} placeholder is filled
 * in by string.Format.
 */
namespace SVxConverter.NFF.Properties
{
  // Strings of the NFF library (dump lines, stream names and messages)
  internal static class Resources
  {
    internal const string LogFileFirstLineFileNameFormatString = "{0}: {1}";
    internal const string LogFileFileVersionFormatString = "File version: {0}";
    internal const string LogFileGridOriginInfoFormatString = "Grid origin: ({0}, {1}); grid size: {2}";
    internal const string LogFileGestaltProgramIdentityFormatString = "Program identity: {0}";
    internal const string LogFileGestaltUserIdentityFormatString = "User identity: {0}";
    internal const string LogFileGestaltMachineIdentityFormatString = "Machine identity: {0}";
    internal const string LogFileGestaltRegisteredOrganizationFormatString = "Registered organization: {0}";
    internal const string LogFileGestaltRegisteredOwnerFormatString = "Registered owner: {0}";
    /// <summary>
    /// D4 pads the ID to four digits: 7 gives Surface0007Boundary.
    /// </summary>
    internal const string LogFileSurfaceIdGridFileFormatString = "Surface{0:D4}Boundary";
    internal const string ErrorFailedToLoadFile = "Failed to load the NFF file";
  }
}
