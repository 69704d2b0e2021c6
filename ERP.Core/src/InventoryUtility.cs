/*
 * Static helpers that read stock quantities and costs for an article. Each calls a database
 * function on ERPContext and passes the context's current enterprise id. Quantity can have
 * reserved stock subtracted, purchase cost can be scaled by a presentation factor, and another
 * cost walks a chain of fallbacks. Average cost divides the cost balance by the quantity balance.
 */
using ERP.DAL.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Entities;

namespace ERP.Core
{
    public class InventoryUtility
    {


        public static decimal GetSaldoCant(ERPContext DC, string articuloID, string bodegaID, DateTime fechahasta, string areadatosID = null
            , bool restarseparado = false)
        {
            decimal? r = new decimal?(Decimal.Zero);
            // Reads saldocant from the first row; the result is zero only when that value is null.
            r = DC.GetArtSaldoCant(new DateTime?(fechahasta), articuloID, bodegaID, areadatosID, null, DC.CurrentTransactionStrEnterpriseID).FirstOrDefault().saldocant;
            if (restarseparado)
            {
                Decimal vrsep = Decimal.Zero;
                // Reserved quantities are summed for the article in one warehouse when bodegaID is
                // given, otherwise across all warehouses.
                var sep = DC.separado.Where(st => st.articuloID == articuloID);
                if (!String.IsNullOrEmpty(bodegaID))
                    sep = sep.Where(q => q.bodegaID == bodegaID);
                vrsep = sep.Sum(st => st.cantidad);
                // Subtracts only when the reservation fits: balance 10 with reserved 4 gives 6,
                // but reserved 12 leaves 10.
                if (vrsep <= r.GetValueOrDefault())
                    r = r - vrsep;
            }
            return r.GetValueOrDefault();
        }
        
        public static decimal GetUltcostcompra(ERPContext DC, string areadatosID
            , Constants.TipoCostoCompra tipoultcostcompra, string articuloID, DateTime? fechaentrada = null
            , int factorpres = 1, presentacion presentac = null
            , string proveedorID = null)
        {
            decimal result = 0;
            // A given presentation's factor overrides the factorpres argument.
            factorpres = presentac != null ? presentac.factor : factorpres;
            if (fechaentrada != null)
            {
                result = DC.GetArtUltCostoCompraRelativo((int)tipoultcostcompra, fechaentrada, articuloID, proveedorID, areadatosID, DC.CurrentTransactionStrEnterpriseID).SingleOrDefault().VrUltCostoCompraRelativo.GetValueOrDefault();
            }
            else
                result = DC.GetArtUltCostoCompra(articuloID, proveedorID, (int)tipoultcostcompra, areadatosID, DC.CurrentTransactionStrEnterpriseID).SingleOrDefault().VrUltCostoCompra.GetValueOrDefault();
            // Cost is per base unit, so 2.50 with factor 12 gives 30.00.
            return result * (decimal)factorpres;
        }

        public static decimal GetUltcostArticuloCyrivik(ERPContext DC, string articuloId)
        {
            decimal? valret = 0;
            // The first source is the active supplier row with the latest fechahasta. When that
            // yields zero, the purchase-cost function is tried with type 0 and the literal
            // enterprise id "0", then the article's stored ultcosto.
            valret = DC.provart.Where(p => p.articuloID == articuloId && p.activo).OrderByDescending(p => p.fechahasta).Select(p => p.vrcosto).FirstOrDefault();
            if (valret == 0)
                valret = DC.GetArtUltCostoCompra(articuloId, null, 0, null, "0").FirstOrDefault()?.VrUltCostoCompra ?? 0;
            if (valret == 0)
                valret = DC.articulo.Where(a => a.codigo == articuloId)
                    .Select(a => a.ultcosto).FirstOrDefault();
            return valret.GetValueOrDefault();
        }
        public static decimal Getcostpromedio(ERPContext DC, string areadatosID, string articuloID, DateTime fecha, bool? exclucosterror = false)
        {
            // The argument is discarded, so neither balance is filtered by area.
            areadatosID = null;
            var vrsaldocant = DC.GetArtSaldoCant(fecha, articuloID, null, areadatosID, exclucosterror, DC.CurrentTransactionStrEnterpriseID)
                .FirstOrDefault()?.saldocant ?? 0;
            var vrsaldocosto =   DC.GetArtSaldoCosto(fecha, articuloID,
                areadatosID, exclucosterror, DC.CurrentTransactionStrEnterpriseID)
                .FirstOrDefault()?.saldocosto ?? 0;

            // Cost 500 over quantity 20 gives 25; with quantity 0 the divisor becomes 1, so the
            // result is the whole 500.
            return (vrsaldocosto) / (vrsaldocant != 0 ? vrsaldocant : 1);
        }

        public static decimal GetUltcostcompraManual(ERPContext OC, string articuloID)
        {
            // An unknown article yields 0, and duplicate codes make SingleOrDefault throw.
            return OC.articulo.Where(art => art.codigo == articuloID).Select(art => art.ultcosto).SingleOrDefault();
        }

       
    }
}
