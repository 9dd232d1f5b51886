// Stand-in for the host CAD framework (Brimeto.Vce.Corridor, and Brimeto.DataBinding.Validation's
// ValidationException): corridors with their templates at stations, the template instructions with
// their value tables, codes and the corridor surface. A template's manifested nodes (offset and
// elevation of each instruction) and the interpolation between templates are computed for real;
// there is no corridor modelling engine: a corridor surface is a named surface without triangles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brimeto.DataBinding.Validation;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Gem;
using Brimeto.Vce.Geometry;
using Brimeto.Vce.Interfaces.SnapIn;

namespace Brimeto.Vce.Corridor
{
    /// <summary>
    /// A corridor along a horizontal alignment: its templates, in station order.
    /// </summary>
    public partial class Corridor : EntityContainerBase, IEnumerable<TemplateBase>
    {
        public string Name { get; set; }

        public uint HorizontalAlignmentSerialNumber { get; set; }

        public uint VerticalAlignmentSerialNumber { get; set; }

        /// <summary>
        /// Adds a template at a station; a station that has a template already is refused.
        /// </summary>
        public Template AddTemplate(string name, double station)
        {
            if (this.Any(t => t.StationDistance == station))
            {
                throw new ValidationException("There is a template at station " + station + " already.");
            }
            Template template = (Template)Add(typeof(Template));
            template.Name = name;
            template.StationDistance = station;
            return template;
        }

        /// <summary>
        /// Adds a template at a station that repeats the template with this serial number.
        /// </summary>
        public DependentTemplate AddDependentTemplate(double station, uint originalSerialNumber)
        {
            DependentTemplate template = (DependentTemplate)Add(typeof(DependentTemplate));
            template.StationDistance = station;
            template.OriginalSerialNumber = originalSerialNumber;
            return template;
        }

        public TemplateBase PrevTemplate(TemplateBase template)
        {
            List<TemplateBase> templates = this.ToList();
            int index = templates.IndexOf(template);
            return index > 0 ? templates[index - 1] : null;
        }

        public TemplateBase NextTemplate(TemplateBase template)
        {
            List<TemplateBase> templates = this.ToList();
            int index = templates.IndexOf(template);
            return index >= 0 && index + 1 < templates.Count ? templates[index + 1] : null;
        }

