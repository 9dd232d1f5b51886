// Stand-in for the host CAD framework (Brimeto.Vce.Core): the plain form of an entity, used by the
// stand-in's VCL file (Projects.SaveAs / VclProject) and by its duplicator. An entity is its public
// settable properties, the rows of its lists and its parts (members and owned entities). A uint
// property holds the serial number of another entity; it is resolved when the entity is rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Brimeto.Vce.Core.Transactions;
using Brimeto.Vce.Geometry;

namespace Brimeto.Vce.Core
{
    /// <summary>
    /// An entity (or an item of one of its lists) as plain text values. In a file: "{ type serial" or
    /// "( type list" opens a record, "= name value" is a property, "* list values..." a row, "}" / ")" closes.
    /// </summary>
    internal sealed partial class VclRecord
    {
        private const BindingFlags Public = BindingFlags.Public | BindingFlags.Instance;

        internal string Type { get; set; }

        internal uint Serial { get; set; }

        internal string List { get; set; }

        internal List<KeyValuePair<string, string>> Values { get; } = new List<KeyValuePair<string, string>>();

        internal List<string[]> Rows { get; } = new List<string[]>();

        internal List<VclRecord> Items { get; } = new List<VclRecord>();

        internal List<VclRecord> Parts { get; } = new List<VclRecord>();

        /// <summary>
        /// The entity with its lists and parts.
        /// </summary>
        internal static VclRecord Capture(SnapInTransact entity)
        {
            VclRecord record = new VclRecord { Serial = entity.SerialNumber };
            record.CaptureValues(entity);
            foreach (KeyValuePair<string, IList> list in entity.VclLists())
            {
                Type itemType = list.Value.GetType().GetGenericArguments()[0];
                foreach (object item in list.Value)
                {
                    if (IsRow(itemType))
                    {
                        record.Rows.Add(new[] { list.Key }.Concat(RowOf(item)).ToArray());
                    }
                    else
                    {
                        VclRecord itemRecord = new VclRecord { List = list.Key };
                        itemRecord.CaptureValues(item);
                        record.Items.Add(itemRecord);
                    }
                }
            }
            foreach (SnapInTransact part in entity.VclParts())
            {
                record.Parts.Add(Capture(part));
            }
            return record;
        }

        /// <summary>
        /// Builds the parts of the entity made for this record, recording each entity by its recorded serial number.
        /// </summary>
        internal void Create(SnapInTransact entity, Dictionary<uint, SnapInTransact> created)
        {
            created[Serial] = entity;
            foreach (VclRecord part in Parts)
            {
                part.Create(entity.CreateVclPart(EntityType(part.Type)), created);
            }
        }

        /// <summary>
        /// Sets the values, lists and parts of the entities built by Create; resolve gives the serial number
        /// that a recorded serial number stands for.
        /// </summary>
        internal void Load(Dictionary<uint, SnapInTransact> created, Func<uint, uint> resolve)
        {
            SnapInTransact entity = created[Serial];
            LoadValues(entity, resolve);
            Dictionary<string, IList> lists = entity.VclLists().ToDictionary(l => l.Key, l => l.Value);
            foreach (IList list in lists.Values)
            {
                list.Clear();
            }
            foreach (string[] row in Rows)
            {
                IList list = lists[row[0]];
                list.Add(FromRow(list.GetType().GetGenericArguments()[0], row.Skip(1).ToArray(), resolve));
            }
            foreach (VclRecord item in Items)
            {
                object value = Activator.CreateInstance(EntityType(item.Type), true);
                item.LoadValues(value, resolve);
                lists[item.List].Add(value);
            }
            foreach (VclRecord part in Parts)
            {
                part.Load(created, resolve);
            }
        }

        internal void Write(TextWriter writer)
        {
            writer.WriteLine(List == null ? "{\t" + Type + "\t" + Serial : "(\t" + Type + "\t" + List);
            foreach (KeyValuePair<string, string> value in Values)
            {
                writer.WriteLine("=\t" + value.Key + "\t" + value.Value);
            }
            foreach (string[] row in Rows)
            {
                writer.WriteLine("*\t" + string.Join("\t", row));
            }
            foreach (VclRecord record in Items.Concat(Parts))
            {
                record.Write(writer);
            }
            writer.WriteLine(List == null ? "}" : ")");
        }

