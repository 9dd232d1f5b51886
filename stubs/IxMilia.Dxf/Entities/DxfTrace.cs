// Stands in for IxMilia.Dxf (not served here): the TRACE entity.
namespace IxMilia.Dxf.Entities
{
    /// <summary>
    /// TRACE: the group codes of SOLID (corners 10-13, thickness 39, extrusion 210).
    /// </summary>
    public class DxfTrace : DxfSolid
    {
        public override DxfEntityType EntityType { get => DxfEntityType.Trace; }
    }
}
