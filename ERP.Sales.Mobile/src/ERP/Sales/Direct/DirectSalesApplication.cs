/*
 * Sets up the view models behind the direct-sales screens on top of SalesApplication. These are a
 * sales view model for a new or edited order, a product catalog tied to it, a portfolio view model
 * and a documents list. Each Init method stores its results in the public properties, and the
 * screens read them from there. The catalog needs DirectSalesVM to be assigned first, because its
 * price list is read from that view model's document.
 */
using System;
using System.Linq;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Sales.Direct.Mobile.ViewModels;
using ERP.Sales.Mobile;
using ERP.Sales.Mobile.ViewModels;
using Fennetix.Common.MVVM.Messaging;

namespace ERP.Sales.Direct
{
    public class DirectSalesApplication : SalesApplication
    {

        /// <summary>
        /// DirectSalesVM is assigned before GetCatalogVM runs, because GetCatalogVM reads the price
        /// list from DirectSalesVM rather than only from its argument.
        /// </summary>
        public void InitCatalog()
        {
            DirectSalesVM = GetSalesVM();
            DirectCatalogVM = GetCatalogVM(DirectSalesVM);
        }

        /// <summary>
        /// Follows the same order as InitCatalog, but the sales view model comes from
        /// GetSalesVMEdit, which assigns no client.
        /// </summary>
        public void InitCatalogEdit()
        {
            DirectSalesVM = GetSalesVMEdit();
            DirectCatalogVM = GetCatalogVM(DirectSalesVM);
        }
        
        public void InitCartera(IMessagingService MessagServ)
        {
            GetSalesVMEdit();
            DirectCarteraVm =  CreateCurrentPortfolioViewModel("10000001");
        }

        public void InitPedidos()
        {
            DirectDocumentsVM = GetDocumentsVm();
        }

        /// <summary>
        /// TipodocIDEdit is set to the code of the first tipodoc row before the view model is
        /// built, and First throws when that table is empty. The client is the tercero with id
        /// "10000001"; if that row is missing, the method stops with an exception.
        /// </summary>
        public SalesViewModel GetSalesVM()
        {
            this.TipodocIDEdit = this.UOW.tipodocRep.GetQuery().First().codigo;
            SalesViewModel SV = GetSalesViewModel();
            tercero cli = UOW.terceroRep.GetById("10000001");
            if (cli == null) { throw new Exception("No se ha seleccionado un cliente para el pedido"); }

            try
            {
                SV.Cliente = cli;
            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            return SV;
        }

        public SalesViewModel GetSalesVMEdit()
        {
            this.TipodocIDEdit = this.UOW.tipodocRep.GetQuery().First().codigo;
            SalesViewModel SV = GetSalesViewModel();
            return SV;
        }

        /// <summary>
        /// The catalog shares the unit of work of salesVM, and HayPedidoOFactura is set to true.
        /// </summary>
        public ArticuloCatalogViewModel GetCatalogVM(SalesViewModel salesVM)
        {
            return new ArticuloCatalogViewModel(salesVM.UOW, salesVM, this.Settings)
            {
                ListaPreciosID = DirectSalesVM.DocBuilderSales.Documento.listprecioID,
                HayPedidoOFactura = true
            };
        }

        #region Implementation DirectDocumentViewModel
        public DocumentsViewModel GetDocumentsVm()
        {
            return new DocumentsViewModel(null, null);
        }

        #endregion "  Implementation DirectDocumentViewModel  "


        public ArticuloCatalogViewModel DirectCatalogVM { get; set; }
        public SalesViewModel DirectSalesVM { get; set; }

        public DocumentsViewModel DirectDocumentsVM { get; set; }
        public PortfolioViewModel DirectCarteraVm { get; set; }

        /// <summary>
        /// Objeto pedido para utilizar en caso de querer hacer vista rapida
        /// durante la captura de un pedido
        /// </summary>
        public SalesViewModel PedidoParaVistaRapida { get; set; }
        public new DocumentViewModelBase DirectDocumenBasetVm { get; set; }


        /// <summary>
        /// Fills PedidoParaVistaRapida from the document with this id and leaves DirectSalesVM as
        /// it is.
        /// </summary>
        public void PrepararDocumentoVistaRapida(int id)
        {
            PedidoParaVistaRapida = GetSalesViewModel(id);
        }

    }
}
