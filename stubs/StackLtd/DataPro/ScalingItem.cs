// Stand-in for the maker's StackLtd library (not available): a channel scaling, raw value to
// engineering value. Text form (this stand-in's design, after the program's built-in table):
//   SCALING <NAME>[-<UNIT>] AX+B|NO_SCALING [<min> <max> <n> <raw eng> x n]
// AX+B is piecewise linear through the n raw/engineering pairs; the engineering value counts in
// steps of the unit's resolution ("0.01KPH"). NO_SCALING passes the raw value through.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using StackLtd.Framework.UnitsOfMeasure;

namespace StackLtd.Framework.DataPro
{
    [Serializable]
    public class ScalingItem : ICloneable
    {
        private const string Linear = "AX+B";
        private const string NoScaling = "NO_SCALING";

        private string channel = string.Empty;
        private Units units = new Units();
        private string method = NoScaling;
        private double min;
        private double max;
        private double[] raw = new double[0];
        private double[] eng = new double[0];

        /// <summary>Channel part of the name, e.g. "GPSPEED".</summary>
        public string Channel
        {
            get { return channel; }
        }

        /// <summary>Full scaling name, e.g. "GPSPEED-0.01KPH".</summary>
        public string Name
        {
            get { return AssembleScalingName(); }
        }

        public Units Units
        {
            get { return units; }
        }

        /// <summary>Reads the text form; false (item unchanged) when it is malformed.</summary>
        public bool Parse(string definition)
        {
            if (definition == null)
                return false;
            string[] t = definition.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (t.Length < 3 || t[0] != "SCALING" || (t[2] != Linear && t[2] != NoScaling))
                return false;

            string name = t[1];
            Units u = new Units();
            int dash = name.LastIndexOf('-');
            if (dash > 0)
            {
                if (!Units.TryParse(name.Substring(dash + 1), out u))
                    return false;
                name = name.Substring(0, dash);
            }

            double[] v = new double[t.Length - 3];
            for (int i = 0; i < v.Length; i++)
                if (!double.TryParse(t[i + 3], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]))
                    return false;
            // Only NO_SCALING may leave out the range.
            if (v.Length == 0 && t[2] == NoScaling)
                v = new double[3];
            if (v.Length < 3 || v[2] < 0 || v[2] != Math.Floor(v[2]) || v.Length != 3 + 2 * (int)v[2])
                return false;

            int n = (int)v[2];
            double[] r = new double[n];
            double[] e = new double[n];
            for (int i = 0; i < n; i++)
            {
                r[i] = v[3 + 2 * i];
                e[i] = v[4 + 2 * i];
                // Raw values rise, engineering values rise or fall throughout, so the scaling
                // has an inverse.
                if (i > 0 && (r[i] <= r[i - 1] || e[i] == e[i - 1] || (i > 1 && (e[i] > e[i - 1]) != (e[1] > e[0]))))
                    return false;
            }
            if (t[2] == Linear ? n < 2 : n > 0)
                return false;

            channel = name;
            units = u;
            method = t[2];
            min = v[0];
            max = v[1];
            raw = r;
            eng = e;
            return true;
        }

        public string AssembleScalingName()
        {
            string u = units.ToNameString();
            return u.Length == 0 ? channel : channel + "-" + u;
        }

        /// <summary>Raw value to engineering value.</summary>
        public double Scale(double value)
        {
            return Interpolate(raw, eng, value) * units.Resolution;
        }

        /// <summary>Engineering value to raw value, the inverse of Scale.</summary>
        public double BackScale(double value)
        {
            return Interpolate(eng, raw, value / units.Resolution);
        }

        // Piecewise linear through the points (x[i], y[i]); x is monotonic. The end segments
        // extend beyond the points, no points is the identity.
        private static double Interpolate(double[] x, double[] y, double value)
        {
            if (x.Length < 2)
                return value;
            bool rising = x[1] > x[0];
            int i = 1;
            while (i < x.Length - 1 && (rising ? value > x[i] : value < x[i]))
                i++;
            return y[i - 1] + (value - x[i - 1]) * (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
        }

        /// <summary>
        /// Picture of the widest engineering value over the raw range, e.g. "-##.###": '#' a digit,
        /// '-' the sign, one decimal per decade of the unit's resolution.
        /// </summary>
        public string GetPictureFormatString()
        {
            double a = Scale(min), b = Scale(max);
            double largest = Math.Max(Math.Abs(a), Math.Abs(b));
            int digits = Math.Max(1, ((long)Math.Floor(largest)).ToString(CultureInfo.InvariantCulture).Length);
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(units.Resolution) - 1e-9));
            string s = (Math.Min(a, b) < 0 ? "-" : "") + new string('#', digits);
            return decimals > 0 ? s + "." + new string('#', decimals) : s;
        }

        /// <summary>The units this scaling can be rescaled to.</summary>
        public List<UnitItem> GetUnitCollection()
        {
            return units.GetUnitCollection();
        }

        /// <summary>Converts the engineering side to another unit of the same quantity.</summary>
        public void Rescale(UnitType target)
        {
            if (!units.CanConvert(target))
                throw new ArgumentException("Cannot rescale " + units + " to " + target);
            double factor = Units.BaseFactor(units.GetUnitType()) / Units.BaseFactor(target);
            double resolution = units.Resolution;
            if (eng.Length == 0)
                resolution *= factor;
            for (int i = 0; i < eng.Length; i++)
                eng[i] *= factor;
            units = new Units(target, resolution);
        }

        public object Clone()
        {
            ScalingItem copy = (ScalingItem)MemberwiseClone();
            copy.raw = (double[])raw.Clone();
            copy.eng = (double[])eng.Clone();
            return copy;
        }

        // Wheel speed (WSPD): the raw value is wheel revolutions per minute, so the gain is the
        // circumference per minute in the speed unit. The circumference unit follows the speed unit.

        public UnitType GetWheelCircumferenceUnits()
        {
            switch (units.GetUnitType())
            {
                case UnitType.MPH:
                case UnitType.Knots:
                    return UnitType.Inches;
                default:
                    return UnitType.Millimetres;
            }
        }

        public float GetWheelCircumference()
        {
            double gain = Scale(1) - Scale(0);
            return (float)(gain * 60 * SpeedFactor() / Units.BaseFactor(GetWheelCircumferenceUnits()));
        }

        public void SetWheelCircumference(float circumference)
        {
            double gain = circumference * Units.BaseFactor(GetWheelCircumferenceUnits()) / 60 / SpeedFactor();
            method = Linear;
            raw = new double[] { 0, 1000 };
            eng = new double[] { 0, 1000 * gain / units.Resolution };
        }

        private double SpeedFactor()
        {
            UnitType t = units.GetUnitType();
            return Units.BaseFactor(units.CanConvert(UnitType.KPH) ? t : UnitType.KPH);
        }

        /// <summary>The text form, as Parse reads it.</summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("SCALING " + AssembleScalingName() + " " + method);
            sb.Append(' ').Append(Format(min)).Append(' ').Append(Format(max)).Append(' ').Append(raw.Length);
            for (int i = 0; i < raw.Length; i++)
                sb.Append(' ').Append(Format(raw[i])).Append(' ').Append(Format(eng[i]));
            return sb.ToString();
        }

        private static string Format(double d)
        {
            return d.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
