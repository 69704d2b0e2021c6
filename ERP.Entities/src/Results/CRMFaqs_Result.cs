#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CRMFaqs_Result
    {
        public int id { get; set; }
        public int moduloappID { get; set; }
        public string? nommoduloapp { get; set; }
        /// <summary>
        /// estado and tipocrmentidad are the only strings declared non-nullable, but they have no
        /// initializer, so a freshly constructed instance still holds null in both until a caller
        /// assigns them.
        /// </summary>
        public string estado { get; set; }
        public string? nomestado { get; set; }
        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi { get; set; }
        public int? logusucreoID { get; set; }
        public int? logusumodificoID { get; set; }
        public string? nomusucreo { get; set; }
        public string? nomusumodi { get; set; }
        public string? nomusuresponsa { get; set; }
        public string? emailusuresponsable { get; set; }
        public int? responsableID { get; set; }
        public string? pregunta { get; set; }
        public string? respuesta { get; set; }
        public string tipocrmentidad { get; set; }
        public string? tagdefc { get; set; }
    }
}
#pragma warning restore IDE1006
