/*
 * Holds a Valor tied to a CiudadID and a FechaDesde–FechaHasta range; the constructor sets both
 * ends of the range from DateTimeFormats constants rather than DateTime's default value.
 */
using Fennetix.Common.Core.FormatStrings;
using System;

namespace ERP.Core.Mobile
{
    public class TmpImptoValorImpuestoRegion
    {
        public DateTime FechaDesde { get; set; }
        public DateTime FechaHasta { get; set; }
        public string CiudadID { get; set; }
        public decimal Valor { get; set; }

        public TmpImptoValorImpuestoRegion()
        {
            this.FechaDesde = DateTimeFormats.DateFromMinimum;
            this.FechaHasta = DateTimeFormats.DateToMaximum;
        }
    }    
}
