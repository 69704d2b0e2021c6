/*
 * Full record of one party, deriving from BindableBase, with identity, name parts, addresses,
 * contact data, many nullable bool role flags and banking fields. Every member is an auto-property
 * except fcreo, whose setter keeps only the date part. Nullable flags such as escliente let null
 * stand apart from false. nodatacred and fechacreacion are non-nullable and default to false and
 * DateTime.MinValue.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.DTO.ThirdParty
{
    public class Tercero2DTO : BindableBase
    {
        public string? id { get; set; }
        public string nombrecompleto { get; set; }
        public string idpadre { get; set; }
        public string claseid { get; set; }
        public string claseter { get; set; }
        public bool? inactivo { get; set; }
        public string digver { get; set; }
        public bool? perjuridic { get; set; }
        public string nombrec { get; set; }
        public string nombre { get; set; }
        public string nombre2 { get; set; }
        public string apellido1 { get; set; }
        public string apellido2 { get; set; }
        public string direccion { get; set; }
        public string direccion2 { get; set; }
        public string barrioID { get; set; }
        public string ciudadID { get; set; }
        public string telefono { get; set; }
        public string telefono2 { get; set; }
        public string movil { get; set; }
        public string email { get; set; }
        public string codigo { get; set; }
        public bool? escliente { get; set; }
        public bool? esproveedor { get; set; }
        public bool? esvendedor { get; set; }
        public bool? esempleado { get; set; }
        public bool? esbanco { get; set; }
        public bool? espcliente { get; set; }
        public bool? escobrador { get; set; }
        public bool? essalud { get; set; }
        public bool? espension { get; set; }
        public bool? esriesgo { get; set; }
        public bool? escaja { get; set; }
        public bool? escesantia { get; set; }
        public bool? estranspor { get; set; }
        public bool? autorete { get; set; }
        public bool? retetodo { get; set; }
        public string regimen { get; set; }
        public bool? grancontr { get; set; }
        public bool? noiva { get; set; }
        public string taricaID { get; set; }
        public string actieconID { get; set; }
        public DateTime? nacio { get; set; }
        public string sexo { get; set; }
        public string repvendID { get; set; }
        public bool? esrepvend { get; set; }
        public string geocoordenadas { get; set; }
        public bool? escontacto { get; set; }
        public string int_torr_bloq { get; set; }
        public string casa_apart { get; set; }
        public string comollegar { get; set; }
        public string comollegar2 { get; set; }
        public string bancofID { get; set; }
        public string tipoctabanco { get; set; }
        public string ctabancaria { get; set; }
        public string observa { get; set; }
        public DateTime fechacreacion { get; set; }
        public bool nodatacred { get; set; }
        /// <summary>
        /// _fcreo is the public backing store for fcreo; writing it directly skips the truncation
        /// below, so a time of day can survive there.
        /// </summary>
        public DateTime? _fcreo { get; set; }
        public DateTime? fcreo
        {
            get { return this._fcreo; }
            set
            {
                // Rebuilds the value from year, month and day only: a value at 14:30 on some day
                // is stored as 00:00 of that same day, and null stays null. The rebuilt value has
                // DateTimeKind.Unspecified, whatever the Kind of the input was.
                this._fcreo = value.HasValue ? new DateTime(value.Value.Year, value.Value.Month, value.Value.Day) : (DateTime?)null;
            }
        }

    }
}
