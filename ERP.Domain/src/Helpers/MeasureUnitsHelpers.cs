/*
 * Converts a product quantity from one measure unit to another. It uses the product's stored
 * conversion rate, the product's first non-deleted bill of materials, or the supplied dimensions
 * and grammage. The two TryConvert entry points load the units and product data from the database
 * and pick a branch by the pair of unit types. They hand the arithmetic to small helpers, and each
 * Try* helper reports false when its result is zero. Dimensions and grammage are each scaled down
 * by 1000 per factor, results counted in whole pieces are rounded, and a type pair with no branch
 * leaves the output at zero.
 */
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Stateless helpers; the only shared inputs are the selected connection string and one
    /// application setting read while sizing sheet boms.
    /// </summary>
    public static class MeasureUnitsHelpers
    {
        /// <summary>
        /// Converts between two unit ids. Same-type units and direct product conversion rates are
        /// handled first, then dimension- or bom-based formulas chosen by the pair of unit types.
        /// Returns true only when a non-zero result is produced, except for the early exits for
        /// zero quantity and equal or same-type units.
        /// </summary>
        public static bool TryConvert(int productid, int mainMeasureUnitId, int alternativeMeasureUnitId, decimal dimension1, decimal dimension2, int grammage, decimal mainQuantity, out decimal alternativeQuantity)
        {
            // Starts at zero so every path that finds no rule leaves zero, which the final check
            // turns into false.
            alternativeQuantity = new decimal();
            // The nullable casts only enable the shared extension, so this rejects ids equal to
            // zero before any database work.
            if (((int?)mainMeasureUnitId).IsNullOrZero() || ((int?)alternativeMeasureUnitId).IsNullOrZero()) { return false; }

            // Zero converts to zero in any unit, and the method reports success instead of letting
            // the final non-zero check fail it.
            if (mainQuantity == decimal.Zero) { alternativeQuantity = mainQuantity; return true; }

            if (mainMeasureUnitId == alternativeMeasureUnitId) { alternativeQuantity = mainQuantity; return true; }

            // One short-lived context per call; AsNoTracking reads keep the loaded entities out of
            // change tracking.
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws when no unit has the id, so both ids must exist in MeasureUnits.
                var mainUnit = db.MeasureUnits.AsNoTracking().Where(x => x.Id == mainMeasureUnitId).First();
                var alternativeUnit = db.MeasureUnits.AsNoTracking().Where(x => x.Id == alternativeMeasureUnitId).First();

                // Units of the same type pass the quantity through unchanged, without any scaling
                // between them.
                if (mainUnit.Type == alternativeUnit.Type)
                {
                    alternativeQuantity = mainQuantity;
                    return true;
                }
                var product = db.Products.AsNoTracking().Where(x => x.Id == productid).FirstOrDefault();
                if (!((int?)productid).IsNullOrZero() && !product.ConversionRate.IsNullOrZero())
                {
                    // The product's rate is stored for its main-to-alternative direction, so it
                    // multiplies here and divides in the reverse branch. For example, rate 0.5
                    // turns 10 into 5, and turns 5 back into 10 below.
                    if (product.MainMeasureUnitId == mainMeasureUnitId && product.AlternativeMeasureUnitId == alternativeMeasureUnitId)
                    {
                        alternativeQuantity = mainQuantity * product.ConversionRate.Value;
                        // Piece counts are rounded up, so a rate of 0.333 on 10 gives 3.33 and
                        // then 4.
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Unit)
                        {
                            alternativeQuantity = Math.Ceiling(alternativeQuantity);
                        }
                        return true;
                    }
                    // Reverse direction of the same stored pair; the product's main unit is the
                    // caller's target here.
                    if (product.MainMeasureUnitId == alternativeMeasureUnitId && product.AlternativeMeasureUnitId == mainMeasureUnitId)
                    {
                        alternativeQuantity = mainQuantity / product.ConversionRate.Value;
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Unit)
                        {
                            alternativeQuantity = Math.Ceiling(alternativeQuantity);
                        }
                        return true;
                    }
                }

                // Loads the product again with its boms and their details, then takes the first
                // bom not flagged deleted. The null-conditional chain yields null when the id is
                // zero, the product is missing or it has no such bom, and the bom-free formulas
                // then apply.
                var bom = ((int?)productid).IsNullOrZero() ? null : db.Products.Include("Boms.BomDetail").FirstOrDefault(x => x.Id == productid)?.Boms?.FirstOrDefault(x => !x.IsDeleted);

                // Dispatch by source type, then target type. A helper's result is only copied in
                // when it succeeds, so a failed helper leaves zero.
                switch (mainUnit.Type)
                {
                    case (int)MeasureUnitTypeEnum.Unit:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter)
                        {
                            if (TryConvertUnitToSquareMeters(mainQuantity, dimension1, dimension2, bom, out decimal squareAmount))
                            {
                                alternativeQuantity = squareAmount;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertUnitToKilogram(mainQuantity, dimension1, dimension2, grammage, bom, out decimal gramAmount))
                            {
                                alternativeQuantity = gramAmount;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.SquareMeter:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Unit)
                        {
                            if (TryConvertSquareMetersToUnit(mainQuantity, dimension1, dimension2, bom, out decimal squareAmount))
                            {
                                alternativeQuantity = squareAmount;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertSquareMetersToKilograms(mainQuantity, grammage, out decimal gramAmount))
                            {
                                alternativeQuantity = gramAmount;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Kilogram:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Unit)
                        {
                            if (TryConvertKilogramToUnit(mainQuantity, dimension1, dimension2, grammage, bom, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Meter)
                        {
                            if (TryConvertKilogramsToMeters(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilometer)
                        {
                            if (TryConvertKilogramsToKilometers(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter)
                        {
                            if (TryConvertKilogramsToSquareMeters(mainQuantity, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Tonne)
                        {
                            // Plain factor of 1000 with no product data, so it cannot fail except
                            // on a zero input.
                            alternativeQuantity = ConvertKilogramsToTons(mainQuantity);
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Tonne:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Meter)
                        {
                            if (TryConvertTonsToMeters(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilometer)
                        {
                            if (TryConvertTonsToKilometers(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilogram)
                        {
                            alternativeQuantity = ConvertTonsToKilograms(mainQuantity);
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Kilometer:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Meter)
                        {
                            alternativeQuantity = ConvertKilometersToMeters(mainQuantity);
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertKilometersToKilograms(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Tonne)
                        {
                            if (TryConvertKilometersToTons(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Meter:
                        if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilometer)
                        {
                            alternativeQuantity = ConvertMetersToKilometers(mainQuantity);
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertMetersToKilograms(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeUnit.Type == (int)MeasureUnitTypeEnum.Tonne)
                        {

                            if (TryConvertMetersToTons(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }

                        break;
                    default:
                        break;
                }
                // A branch that found no rule, or whose helper failed, leaves zero here and
                // reports false.
                return alternativeQuantity != decimal.Zero;

            }
        }


        /// <summary>
        /// Same dispatch as the id-based overload, but the target is a unit type rather than a unit
        /// id. There are no guards for zero ids or zero quantity, so a zero quantity reports false
        /// unless the types match. First throws when mainMeasureUnitId is not found.
        /// </summary>
        public static bool TryConvert(int productid, int mainMeasureUnitId, MeasureUnitTypeEnum alternativeMeasureUnitType, decimal dimension1, decimal dimension2, int grammage, decimal mainQuantity, out decimal alternativeQuantity)
        {
            alternativeQuantity = new decimal();
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = db.Products.AsNoTracking().Where(x => x.Id == productid).FirstOrDefault();
                var mainUnit = db.MeasureUnits.AsNoTracking().Where(x => x.Id == mainMeasureUnitId).First();
                // Same bom lookup as in the id-based overload: the first non-deleted bom with its
                // detail loaded, or null.
                var bom = ((int?)productid).IsNullOrZero() ? null : db.Products.Include("Boms.BomDetail").FirstOrDefault(x => x.Id == productid)?.Boms?.FirstOrDefault(x => !x.IsDeleted);
                // Matching types pass the quantity through unchanged and report true even for
                // zero.
                if (mainUnit.Type == (int)alternativeMeasureUnitType)
                {
                    alternativeQuantity = mainQuantity;
                    return true;
                }
                switch (mainUnit.Type)
                {
                    case (int)MeasureUnitTypeEnum.Unit:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.SquareMeter)
                        {
                            if (TryConvertUnitToSquareMeters(mainQuantity, dimension1, dimension2, bom, out decimal squareAmount))
                            {
                                alternativeQuantity = squareAmount;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertUnitToKilogram(mainQuantity, dimension1, dimension2, grammage, bom, out decimal gramAmount))
                            {
                                alternativeQuantity = gramAmount;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.SquareMeter:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Unit)
                        {
                            if (TryConvertSquareMetersToUnit(mainQuantity, dimension1, dimension2, bom, out decimal squareAmount))
                            {
                                alternativeQuantity = squareAmount;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertSquareMetersToKilograms(mainQuantity, grammage, out decimal gramAmount))
                            {
                                alternativeQuantity = gramAmount;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Kilogram:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Unit)
                        {
                            if (TryConvertKilogramToUnit(mainQuantity, dimension1, dimension2, grammage, bom, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Meter)
                        {
                            if (TryConvertKilogramsToMeters(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilometer)
                        {
                            if (TryConvertKilogramsToKilometers(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.SquareMeter)
                        {
                            if (TryConvertKilogramsToSquareMeters(mainQuantity, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Tonne)
                        {
                            alternativeQuantity = ConvertKilogramsToTons(mainQuantity);
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Tonne:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Meter)
                        {
                            if (TryConvertTonsToMeters(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilometer)
                        {
                            if (TryConvertTonsToKilometers(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilogram)
                        {
                            alternativeQuantity = ConvertTonsToKilograms(mainQuantity);
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Kilometer:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Meter)
                        {
                            alternativeQuantity = ConvertKilometersToMeters(mainQuantity);
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertKilometersToKilograms(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Tonne)
                        {
                            if (TryConvertKilometersToTons(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }

                        break;
                    case (int)MeasureUnitTypeEnum.Meter:
                        if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilometer)
                        {
                            alternativeQuantity = ConvertMetersToKilometers(mainQuantity);
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Kilogram)
                        {
                            if (TryConvertMetersToKilograms(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }
                        else if (alternativeMeasureUnitType == MeasureUnitTypeEnum.Tonne)
                        {

                            if (TryConvertMetersToTons(mainQuantity, dimension1, grammage, out decimal output))
                            {
                                alternativeQuantity = output;
                            }
                        }

                        break;
                    default:
                        break;
                }
                return alternativeQuantity != decimal.Zero;
            }
        }


        /// <summary>
        /// Piece-to-weight conversion. A bom weight takes priority over the dimension formula, and
        /// zero in either source leaves the output at zero and returns false.
        /// </summary>
        public static bool TryConvertUnitToKilogram(decimal input, decimal dimension1, decimal dimension2, decimal grammage, Bom bom, out decimal output)
        {
            output = decimal.Zero;
            // The bom path requires a non-zero weight on the bom detail; a zero weight falls
            // through to the dimensions.
            if (bom != null && !((decimal?)bom.BomDetail.ConaiWeight).IsNullOrZero())
            {
                // Convert units to kilograms.
                output = input * bom.BomDetail.ConaiWeight / (decimal)1000;
            }
            // Calculate the amount in kilograms
            else if (dimension1 != decimal.Zero && dimension2 != decimal.Zero && grammage != decimal.Zero)
            {
                // Uses the two dimensions and grammage; see GetKilogramPerUnit for the scale.
                var kgPerUnit = GetKilogramPerUnit(dimension1, dimension2, grammage);

                output = input * kgPerUnit;
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Inverse of TryConvertUnitToKilogram, rounding the piece count to a whole number.
        /// </summary>
        public static bool TryConvertKilogramToUnit(decimal input, decimal dimension1, decimal dimension2, decimal grammage, Bom bom, out decimal output)
        {
            output = decimal.Zero;
            if (bom != null && !((decimal?)bom.BomDetail.ConaiWeight).IsNullOrZero())
            {
                // Convert kilograms to units.
                output = Math.Round(input / (bom.BomDetail.ConaiWeight / (decimal)1000), 0);
            }
            // Calculate the amount in units
            else if (dimension1 != decimal.Zero && dimension2 != decimal.Zero && grammage != decimal.Zero)
            {
                var kgPerUnit = GetKilogramPerUnit(dimension1, dimension2, grammage);
                // The zero check guards the division; this rounds to nearest (half to even), while
                // square metres to units rounds up.
                output = kgPerUnit == decimal.Zero ? decimal.Zero : Math.Round(input / kgPerUnit);
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Any bom enables this path even with zero dimensions. If both the bom area and the
        /// dimensions give zero, the output stays zero and the method reports false.
        /// </summary>
        public static bool TryConvertUnitToSquareMeters(decimal input, decimal dimension1, decimal dimension2, Bom bom, out decimal output)
        {
            output = decimal.Zero;
            if (bom != null || (dimension1 != decimal.Zero && dimension2 != decimal.Zero))
            {
                // The bom area wins when it is non-zero; otherwise dimension1 × dimension2 /
                // 1,000,000 applies.
                var smPerUnit = GetSquareMetersPerUnit(dimension1, dimension2, bom);
                output = input * smPerUnit;
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Inverse of TryConvertUnitToSquareMeters.
        /// </summary>
        public static bool TryConvertSquareMetersToUnit(decimal input, decimal dimension1, decimal dimension2, Bom bom, out decimal output)
        {
            output = decimal.Zero;
            if ((bom != null || (dimension1 != decimal.Zero && dimension2 != decimal.Zero)))
            {
                var smPerUnit = GetSquareMetersPerUnit(dimension1, dimension2, bom);
                // Rounds up so the area is fully covered: 10 m² at 0.7 m² per unit gives 14.28 and
                // then 15 units.
                output = smPerUnit == decimal.Zero ? decimal.Zero : Math.Ceiling(input / smPerUnit);
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Fixed factor of 1000; Convert* methods have no failure case, unlike the Try* helpers.
        /// </summary>
        public static decimal ConvertKilogramsToTons(decimal input)
        {
            return input / 1000;
        }
        public static decimal ConvertTonsToKilograms(decimal input)
        {
            return input * 1000;
        }
        public static decimal ConvertMetersToKilometers(decimal input)
        {
            return input / 1000;
        }
        public static decimal ConvertKilometersToMeters(decimal input)
        {
            return input * 1000;
        }

        /// <summary>
        /// Weight to length for a strip of width dimension1. Dividing by grammage/1000 gives area,
        /// and dividing by dimension1/1000 gives length. For example, 80 kg at grammage 80 and
        /// width 1000 gives 80 / 0.08 / 1 = 1000.
        /// </summary>
        public static bool TryConvertKilogramsToMeters(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            // Both factors are divisors, so zero in either one skips the formula and returns
            // false.
            if (grammage != decimal.Zero && dimension1 != decimal.Zero)
            {
                output = (input / (grammage / 1000)) / (dimension1 / 1000);
            }
            return output != decimal.Zero;
        }
        /// <summary>
        /// Exact inverse of TryConvertKilogramsToMeters: 1000 × 0.08 × 1 gives 80 with the same
        /// grammage and width.
        /// </summary>
        public static bool TryConvertMetersToKilograms(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (grammage != decimal.Zero && dimension1 != decimal.Zero)
            {
                output = input * (grammage / 1000) * (dimension1 / 1000);
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Scales tons to kilograms first, so 0.08 tons becomes 80 before the kilograms-to-meters
        /// formula.
        /// </summary>
        public static bool TryConvertTonsToMeters(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertKilogramsToMeters(ConvertTonsToKilograms(input), dimension1, grammage, out decimal kilogram))
            {
                output = kilogram;
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Computes kilograms first and then divides by 1000; a failed first step leaves zero.
        /// </summary>
        public static bool TryConvertMetersToTons(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertMetersToKilograms(input, dimension1, grammage, out decimal kilogram))
            {
                output = ConvertKilogramsToTons(kilogram);
            }
            return output != decimal.Zero;
        }
        /// <summary>
        /// Multiplies by 1000 before the meters formula, so 1 kilometre is handled as 1000 metres.
        /// </summary>
        public static bool TryConvertKilometersToKilograms(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertMetersToKilograms(ConvertKilometersToMeters(input), dimension1, grammage, out decimal kilogram))
            {
                output = kilogram;
            }
            return output != decimal.Zero;
        }
        /// <summary>
        /// Computes meters first and then divides by 1000 for kilometres.
        /// </summary>
        public static bool TryConvertKilogramsToKilometers(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertKilogramsToMeters(input, dimension1, grammage, out decimal meters))
            {
                output = ConvertMetersToKilometers(meters);
            }
            return output != decimal.Zero;
        }
        
        /// <summary>
        /// Divides weight by grammage/1000 to get area: 8 at grammage 80 gives 8 / 0.08 = 100.
        /// </summary>
        public static bool TryConvertKilogramsToSquareMeters(decimal input, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (grammage != decimal.Zero)
            {
                output = input / (grammage / 1000);
            }
            return output != decimal.Zero;
        }

        /// <summary>
        /// Inverse of the above: 100 × 0.08 = 8.
        /// </summary>
        public static bool TryConvertSquareMetersToKilograms(decimal input, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (grammage != decimal.Zero)
            {
                output = input * (grammage / 1000);
            }
            return output != decimal.Zero;
        }
        public static bool TryConvertTonsToKilometers(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertKilogramsToMeters(input, dimension1, grammage, out decimal meters))
            {
                output = meters;
            }
            return output != decimal.Zero;
        }

        public static bool TryConvertKilometersToTons(decimal input, decimal dimension1, decimal grammage, out decimal output)
        {
            output = decimal.Zero;
            if (TryConvertMetersToKilograms(input, dimension1, grammage, out decimal kilogram))
            {
                output = kilogram;
            }
            return output != decimal.Zero;
        }
        /// <summary>
        /// Weight of one piece from two dimensions and grammage. The divisor of 1,000,000,000
        /// combines 1,000,000 for the two dimensions with 1000 for grammage. For example, 1000 ×
        /// 700 × 80 = 56,000,000, which gives 0.056. A zero input gives zero, which callers treat
        /// as failure.
        /// </summary>
        public static decimal GetKilogramPerUnit(decimal dimension1, decimal dimension2, decimal grammage)
        {
            var output = (dimension1 * dimension2 * grammage) / 1000000000;
            return output;
        }
        /// <summary>
        /// Area of one piece. A non-zero area from the bom takes priority; otherwise dimension1 ×
        /// dimension2 / 1,000,000 is used, so 1000 × 700 gives 0.7.
        /// </summary>
        public static decimal GetSquareMetersPerUnit(decimal dimension1, decimal dimension2, Bom bom)
        {
            if (bom != null)
            {
                var m2 = GetM2UnitFromBomForConversion(bom);
                // A zero bom area, such as one from an empty sales roll size, falls back to the
                // dimensions instead of returning zero.
                if (m2 != decimal.Zero)
                {
                    return m2;
                }
            }
            var smPerUnit = (dimension1 * dimension2) / (decimal)1000000;
            return smPerUnit;
        }
        /// <summary>
        /// Chooses a per-piece area from the bom detail. Only sheet boms use the setting-driven
        /// choice, and all other bom types return M2Unit. The bom and its BomDetail must be loaded,
        /// as the TryConvert overloads ensure through their Include.
        /// </summary>
        public static decimal GetM2UnitFromBomForConversion(Bom bom)
        {
            if (bom.Type == BomTypes.Sheet)
            {
                // A non-zero piece length selects the per-piece area; otherwise the whole sheet
                // length and M2Sheet are used.
                if (!((int?)bom.BomDetail.PieceLength).IsNullOrZero())
                {
                    // The setting is read on every call, so changing it alters results without
                    // reloading the bom.
                    if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize"))
                    {
                        // Roll size and piece length are each scaled down by 1000 and multiplied:
                        // 1200 and 500 give 1.2 × 0.5 = 0.6. A null roll size counts as 0, so the
                        // result is zero and the caller falls back to dimensions.
                        return (Convert.ToDecimal(bom.BomDetail.SalesRollSize ?? 0) / (decimal)1000) * (Convert.ToDecimal(bom.BomDetail.PieceLength) / (decimal)1000);
                    }
                    else
                    {
                        return bom.BomDetail.M2Unit;
                    }
                }
                else
                {
                    if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseSalesRollSize"))
                    {
                        // Same formula using the sheet length instead of the piece length.
                        return (Convert.ToDecimal(bom.BomDetail.SalesRollSize ?? 0) / (decimal)1000) * (Convert.ToDecimal(bom.BomDetail.SheetLength) / (decimal)1000);
                    }
                    else
                    {
                        return bom.BomDetail.M2Sheet;
                    }
                }
            }
            // Boms that are not sheets always use the stored per-unit area.
            return bom.BomDetail.M2Unit;
        }

    }
}
