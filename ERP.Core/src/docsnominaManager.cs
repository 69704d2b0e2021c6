using ERP.DAL.Repositories;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
    /// <summary>
    /// Payroll payment orders for the bank flat file: the rows of spNomiOrdenPago (bank, account and
    /// net pay per contract) for the payroll vouchers and work centres asked for, inside the period,
    /// with the payment date and the concept texts of the order. Rows without an amount to pay are
    /// left out.
    /// </summary>
    public static class docsnominaManager
    {
        public static async Task<List<FlatFileOrderPaymentBBVAExcel>> GetOrdenPago(UnitOfWorkEF uow, DateTime? perini, DateTime? perfin, string año, string mes, string dia,
            string concepto, string concepto2, string concepto3, string concepto4, string bancoID, string centrosTrabajo, List<int?> docsnominaID = null)
        {
            string comprobantes = docsnominaID == null ? null : string.Join(",", docsnominaID.Where(d => d.HasValue));
            var rows = (await uow.DC.GetNomiOrdenPagoAsync(null, centrosTrabajo, comprobantes, bancoID, null, null, null))
                .Where(r => r.totpagar.HasValue
                    && (perini == null || r.fechainicio == null || r.fechainicio >= perini)
                    && (perfin == null || r.fechafin == null || r.fechafin <= perfin))
                .ToList();

            var terceroIDs = rows.Select(r => r.terceroID).Distinct().ToList();
            var digitos = await uow.TerceroRepo.GetQuery(t => terceroIDs.Contains(t.id)).ToDictionaryAsync(t => t.id, t => t.digver);

            return rows.Select(r => new FlatFileOrderPaymentBBVAExcel
            {
                TerceroID = r.terceroID,
                Claseid = r.claseid,
                Digver = int.TryParse(digitos.GetValueOrDefault(r.terceroID), out int digver) ? digver : 0,
                Nomter = r.nomter,
                CodigoBanco = r.bancoID,
                TipoCuentaBancaria = r.tipocuenta,
                NumeroCuenta = r.cuentabancaria,
                Año = año,
                Mes = mes,
                Dia = dia,
                Importe = r.totpagar.Value,
                Concepto1 = concepto,
                Concepto2 = concepto2,
                Concepto3 = concepto3,
                Concepto4 = concepto4,
                email = r.email
            }).ToList();
        }
    }
}
