/*
 * Holds one client stop on a route: its orden, frecuencia, diasemana and optional semana, plus the
 * client's names, city, address, phones and coordinates. geocoorcliente stays plain text and is
 * not parsed here.
 */
namespace ERP.Entities.Results
{
    public class Rutaven_result
    {
        public int id { get; set; }
        public int rutavenID { get; set; }
        public string clienteID { get; set; }
        public int orden { get; set; }
        public string frecuencia { get; set; }
        public short diasemana { get; set; }
        public short? semana { get; set; }
        public string nomcliente { get; set; }
        public string nomcomercialcliente { get; set; }
        public string nomciudad { get; set; }
        public string direccioncliente { get; set; }
        public string telefonocliente { get; set; }
        public string movilcliente { get; set; }
        public string geocoorcliente { get; set; }
    }
}
