/*
 * Report containers for risk-bureau output: a base carrying a Tipo label, and two subclasses that
 * each hold a typed list of result rows.
 */
using ERP.Entities.Results;
using System.Collections.Generic;

namespace ERP.Core.ExportImportData.CentralesDeRiesgo
{
    public class Informe
    {
        public string Tipo { get; set; }
    }


    public class InformeCIFIN: Informe
    {
        public List<InfRiesgoDet_Result> Detalles { get; set; }
    }

    public class InformeDataCredito : Informe
    {
        public List<DataCredito_Result> Detalles { get; set; }
    }
}