        /// <summary>
        /// The records of the reader, to its end.
        /// </summary>
        internal static List<VclRecord> ReadAll(TextReader reader)
        {
            List<VclRecord> records = new List<VclRecord>();
            Stack<VclRecord> open = new Stack<VclRecord>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] fields = line.Split('\t');
                switch (fields[0])
                {
                    case "{":
                    case "(":
                        VclRecord record = new VclRecord { Type = fields[1] };
                        if (fields[0] == "{")
                        {
                            record.Serial = uint.Parse(fields[2], CultureInfo.InvariantCulture);
                            (open.Count == 0 ? records : open.Peek().Parts).Add(record);
                        }
                        else
                        {
                            record.List = fields[2];
                            open.Peek().Items.Add(record);
                        }
                        open.Push(record);
                        break;
                    case "=":
                        open.Peek().Values.Add(new KeyValuePair<string, string>(fields[1], line.Substring(fields[1].Length + 3)));
                        break;
                    case "*":
                        open.Peek().Rows.Add(fields.Skip(1).ToArray());
                        break;
                    case "}":
                    case ")":
                        open.Pop();
                        break;
                    default:
                        throw new InvalidDataException("Unexpected VCL line: " + line);
                }
            }
            if (open.Count > 0)
            {
                throw new InvalidDataException("The VCL file ends inside " + open.Peek().Type);
            }
            return records;
        }

        private void CaptureValues(object value)
        {
            Type = value.GetType().FullName;
            foreach (PropertyInfo property in Settable(value.GetType()))
            {
                object v = property.GetValue(value);
                if (v != null && !(v is System.Drawing.Color && ((System.Drawing.Color)v).IsEmpty))
                {
                    Values.Add(new KeyValuePair<string, string>(property.Name, ToText(v)));
                }
            }
        }

        private void LoadValues(object value, Func<uint, uint> resolve)
        {
            Dictionary<string, PropertyInfo> properties = Settable(value.GetType()).ToDictionary(p => p.Name);
            foreach (KeyValuePair<string, string> v in Values)
            {
                PropertyInfo property;
                if (properties.TryGetValue(v.Key, out property))
                {
                    property.SetValue(value, FromText(property.PropertyType, v.Value, resolve));
                }
            }
        }

        private static IEnumerable<PropertyInfo> Settable(Type type)
        {
            return type.GetProperties(Public).Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
                && IsValue(p.PropertyType));
        }

        private static bool IsValue(Type type)
        {
            return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(Point3D)
                || type == typeof(System.Drawing.Color) || type == typeof(string[]);
        }

        private static bool IsRow(Type type)
        {
            return IsValue(type) || type == typeof(int[]) || type == typeof(KeyValuePair<double, double>);
        }

        private static IEnumerable<string> RowOf(object item)
        {
            if (item is int[])
            {
                return ((int[])item).Select(i => ToText(i));
            }
            if (item is KeyValuePair<double, double>)
            {
                KeyValuePair<double, double> pair = (KeyValuePair<double, double>)item;
                return new[] { ToText(pair.Key), ToText(pair.Value) };
            }
            return ToText(item).Split('\t');
        }

        private static object FromRow(Type type, string[] row, Func<uint, uint> resolve)
        {
            if (type == typeof(int[]))
            {
                return row.Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            }
            if (type == typeof(KeyValuePair<double, double>))
            {
                return new KeyValuePair<double, double>(ParseDouble(row[0]), ParseDouble(row[1]));
            }
            return FromText(type, string.Join("\t", row), resolve);
        }

        private static string ToText(object value)
        {
            if (value is string)
            {
                return Escape((string)value);
            }
            if (value is string[])
            {
                return string.Join("\t", ((string[])value).Select(Escape));
            }
            if (value is Point3D)
            {
                Point3D p = (Point3D)value;
                return ToText(p.X) + " " + ToText(p.Y) + " " + ToText(p.Z);
            }
            if (value is System.Drawing.Color)
            {
                System.Drawing.Color color = (System.Drawing.Color)value;
                return color.IsNamedColor ? color.Name : ToText(color.ToArgb());
            }
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object FromText(Type type, string text, Func<uint, uint> resolve)
        {
            if (type == typeof(string))
            {
                return Unescape(text);
            }
            if (type == typeof(string[]))
            {
                return text.Length == 0 ? new string[0] : text.Split('\t').Select(Unescape).ToArray();
            }
            if (type == typeof(Point3D))
            {
                string[] xyz = text.Split(' ');
                return new Point3D(ParseDouble(xyz[0]), ParseDouble(xyz[1]), ParseDouble(xyz[2]));
            }
            if (type == typeof(System.Drawing.Color))
            {
                int argb;
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out argb) ? System.Drawing.Color.FromArgb(argb) : System.Drawing.Color.FromName(text);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(uint))
            {
                return resolve(uint.Parse(text, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static double ParseDouble(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    c = text[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                result.Append(c);
            }
            return result.ToString();
        }

        private static Type EntityType(string name)
        {
            Type type = typeof(VclRecord).Assembly.GetType(name);
            if (type == null)
            {
                throw new InvalidDataException("Unknown VCL entity type: " + name);
            }
            return type;
        }
    }
}

namespace Brimeto.Vce.Core.Transactions
{
    using Brimeto.Vce.Core.Components;

    public partial class SnapInTransact
    {
        /// <summary>
        /// The entities written and copied with this one (a container's members).
        /// </summary>
        internal virtual IEnumerable<SnapInTransact> VclParts()
        {
            return Enumerable.Empty<SnapInTransact>();
        }

        /// <summary>
        /// Creates a part of this entity of the type.
        /// </summary>
        internal virtual SnapInTransact CreateVclPart(Type type)
        {
            throw new InvalidDataException(GetType().Name + " holds no " + type.Name);
        }

        /// <summary>
        /// The lists of the entity by name: its List properties of plain items, and lists it keeps privately.
        /// </summary>
        internal virtual IEnumerable<KeyValuePair<string, IList>> VclLists()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                if (property.GetIndexParameters().Length == 0 && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                    && !type.GetGenericArguments()[0].IsInterface && !typeof(Interfaces.SnapIn.ISnapIn).IsAssignableFrom(type.GetGenericArguments()[0]))
                {
                    yield return new KeyValuePair<string, IList>(property.Name, (IList)property.GetValue(this));
                }
            }
        }
    }
}

