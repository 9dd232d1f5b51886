// Stand-in for the host CAD framework (Brimeto.Vce.Units): the project's unit settings and the
// conversions the importers call (linear, angular, vertical angle, station text).
using System;
using System.Globalization;
using Brimeto.Vce.Interfaces.Units;

namespace Brimeto.Vce.Units
{
    /// <summary>
    /// A project's units: meters and radians unless set otherwise.
    /// </summary>
    public partial class ProjectUnits : IUnits
    {
        private readonly LinearUnits linear = new LinearUnits();
        private readonly AngularUnits angular = new AngularUnits();
        private readonly VerticalAngle verticalAngle = new VerticalAngle();
        private readonly Station station = new Station();

        public ILinearUnits Linear
        {
            get { return linear; }
        }

        public IAngularUnits Angular
        {
            get { return angular; }
        }

        public object VerticalAngle
        {
            get { return verticalAngle; }
        }

        public object Station
        {
            get { return station; }
        }
    }

    public partial class LinearUnits : ILinearUnits
    {
        public LinearUnits()
        {
            DisplayType = LinearType.Meter;
        }

        public LinearType DisplayType { get; set; }

        /// <summary>
        /// Converts a length between two units.
        /// </summary>
        public double Convert(LinearType from, double value, LinearType to)
        {
            return value * MetersPerUnit(from) / MetersPerUnit(to);
        }

        private double MetersPerUnit(LinearType type)
        {
            switch (type)
            {
                case LinearType.LTMillimeter:
                    return 0.001;
                case LinearType.LTCentimeter:
                    return 0.01;
                case LinearType.LTKilometer:
                    return 1000.0;
                case LinearType.LTInternationalFoot:
                    return 0.3048;
                case LinearType.LTUSSurveyFoot:
                    return 1200.0 / 3937.0;
                case LinearType.LTInch:
                    return 0.0254;
                case LinearType.LTMile:
                    return 1609.344;
                case LinearType.Default:
                    return DisplayType == LinearType.Default ? 1.0 : MetersPerUnit(DisplayType);
                default:
                    return 1.0;
            }
        }
    }

    public partial class AngularUnits : IAngularUnits
    {
        public AngularUnits()
        {
            DisplayType = AngularType.ATDecimalDegree;
        }

        public AngularType DisplayType { get; set; }

        /// <summary>
        /// Converts an angle between two units; a whole circle bearing is kept in [0, 2 pi).
        /// </summary>
        public double Convert(AngularType from, double value, AngularType to)
        {
            double radians = ToRadians(from, value);
            switch (to)
            {
                case AngularType.ATGons:
                    return radians * 200.0 / Math.PI;
                case AngularType.ATDecimalDegree:
                    return radians * 180.0 / Math.PI;
                case AngularType.ATDMS:
                    return ToPackedDms(radians * 180.0 / Math.PI);
                case AngularType.WholeCircleBearing:
                    radians %= 2 * Math.PI;
                    return radians < 0 ? radians + 2 * Math.PI : radians;
                default:
                    return radians;
            }
        }

        private static double ToRadians(AngularType from, double value)
        {
            switch (from)
            {
                case AngularType.ATGons:
                    return value * Math.PI / 200.0;
                case AngularType.ATDecimalDegree:
                    return value * Math.PI / 180.0;
                case AngularType.ATDMS:
                    return FromPackedDms(value) * Math.PI / 180.0;
                default:
                    return value;
            }
        }

        // ddd.mmss -> decimal degrees
        private static double FromPackedDms(double dms)
        {
            double sign = Math.Sign(dms);
            dms = Math.Abs(dms);
            double degrees = Math.Floor(dms);
            double minutes = Math.Floor(Math.Round((dms - degrees) * 100.0, 9));
            double seconds = ((dms - degrees) * 100.0 - minutes) * 100.0;
            return sign * (degrees + minutes / 60.0 + seconds / 3600.0);
        }

        private static double ToPackedDms(double degrees)
        {
            double sign = Math.Sign(degrees);
            degrees = Math.Abs(degrees);
            double d = Math.Floor(degrees);
            double m = Math.Floor((degrees - d) * 60.0);
            double s = ((degrees - d) * 60.0 - m) * 60.0;
            return sign * (d + m / 100.0 + s / 10000.0);
        }
    }

    public partial class VerticalAngle
    {
        /// <summary>
        /// Converts a vertical angle between angle (radians), percent grade and slope ratio.
        /// </summary>
        public double Convert(VerticalAngleType from, double value, VerticalAngleType to)
        {
            double ratio = from == VerticalAngleType.Angle ? Math.Tan(value) : from == VerticalAngleType.Percent ? value / 100.0 : value;
            return to == VerticalAngleType.Angle ? Math.Atan(ratio) : to == VerticalAngleType.Percent ? ratio * 100.0 : ratio;
        }
    }

    public partial class Station
    {
        /// <summary>
        /// Station text: kilometres + metres, e.g. 1+234.500.
        /// </summary>
        public string Format(double station)
        {
            if (double.IsNaN(station))
            {
                return "?";
            }
            double abs = Math.Abs(station);
            double km = Math.Floor(abs / 1000.0);
            string text = km.ToString("0", CultureInfo.InvariantCulture) + "+" + (abs - km * 1000.0).ToString("000.000", CultureInfo.InvariantCulture);
            return station < 0 ? "-" + text : text;
        }
    }
}
