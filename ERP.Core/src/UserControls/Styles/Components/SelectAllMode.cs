namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Defines the <see cref="SelectAllMode" />.
    /// </summary>
    public enum SelectAllMode
    {
        OnFirstFocusThenLeaveOff,
        OnFirstFocusThenNever,
        OnEveryFocus,
        /// <summary>
        /// Set to 4 explicitly, so the value 3 has no name.
        /// </summary>
        Never = 4
    }
}
