/*
 * Looks up and maintains supplier purchase agreements (provart headers with dated provartdetalle
 * cost lines) through the EF Core context of the supplied unit of work. Inserts are validated
 * detail by detail before being queued in the repositories. UpdateCurrentCostByPurchaseAgreement
 * copies the cheapest current, city-independent detail onto its header.
 * UpdateCurrentProductCostBySupplierAsync applies that to every agreement of a set of articles in
 * a separate unit of work, saves, and can mail a list of articles left with no cost.
 * GetBestProductCostAmongMultipleSupplierAsync usually runs that recalculation first, then picks
 * the lowest price per article and per city.
 */
using Fennetix.Common.Data.Core;
using Fennetix.Common.Serialization;
using ERP.DAL.Core;
using ERP.DAL.Repositories;
using ERP.Entities;
using ERP.Entities.Results.Article;
using ERP.Entities.Results.Purchase;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SendGrid.Helpers.Mail;


namespace ERP.Core.Purchase
{

    public class PurchaseOrderSupplierUtility
    {
        /// <summary>
        /// Sentinel bounds written to a header's validity range when
        /// UpdateCurrentCostByPurchaseAgreement finds no active, current, city-independent detail.
        /// </summary>
        private DateTime FechaDesdeSinVigencia =  new DateTime(1900, 1, 1);
        private DateTime FechaHastaSinVigencia = new DateTime(2999, 12, 31);
        /// <summary>
        /// Context of the unit of work passed in; every query here except the recalculation load
        /// runs against it.
        /// </summary>
        private ERPContext OC;
        private UnitOfWorkEF UoW;
        /// <summary>
        /// Factory for a second unit of work, opened and disposed inside
        /// UpdateCurrentProductCostBySupplierAsync so its load and bulk save run on their own
        /// context.
        /// </summary>
        private Func<UnitOfWorkEF> DelegateCreateUoW;


        public StringBuilder WarningMessages { get; set; }
        public PurchaseOrderSupplierUtility (UnitOfWorkEF UoW, Func<UnitOfWorkEF> delegateCreateUoW)
        {
            this.UoW = UoW;
            this.OC = UoW.DC;
            this.DelegateCreateUoW = delegateCreateUoW;
            this.WarningMessages = new StringBuilder();
        }

        /// <summary>
        /// Takes the supplier from terceroID1 and the distinct article IDs of the order lines; an
        /// order with no lines returns an empty list without querying.
        /// </summary>
        public async Task<List<provart>> GetProductCostByPurchaseOrder (documento ordencompra)
        {
            var proveedorID = ordencompra.terceroID1;
            var cltReference = from it in ordencompra.itarts
                               select new { articuloID = it.articuloID, COD = it.datosextra };

            if (!cltReference.Any())
                return new List<provart>();

            List<string> articulosID = (from l in cltReference
                                        group l by l.articuloID into Group
                                        select Group.Key).ToList();   


            return await GetCurrentProductCostBySupplier(articulosID, proveedorID);
        }     

        private IQueryable<provart> GetQueryCurrentProductCostBySupplier(List<string> articulosID, string proveedorID)
        {
            // The window spans the whole current local day, so a header matches only if its range
            // covers midnight through 23:59:59 today; for example, a header ending at noon today
            // is excluded.
            var fechaHoraDesde = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            var fechaHoraHasta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
            // Details are loaded with each header, and the results are not tracked by the context.
            return OC.provart.Include(t => t.provartdetalles)
                .AsNoTracking()
                .Where(pa => articulosID.Contains(pa.articuloID) && pa.proveedorID.Equals(proveedorID) && (fechaHoraDesde >= pa.fechadesde && fechaHoraHasta <= pa.fechahasta));

        }


        public async Task<List<provart>> GetCurrentProductCostBySupplier(List<string> articulosID, string proveedorID)
        {
            return await GetQueryCurrentProductCostBySupplier(articulosID, proveedorID).ToListAsync();
        }

        public List<provart> GetCurrentProductCostBySupplierSynchronous(List<string> articulosID, string proveedorID)
        {
            return GetQueryCurrentProductCostBySupplier(articulosID, proveedorID).ToList();
        }
      

