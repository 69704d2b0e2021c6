namespace ERP.Entities.Results
{
    #region Class PCs_Result
    /// <summary>
    /// Row of the workstation list; logpcname holds the workstation name as logged. big is a
    /// nullable long and reads null when the report gives no value.
    /// </summary>
    public class PCs_Result
    {
        #region Constructors
        /// <summary>
        /// Parameterless for result mapping.
        /// </summary>
        public PCs_Result()
        {
        }
        #endregion Constructors

        #region Properties

        /// <value>
        /// The logpcname.
        /// </value>
        public string logpcname { get; set; }

        /// <value>
        /// An Int32 value.
        /// </value>
        public int empresaID { get; set; }

        /// <value>
        /// A Int64 value.
        /// </value>
        public System.Nullable<long> big { get; set; }

        #endregion Properties
    }
    #endregion Class PCs_Result
}
