/*
 * Describes one storage location's fill level for a map view. The quantities read in the map
 * builder depend on the shared static LocationInfoHelper.MapQuantitiesMode: M3 selects cubic-metre
 * figures and any other mode selects pallet counts. Percentage is computed from those quantities,
 * and EmptyPercentage, Foreground and EmptynessString build on them, so changing the mode changes
 * every derived value on the next read.
 */
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Windows.Media;

namespace ERP.Domain.Components.MapBuilder
{
    public class LocationInfo
    {
        public static String LocationBackground { get { return "#BFAA8C"; } }
        public static String DarkLocationBackground { get { return "#635137"; } }
        #region Properties
        public Int32 Id { get; set; }
        public String Code { get; set; }
        public String Group { get; set; }
        public String Description { get; set; }
        public Int32 PalletNumber { get; set; }
        public Int32 MaxPalletNumber { get; set; }
        public Decimal PalletM3 { get; set; }
        public Decimal MaxM3 { get; set; }
        /// <summary>
        /// Any mode other than M3 falls to the default branch and uses the pallet count.
        /// </summary>
        public Decimal MaxPalletQuantity
        {
            get
            {
                switch (LocationInfoHelper.MapQuantitiesMode)
                {
                    default:
                        return MaxPalletNumber;
                    case LocationInfoHelper.MapQuantitiesModeEnum.M3:
                        return MaxM3;
                }
            }
        }
        public Decimal PalletQuantity
        {
            get
            {
                switch (LocationInfoHelper.MapQuantitiesMode)
                {
                    default:
                        return PalletNumber;
                    case LocationInfoHelper.MapQuantitiesModeEnum.M3:
                        return PalletM3;
                }
            }
        }
        /// <summary>
        /// Convert.ToInt32 rounds half to even: 1 of 8 pallets gives 12.5, which becomes 12. A zero
        /// maximum returns 0 instead of dividing by zero. The setter discards any value, so the
        /// result always comes from the quantities.
        /// </summary>
        public Int32 Percentage
        {
            get
            {
                if (!((Decimal?)MaxPalletQuantity).IsNullOrZero())
                    return Convert.ToInt32(PalletQuantity * 100 / MaxPalletQuantity);
                return 0;
            }
            set
            {
            }
        }
        public Int32 EmptyPercentage
        {
            get
            {
                // Over-full locations report 0 rather than a negative value, but below 100 the
                // result is not clamped at zero.
                if (Percentage <= 100)
                    return (100 - Percentage);
                else return 0;
            }
            set
            {
            }
        }
        /// <summary>
        /// All three brushes are looked up before the zero check, so every named resource must be
        /// found even when Black is returned. An unset maximum wins over the thresholds; otherwise
        /// 5 of 10 gives 50, which is yellow, and 10 of 10 is red.
        /// </summary>
        public System.Windows.Media.Brush Foreground
        {
            get
            {
                System.Windows.Media.Brush red = System.Windows.Application.Current.FindResource("WarningRed") as System.Windows.Media.Brush;
                System.Windows.Media.Brush yellow = System.Windows.Application.Current.FindResource("WarningYellow") as System.Windows.Media.Brush;
                System.Windows.Media.Brush green = System.Windows.Application.Current.FindResource("WarningGreen") as System.Windows.Media.Brush;

                if (MaxPalletQuantity == 0)
                    return System.Windows.Media.Brushes.Black;

                if (Percentage >= 100)
                    return red;
                else if (Percentage >= 50)
                    return yellow;
                else
                    return green;
            }
        }
        /// <summary>
        /// Each read parses the hex colour and creates a new brush.
        /// </summary>
        public System.Windows.Media.Brush Background
        {
            get
            {
                System.Windows.Media.Color color =
                    (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(LocationBackground);
                System.Windows.Media.Brush backgroundBrush = new SolidColorBrush(color);
                return backgroundBrush;
            }
        }
        public System.Windows.Media.Brush DarkBackground
        {
            get
            {
                System.Windows.Media.Color color =
                    (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(DarkLocationBackground);
                System.Windows.Media.Brush backgroundBrush = new SolidColorBrush(color);
                return backgroundBrush;
            }
        }
        /// <summary>
        /// N0 rounds to whole numbers, so 12.4 of 20 m3 shows as "12 / 20". A zero maximum shows
        /// "???" instead.
        /// </summary>
        public String EmptynessString
        {
            get
            {
                if (!((Decimal?)MaxPalletQuantity).IsNullOrZero())
                    return String.Format("{0:N0} / {1:N0}", PalletQuantity, MaxPalletQuantity);
                else
                    return String.Format("{0:N0} / ???", PalletQuantity);
            }
        }
        #endregion
    }
}
