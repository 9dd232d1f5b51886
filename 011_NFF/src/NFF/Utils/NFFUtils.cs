using System.IO;

namespace SVxConverter.NFF.Utils
{

  // -------------------------------------------------------------------------------
  //                       TElevationBoundingExtent
  // -------------------------------------------------------------------------------
  public struct TElevationBoundingExtent
  {
    public double? MinZ, MaxZ;
    public static TElevationBoundingExtent Create(double? AMinZ, double? AMaxZ)
    {
      TElevationBoundingExtent Result = new TElevationBoundingExtent();
      Result.MinZ = AMinZ;
      Result.MaxZ = AMaxZ;
      return Result;
    }

    private double? GetExtentSize()
    {
      double? Result;
      double? X;
      double? Z;

      if (IsValidExtent())
      {
        Z = MinZ;
        X = MaxZ;
        if (X == null || Z == null) return null;
        return (X.GetValueOrDefault() - Z.GetValueOrDefault());
      }
      else
      {
        Result = null;
      }
      return Result;
    }

    /// <summary>
    ///  Determines the elevation at the middle of the elevation range.
    ///  If there is no valid (ie fully-specified) elevation range then
    ///  the function returns null
    /// </summary>
    private double? GetMidExtentValue()
    {
      double? Result;
      double? X;
      double? Z;

      if (IsValidExtent())
      {
        Z = MinZ;
        X = MaxZ;
        if (X == null || Z == null) return null;
        Result = Z.GetValueOrDefault() + (((X.GetValueOrDefault() - Z.GetValueOrDefault()) / 2.0));
      }
      else
      {
        Result = null;
      }
      return Result;
    }

    public bool IsValidExtent()
    {
      bool Result = MinZ.HasValue && MaxZ.HasValue;
      double? B, A;
      if (Result)
      {
        B = MinZ;
        A = MaxZ;
        return A.Value >= B.Value;
      }
      Result = false;
      return Result;
    }

    public void Clear()
    {
      MinZ = null;
      MaxZ = null;
    }

    public void SetInverted()
    {
      MinZ = double.PositiveInfinity;
      MaxZ = double.NegativeInfinity;
    }

    public void WriteToStream(Stream stream)
    {
      TTMLib.StreamHelper.WriteDoubleToStream(stream, MinZ);
      TTMLib.StreamHelper.WriteDoubleToStream(stream, MaxZ);
    }

    public void ReadFromStream(Stream stream)
    {
      MinZ = TTMLib.StreamHelper.ReadDoubleFromStream(stream);
      MaxZ = TTMLib.StreamHelper.ReadDoubleFromStream(stream);
    }

    public string AsText()
    {
      return string.Format("Min:%9s Max:%9s", MinZ, MaxZ);

    }

    public void Assign(TElevationBoundingExtent Source)
    {
      MinZ = Source.MinZ;
      MaxZ = Source.MaxZ;
    }
  }

}
