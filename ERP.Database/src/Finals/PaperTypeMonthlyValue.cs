/*
 * Nullable per-kilogram value tagged with a paper type id, and a year and month held as two
 * separate ints.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class PaperTypeMonthlyValue
    {
        #region Properties

        public int PaperTypeId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public Nullable<decimal> ValuePerKg { get; set; }

        #endregion
    }
}
