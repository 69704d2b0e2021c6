namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Defines the <see cref="DatabaseResourcePermissionMode" />.
    /// </summary>
    public enum DatabaseResourcePermissionMode
    {
        /// <summary>
        /// Permissive is 0, the default value of an unset field.
        /// </summary>
        Permissive,
        Enforcing
    }

}
