/*
 * Declares a document type: its codigo and nombre, numbering through consec and consecman,
 * defaults for bodega, cost centre, payment form, price list, tercero and vendedor, print headers
 * and footer, resolution data, and flags for taxes, retentions and the three reference fields.
 */
using System;

namespace ERP.Constants.Entities
{
    public interface itipodoc
    {
        string codigo { get; set; }
        string nombre { get; set; }
        bool aplicatasacambio { get; set; }
        int areadatosID { get; set; }
        string bodegaID { get; set; }
        bool bodegaitem { get; set; }
        string ccostoID { get; set; }
        string clasedoc { get; set; }
        /// <summary>
        /// consec is a decimal, not an integer, so arithmetic on it stays in decimal.
        /// </summary>
        decimal consec { get; set; }
        bool consecman { get; set; }
        string encabe1 { get; set; }
        string encabe2 { get; set; }
        string encabe3 { get; set; }
        string encabe4 { get; set; }
        bool fechadocserv { get; set; }
        DateTime? fechresol { get; set; }
        bool forbodega { get; set; }
        bool forfpago { get; set; }
        bool forvende { get; set; }
        string fpagoID { get; set; }
        bool inactivo { get; set; }
        bool inveperio { get; set; }
        bool listpreciofij { get; set; }
        string listprecioID { get; set; }
        bool lretefte { get; set; }
        bool lreteica { get; set; }
        bool lreteiva { get; set; }
        bool maneserv { get; set; }
        /// <summary>
        /// Nullable, so a type may set no maxitems value.
        /// </summary>
        int? maxitems { get; set; }
        string modo { get; set; }
        bool noimpdoc { get; set; }
        bool noiva { get; set; }
        string nomref1 { get; set; }
        string nomref2 { get; set; }
        string nomref3 { get; set; }
        string piepagina { get; set; }
        bool preconiva { get; set; }
        string prefijoresol { get; set; }
        string resoldesde { get; set; }
        string resoldian { get; set; }
        string resolhasta { get; set; }
        bool retiva { get; set; }
        string tareteID { get; set; }
        string tareteIvaID { get; set; }
        string terceroID { get; set; }
        /// <summary>
        /// utilizaref1 to utilizaref3 are nullable bools and pair by name with nomref1 to nomref3
        /// and with ref1 to ref3 on iitart and iitcontab.
        /// </summary>
        bool? utilizaref1 { get; set; }
        bool? utilizaref2 { get; set; }
        bool? utilizaref3 { get; set; }
        string vendedorID { get; set; }
    }
}