        /// <summary>
        /// Validates the header and then each detail in list order, and queues the clone and its
        /// details in the repositories without saving. Any failure, including the validation
        /// errors, is rethrown as one ApplicationException with a prefixed message and the original
        /// as inner exception.
        /// </summary>
        public provart InsertPurchaseAgreement(provart provaParam)
        {
            provart provaResult = new provart();
            try
            {
                if (provaParam == null || provaParam.provartdetalles.Count() == 0)
                    throw new ApplicationException("No hay ningún registro para insertar");

                if (provaParam.proveedorID == null || !OC.tercero.Where(t => t.id == provaParam.proveedorID).Any())
                    throw new ApplicationException("El proveedor " + provaParam.proveedorID + " no existe en el sistema");


                // Only one agreement may exist per article and supplier pair, whatever its dates.
                if (OC.provart.Where(t => (t.articuloID == provaParam.articuloID) && (t.proveedorID == provaParam.proveedorID)).Any())
                    throw new ApplicationException($"El acuerdo de compra {provaParam.articuloID}-{provaParam.proveedorID} ya existe en el sistema");

                provaResult = CloneHelper.CloneTo<provart>(provaParam);

                this.UoW.ProvArtRepo.Add(provaResult);

                provartdetalle prove = null;
                foreach (var provartDetToAdd in provaParam.provartdetalles)
                {
                    DateTime? provartDetToAddFechaDesde = provartDetToAdd.fechadesde; //Fecha Desde del registro que se quiere agregar
                    DateTime? provartDetToAddFechaHasta = provartDetToAdd.fechahasta; //Fecha Hasta del registro que se quiere agregar

                    // A freight tax rate is required only when freight is non-zero. This check
                    // runs before the sign check, so a negative freight with an unknown rate
                    // reports the rate error.
                    if (provartDetToAdd.vrcostoflete != 0)
                    {
                        if (provartDetToAdd.tarivafleteID == null || !OC.tariva.Where(t => t.codigo == provartDetToAdd.tarivafleteID).Any())
                            throw new ApplicationException("La tarifa de IVA " + provartDetToAdd.tarivafleteID + " no existe en el sistema");
                    }

                    if (provartDetToAdd.vrcostoflete < 0 || provartDetToAdd.vrcosto < 0)
                        throw new ApplicationException($"El valor del costo {provartDetToAdd.vrcosto} o del flete {provartDetToAdd.vrcostoflete} no pueden ser menores a cero");


                    if (provartDetToAdd.ciudadID != null)
                    {
                        if (!OC.ciudad.Where(t => t.codigo == provartDetToAdd.ciudadID).Any())
                            throw new ApplicationException("La ciudad " + provartDetToAdd.ciudadID + " no existe en el sistema");
                    }


                  

                    if (provartDetToAdd.fechadesde > provartDetToAdd.fechahasta)
                        throw new ApplicationException($"La fecha inicial del acuerdo de de compra {provartDetToAdd.fechadesde} no puede ser mayor a la fecha final del acuerdo {provartDetToAdd.fechahasta}");
           
                    // Overlap is checked only against the detail immediately before it in list
                    // order, and only when both have the same city; two null cities count as
                    // equal.
                    if (prove != null)
                    {
                        DateTime? provaPrevFechaDesde = prove.fechadesde;
                        DateTime? provaPrevFechaHasta = prove.fechahasta;

                        ValidatingDates.DateOverlapType overlapType = ValidatingDates.HasOverlap(provartDetToAddFechaDesde, provartDetToAddFechaHasta, provaPrevFechaDesde, provaPrevFechaHasta);

                        if (overlapType != ValidatingDates.DateOverlapType.NotOverlap && prove.ciudadID == provartDetToAdd.ciudadID)
                        {
                            throw new ApplicationException(
                             $"Fechas: Vigencia anterior Fecha Inicial {((DateTime)provaPrevFechaDesde).Date} Fecha Final {((DateTime)provaPrevFechaHasta).Date}, " +
                             $"Vigencia actual Fecha inicial: {((DateTime)provartDetToAddFechaDesde).Date} Fecha final: {((DateTime)provartDetToAddFechaHasta).Date}, {ValidatingDates.MessageOverLap(overlapType)}"
                             );
                        }
                    }

                    provaResult.provartdetalles.Add(provartDetToAdd);
                    this.UoW.ProvArtDetalleRepo.Add(provartDetToAdd);

                    // Kept for the next iteration's overlap comparison.
                    prove = provartDetToAdd;

                }

            }
            catch (Exception ex)
            {
                throw new ApplicationException("No se pudo insertar el registro " + ex.Message, ex);
            }

            return  provaResult;
        }

