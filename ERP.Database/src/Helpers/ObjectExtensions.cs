namespace ERP.Database
{
    /// <summary>
    /// Null checks written as calls on the object (entities, their models and navigations).
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// Whether the reference is set.
        /// </summary>
        public static bool IsNotNull(this object value) => value != null;

        /// <summary>
        /// Whether the reference is missing (the opposite of IsNotNull).
        /// </summary>
        public static bool NullReference(this object value) => value == null;
    }
}
