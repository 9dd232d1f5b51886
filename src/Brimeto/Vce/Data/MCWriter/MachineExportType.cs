namespace Brimeto.Vce.Data.MCWriter
{
  /// <summary>
  /// The kind of machine-control file an export writes.
  /// </summary>
  public enum MachineExportType
  {
    /// <summary>
    /// SVD is 0, the enum default, so an unset value means SVD.
    /// </summary>
    SVD,
    SVL
  }
}
