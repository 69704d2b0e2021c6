namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Defines the <see cref="IntegrityCheckCodes" />.
    /// </summary>
    public enum IntegrityCheckCodes
    {

        #region Pallet (PA)
        /// <summary>
        /// Codes take implicit values in declaration order across regions: PA01 is 0 and PA29 is
        /// 28.
        /// </summary>
        PA01,

        PA02,

        PA03,

        PA04,

        PA05,

        PA06,

        PA07,

        PA08,

        PA09,

        PA10,

        PA11,

        PA12,

        PA13,

        PA14,

        PA15,

        PA16,

        PA17,

        PA18,

        PA19,

        PA20,

        PA21,

        PA22,

        PA23,

        PA24,

        PA25,

        PA26,

        PA27,

        PA28,

        PA29,
        #endregion

        #region RowPallet (RP)
        /// <summary>
        /// RP01 is 29 because it follows the 29 Pallet codes; adding a PA code shifts every later
        /// value.
        /// </summary>
        RP01,
        RP02,
        RP03,
        RP04,
        RP05,
        RP06,
        RP07,
        RP08,
        RP09,
        RP10,
        RP11,
        RP12,
        RP13,
        RP14,
        #endregion

        #region Row (PR)
        /// <summary>
        /// This region uses the PR prefix; PR01 is 43.
        /// </summary>
        PR01,
        PR02,
        PR03,
        PR04,
        PR05,
        PR06,
        PR07,
        PR08,
        #endregion

        #region Transaction (PT)
        /// <summary>
        /// PT01 is 51.
        /// </summary>
        PT01,
        PT02,
        PT03,
        PT04,
        PT05,
        PT06,
        #endregion

        #region TripRowPallet (TP)
        /// <summary>
        /// TP01 is 57.
        /// </summary>
        TP01,
        TP02,
        TP03,
        #endregion

        #region Series (SA)
        /// <summary>
        /// This region uses the SA prefix; SA01 is 60.
        /// </summary>
        SA01,
        SA02,
        SA03,
        #endregion

        #region ProductTransactionRowLink
        /// <summary>
        /// PL01 is 63.
        /// </summary>
        PL01,
        PL02,
        #endregion

        #region Settings
        /// <summary>
        /// SE01 is 65.
        /// </summary>
        SE01,
        SE02,
        SE03,
        SE04,
        #endregion

        #region SAICA
        /// <summary>
        /// ST01 is 69.
        /// </summary>
        ST01,
        #endregion

        #region Extra
        /// <summary>
        /// EX01 is 70, the last value; append new codes here to keep existing values.
        /// </summary>
        EX01,
        #endregion
    }

    /// <summary>
    /// Defines the <see cref="IntegrityCheckTypes" />.
    /// </summary>
    public enum IntegrityCheckTypes
    {
        /// <summary>
        /// Defines the Pallet.
        /// </summary>
        Pallet,
        /// <summary>
        /// Defines the RowPallet.
        /// </summary>
        RowPallet,
        /// <summary>
        /// Defines the Row.
        /// </summary>
        Row,
        /// <summary>
        /// Defines the Transaction.
        /// </summary>
        Transaction,
        /// <summary>
        /// Defines the TripRowPallet.
        /// </summary>
        TripRowPallet,
        /// <summary>
        /// Defines the Series.
        /// </summary>
        Series,
        /// <summary>
        /// Defines the ProductTransactionRowLink.
        /// </summary>
        ProductTransactionRowLink,
        /// <summary>
        /// Defines the Settings.
        /// </summary>
        Settings,
        /// <summary>
        /// Defines the SAICA.
        /// </summary>
        SAICA,
        /// <summary>
        /// Defines the Extra.
        /// </summary>
        Extra
    }
}