        public new IEnumerator<TemplateBase> GetEnumerator()
        {
            return MemberSerials.Select(s => OwnerProject.Lookup(s)).OfType<TemplateBase>().OrderBy(t => t.StationDistance).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A template at a station of a corridor: its instructions, in order.
    /// </summary>
    public abstract partial class TemplateBase : SnapInTransact, IEnumerable<InstructionBase>
    {
        private static readonly Dictionary<Type, InstructionDescriptor> availableInstructions = new Dictionary<Type, InstructionDescriptor>
        {
            { typeof(OffsetSlopeInstruction), new InstructionDescriptor(typeof(OffsetSlopeInstruction)) },
            { typeof(OffsetElevationInstruction), new InstructionDescriptor(typeof(OffsetElevationInstruction)) },
            { typeof(SideSlopeInstruction), new InstructionDescriptor(typeof(SideSlopeInstruction)) }
        };

        private readonly List<InstructionBase> instructions = new List<InstructionBase>();
        private readonly Dictionary<uint, AlignmentTemplateNode> alignmentNodes = new Dictionary<uint, AlignmentTemplateNode>();

        public static Dictionary<Type, InstructionDescriptor> AvailableInstructions
        {
            get { return availableInstructions; }
        }

        public string Name { get; set; }

        public double StationDistance { get; set; }

        public Corridor Corridor
        {
            get { return Site as Corridor; }
        }

        public int Count
        {
            get { return Instructions.Count; }
        }

        public InstructionBase this[int index]
        {
            get { return Instructions[index]; }
        }

        /// <summary>
        /// The instructions' nodes computed at this template's station.
        /// </summary>
        public ManifestedTemplate ManifestedTemplate
        {
            get { return new ManifestedTemplate(this); }
        }

        internal virtual List<InstructionBase> Instructions
        {
            get { return instructions; }
        }

        /// <summary>
        /// Creates an instruction of the described kind for the template (added by Add).
        /// </summary>
        public static InstructionBase CreateInstruction(TemplateBase template, InstructionDescriptor descriptor)
        {
            InstructionBase instruction = (InstructionBase)Activator.CreateInstance(descriptor.InstructionType);
            instruction.Template = template;
            return instruction;
        }

        /// <summary>
        /// The node of the alignment at this template, which the first instructions refer to.
        /// </summary>
        public IVirtualTemplateNode GetNode(uint alignmentSerialNumber)
        {
            AlignmentTemplateNode node;
            if (!alignmentNodes.TryGetValue(alignmentSerialNumber, out node))
            {
                node = new AlignmentTemplateNode { AlignmentSerialNumber = alignmentSerialNumber };
                alignmentNodes.Add(alignmentSerialNumber, node);
            }
            return node;
        }

        public int IndexOf(InstructionBase instruction)
        {
            return Instructions.IndexOf(instruction);
        }

        public void Add(InstructionBase instruction)
        {
            instruction.Template = this;
            Instructions.Add(instruction);
        }

        public IEnumerator<InstructionBase> GetEnumerator()
        {
            return Instructions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class Template : TemplateBase
    {
    }

    /// <summary>
    /// A template that repeats the instructions of another template of the corridor.
    /// </summary>
    public partial class DependentTemplate : TemplateBase
    {
        public uint OriginalSerialNumber { get; set; }

        public TemplateBase Original
        {
            get { return OwnerProject.Lookup(OriginalSerialNumber) as TemplateBase; }
        }

        internal override List<InstructionBase> Instructions
        {
            get { return Original.Instructions; }
        }
    }

    public partial class InstructionDescriptor
    {
        public InstructionDescriptor(Type instructionType)
        {
            InstructionType = instructionType;
        }

        public Type InstructionType { get; private set; }
    }

    /// <summary>
    /// A node of a template that instructions refer to: the alignment or an instruction.
    /// </summary>
    public partial interface IVirtualTemplateNode
    {
    }

    public partial class AlignmentTemplateNode : IVirtualTemplateNode
    {
        public uint AlignmentSerialNumber { get; set; }
    }

    /// <summary>
    /// An instruction: a node placed from its reference node, with a code.
    /// </summary>
    public abstract partial class InstructionBase : IVirtualTemplateNode
    {
        public IVirtualTemplateNode ReferenceNode { get; set; }

        public uint Code { get; set; }

        public TemplateBase Template { get; internal set; }

        /// <summary>
        /// This instruction's node, the node of the same kind, code and side in the next template (this node if none),
        /// and where the station lies between the two templates (0 to 1).
        /// </summary>
        internal double Between(double station, TemplateBase nextTemplate, out IManifestedTemplateNode own, out IManifestedTemplateNode next)
        {
            IManifestedTemplateNode node = Template.ManifestedTemplate.Lookup(this);
            own = node;
            next = nextTemplate == null ? null : nextTemplate.ManifestedTemplate.Nodes.FirstOrDefault(n => n.VirtualNode is InstructionBase
                && n.VirtualNode.GetType() == GetType() && ((InstructionBase)n.VirtualNode).Code == Code && Math.Sign(n.Offset) == Math.Sign(node.Offset));
            if (next == null || nextTemplate.StationDistance == Template.StationDistance)
            {
                next = own;
                return 0;
            }
            return (station - Template.StationDistance) / (nextTemplate.StationDistance - Template.StationDistance);
        }
    }

    public abstract partial class OffsetInstructionBase : InstructionBase
    {
        public OffsetInstructionBase()
        {
            Offset = new NumericOffset(0);
        }

        /// <summary>
        /// The offset from the reference node: a NumericOffset or a StationOffsetValueDefinitionTable.
        /// </summary>
        public IOffsetValueDefinition Offset { get; set; }

        public uint[] Levels { get; set; }
    }

    /// <summary>
    /// An offset and a slope (rise over run, away from the alignment) from the reference node.
    /// </summary>
    public partial class OffsetSlopeInstruction : OffsetInstructionBase
    {
        public OffsetSlopeInstruction()
        {
            Slope = new NumericSlope(0);
        }

        public NumericSlope Slope { get; set; }

        public OffsetSlopePoint Interpolate(double station, TemplateBase nextTemplate)
        {
            IManifestedTemplateNode own;
            IManifestedTemplateNode next;
            double f = Between(station, nextTemplate, out own, out next);
            double nextSlope = ((OffsetSlopeInstruction)next.VirtualNode).Slope.Value;
            return new OffsetSlopePoint { TotalOffset = own.Offset + f * (next.Offset - own.Offset), Slope = Slope.Value + f * (nextSlope - Slope.Value) };
        }

        public partial class OffsetSlopePoint
        {
            public double TotalOffset { get; set; }

            public double Slope { get; set; }
        }
    }

    /// <summary>
    /// An offset and a change of elevation from the reference node.
    /// </summary>
    public partial class OffsetElevationInstruction : OffsetInstructionBase
    {
        public OffsetElevationInstruction()
        {
            Elevation = new NumericDeltaElevation(0);
        }

        /// <summary>
        /// A NumericDeltaElevation or a StationDeltaElevationValueDefinitionTable.
        /// </summary>
        public IDeltaElevationValueDefinition Elevation { get; set; }

        public OffsetElevationPoint Interpolate(double station, TemplateBase nextTemplate)
        {
            IManifestedTemplateNode own;
            IManifestedTemplateNode next;
            double f = Between(station, nextTemplate, out own, out next);
            return new OffsetElevationPoint { TotalOffset = own.Offset + f * (next.Offset - own.Offset), Elevation = own.Elevation + f * (next.Elevation - own.Elevation) };
        }

        public partial class OffsetElevationPoint
        {
            public double TotalOffset { get; set; }

            public double Elevation { get; set; }
        }
    }

    /// <summary>
    /// A side slope from the reference node to the target surface (cut and fill slopes, ditch width in cut).
    /// </summary>
    public partial class SideSlopeInstruction : InstructionBase
    {
        public NumericSlope CutSlope { get; set; }

        public NumericSlope FillSlope { get; set; }

        public double CutDitchWidth { get; set; }

        public uint TargetSurface { get; set; }
    }

    public partial interface IOffsetValueDefinition
    {
        double ValueAt(double station);
    }

    public partial interface IDeltaElevationValueDefinition
    {
        double ValueAt(double station);
    }

    /// <summary>
    /// A value that does not change along the corridor.
    /// </summary>
    public abstract partial class NumericValue
    {
        protected NumericValue(double value)
        {
            Value = value;
        }

        public double Value { get; private set; }

        public double ValueAt(double station)
        {
            return Value;
        }
    }

    public partial class NumericOffset : NumericValue, IOffsetValueDefinition
    {
        public NumericOffset(double value)
            : base(value)
        {
        }

        public static explicit operator NumericOffset(double value)
        {
            return new NumericOffset(value);
        }
    }

    public partial class NumericDeltaElevation : NumericValue, IDeltaElevationValueDefinition
    {
        public NumericDeltaElevation(double value)
            : base(value)
        {
        }

        public static explicit operator NumericDeltaElevation(double value)
        {
            return new NumericDeltaElevation(value);
        }
    }

    /// <summary>
    /// A slope as rise over run.
    /// </summary>
    public partial class NumericSlope : NumericValue
    {
        public NumericSlope(double value)
            : base(value)
        {
        }

        public static explicit operator NumericSlope(double value)
        {
            return new NumericSlope(value);
        }
    }

    public partial class StationOffsetValueDefinitionRowEdit
    {
        public StationOffsetValueDefinitionRowEdit(double station, NumericOffset offset)
        {
            Station = station;
            Offset = offset;
        }

        public double Station { get; set; }

        public NumericOffset Offset { get; set; }
    }

    public partial class StationDeltaElevationValueDefinitionRowEdit
    {
        public StationDeltaElevationValueDefinitionRowEdit(double station, NumericDeltaElevation deltaElevation)
        {
            Station = station;
            DeltaElevation = deltaElevation;
        }

        public double Station { get; set; }

        public NumericDeltaElevation DeltaElevation { get; set; }
    }

    /// <summary>
    /// Values by station: linear between the rows around a station, the first or last value outside them.
    /// </summary>
    public abstract partial class StationValueDefinitionTable<TRow>
    {
        private readonly List<TRow> rows;
        private readonly Func<TRow, double> stationOf;
        private readonly Func<TRow, double> valueOf;

        protected StationValueDefinitionTable(TRow[] rows, Func<TRow, double> stationOf, Func<TRow, double> valueOf)
        {
            this.rows = rows.OrderBy(stationOf).ToList();
            this.stationOf = stationOf;
            this.valueOf = valueOf;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public TRow this[int index]
        {
            get { return rows[index]; }
        }

        public double ValueAt(double station)
        {
            if (rows.Count == 0)
            {
                return 0;
            }
            int i = rows.FindLastIndex(r => stationOf(r) <= station);
            if (i < 0)
            {
                return valueOf(rows[0]);
            }
            if (i == rows.Count - 1 || stationOf(rows[i + 1]) == stationOf(rows[i]))
            {
                return valueOf(rows[i]);
            }
            double f = (station - stationOf(rows[i])) / (stationOf(rows[i + 1]) - stationOf(rows[i]));
            return valueOf(rows[i]) + f * (valueOf(rows[i + 1]) - valueOf(rows[i]));
        }
    }

    public partial class StationOffsetValueDefinitionTable : StationValueDefinitionTable<StationOffsetValueDefinitionRowEdit>, IOffsetValueDefinition
    {
        public StationOffsetValueDefinitionTable(StationOffsetValueDefinitionRowEdit[] rows)
            : base(rows, r => r.Station, r => r.Offset.Value)
        {
        }
    }

    public partial class StationDeltaElevationValueDefinitionTable : StationValueDefinitionTable<StationDeltaElevationValueDefinitionRowEdit>, IDeltaElevationValueDefinition
    {
        public StationDeltaElevationValueDefinitionTable(StationDeltaElevationValueDefinitionRowEdit[] rows)
            : base(rows, r => r.Station, r => r.DeltaElevation.Value)
        {
        }
    }

    public partial interface IManifestedTemplateNode
    {
        IVirtualTemplateNode VirtualNode { get; }

        double Offset { get; }

        double Elevation { get; }

        Point3D Coordinate { get; }
    }

    /// <summary>
    /// A template's nodes at its station: the alignment node (offset 0, elevation 0), then each instruction's
    /// node, its offset and elevation relative to the alignment. The stand-in does not place nodes in plan:
    /// Coordinate is the 2D point (offset, elevation), as its corridors have no vertical alignment.
    /// </summary>
    public partial class ManifestedTemplate
    {
        private readonly List<IManifestedTemplateNode> nodes = new List<IManifestedTemplateNode>();

        internal ManifestedTemplate(TemplateBase template)
        {
            double station = template.StationDistance;
            Corridor corridor = template.Corridor;
            nodes.Add(new ManifestedNode(template.GetNode(corridor == null ? 0 : corridor.HorizontalAlignmentSerialNumber), 0, 0));
            foreach (InstructionBase instruction in template)
            {
                IManifestedTemplateNode reference = Lookup(instruction.ReferenceNode) ?? nodes[0];
                double offset = reference.Offset;
                double elevation = reference.Elevation;
                OffsetInstructionBase offsetInstruction = instruction as OffsetInstructionBase;
                if (offsetInstruction != null)
                {
                    double distance = offsetInstruction.Offset.ValueAt(station);
                    offset += distance;
                    if (instruction is OffsetSlopeInstruction)
                    {
                        elevation += Math.Abs(distance) * ((OffsetSlopeInstruction)instruction).Slope.Value;
                    }
                    else if (instruction is OffsetElevationInstruction)
                    {
                        elevation += ((OffsetElevationInstruction)instruction).Elevation.ValueAt(station);
                    }
                }
                nodes.Add(new ManifestedNode(instruction, offset, elevation));
            }
        }

        public List<IManifestedTemplateNode> Nodes
        {
            get { return nodes; }
        }

        public IManifestedTemplateNode Lookup(IVirtualTemplateNode node)
        {
            return nodes.FirstOrDefault(n => n.VirtualNode == node);
        }

        private class ManifestedNode : IManifestedTemplateNode
        {
            public ManifestedNode(IVirtualTemplateNode virtualNode, double offset, double elevation)
            {
                VirtualNode = virtualNode;
                Offset = offset;
                Elevation = elevation;
            }

            public IVirtualTemplateNode VirtualNode { get; private set; }

            public double Offset { get; private set; }

            public double Elevation { get; private set; }

            public Point3D Coordinate
            {
                get { return new Point3D(Offset, Elevation); }
            }
        }
    }

    /// <summary>
    /// A code: the label of template nodes.
    /// </summary>
    public partial class Code : SnapInTransact
    {
        public string TemplateLabel { get; set; }
    }

    /// <summary>
    /// The project's codes.
    /// </summary>
    public partial class CodeContainer : EntityContainerBase
    {
        internal const uint CodeContainerSerial = 24;

        public static CodeContainer ProvideCodeContainer(Project project)
        {
            return project.ProvideContainer<CodeContainer>(CodeContainerSerial);
        }

        public bool Contains(string templateLabel)
        {
            return this[templateLabel] != null;
        }

        /// <summary>
        /// The code with this label, or null.
        /// </summary>
        public Code this[string templateLabel]
        {
            get { return this.OfType<Code>().FirstOrDefault(c => c.TemplateLabel == templateLabel); }
        }
    }

    /// <summary>
    /// The surface of a corridor. There is no corridor modelling engine: it holds no triangles.
    /// </summary>
    public partial class CorridorSurface : Model3D
    {
        public uint CorridorSerialNumber { get; set; }
    }

    public static partial class CorridorSurfaceHelper
    {
        /// <summary>
        /// Adds the corridor's surface to the world view, named after the corridor and built from it.
        /// </summary>
        public static CorridorSurface CreateCorridorSurface(WorldView worldView, Corridor corridor, int index)
        {
            CorridorSurface surface = (CorridorSurface)worldView.Add(typeof(CorridorSurface));
            surface.Name = Model3D.GetUniqueName(corridor.Name, surface, worldView);
            surface.CorridorSerialNumber = corridor.SerialNumber;
            surface.AddInfluences(new SelectionCollection(new List<ISnapIn> { corridor }));
            return surface;
        }
    }

    public static partial class Utilities
    {
        public static bool Is2D(ref Point3D point)
        {
            return point.Is2D;
        }
    }
}

namespace Brimeto.DataBinding.Validation
{
    /// <summary>
    /// A value refused by the entity it was given to.
    /// </summary>
    public partial class ValidationException : Exception
    {
        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
