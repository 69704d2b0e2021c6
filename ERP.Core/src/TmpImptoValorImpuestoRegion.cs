/*
 * Holds a decimal value for a city ID over a date range. The range defaults to
 * DateTimeFormats.DateFromMinimum and DateToMaximum until it is set.
 */
using Fennetix.Common.Core.FormatStrings;
using System;

namespace ERP.Core
{
    public class TmpImptoValorImpuestoRegion
    {
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public string CiudadID { get; set; }
        public decimal Valor { get; set; }

        public TmpImptoValorImpuestoRegion()
        {
            FechaDesde = DateTimeFormats.DateFromMinimum;
            FechaHasta = DateTimeFormats.DateToMaximum;
        }
    }
}