namespace Brimeto.Vce.Core.Components
{
    using Brimeto.Vce.Core.Transactions;

    public partial class EntityContainerBase
    {
        internal override IEnumerable<SnapInTransact> VclParts()
        {
            return members.Select(s => OwnerProject.Lookup(s)).OfType<SnapInTransact>().ToList();
        }

        internal override SnapInTransact CreateVclPart(Type type)
        {
            return (SnapInTransact)Add(type);
        }
    }
}

namespace Brimeto.Vce.Alignment
{
    using Brimeto.Vce.Core.Transactions;

    public partial class ProfileView
    {
        internal override IEnumerable<SnapInTransact> VclParts()
        {
            List<SnapInTransact> parts = new List<SnapInTransact> { horizontalAlignment };
            if (crossSectionView != null)
            {
                parts.Add(crossSectionView);
            }
            parts.AddRange(base.VclParts());
            return parts;
        }

        internal override SnapInTransact CreateVclPart(Type type)
        {
            if (type == typeof(HorizontalAlignment))
            {
                return horizontalAlignment;
            }
            return type == typeof(CrossSectionView) ? Create_XS_View() : base.CreateVclPart(type);
        }
    }

    public partial class HorizontalAlignment
    {
        internal override IEnumerable<KeyValuePair<string, IList>> VclLists()
        {
            return base.VclLists().Concat(new[] { new KeyValuePair<string, IList>("StationEquations", stationTable.Equations) });
        }
    }

    public partial class StoredCrossSection
    {
        internal override IEnumerable<KeyValuePair<string, IList>> VclLists()
        {
            return new[] { new KeyValuePair<string, IList>("Nodes", nodes) };
        }
    }
}

namespace Brimeto.Vce.Alignment.Linestring
{
    public partial class Linestring
    {
        internal override IEnumerable<KeyValuePair<string, IList>> VclLists()
        {
            return new[] { new KeyValuePair<string, IList>("Elements", elements) };
        }
    }
}

namespace Brimeto.Vce.Gem
{
    public partial class Model3D
    {
        internal override IEnumerable<KeyValuePair<string, IList>> VclLists()
        {
            return base.VclLists().Concat(new[] { new KeyValuePair<string, IList>("Influences", influences) });
        }
    }
}
