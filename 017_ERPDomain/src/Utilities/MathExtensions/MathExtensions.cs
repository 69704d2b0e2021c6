namespace ERP.Domain.Utilities.MathExtensions
{
    /// <summary>
    /// Numeric checks used across the application for optional ids and amounts: a missing value
    /// and a zero are treated alike.
    /// </summary>
    public static class MathExtensions
    {
        public static bool IsNullOrZero(this int value) => value == 0;

        public static bool IsNullOrZero(this int? value) => value == null || value == 0;

        public static bool IsNullOrZero(this decimal value) => value == 0;

        public static bool IsNullOrZero(this decimal? value) => value == null || value == 0;

        public static bool IsNotNullNorZero(this int? value) => !value.IsNullOrZero();

        public static bool IsNotNullNorZero(this decimal? value) => !value.IsNullOrZero();

        /// <summary>
        /// Whether a reference is set; the same check for any object as the numeric ones above.
        /// </summary>
        public static bool IsNotNull(this object value) => value != null;

        /// <summary>
        /// Whether a reference is missing (the opposite of IsNotNull).
        /// </summary>
        public static bool NullReference(this object value) => value == null;
    }
}