        /// <summary>
        /// Mutates and returns the given header. From its details that are active, current today
        /// (fechadesde through fechahasta inclusive, by date) and have no city, the cheapest one's
        /// cost, freight, tax rate and range are copied onto the header. Example: details at 50
        /// expired, 80 current and 70 current for a city give a cost of 80; with no qualifying
        /// detail the cost becomes 0 and the sentinel range is used.
        /// </summary>
        public provart UpdateCurrentCostByPurchaseAgreement(provart prova)
        {

            provart provaResult = prova;

            // A header with no details is evaluated through a copy of itself as a detail with id
            // 0, added to its collection so it takes part in the loop below.
            if (!provaResult.provartdetalles.Any())
            {                
                 var provardin = CloneHelper.CloneTo<provartdetalle>(provaResult); //Agregamos el registro dinamico para que evalue el nuevo acuerdo
                 provardin.id = 0;
                provaResult.provartdetalles.Add(provardin);
            }

            provartdetalle costMin = null;
            // The sequence is sorted ascending, so the first qualifying detail is already the
            // minimum; the strict comparison keeps the first of equal costs.
            foreach (var proveddet in provaResult.provartdetalles.OrderBy(t => t.vrcosto))
            {
                if (proveddet.activo)
                {
                    if (DateTime.Now.Date >= proveddet.fechadesde)
                    {
                        if (DateTime.Now.Date <= proveddet.fechahasta)
                        {
                            if (proveddet.ciudadID != null)
                            { //Si tiene vigencua especial por ciudad no validamos el mejor costo establecido en el contrato porque no se sabe en que ciudad estara el taller
                                continue;
                            }
                            if (costMin != null)
                            {
                                if (proveddet.vrcosto < costMin.vrcosto)
                                {
                                    costMin = proveddet;
                                }
                            }
                            else
                            {
                                costMin = proveddet;
                            }
                        }
                    }
                }
            }

          
            // The header is active if any detail is active, even an expired or city-specific one,
            // so an active header can still end with cost 0.
            provaResult.activo = provaResult.provartdetalles.Any(t=> t.activo);
            provaResult.vrcosto = costMin?.vrcosto ?? 0;
            provaResult.vrcostoflete = costMin?.vrcostoflete ?? 0;
            provaResult.tarivafleteID = costMin?.tarivafleteID;
            provaResult.fechadesde = costMin?.fechadesde ?? FechaDesdeSinVigencia;
            provaResult.fechahasta = costMin?.fechahasta ?? FechaHastaSinVigencia;

            return provaResult;
        }

        /// <summary>
        /// Loads every agreement of the given articles with its details, supplier and article in a
        /// fresh unit of work, recalculates each header, and bulk saves without audit. Then, if
        /// some article has no agreement with a positive cost, it mails the list when company
        /// notifications are enabled.
        /// </summary>
        public async Task UpdateCurrentProductCostBySupplierAsync(List<string> articulosID)
        {

            List<provart> provarts;

            using (var uOW2 = this.DelegateCreateUoW.Invoke())
            {
                provarts = await uOW2.DC.provart
                .Include(t => t.provartdetalles)
                .Include(T => T.tercero)
                .Include(t => t.articulo)
                .Where(pa => articulosID.Contains(pa.articuloID))
                .ToListAsync();

                foreach (var prova in provarts)
                {
                    UpdateCurrentCostByPurchaseAgreement(prova);
                }

                await uOW2.BulkSaveChangesAsync(updateAuditory: false);
            }
                // The loaded entities are still used in memory after disposal; supplier and
                // article were included so the message can read them.
                List<provart> provASinCosto = provarts.Where(t => t.vrcosto == 0).ToList();

            var currencyProvasWithoutCost = provASinCosto.ToList();
            // An agreement at cost 0 is dropped from the warning list when another agreement of
            // the same article has a positive cost. Example: article A at 0 with one supplier and
            // 90 with another gives no warning, while article B whose only agreement is at 0 stays
            // listed.
            foreach (var provASinCosto2 in provASinCosto.ToList())
            {
                var podretdis = provarts.Any(t => (t.articuloID == provASinCosto2.articuloID) && t.id != provASinCosto2.id && t.vrcosto > 0);
                if (podretdis)
                {
                    currencyProvasWithoutCost.Remove(provASinCosto2);
                }
            }

            if (currencyProvasWithoutCost.Any())
            {
                // Single requires exactly one company row. A false notification flag ends the
                // method here, after the save has already been done.
                var sendMail = UoW.EmpresaRepo.GetEmpresaQueryable().Select(emp => emp.notificacionesactiva).Single();
                if (!sendMail)
                    return;
                EmailService service = new EmailService(this.UoW);
                List<EmailAddress> recipients = new List<EmailAddress>();

                // If the recipient cannot be resolved, the method returns without mailing.
                try
                {
                    EmailAddress mailPrincipal = BaseEmailService.GetUserMailAddress(this.UoW, "avisos@empresa.example");
                    recipients.Add(mailPrincipal);
                }
                catch (Exception)
                {
                    return;
                }


                string mesaageStr = "<b>Se encontraron los siguientes artículos sin costos por proveedor en la base de datos</b>";

                foreach (var provaSinCosto in currencyProvasWithoutCost)
                {
                    mesaageStr += $"<p>Articulo: {provaSinCosto.articulo.codigo} - {provaSinCosto.articulo.detalle}, Proveedor: {provaSinCosto.tercero.nombrecompleto}, Id.acuerdo: {provaSinCosto.id} </p>";

                }

              
                // Send failures are swallowed; the recalculated costs are already saved at this
                // point.
                try
                {
                    await service.SendMessage(recipients, $"Se vencieron {currencyProvasWithoutCost.Count} acuerdos de compra", null, mesaageStr);

                }
                catch (Exception)
                {
                }
            }


        }

      
        
