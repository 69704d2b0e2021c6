/*
 * Carries one record's values as public get/set auto-properties with no behaviour of its own.
 * Nothing here validates, computes or links members, so any rule between them (for example, a
 * contact ID and its name fields agreeing) must be enforced by whatever code fills the object.
 * IDE1006 is silenced so the lowercase names raise no naming warning.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CRMIncidencias_Result
    {
        public int id { get; set; }
        /// <summary>
        /// categoria, clienteID, descripcion, estado, resolucion and tipocrmentidad are
        /// non-nullable strings without initializers, so they read null on a new instance until
        /// set.
        /// </summary>
        public string categoria { get; set; }
        public string clienteID { get; set; }
        public string descripcion { get; set; }
        /// <summary>
        /// dias and horas are nullable ints, so "no value" (null) stays distinct from an explicit
        /// 0.
        /// </summary>
        public int? dias { get; set; }
        public string estado { get; set; }
        public string? nomestado { get; set; }
        public string resolucion { get; set; }
        public string? nomresolucion { get; set; }
        public int? horas { get; set; }
        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi { get; set; }
        public int? logusucreoID { get; set; }
        public int? logusumodificoID { get; set; }
        public string? nomcliente { get; set; }
        public string? emailcliente { get; set; }
        public string? nomusucreo { get; set; }
        public string? nomusumodi { get; set; }
        public string? nomusuresponsa { get; set; }
        public string? emailusuresponsable { get; set; }
        public string? prioridad { get; set; }
        public int? responsableID { get; set; }
        public string? solucion { get; set; }
        public string tipocrmentidad { get; set; }
        public string? titulo { get; set; }
        public string? urgencia { get; set; }
        public int? contactoID { get; set; }
        public string? nomcontacto { get; set; }
        public string? emailcontacto { get; set; }
        public string? nombre1contacto { get; set; }
        public string? apellido1contacto { get; set; }
        public string? contactoc { get; set; }
        /// <summary>
        /// notificado is a plain bool, so an instance that was never assigned reads false, the same
        /// as an explicit false; ultfechanotif, being DateTime?, stays null instead of defaulting
        /// to DateTime.MinValue.
        /// </summary>
        public bool notificado { get; set; }
        public DateTime? ultfechanotif { get; set; }
        public string? tagdefp { get; set; }
        public string? tagdefc { get; set; }
        /// <summary>
        /// Nullable count: null and 0 remain distinguishable to callers.
        /// </summary>
        public int? cntSegIncidencia { get; set; }
    }
}
#pragma warning restore IDE1006
