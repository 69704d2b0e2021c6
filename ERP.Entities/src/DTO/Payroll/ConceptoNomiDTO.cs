using System.Collections.Generic;
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Payroll concept for editing; derives from BindableBase so it can be bound to the UI.
    /// </summary>
    public class ConceptoNomiDTO : BindableBase
    {
        public conceptonomina conceptonomina { get; set; }//Entidad de la Base de Datos
        public string codigo {get;set;}//Código del Concepto
        public string nombre { get; set; }//Nombre del concepto
        public string tipo { get; set; }//Tipo de concepto
        public string clase { get; set; }//Descripción de las clases para edicion. VER OPCIONE 
        public string terceroID { get; set; }//Para los conceptos que se les registra fondo de empleado
        public string nomtercero { get; set; }//Nombre del fondo

        //-------- Cuando el concepto es de tipo declaración
        public string tipofondo { get; set; }//Indica quién asume el pago del fondo: DESCUENTO, COMPANIA. Si se deja el campo vacio por defecto asume la empresa
        /// <summary>
        /// Meaningful only for declaration-type concepts; it is 0 otherwise, because int cannot be
        /// null.
        /// </summary>
        public int formulaID { get; set; }//Cuando es de tipo declaración de renta ID de la formula
        public string codigoformula { get; set; }
        public string nomformula { get; set; }//Nombre de la formula
        #region Campos para crear los compROBANTES DE NOMINA
        /// <summary>
        /// Concepts that depend on this one, used when building payroll vouchers.
        /// </summary>
        public List<conceptonomina> ConceptosDependientes { get; set; }
        #endregion
    }
}
