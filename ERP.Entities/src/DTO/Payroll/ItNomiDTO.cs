using ERP.Entities.DTO.ThirdParty;
using ERP.Entities.Results.Payroll;
using System;
using Fennetix.Common.Core;
using System.Net.NetworkInformation;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Bindable payroll line that joins the itnomi row with its contract, concept, third party and
    /// novelty data.
    /// </summary>
    public class ItNomiDTO : BindableBase
    {
        public long id { get; set; }
        public int documentID { get; set; }
        /// <summary>
        /// Null for lines that do not belong to one employee.
        /// </summary>
        public int? contratoID { get; set; }//Cuando el concepto de nómina es para empleado tendrá el ID del contrato
        public ContratoDTO contratoDTO { get; set; }
        public string conceptoID { get; set; }//ID del concepto de nómina
        public ConceptonominaResult conceptonomiDTO { get; set; }
        public decimal? valor { get; set; }
        /// <summary>
        /// The @ prefix is needed because base is a C# keyword; the serialized name is still base.
        /// </summary>
        public decimal? @base { get; set; }
        public decimal? dias { get; set; }
        public decimal? horas { get; set; }
        public string cuota { get; set; } = null!;
        public string tercerofondoID { get; set; } = null!;
        /// <summary>
        /// Comes from the payroll concept rather than the contract, so it can differ between lines
        /// of the same contract.
        /// </summary>
        public Tercero2DTO terceroDTO { get; set; } = null!;//Tercero depende del concepto de nomina por eso no esta en contrato
        public int? docrelaID { get; set; }//ID del docrela registrado en la nómina
        /// <summary>
        /// Built by joining the tipo and numero of docrela, and only when both are defined.
        /// </summary>
        public string tiponumdocrela { get; set; } //Tipo y Número del documento relacionado, este campo se carga en itnomi con la concatenación de los campos tipo y numero de docrela cuando están definidos
        /// <summary>
        /// Lines with the same group are merged into one entry when posting; this applies only to
        /// fund deduction concepts.
        /// </summary>
        public string grupo { get; set; } = null!;//Campo donde se guarda el grupo para identificar cuales items se deben unir en un solo registro al contabilizar. Esto aplica solo para conceptos de descuento para fondos
        public DateTime? fecha { get; set; }//Fecha de la Nómina
        public DateTime? fecharetiro { get; set; }

        public DateTime? fechaininov { get; set; }
        public DateTime? fechafinnov { get; set; }
        public decimal? porcen { get; set; }
        public decimal? canthoraslab { get; set; }
        public decimal? cantdiaslab { get; set; }
        public string nominaID { get; set; }//ID de la nómina si el concepto es de nómina individual
        public bool? esnovedad { get; set; }
        public int? novedadID { get; set; }
        public string cuentaID { get; set; } = null!;
        public string ncuota { get; set; } = null!;
        /// <summary>
        /// The null-forgiving default is redundant, since the value is already null.
        /// </summary>
        public decimal? VrSaldo { get; set; } = null!;
        public string numcontrato { get; set; } = null!;
        public string tipocn { get; set; } = null!;
        public string clasecn { get; set; } = null!;
        public string terceroID { get; set; } = null!;
        public string nomter { get; set; } = null!;
        /// <summary>
        /// Zero until vacation days are computed for the line.
        /// </summary>
        public decimal diasvacpendientes { get; set; } = decimal.Zero;
        public decimal DiasVacCumplidos { get; set; } = decimal.Zero;
        public itnomi itnomi { get; set; } //Entidad quien tiene almacenada la Información escasada por el usuario
        /// <summary>
        /// Parent line for lines generated from another, matching itnomipadreID.
        /// </summary>
        public itnomi itnomipadre { get; set; } //Entidad quien tiene almacenada la Información escasada por el usuario
        public bool? esdialab { get; set; }
        public string subtipodoc { get; set; }
        public int empresaID { get; set; }
        public decimal salariobasico { get; set; } = decimal.Zero;
        public decimal diasfiscal { get; set; } = decimal.Zero;
        public decimal horasfiscal { get; set; } = decimal.Zero;
        public long? itnomipadreID { get; set; }
        public int cada { get; set; }
        public string nota { get; set; }//Comentario del Registro
        /// <summary>
        /// Lives only in the interface and is not written to the database.
        /// </summary>
        public int? conceptofijoID { get; set; }//esto esta solo en interfaz, no se graba en la base de datos!
    }
}
