namespace ERP.Database
{
    /// <summary>
    /// States of a document in the SAP document flow, stored in ProductTransaction.State.
    /// </summary>
    public static class sysdocState
    {
        /// <summary>Not yet in the flow (the column's default).</summary>
        public const int SYSDOC_STATE_NONE = 0;

        /// <summary>Created and waiting to be sent.</summary>
        public const int SYSDOC_STATE_PENDING = 1;
    }
}
