using System;

namespace Brimeto.Vce.Data.MCWriter
{
  /// <summary>
  /// A machine-design export that failed.
  /// </summary>
  public class ExporterFailureException : Exception
  {
    /// <summary>
    /// Carries only the message, with no error code or message arguments.
    /// </summary>
    public ExporterFailureException(string message)
      : base(message)
    {
    }
  }
}
