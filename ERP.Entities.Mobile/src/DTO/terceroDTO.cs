/*
 * Carries a tercero's ids and names plus a direccion string.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class terceroDTO
    {
        public string id { get; set; }
        public string codigo { get; set; }
        public string nombrecompleto { get; set; }
        public string nombrec { get; set; }
        public string direccion { get; set; }
        /// <summary>
        /// Joins nombrecompleto and id with one space, e.g. "Nombre" and "900" give "Nombre 900"; a
        /// null part turns into an empty string.
        /// </summary>
        public override string ToString()
        {
            return nombrecompleto + " " + id;
        }
    }
}
