/*
 * Describes one row of an Excel template for payroll concept novelties. Each public field is one
 * column: its Description attribute holds the column caption, and its ExcelFileIntegrationComment
 * attribute holds the Spanish guidance text for that column. The fields id, conceptonominaID,
 * liquidar and tipo also carry ExcelFileIntegrationNotNull. The class has no behaviour of its own
 * and only carries data and these attributes. contratoID and periodonomiID are int? and the two
 * dates are DateTime?, so they can hold no value. valor, horas, horasfiscal, cada and empresaID
 * are value types that default to zero.
 */
#region Using

using Fennetix.Common.DataIO.Excel;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using System;

#endregion

namespace ERP.Core
{
    /// <summary>
    /// PlantillaExcel novedades de conceptos de nómina
    /// </summary>
    public class ConceptonovExcel
    {
        #region Variables

        //Id
        [System.ComponentModel.Description("Id")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Identificador único del registro de novedad. Lo calcula el sistema")]
        public int id;
        //conceptonominaID
        [System.ComponentModel.Description("Código Concepto")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. Código del concepto de nómina, consultar el código del concepto de nómina en el sistema")]
        public string conceptonominaID;
        //valor
        [System.ComponentModel.Description("Valor")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido, por defecto 0. Lo puede calcular el sistema, cuando en vez del valor se llena el campo de horas")]
        public decimal valor;
        //cada
        [System.ComponentModel.Description("Cada")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido, por defecto 0. Indica en que periodo de nómina se calcula el concepto, 0 en ambos periodos, 1 en la primera quincena, 2 en la segunda quincena")]
        public int cada;
        //_nominaID Codigo C. Trabajo
        [System.ComponentModel.Description("Código centro de trabajo")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Código centro de trabajo. Se debe consultar el código del centro de trabajo en el sistema")]
        public string nominaID;
        //_contratoID
        [System.ComponentModel.Description("ID contrato")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. ID del contrato del empleado. Requerido, se debe consultar el ID del contrato de nómina en el sistema")]
        public int? contratoID;
        //_periodonomiID
        [System.ComponentModel.Description("ID periodo nómina")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. ID del periodo de nómina en el que se genera la respectiva liquidación de nómina. Requerido, se debe consultar el ID del respectivo periodo de nómina en el sistema")]
        public int? periodonomiID;
        //_fechadesde
        [System.ComponentModel.Description("Fecha desde")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Para una novedad de ausencia, es la fecha en que inicia la novedad, por defecto ninguna")]
        public DateTime? fechadesde;
        //_fechahasta
        [System.ComponentModel.Description("Fecha hasta")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Para una novedad de ausencia, es la fecha en que finaliza la novedad, por defecto ninguna")]
        public DateTime? fechahasta;
        //_horas
        [System.ComponentModel.Description("Horas de la novedad")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Se requiere dependiendo si no se llena el campo Valor hay que llenarlo y si es una novedad de ausentismo. Horas de la novedad, por defecto 0")]
        public decimal horas;
        //_horasfiscal
        [System.ComponentModel.Description("Horas hábiles descontar vacaciones")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Se requiere dependiendo si la novedad es de vacaciones, son las horas hábiles para descontar realmente disfrutadas, no se incluyen festivos ni dias no hábiles")]
        public decimal horasfiscal;
        //_numero
        [System.ComponentModel.Description("Número")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Número o detalle de la novedad")]
        public string numero;
        //empresaID
        [System.ComponentModel.Description("ID empresa")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. Por defecto 0")]
        public int empresaID;
        //_liquidar
        [System.ComponentModel.Description("Liquidar")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido valores (VERDADERO ó FALSO), por defecto VERDADERO, Indica si la novedad se liquida o no, en el respectivo periodo de nómina")]
        public bool liquidar = true;
        //_tipo
        [System.ComponentModel.Description("Tipo")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido, por defecto N")]
        public string tipo = Constants.TipoPeriodonomina.Nomina.Codigo;

        #endregion

        #region Constructor

        /// <summary>
        /// Does nothing. The field initializers have already set liquidar to true and tipo to the
        /// Nomina period type code, and every other field keeps its default. A new instance
        /// therefore has id, cada, empresaID, valor, horas and horasfiscal at 0, and has the
        /// strings, contratoID, periodonomiID and both dates at null.
        /// </summary>
        public ConceptonovExcel()
        {

        }
        #endregion
    }
}
