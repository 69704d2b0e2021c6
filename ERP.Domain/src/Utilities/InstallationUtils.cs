using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Components;

namespace ERP.Domain.Utilities
{
    /// <summary>
    /// What kind of plant this installation runs, from the setting
    /// ManufacturingInformations.FactoryType (one FactoryType name, or several separated by
    /// commas), and the headquarters' details from the HeadquarterInformations settings.
    /// </summary>
    public static class InstallationUtils
    {
        private const string FactoryTypeSetting = "ManufacturingInformations.FactoryType";
        private const string HeadquarterSettings = "HeadquarterInformations";

        public static List<FactoryType> FactoryTypes =>
            (AppSettings.GetValue(FactoryTypeSetting) ?? string.Empty)
                .Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => Enum.TryParse(x.Trim(), true, out FactoryType type) ? (FactoryType?)type : null)
                .Where(x => x.HasValue)
                .Select(x => x.Value)
                .Distinct()
                .ToList();

        public static bool IsIntegratedFactory() => FactoryTypes.Contains(FactoryType.integrated);

        public static bool IsBoxFactory() => FactoryTypes.Contains(FactoryType.boxfactory);

        public static bool IsSheetsFactory() => FactoryTypes.Contains(FactoryType.sheetsfactory);

        public static bool IsBagsFactory() => FactoryTypes.Contains(FactoryType.bagsfactory);

        public static bool IsFoldingCartonFactory() => FactoryTypes.Contains(FactoryType.foldingcartonfactory);

        public static bool IsRollsFactory() => FactoryTypes.Contains(FactoryType.rollsfactory);

        public static bool IsMultipleFactory() => FactoryTypes.Count > 1;

        public static string HeadquarterName1 => AppSettings.GetValue(HeadquarterSettings + ".Name1");

        /// <summary>
        /// The headquarters' details on one line each, as documents print them.
        /// </summary>
        public static string HeadquarterInformations =>
            string.Join(Environment.NewLine, AppSettings.GetValues(HeadquarterSettings).Values.Where(x => !string.IsNullOrWhiteSpace(x)));
    }
}
