/*
 * Search row for an incidencia that combines audit fields, responsable, cliente and contacto data,
 * prioridad and estado codes, and a computed duracion. duracion is the only logic: it counts whole
 * days from logfechacreo, either to logfechamodi for a closed incidencia or to the current time
 * otherwise.
 */
using Fennetix.Common.Core;
using ERP.Constants;
using ERP.Constants.CRM;
using System;

namespace ERP.Entities.Results.CRM
{
    //Clase agregada para opciones de busqueda al momento del usuario consultar incidencias
    public class IncidenciaSearchResult : BindableBase
    {
        /// <summary>
        /// Written on each read of duracion just before being returned, so it holds no value that
        /// outlives one call.
        /// </summary>
        private int _duracion;

        public int id { get; set; }
        public string tipocrmentidad { get; set; }

        public DateTime? logfechacreo { get; set; }
        public DateTime? logfechamodi { get; set; }

        public int? logusucreoID { get; set; }
        public string nomusucreo { get; set; }
        public int? logusumodificoID { get; set; }
        public string nomusumodi { get; set; }

        public int? responsableID { get; set; }
        public string nomusuresponsa { get; set; }
        public string emailusuresponsable { get; set; }

        public string titulo { get; set; }
        public string descripcion { get; set; }

        public string clienteID { get; set; }
        public string nomcliente { get; set; }
        public string emailcliente { get; set; }

        public string prioridad { get; set; }
        public string urgencia { get; set; }
        public int ordestado { get; set; }
        public string estado { get; set; }
        public string nomestado { get; set; }

        public string resolucion { get; set; }
        public string nomresolucion { get; set; }

        public string categoria { get; set; }
        public string solucion { get; set; }

        public int? horas { get; set; }
        public int? dias { get; set; }
        
        public int? cntSegIncidencia { get; set; }

        public int? contactoId { get; set; }
        public string nomcontacto { get; set; }
        public string nombre1contacto { get; set; }
        public string apellido1contacto { get; set; }
        public string emailcontacto { get; set; }

        public string contactoc { get; set; }

        public bool notificado { get; set; }
        public DateTime? ultfechanotif { get; set; }

        public string tagdefp { get; set; }
        public string tagdefc { get; set; }
        public int duracion 
        {  
            get 
            {
                // Closed rows end at logfechamodi and open rows at DateTime.Now, so an open row's
                // value grows while it is displayed. Both date fields must have values, since
                // .Value on a null Nullable throws InvalidOperationException.
                if(estado == EstadosIncidencia.Cerrada.Codigo) 
                {
                    // Convert.ToInt32 rounds the day count to the nearest integer with ties to
                    // even: a span of 2.5 days gives 2, and 3.5 days gives 4.
                    _duracion = Convert.ToInt32((logfechamodi.Value - logfechacreo.Value).TotalDays);
                }
                else {
                    _duracion = Convert.ToInt32((DateTime.Now - logfechacreo.Value).TotalDays);
                }
                return _duracion;
            } 
        }
    }
}
