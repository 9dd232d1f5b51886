namespace Brimeto.Vce.Data.MCWriter
{
  /// <summary>
  /// A machine-design export failure with its error id and the arguments of its message.
  /// </summary>
  public class MachineWriterException : ExporterFailureException
  {
    /// <summary>
    /// The arguments array is stored by reference without a check, so later changes to it show
    /// here.
    /// </summary>
    public MachineWriterException(ErrorCode errorId, string message, string[] arguments)
      : base(message)
    {
      ErrorId = errorId;
      Arguments = arguments;
    }

    public ErrorCode ErrorId { get; private set; }

    public string[] Arguments { get; private set; }
  }
}
