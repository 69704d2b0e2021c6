namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Defines the <see cref="CustomStringFormat" />.
    /// </summary>
    public enum CustomStringFormat
    {
        /// <summary>
        /// Names follow .NET standard numeric formats, e.g. N2 shows 1234.5 as 1,234.50.
        /// </summary>
        F2,
        F0,
        N2,
        N0,
        N4,
        N1,
        N3,
        N5,
        N6,
        N7,
        N15
    }
}
