using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Entities;

namespace ERP.Core.Utils
{
   public class FuncionesComunes
    {
         /// <summary>
        /// permite obtener los dias laborados para un cumplimiento (pagare) o resolución.
        /// </summary>
        /// <param name="fechaIni">fecha en la que se plantea la base de calculo inicial</param>
        /// <param name="fechaCorte">fecha de corte donde se debe calcular el tiempo laborado.</param>
        /// <returns>el tiempo calculado</returns>
        public static decimal GetDiasLaboradosCumplidos(DateTime fechaIni, DateTime fechaCorte)
        {
            // Adds one so both the start and cut-off days count; the same date yields 1.
            return Getdias360(fechaIni, fechaCorte) + 1;
        }
        /// <summary>
        /// Método para retornar los días de forma que cada año equivalga a 360 días y cada mes a 30 días, los dias mayores a 30 son 30 (un mes).
        /// </summary>
        /// <param name="fecha_ini">fecha de inicio</param>
        /// <param name="fecha_fin">fecha de fin</param>
        /// <returns>los días</returns>
        public static decimal Getdias360(DateTime fecha_ini, DateTime fecha_fin)
        {
            decimal xDiaIni = fecha_ini.Day;
            decimal xDiafin = fecha_fin.Day;
            decimal xMesIni = Convert.ToDecimal(fecha_ini.Month);
            decimal xMesFin = Convert.ToDecimal(fecha_fin.Month);
            decimal xAñoIni = Convert.ToDecimal(fecha_ini.Year);
            decimal xAñoFin = Convert.ToDecimal(fecha_fin.Year);
            decimal xDifMes = xMesFin - xMesIni;

            // Day 31 becomes 30 only when the months differ; within one month, 1 to 31 counts 30
            // days.
            if (xDiafin > 30.0M && xDifMes != 0.0M)
            {
                xDiafin = 30.0M;
            }

            if (xDiaIni > 30.0M && xDifMes != 0.0M)
            {
                xDiaIni = 30.0M;
            }

            decimal xDifDias = xDiafin - xDiaIni;


            // Example: 15 Jan 2024 to 31 Mar 2024 gives 0*360 + 2*30 + (30-15) = 75.
            decimal xDias360 = ((xAñoFin - xAñoIni) * 360.0M) + (xDifMes * 30.0M) + xDifDias;
            return xDias360;
        }


        #region TERCERO
        /// <summary>
        /// metodo para validar si las sumas de los movimientos en pesos o en moneda en caso de que el arreglo tenga movimientos en 0, son iguales.
        /// </summary>
        /// <param name="itcontabs">el arreglo de itcontab</param>
        /// <param name="decimales">los decimales que se usaran para redondear los dos totales</param>
        /// <param name="documentID">el documento en el que se deben verificar las sumas iguales de los itcontab, opcional, hay casos en los que no se debe pedir</param>
        /// <returns>SUMAS IGUALES</returns>
        public static List<itcontab> SumasIguales(List<itcontab> itcontabs, int decimales, decimal tolerancia = 2, int? documentID = null)
        {
            if (itcontabs == null || itcontabs.Count ==0)
            {
                return new List<itcontab>();
            }


            // With a document filter, only matching entries are rounded, balanced and returned.
            List<itcontab> itcontabsFiltrado = documentID == null ? itcontabs : itcontabs.Where(i => i.documentID == documentID.Value).ToList();

            //Se redondean los debitos y los creditos
            foreach (itcontab itcontab in itcontabsFiltrado)
            {
                itcontab.debito = Math.Round(itcontab.debito, decimales);
                itcontab.credito = Math.Round(itcontab.credito, decimales);
            }

            decimal sumaDebitoPesos = itcontabsFiltrado.Sum(i => i.debito);
            decimal sumaCreditoPesos = itcontabsFiltrado.Sum(i => i.credito);

            decimal diferenciaPesos = Math.Round(sumaDebitoPesos - sumaCreditoPesos, decimales);

            // A gap larger than the tolerance is left as is for the caller to detect; only small
            // rounding gaps are absorbed.
            if (diferenciaPesos == 0 || Math.Abs(diferenciaPesos) > tolerancia)
            {
                return itcontabsFiltrado;
            }


            // The gap goes to the last credit, or debit, whose account code does not end in 4; if
            // none qualifies, the totals stay unbalanced.
            if (diferenciaPesos > 0)
            {
                var ultimoCredito = itcontabsFiltrado.LastOrDefault(i => i.credito > 0 && i.cuentaID.Substring(i.cuentaID.Length - 1, 1) != "4");
                if (ultimoCredito != null)
                {
                    ultimoCredito.credito += diferenciaPesos;
                }
            }
            else
            {
                var ultimoDebito = itcontabsFiltrado.LastOrDefault(i => i.debito > 0 && i.cuentaID.Substring(i.cuentaID.Length - 1, 1) != "4");
                if (ultimoDebito != null)
                {
                    ultimoDebito.debito += Math.Abs(diferenciaPesos);
                }
            }
            return itcontabsFiltrado;

        }
        #endregion


    }
}
