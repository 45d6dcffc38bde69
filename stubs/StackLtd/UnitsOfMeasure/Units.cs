// Stand-in for the maker's StackLtd library (not available): units of measure of a channel scaling.
// The catalogue (UnitType numbering, symbols, conversion factors) is this stand-in's own design.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace StackLtd.Framework.UnitsOfMeasure
{
    /// <summary>Unit of a scaling. The numbering is stored in config lines, so it must not change.</summary>
    public enum UnitType
    {
        None = 0,
        Bit = 1,
        Metres = 2,
        Feet = 3,
        Centimetres = 4,
        Inches = 5,
        KPH = 6,
        MPH = 7,
        Knots = 8,
        CMS = 9,
        Degrees = 10,
        G = 11,
        Minutes = 12,
        Time = 13,
        Date = 14,
        Millimetres = 15,
    }

    /// <summary>One selectable unit (a combo box item).</summary>
    [Serializable]
    public class UnitItem
    {
        public UnitType UT { get; private set; }
        public string Name { get; private set; }

        public UnitItem(UnitType ut, string name)
        {
            UT = ut;
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The unit of a scaling as written in a scaling name: an optional resolution and a unit symbol,
    /// e.g. "0.01KPH" (hundredths of km/h) or "DEG".
    /// </summary>
    [Serializable]
    public class Units
    {
        // Definition-file symbol, display text, quantity, factor to the quantity's base unit.
        private class Info
        {
            public UnitType UT; public string Def; public string Text; public string Quantity; public double Factor;
            public Info(UnitType ut, string def, string text, string quantity, double factor)
            {
                UT = ut; Def = def; Text = text; Quantity = quantity; Factor = factor;
            }
        }

        private static readonly Info[] Catalogue =
        {
            new Info(UnitType.None, "", "", "none", 1),
            new Info(UnitType.Bit, "BIT", "", "bit", 1),
            new Info(UnitType.Metres, "M", "m", "length", 1),
            new Info(UnitType.Feet, "FT", "ft", "length", 0.3048),
            new Info(UnitType.Centimetres, "CM", "cm", "length", 0.01),
            new Info(UnitType.Inches, "IN", "in", "length", 0.0254),
            new Info(UnitType.Millimetres, "MM", "mm", "length", 0.001),
            new Info(UnitType.KPH, "KPH", "KPH", "speed", 1 / 3.6),
            new Info(UnitType.MPH, "MPH", "MPH", "speed", 0.44704),
            new Info(UnitType.Knots, "KNOTS", "knots", "speed", 1852 / 3600.0),
            new Info(UnitType.CMS, "CMS", "cm/s", "speed", 0.01),
            new Info(UnitType.Degrees, "DEG", "deg", "angle", 1),
            new Info(UnitType.G, "G", "G", "acceleration", 1),
            new Info(UnitType.Minutes, "MIN", "Min", "duration", 1),
            new Info(UnitType.Time, "TIME", "", "time", 1),
            new Info(UnitType.Date, "DATE", "", "date", 1),
        };

        private UnitType type;
        private double resolution = 1;

        public Units()
        {
        }

        public Units(UnitType type, double resolution)
        {
            this.type = type;
            this.resolution = resolution;
        }

        /// <summary>Value of one engineering step in this unit, e.g. 0.01 for "0.01KPH".</summary>
        public double Resolution
        {
            get { return resolution; }
        }

        /// <summary>
        /// Parses "[resolution]SYMBOL" (e.g. "0.1M", "DEG"); an empty text is UnitType.None.
        /// Returns false for an unknown symbol or a bad resolution.
        /// </summary>
        public static bool TryParse(string text, out Units units)
        {
            units = null;
            int i = 0;
            while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                i++;
            double res = 1;
            if (i > 0 && (!double.TryParse(text.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out res) || res <= 0))
                return false;
            string symbol = text.Substring(i);
            foreach (Info info in Catalogue)
                if (string.Equals(info.Def, symbol, StringComparison.OrdinalIgnoreCase) && (i == 0 || symbol.Length > 0))
                {
                    units = new Units(info.UT, res);
                    return true;
                }
            return false;
        }

        public UnitType GetUnitType()
        {
            return type;
        }

        /// <summary>Unit text used in the scaling name, e.g. "0.01KPH".</summary>
        public string ToNameString()
        {
            string def = Find(type).Def;
            return resolution == 1 ? def : resolution.ToString("R", CultureInfo.InvariantCulture) + def;
        }

        /// <summary>Unit symbol appended to values, e.g. "KPH".</summary>
        public string ToDefString()
        {
            return Find(type).Def;
        }

        /// <summary>Display text of the unit, e.g. "m".</summary>
        public override string ToString()
        {
            return Find(type).Text;
        }

        /// <summary>The units this one converts to (itself included).</summary>
        public List<UnitItem> GetUnitCollection()
        {
            List<UnitItem> list = new List<UnitItem>();
            string quantity = Find(type).Quantity;
            foreach (Info info in Catalogue)
                if (info.Quantity == quantity)
                    list.Add(new UnitItem(info.UT, info.Text));
            return list;
        }

        /// <summary>True if a value in this unit converts to target.</summary>
        public bool CanConvert(UnitType target)
        {
            return Find(type).Quantity == Find(target).Quantity;
        }

        /// <summary>Size of one unit in its quantity's base unit (metre, m/s, ...).</summary>
        public static double BaseFactor(UnitType unit)
        {
            return Find(unit).Factor;
        }

        public static bool GetUnitString(UnitType unit, out string text)
        {
            foreach (Info info in Catalogue)
                if (info.UT == unit)
                {
                    text = info.Text;
                    return true;
                }
            text = string.Empty;
            return false;
        }

        private static Info Find(UnitType ut)
        {
            foreach (Info info in Catalogue)
                if (info.UT == ut)
                    return info;
            return Catalogue[0];
        }
    }
}
