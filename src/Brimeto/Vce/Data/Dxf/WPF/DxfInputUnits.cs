/*
 * Names the length units DXF input may use, each with a fixed integer value.
 */
namespace Brimeto.Vce.Data.Dxf.WPF
{
    public enum DxfInputUnits
    {
        Meters = 0,
        UsFeet = 1,
        InternationalFeet = 2,
        Decimeters = 3,
        Centimeters = 4,
        Millimeters = 5,
        Inches = 6
    }
}
