/*
 * Loads sales target results for one period, for the seller id read from ConfigX. The constructor
 * resolves that id once from the unit of work. LoadData then asks the sales model for results
 * between the bounds derived from FechaPeriodoSeleccionado and replaces MetasItemResults with
 * them.
 */
using Fennetix.Common.Core.Extensions;
using Fennetix.Common.MVVM;
using ERP.Entities.Mobile.Results;
using ERP.Sales.Mobile.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.ViewModels
{
    public class ObjVentaViewModel : ViewModelBase
    {
        private SalesModel salemodel;
        private UnitOfWorkSL UoW;

        string vendedorID;
        public List<MetaItemResult> MetasItemResults { get; set; } = new List<MetaItemResult>();

        /// <summary>
        /// Starts at today's date with the time removed; callers change it before LoadData to pick
        /// another period.
        /// </summary>
        public DateTime FechaPeriodoSeleccionado { get; set; } = DateTime.Now.Date;

        public ObjVentaViewModel(UnitOfWorkSL uow, SalesModel model, SynchronizationContext syncContext)
        {
            salemodel = model;
            UoW = uow;
            vendedorID = ConfigX.PDA_VendedorID(UoW);
        }

        public async Task LoadData()
        {
            try
            {
                IsLoading = true;
                Messaging.ShowLoading("Consultando..");

                DateTime desde = FechaPeriodoSeleccionado.FechaConPrimerDia();
                DateTime hasta = FechaPeriodoSeleccionado.FechaUltimoDia();

                // Assigned only after the query completes, so a failure leaves the previous
                // results in place.
                MetasItemResults = await salemodel.GetMetasItemsResults(desde, hasta, vendedorID);
            }
            catch (Exception e)
            {
                Messaging.ShowMsgException(e, "Problema consultando");
            }
            finally
            {
                // Runs on success and on failure, so the loading flag and the indicator are
                // cleared either way.
                IsLoading = false;
                Messaging.HideLoading();
            }
        }

    }
}
