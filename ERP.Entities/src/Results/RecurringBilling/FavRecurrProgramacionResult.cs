/*
 * Holds one generated recurring-billing schedule entry. It carries customer, template, optional
 * program ID, scheduled date, typed state, payment condition, distribution, tax and withholding
 * IDs, and a note. The detail lines sit in a BindingList that the constructor creates empty.
 */
using ERP.Constants.RecurringBilling;
using System;
using System.ComponentModel;

namespace ERP.Entities.Results.RecurringBilling
{
    public class FavRecurrProgramacionResult
    {
        public int Id { get; set; }
        public int PlantillaID { get; set; }
        public string ClienteID { get; set; }
        public int? FideProgramaID { get; set; }
        public string NomCliente { get; set; }
        public string NomPlantilla { get; set; }
        public BindingList<FavRecurrProgramacionDetalleResult> Detalles { get; set; }
        public DateTime FechaProgramacion { get; set; }
        /// <summary>
        /// The typed state. NomEstado next to it is a separate display string and is not derived
        /// from Estado here, so setting one does not update the other.
        /// </summary>
        public RecurrBillingScheduleState Estado { get; set; }
        public string NomEstado { get; set; }
        public string CondiPagoID { get; set; }
        public string DescripCondiPago { get; set; }
        public string DistribFact { get; set; }
        public string tarivaID { get; set; }
        public string taricaID { get; set; }
        public string tareteID { get; set; }
        public string tareteCreeID { get; set; }
        public string observac { get; set; }

        /// <summary>
        /// Detalles starts empty rather than null, so a new entry can take lines at once. The
        /// setter still allows replacing the list.
        /// </summary>
        public FavRecurrProgramacionResult()
        {
            Detalles = new BindingList<FavRecurrProgramacionDetalleResult>();
        }
    }
}
