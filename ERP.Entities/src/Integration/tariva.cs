/*
 * Describes a tax rate record: codigo, nombre, piva, baseminima, letra, the ctaiva account ids,
 * company, class, priority and order, aplica_envio, country and region, a compound flag and an
 * external code. Nothing is initialised, so strings start null and numbers start at zero.
 */
namespace ERP.Entities.Integration
{
    public class tariva
    {
        public string codigo { get; set; }
        public string nombre { get; set; }
        public decimal piva { get; set; }
        public string ctaivaventaID { get; set; }
        public string ctaivadevventaID { get; set; }
        public string ctaivacompraID { get; set; }
        public string ctaivadevcompraID { get; set; }
        public decimal baseminima { get; set; }
        public string letra { get; set; }
        public string ctaivaconsumoID { get; set; }
        public bool esinc { get; set; }
        public int empresaID { get; set; }
        public string clase { get; set; }
        public int prioridad { get; set; }
        public int orden { get; set; }
        public bool aplica_envio { get; set; }
        public string paisID { get; set; }
        public string estado_provincia_dpto { get; set; }
        public bool compuesto { get; set; }
        public string codigo_externo { get; set; }
        public string ctaivaasumidoID { get; set; }


    }
}
