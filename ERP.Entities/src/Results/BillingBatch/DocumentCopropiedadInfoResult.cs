using System;

namespace ERP.Entities.Results.BillingBatch
{
    /// <summary>
    /// Summary of generated documents for one payroll-style period, with a sortable label.
    /// </summary>
    public class DocumentCopropiedadInfoResult
    {
        public string nomperiocidad { get; set; }
        public int? cantdoc { get; set; }
        /// <summary>
        /// Throws NullReferenceException if periodonomi is not set; fechainicio and fechafin too.
        /// </summary>
        public int periodonomiID => periodonomi.id;
        public periodonomi periodonomi { get; set; }
        public string clasedoc { get; set; }
        public string tipo { get; set; }
        public DateTime fechainicio => this.periodonomi.fechainicio;
        public DateTime fechafin => this.periodonomi.fechafin;
        public string periododocrangondocs => this.tipo.PadLeft(4,'@') + " - " +
             System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(this.fechainicio.Month) + " " + this.fechainicio.Day + " A "+ 
             (this.fechainicio.Month == this.fechafin.Month? this.fechafin.Day.ToString().Trim() : System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(this.fechafin.Month) + " " + this.fechafin.Day)
             + " De " + this.fechainicio.Year + " - " + Convert.ToString(this.cantdoc).Trim() + " Docs ";//se agrego @ para poder hacer ordenamiento ya que se pueden repetir las fechas inicio en diferentes clasedoc (tmp: temporal y fac: factura definitiva) Y asi podemos tener orden si se repiten las fechainicio!
    }
}
