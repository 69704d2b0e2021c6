using ERP.Entities.Results;
using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Contract data gathered for payroll settlement, including the salaries and amounts that apply
    /// to the period.
    /// </summary>
    public class ContratoDTO
    {
        public int id { get; set; }

        public string nomnomina { get; set; }//Nombre de la nomina
        public string areacostoID { get; set; }//Código del área de costo
        public string nomareacosto { get; set; }//Nombre del área de costo
        public string nomempleado { get; set; }//Nombre y Apellidos del empleado
        public string cargo { get; set; }

        public string tipocotizante { get; set; }//Tipo de cotizante
        public DateTime fechaini { get; set; }//Fecha de inicio del contrato
        public DateTime fechafin { get; set; }//Fecha final del contrato
        public string NumContrato { get; set; }
        /// <summary>
        /// The null-forgiving default only silences nullable warnings, so the value is still null
        /// until it is assigned.
        /// </summary>
        public string TerceroID { get; set; } = null!;
        public string estado { get; set; }
        /// <summary>
        /// A period can span several salary history entries, so more than one basic salary may
        /// apply.
        /// </summary>
        public List<HistoSalarioDTO> SueldosbasicosAplican { get; set; }//Listado de Sueldos Básicos Aplicables para el período de nómina.
        public decimal? sueldobasicoperiodo { get; set; }
        public decimal? salariovariableAplica { get; set; }
        public decimal? salfacprestAplica { get; set; }
        public decimal? auxtransAplica { get; set; }
        public decimal? saldo { get; set; }
        public Entities.Results.NomiResuLiquidaNomina_Result InfoAjusteFinal { get; set; }//Información del Ajuste Final si este fue agregado al documento
        public List<Entities.Results.NomiSalarioBase_Result> InfoSueldoBase { get; set; }
        public decimal? DiasSalario { get; set; }//Días que se pagaran de salario con los que entró el empleado
        public DateTime? FechaLiqDesde { get; set; }//Fecha de la que se va a empezar a liquidar
        public DateTime? FechaLiqHasta { get; set; }//Fecha hasta la que se va a empezar a liquidar
        /// <summary>
        /// Read from itnomi lines whose payroll concept has code 13.
        /// </summary>
        public decimal? DiasLiquidar { get; set; }//Campo para guardar los días a liquidar que se encuentran en itnomi con concepto de nómina con código 13
        public int EmpresaID { get; set; }
        public string NominaID { get; set; }
        public int AreadatosID { get; set; }
        public int periocidadnominaID { get; set; }
        /// <summary>
        /// Example: an 8 hour shift over a 30 day month gives 240 monthly hours at full time.
        /// </summary>
        public decimal HorasTurnoLaboral { get; set; }//Horas del turno laboral de cada hora de trabajo
        /// <summary>
        /// Derived from the shift hours, the worked-time percentage and DiasMesLaboral; update it
        /// whenever any of these change.
        /// </summary>
        public decimal HorasMesLaboral { get; set; } //Es calculado a partir de HorasTurnoLaboral, porcentajeTiempoTrabajo y DiasMesLaboral
        public decimal DiasMesLaboral { get; set; }//Dias del mes laboral que se le paga al empleado, por lo general 30 dias
        public decimal HorasTurnoLaboralAPagar { get; set; }//porcentajeTiempoTrabajoDiasMesLaboral = (HorasTurnoLaboralHorasMesLaboralAPagar) / HorasMesLaboral
        public decimal DiasPeriocidad { get; set; }//Dias que tiene la periodicidad, con esto se te dice cuantos dias se le pagan al empleado
        public int Diasvaca { get; set; }
        public int Diasparavaca { get; set; }
        public string Tipoliquidacion { get; set; }
        public string Tipocontrato { get; set; }
        public string Tipovinculacion { get; set; }
        public DateTime? Ffinindemnizacion { get; set; }
        public string Motivoretiro { get; set; }
        /// <summary>
        /// Defaults to 0 so that a contract with no risk rate adds no risk amount.
        /// </summary>
        public decimal? porceriesgo { get; set; } = 0;
    }
}
