/*
 * Declares a tercero record, keyed by a string id with a separate codigo, that iitcontab and
 * iitfpago reference. It holds name parts, contact data, role flags such as escliente and
 * esproveedor, tax flags, and links to a city, a payment condition and its group memberships in
 * tergrupos.
 */
using System;
using System.Collections.Generic;

namespace ERP.Constants.Entities
{

    public interface itercero
    {
        /// <summary>
        /// id is a string, the same type as itergrupo.terceroID and the terceroID keys on the line
        /// interfaces.
        /// </summary>
        public string id {get; set; }
        public string codigo {get; set; }
        public string nombrec {get; set; }
        public string nombre {get; set; }
        public string nombre2 {get; set; }
        public string apellido1 {get; set; }
        public string apellido2 {get; set; }
        public string nombrecompleto {get; set; }
        public string barrioID {get; set; }
        public string ciudadID {get; set; }
        public string claseid {get; set; }
        public string condipagoID {get; set; }
        public string digver {get; set; }
        public string direccion {get; set; }
        public string direccion2 {get; set; }
        public string email {get; set; }
        public string encargado {get; set; }
        public bool esbanco {get; set; }
        public bool escliente {get; set; }
        public bool escobrador {get; set; }
        public bool esempleado {get; set; }
        public bool espcliente {get; set; }
        public bool esproveedor {get; set; }
        public bool essucursal {get; set; }
        public bool estranspor {get; set; }
        public bool esvendedor {get; set; }
        public bool esvendedorexterno {get; set; }
        public decimal factorprecio {get; set; }
        public DateTime? fcreo {get; set; }
        public string geocoordenadas {get; set; }
        public bool grancontr {get; set; }
        public string idpadre {get; set; }
        public bool inactivo {get; set; }
        public string movil {get; set; }
        public DateTime? nacio {get; set; }
        public bool noiva {get; set; }
        public string observa {get; set; }
        /// <summary>
        /// Spelled perjuridic here, while iempresa uses perjuridica.
        /// </summary>
        public bool perjuridic {get; set; }
        public string regimen {get; set; }
        public bool retefte {get; set; }
        public bool retetodo {get; set; }
        public string sitioweb {get; set; }
        public string taricaID {get; set; }
        public string telefono {get; set; }
        public string telefono2 {get; set; }

        public iciudad ciudad {get; set; }
        public icondipago condipago_condipagoID {get; set; }
        /// <summary>
        /// A List rather than IEnumerable, so callers can add and remove memberships in place;
        /// whether it starts empty or null depends on the implementation.
        /// </summary>
        public List<itergrupo> tergrupos {get; set; }
    }
}
