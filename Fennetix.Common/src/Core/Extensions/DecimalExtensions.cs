namespace Fennetix.Common.Core.Extensions
{
    public static class DecimalExtensions
    {
        /// <summary>
        /// A rate given in percent as a fraction (19 gives 0.19).
        /// </summary>
        public static decimal ToPercent(this decimal value)
        {
            return value / 100m;
        }

        /// <summary>
        /// A rate given per thousand as a fraction (9.66 gives 0.00966).
        /// </summary>
        public static decimal ToMilaje(this decimal value)
        {
            return value / 1000m;
        }
    }
}
