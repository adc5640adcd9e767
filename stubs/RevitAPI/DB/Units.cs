// Stand-in for Revit's API (RevitAPI.dll): unit conversion to Revit's internal units (feet, seconds, kg, radians, K) and display units.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum UnitSystem { Metric = 1 }

    public static class UnitUtils
    {
        private const double Foot = 0.3048, CubicFoot = Foot * Foot * Foot;

        /// <summary>Internal value = display value × factor + offset, by DisplayUnitType member name.</summary>
        private static readonly Dictionary<string, double[]> ToInternal = new Dictionary<string, double[]>
        {
            ["DUT_METERS"] = new[] { 1 / Foot, 0 },
            ["DUT_CENTIMETERS"] = new[] { 0.01 / Foot, 0 },
            ["DUT_MILLIMETERS"] = new[] { 0.001 / Foot, 0 },
            ["DUT_DECIMETERS"] = new[] { 0.1 / Foot, 0 },
            ["DUT_METERS_CENTIMETERS"] = new[] { 1 / Foot, 0 },
            ["DUT_DECIMAL_FEET"] = new[] { 1.0, 0 },
            ["DUT_FEET_FRACTIONAL_INCHES"] = new[] { 1.0, 0 },
            ["DUT_DECIMAL_INCHES"] = new[] { 1 / 12.0, 0 },
            ["DUT_FRACTIONAL_INCHES"] = new[] { 1 / 12.0, 0 },
            ["DUT_SQUARE_METERS"] = new[] { 1 / (Foot * Foot), 0 },
            ["DUT_SQUARE_CENTIMETERS"] = new[] { 1e-4 / (Foot * Foot), 0 },
            ["DUT_SQUARE_MILLIMETERS"] = new[] { 1e-6 / (Foot * Foot), 0 },
            ["DUT_SQUARE_FEET"] = new[] { 1.0, 0 },
            ["DUT_CUBIC_METERS"] = new[] { 1 / CubicFoot, 0 },
            ["DUT_CUBIC_FEET"] = new[] { 1.0, 0 },
            ["DUT_LITERS"] = new[] { 0.001 / CubicFoot, 0 },
            ["DUT_DECIMAL_DEGREES"] = new[] { Math.PI / 180, 0 },
            ["DUT_RADIANS"] = new[] { 1.0, 0 },
            ["DUT_LITERS_PER_SECOND"] = new[] { 0.001 / CubicFoot, 0 },
            ["DUT_LITERS_PER_MINUTE"] = new[] { 0.001 / CubicFoot / 60, 0 },
            ["DUT_LITERS_PER_HOUR"] = new[] { 0.001 / CubicFoot / 3600, 0 },
            ["DUT_CUBIC_METERS_PER_SECOND"] = new[] { 1 / CubicFoot, 0 },
            ["DUT_CUBIC_METERS_PER_HOUR"] = new[] { 1 / CubicFoot / 3600, 0 },
            ["DUT_CUBIC_FEET_PER_MINUTE"] = new[] { 1 / 60.0, 0 },
            ["DUT_METERS_PER_SECOND"] = new[] { 1 / Foot, 0 },
            ["DUT_FEET_PER_SECOND"] = new[] { 1.0, 0 },
            ["DUT_FEET_PER_MINUTE"] = new[] { 1 / 60.0, 0 },
            ["DUT_PASCALS"] = new[] { Foot, 0 },
            ["DUT_KILOPASCALS"] = new[] { 1000 * Foot, 0 },
            ["DUT_MEGAPASCALS"] = new[] { 1e6 * Foot, 0 },
            ["DUT_PASCALS_PER_METER"] = new[] { Foot * Foot, 0 },
            ["DUT_KILOGRAMS_PER_CUBIC_METER"] = new[] { CubicFoot, 0 },
            ["DUT_KILOGRAMS_MASS"] = new[] { 1.0, 0 },
            ["DUT_WATTS"] = new[] { 1 / (Foot * Foot), 0 },
            ["DUT_KILOWATTS"] = new[] { 1000 / (Foot * Foot), 0 },
            ["DUT_KELVIN"] = new[] { 1.0, 0 },
            ["DUT_CELSIUS"] = new[] { 1.0, 273.15 },
            ["DUT_FAHRENHEIT"] = new[] { 5 / 9.0, 273.15 - 32 * 5 / 9.0 },
            ["DUT_GENERAL"] = new[] { 1.0, 0 },
            ["DUT_FIXED"] = new[] { 1.0, 0 },
        };

        private static double[] Factor(DisplayUnitType unit)
        {
            double[] f;
            // Only the display units in the table convert, and any other throws in this stub,
            // although Revit converts most defined display units.
            if (!ToInternal.TryGetValue(unit.ToString(), out f))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The display unit " + unit + " is not a unit with a conversion.");
            return f;
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            var f = Factor(displayUnit);
            return value * f[0] + f[1];
        }
    }

    public class FormatOptions
    {
        internal FormatOptions(DisplayUnitType displayUnits) { DisplayUnits = displayUnits; }
        public DisplayUnitType DisplayUnits { get; set; }
    }

    /// <summary>The display units of a document, by unit type (metric: millimetres, square metres, litres per second, …).</summary>
    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> options = new Dictionary<UnitType, FormatOptions>();

        internal Units(UnitSystem unitSystem)
        {
            bool metric = unitSystem == UnitSystem.Metric;
            options[UnitType.UT_Length] = new FormatOptions(metric ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_DECIMAL_FEET);
            options[UnitType.UT_PipeSize] = new FormatOptions(metric ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_DECIMAL_INCHES);
            options[UnitType.UT_Area] = new FormatOptions(DisplayUnitType.DUT_SQUARE_METERS);
            options[UnitType.UT_Volume] = new FormatOptions(DisplayUnitType.DUT_CUBIC_METERS);
            options[UnitType.UT_Angle] = new FormatOptions(DisplayUnitType.DUT_DECIMAL_DEGREES);
            options[UnitType.UT_HVAC_Velocity] = new FormatOptions(DisplayUnitType.DUT_METERS_PER_SECOND);
            options[UnitType.UT_Piping_Velocity] = new FormatOptions(DisplayUnitType.DUT_METERS_PER_SECOND);
            options[UnitType.UT_Piping_Flow] = new FormatOptions(DisplayUnitType.DUT_LITERS_PER_SECOND);
        }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            FormatOptions fo;
            // A unit type missing from the dictionary gives DUT_UNDEFINED in this stub, whereas
            // Revit returns the document's own format options for every valid unit type.
            return options.TryGetValue(unitType, out fo) ? fo : new FormatOptions(DisplayUnitType.DUT_UNDEFINED);
        }
    }
}
