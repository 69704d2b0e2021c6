/*
 * Short prospecto row with an id and eight strings, including a stored nombrecompleto that is not
 * built here from nombre1 and apellido1.
 */
namespace ERP.Entities.Results.CRM
    {
    public class ProspectoResult
        {

        public int id { get; set; }
        public string saludo { get; set; }
        public string apellido1 { get; set; }
        public string nombre1 { get; set; }
        public string nombrecompleto { get; set; }
        public string empresac { get; set; }
        public string telefono { get; set; }
        public string email { get; set; }
        public string nomresponsable { get; set; }

        }
    }
