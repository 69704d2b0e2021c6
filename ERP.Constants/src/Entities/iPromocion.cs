/*
 * Declares a promotion: activation flags, date and hour windows, seven bool flags lun, mar, mie,
 * jue, vie, sab and dom, its group and its article and condition lists. VrVeneficioDefinitivo,
 * CondicionDefinitiva, TotalesArtp and TotalesCondi have only getters, so the implementing class
 * works them out.
 */
using System;
using System.Collections.Generic;

namespace ERP.Constants.Entities
{
    public interface ipromocion
    {
        bool activa { get; set; }
        bool acumulable { get; set; }
        bool dom { get; set; }
        DateTime? fdesde { get; set; }
        DateTime? fhasta { get; set; }
        int grupopromoID { get; set; }
        string hdesde { get; set; }
        string hhasta { get; set; }
        int id { get; set; }
        bool jue { get; set; }
        bool lun { get; set; }
        bool mar { get; set; }
        bool mie { get; set; }
        string nombre { get; set; }
        bool sab { get; set; }
        string tipobeneficio { get; set; }
        bool vie { get; set; }

        // Other relations
        igrupopromo grupopromo { get; set; }
        IEnumerable<iartspromo> artspromos { get; set; }
        IEnumerable<icondicionpromo> condicionpromos { get; set; }
        decimal VrVeneficioDefinitivo {  get; }
        icondicionpromo CondicionDefinitiva { get; }
        /// <summary>
        /// Keys are iartspromo objects, so lookups use their Equals and GetHashCode, which is
        /// reference identity unless the class overrides them.
        /// </summary>
        Dictionary<iartspromo, decimal> TotalesArtp { get; }
        Dictionary<icondicionpromo, decimal> TotalesCondi { get; }
    }
}