        /// <summary>
        /// Optionally recalculates the headers first. Then, for each article, it adds the active
        /// header with the lowest positive cost, and for each city the lowest active, current
        /// city-specific detail across that article's active headers. Example: headers at 100 and
        /// 120, plus details for one city at 95 and 90, return the 100 header and the 90 detail.
        /// </summary>
        public async Task<List<ProvArtResult>> GetBestProductCostAmongMultipleSupplierAsync(List<string> articulosID, string proveedorID = null, bool recalculateTermsAgreements = true)
        {

            List<ProvArtResult> provArtResults = new List<ProvArtResult>();

            if (recalculateTermsAgreements)
            {
                //Recalculamos los acuerdos de compras con la fecha inicial/final
                //antes de obtener el mejor precio entre proveedores:
                await UpdateCurrentProductCostBySupplierAsync(articulosID);
            }
            // Reads through this class's own context, after the separate unit of work has saved
            // any recalculation.
            var query = this.OC.provart
           .Include(t => t.tercero)
           .Include(t => t.provartdetalles)
           .Where(pa => articulosID.Contains(pa.articuloID));

            if (proveedorID != null)
            {
                query = query.Where(q => q.proveedorID == proveedorID);
            }


            var provarts = await query
            .Select(q => q)
            .ToListAsync();


            // Inactive headers are dropped before grouping, so their city details are ignored as
            // well.
            var result = from p in provarts
                         where p.activo
                         group p by p.articuloID into Group
                         select new { articuloID = Group.Key, Group };

            foreach (var r in result) // Iteracion por items (Aarticulos)
            {
                provart bestPrice = r.Group
                     .Where(t => t.vrcosto > 0)
                     .OrderBy(t => t.vrcosto)
                     .FirstOrDefault();

                ProvArtResult bestPriceResult = null;
                if (bestPrice != null)
                {
                    bestPriceResult = CloneHelper.CloneTo<ProvArtResult>(bestPrice);
                    bestPriceResult.nomproveedor = bestPrice.tercero.nombrecompleto;
                }

                if (bestPrice != null && bestPrice.vrcosto > 0 && bestPrice.activo)
                {
                    provArtResults.Add(bestPriceResult);
                }

                // Reset for each article, so city results are compared only within the same
                // article.
                var acuerdosDetalle = new List<ProvArtResult>();
                #region Acuerdos del articulo por Ciudad

                foreach (var pr in r.Group) // proveedor por ciudad
                {
                    foreach (var det in pr.provartdetalles.Where(t => t.ciudadID != null).OrderBy(t => t.vrcosto))
                    {
                        if (det.activo)
                        {
                            if (DateTime.Now.Date >= det.fechadesde)
                            {
                                if (DateTime.Now.Date <= det.fechahasta)
                                {
                                    // The detail copy supplies cost and city; article, supplier,
                                    // supplier name and the direct dispatch flag come from the
                                    // header.
                                    var provarr = CloneHelper.CloneTo<ProvArtResult>(det);
                                    provarr.articuloID = pr.articuloID;
                                    provarr.proveedorID = pr.proveedorID;
                                    provarr.nomproveedor = pr.tercero.nombrecompleto;
                                    provarr.despachodirecto = pr.despachodirecto;
                                    acuerdosDetalle.Add(provarr);
                                }
                            }
                        }


                    }

                }

                #endregion


                var dataDetalles = acuerdosDetalle.GroupBy(pr => pr.ciudadID)
                .Select(Group => new { ciudadID = Group.Key, Group });

                // Each city that has at least one current detail yields exactly one result, its
                // cheapest.
                foreach (var detalle in dataDetalles.ToList())
                {
                    ProvArtResult bestPriceDet = detalle.Group
                     .OrderBy(t => t.vrcosto)
                     .FirstOrDefault();
                    provArtResults.Add(bestPriceDet);
                }

              
            }

            return provArtResults;
        }
    }


}
