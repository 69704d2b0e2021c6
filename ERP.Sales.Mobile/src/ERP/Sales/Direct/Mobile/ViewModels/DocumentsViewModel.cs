/*
 * Builds the list of stored sales documents for a browser screen, plus the subset of those
 * documents that can be sent. The constructor creates a DocInfo service and loads at once, and
 * LoadAllDocuments can be called again to refresh. Both lists are created lazily and afterwards
 * only cleared and refilled, so a view bound to them keeps the same list objects. IsLoad tells
 * whether the last load finished.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.MVVM;
using Fennetix.Common.MVVM.Messaging;
using ERP.Constants;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Sales.Mobile;
using ERP.Sales.Mobile.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Sales.Direct.Mobile.ViewModels
{
    public class DocumentsViewModel : ViewModelBase
    {
        public UnitOfWorkSL UOW;

        #region local vars
        private DocInfo DocInfoService;
        private List<DocumentExplorerInfodocViewModel> _ListAllDocumentsExplorerItemVM;
        private List<DocumentExplorerInfodocViewModel> _ListPendingDocumentsExplorerItemVM;
        #endregion
        /// <summary>
        /// Loading runs inside the constructor, so a failure in LoadAllDocuments propagates out of
        /// construction.
        /// </summary>
        public DocumentsViewModel(UnitOfWorkSL uow, SalesModel model)
        {
            this.UOW = uow;
            this.DocInfoService = new DocInfo(UOW, model);
            try
            {
                LoadAllDocuments();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        #region Public Properties
        /// <summary>
        /// Lista de viewmodels que contiene todos los documentos del sistema.
        /// Esta lista es bindeada para generar el arbol de navegacion principal lateral izquierdo.
        /// </summary>
        public List<DocumentExplorerInfodocViewModel> ListAllDocumentsExplorerInfodocVM
        {
            get
            {
                if (_ListAllDocumentsExplorerItemVM == null)
                    _ListAllDocumentsExplorerItemVM = new List<DocumentExplorerInfodocViewModel>();
                return _ListAllDocumentsExplorerItemVM;
            }
        }
        /// <summary>
        /// Este VM es bindeado para recibir los documentos que se han seleccionado como
        /// documentos a enviar en la opcion del lateral izquierdo.
        /// </summary>
        public List<DocumentExplorerInfodocViewModel> ListPendingDocumentsExplorerInfodocVM
        {
            get
            {
                if (_ListPendingDocumentsExplorerItemVM == null)
                    _ListPendingDocumentsExplorerItemVM = new List<DocumentExplorerInfodocViewModel>();
                return this._ListPendingDocumentsExplorerItemVM;
            }
        }

        /// <summary>
        /// Is false while a load runs and stays false if the load throws; it becomes true once both
        /// lists are filled.
        /// </summary>
        public bool IsLoad { get; set; }
        #endregion
        #region Funciones


        /// <summary>
        /// Reads the documents of the classes FacturaDeVenta, Pedido, Cotizacion, ReciboDeCaja and
        /// TrasladoEntreBodegas through the static DocInfo.CargarDocumentos with UOW.
        /// </summary>
        public void LoadAllDocuments()
        {
            try
            {
                IsLoad = false;
                var docsFromAppReaded = DocInfo.CargarDocumentos(UOW, new string[] { ClasesComprobante.FacturaDeVenta.Codigo,
                                                                                                                ClasesComprobante.Pedido.Codigo,
                                                                                                                ClasesComprobante.Cotizacion.Codigo,
                                                                                                                ClasesComprobante.ReciboDeCaja.Codigo,
                                                                                                                ClasesComprobante.TrasladoEntreBodegas.Codigo});
                //Guardo los documentos en lista propia
                ListAllDocumentsExplorerInfodocVM.Clear();
                foreach (var docInfoItem in docsFromAppReaded)
                {
                    // Every document is wrapped with marcado set to true, so all of them start out
                    // marked.
                    ListAllDocumentsExplorerInfodocVM.Add(new DocumentExplorerInfodocViewModel { DocInfo_Result = docInfoItem, marcado = true });
                }

                //Marcado para saber si seran procesados o no

                ListPendingDocumentsExplorerInfodocVM.Clear();
                // The pending list holds the same wrapper instances as the full list, filtered by
                // SePuedeEnviar, so a change to an item shows in both lists.
                foreach (var item in ListAllDocumentsExplorerInfodocVM.Where(d => d.SePuedeEnviar))
                {
                    ListPendingDocumentsExplorerInfodocVM.Add(item);
                }
                IsLoad = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
