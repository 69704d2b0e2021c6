/*
 * Describes one row of an Excel template for fixed-concept payroll novelties, with one column per
 * property. Each column has a Description text and a note for the user in
 * ExcelFileIntegrationComment. Id, PeriodoNominaID, ContratoID, TerceroID and NombreEmpleado also
 * carry ExcelFileIntegrationNotNull; the other four do not. By those notes, the period id comes
 * with the template, and ContratoID is the internal contract id, not the employee's identification
 * number, which goes in TerceroID. NominaID is described as "Centro Id" and noted as the
 * work-center id. The class has no logic and only carries values.
 */
#region Using

using Fennetix.Common.DataIO.Excel;
using Fennetix.Common.DataIO.Excel.Attributes;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

#endregion


namespace ERP.Core
{
    /// <summary>
    /// PlantillaExcel novedades de conceptos fijos
    /// </summary>
    public class NovedadCFijoExcel
    {
         
        //Id
        /// <summary>
        /// Id
        /// </summary>
        [System.ComponentModel.Description("Id")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Identificador único del registro de novedad. Lo calcula el sistema")]
        public int Id { get; set; }
        //Periodo Id
        /// <summary>
        /// Periodo Id
        /// </summary>
        [System.ComponentModel.Description("Periodo Id")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido para novedades. Identificador del periodo de nómina en el que se imprtarán las novedades, lo proporciona la plantilla, no se recomienda cambiarlo manualmente. Para novedades genere una nueva plantilla para un nuevo periodo")]
        public int PeriodoNominaID { get; set; }

        //ContratoID
        /// <summary>
        /// ContratoID
        /// </summary>
        [System.ComponentModel.Description("Id contrato")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. ID interno del contrato de trabajo del empleado. No es el número de identificación")]
        public int ContratoID { get; set; }

        //TerceroID
        /// <summary>
        /// TerceroID
        /// </summary>
        [System.ComponentModel.Description("Identificación")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Número identificación del empleado")]
        public string TerceroID { get; set; }

        //NombreEmpleado
        /// <summary>
        /// NombreEmpleado
        /// </summary>
        [System.ComponentModel.Description("Nombre")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. Nombres del empleado")]
        public string NombreEmpleado { get; set; }

        //NominaID
        /// <summary>
        /// NominaID
        /// </summary>
        [System.ComponentModel.Description("Centro Id")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido, Id centro de trabajo del empleado")]
        public string NominaID { get; set; }

        //CentroTrabajoNombre
        /// <summary>
        /// CentroTrabajoNombre
        /// </summary>
        [System.ComponentModel.Description("Centro trabajo")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido, Centro de trabajo del empleado")]
        public string CentroTrabajoNombre { get; set; }

        //NombrePeriodicidad
        /// <summary>
        /// NombrePeriodicidad
        /// </summary>
        [System.ComponentModel.Description("Nombre periodicidad")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido, Nombre periodicidad")]
        public string NombrePeriodicidad { get; set; }

        //_empresaID
        /// <summary>
        /// Empresa
        /// </summary>
        [System.ComponentModel.Description("Empresa")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Empresa por defecto 0")]
        public int EmpresaID { get; set; }

        #region Constructor

        /// <summary>
        /// The constructor sets nothing, so a new row starts with 0 in every int column and null in
        /// every string column. For EmpresaID, that 0 matches its note of a default 0. Because the
        /// constructor is public and parameterless, code can create rows through a new() constraint
        /// or through Activator.CreateInstance.
        /// </summary>
        public NovedadCFijoExcel()
        {
        }

        #endregion

    }

}
