/*
 * Holds a list of integer/date pairs in CompactedAccountingDate, which starts as an empty list
 * rather than null.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;

namespace ERP.Core
{
    public class InformationProcessCompactAccounting
    {
        #region Getter - Setter

        public List<Tuple<int, DateTime>> CompactedAccountingDate { get; set; }

        #endregion

        #region Constructor

        public InformationProcessCompactAccounting()
        {
            // Callers can add entries right away without checking for null.
            CompactedAccountingDate = new List<Tuple<int, DateTime>>();
        }

        #endregion

    }
}
