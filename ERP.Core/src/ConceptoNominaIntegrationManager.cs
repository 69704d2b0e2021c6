/*
 * Declares two plain data holders with public fields and no behavior. ConceptoNominaExcel carries
 * a code, name, comment and integer order, and ConceptoNominaExcelTypes holds one field each of
 * string, decimal, DateTime and bool.
 */
#region Using

using Fennetix.Common.DataIO.Excel;
using ERP.Core.Exceptions;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using Microsoft.EntityFrameworkCore;
using System;

#endregion


namespace ERP.Core
{
    public class ConceptoNominaExcel
    {
        public string Codigo;
        public string Nombre;
        public string Comentario;
        /// <summary>
        /// Orden is a value type, so it is 0 when a row leaves it unset.
        /// </summary>
        public int Orden;
    }

    public class ConceptoNominaExcelTypes
    {
        /// <summary>
        /// Cadena de caracteres
        /// </summary>
        public string String;
        /// <summary>
        /// Número decimal
        /// </summary>
        public decimal Decimal;
        /// <summary>
        /// Fecha
        /// </summary>
        public DateTime DateTime;
        /// <summary>
        /// Booleano
        /// </summary>
        public bool Bool;
    }


}
