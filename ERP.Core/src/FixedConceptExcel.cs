/*
 * Describes one row of an Excel template for fixed payroll concepts, such as deductions paid in
 * instalments. Each public field is a column, with its caption in the Description attribute and
 * its Spanish guidance text in ExcelFileIntegrationComment. It has the same shape as the concept
 * novelty template. In place of that template's value, period, dates and hours, it carries
 * valorfijo (the instalment) and valorcredito (the credit total). The fields id, conceptonominaID
 * and tipo carry ExcelFileIntegrationNotNull. contratoID is the only nullable field.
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
    /// PlantillaExcel conceptos fijos de nómina
    /// </summary>
    public class FixedConceptExcel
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
        [System.ComponentModel.Description("Valor fijo(cuota)")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido, por defecto 0. Lo puede calcular el sistema, cuando en vez del valor se llena el campo de horas")]
        public decimal valorfijo;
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
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido. ID del contrato del empleado. Requerido, se debe consultar el ID del contrato de nómina en el sistema")]
        public int? contratoID;
         //_valorcredito
        [System.ComponentModel.Description("Valor crédito")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("No requerido valor del crédito por descuento por nómina por cuotas, por defecto 0")]
        public decimal valorcredito;
         //empresaID
        [System.ComponentModel.Description("ID empresa")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido. Por defecto 0")]
        public int empresaID;
        //_tipo
        [System.ComponentModel.Description("Tipo")]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationNotNull()]
        [Fennetix.Common.DataIO.Excel.Attributes.ExcelFileIntegrationComment("Requerido, por defecto N")]
        public string tipo = Constants.TipoPeriodonomina.Nomina.Codigo;

        #endregion

        #region Constructor

        /// <summary>
        /// Does nothing. tipo is already set to the Nomina period type code by its initializer, and
        /// every other field keeps its default. So valorfijo, valorcredito, cada, id and empresaID
        /// start at 0, and contratoID and the strings start at null.
        /// </summary>
        public FixedConceptExcel()
        {

        }
        #endregion
    }
}
