using System;
using System.Collections.Generic;

namespace ERP.Entities.DTO.Payroll
{
    /// <summary>
    /// Payroll novelty together with its period, concept class and data from the related document.
    /// </summary>
    public class ConceptoNovDTO
    {
        public conceptonov conceptonov { get; set; }//Entidad de la Base de Datos

        //Atributos de relación temporales desde la tabla periodonomi
        public periodonomi periodonomi { get; set; }//Periodonomi

        //Atributos de relación temporales desde la tabla conceptonomina
        /*--------------------------------------------------------------*/
        public string claseconceptonomina { get; set; }// Clase del concepto de nómina

        //Atributos temporales desde la Entidad docrela
        /*--------------------------------------------------*/
        public DateTime? concepnovfechadesde { get; set; }//Fecha Desde si es un concepto nov tipo 'P' la fecha desde debe ser el primero del periodo nomi
        /// <summary>
        /// For type 'P' concepts this date should match the last day of the payroll period.
        /// </summary>
        public DateTime? concepnovfechahasta { get; set; }//Fecha Hasta si es un concepto nov tipo 'P' la fecha hasta debe ser el ultimo del periodo nomi
        /// <summary>
        /// Null when the novelty has no related document.
        /// </summary>
        public bool? anuladodocrela { get; set; }//Indica si el documento relacionado esta anulado

        //Atributos relacionados con el documento asociado
        /*===================================================*/
        public int? docrelaID { get; set; }//Campo docrelaID del registro en docrela que se relacionó para ese concepto de nómina
        public string tiporela { get; set; }//Tipo del documento relacionado
        public string numerorela { get; set; }//Número del documento relacionado
        public string tipnumdocrela { get; set; }//Indica el campo tiponumdocrela del documento relacionado
        public int? areadatosdocrelaID { get; set; }//Indica el campo areadatosdocrelaID del documento relacionado
        public string tercerodocrelaID { get; set; }//Indica el campo teredor del documento relacionado
        public decimal? vrtotaldocrela { get; set; }// Indica el vrtotal del ducoumento relacionado
                                                    /*===================================================*/
        public string ConceptoOrdenarID { get; set; }
        //Detalles del concepto padre. Útil cuando la novedad se ha generado a partir de un concepto tipo S
        public string TipoConceptoPadre { get; set; }
        public string ConceptoNomiPadreID { get; set; }
        public string empleadoID { get; set; }

        // Atributo relacionado para la generación automática de novedades de concepto tipo A
        /*----------------------------------------------------------------------------------*/
        public int cada { get; set; }//Cantidad de dïas a los que se les aplica el concepto
        #region Campos para crear los compROBANTES DE NOMINA
        /// <summary>
        /// Concepts that depend on this novelty, used when building payroll vouchers.
        /// </summary>
        public List<conceptonomina> ConceptosDependientes { get; set; }
        #endregion
    }
}
