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

        public static bool IsNotNullNorZero(this int value) => !value.IsNullOrZero();

        public static bool IsNotNullNorZero(this int? value) => !value.IsNullOrZero();

        public static bool IsNotNullNorZero(this decimal value) => !value.IsNullOrZero();

        public static bool IsNotNullNorZero(this decimal? value) => !value.IsNullOrZero();

    }
}
