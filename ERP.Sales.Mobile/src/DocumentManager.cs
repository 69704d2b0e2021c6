using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Chooses the document class for a type code and either creates a new document or loads an
    /// existing one.
    /// </summary>
    public class DocumentManager
    {
        IUnitOfWork UOW;

        IDocumentoRepository DocRepo;

        IRepository<tipodoc> TipodocRepo;


        IDeviceInfoService deviceInfo;

        public DocumentManager(IUnitOfWork UOW, IDeviceInfoService deviceInfo)
        {
            this.UOW = UOW;
            this.deviceInfo = deviceInfo;
            DocRepo = (IDocumentoRepository)UOW.GetRepository<documento>();
            TipodocRepo = UOW.GetRepository<tipodoc>();
        }

        /// <summary>
        /// Creates a SalesDocumnent from the provided database pair (clasedoc,tipodoc)
        /// (Comprobantes de venta y facturas de venta)
        /// </summary>
        public SalesDocument CreateNewSalesDocument(IUnitOfWork docUOW, string tipodocID)
        {
            // The cast throws InvalidCastException if the type's class maps to a different
            // document class.
            return (SalesDocument)GetDocBuilder(docUOW, tipodocID, null);
        }

        /// <summary>
        /// Loads a SalesDocument object into the app for view or edit
        /// (Comprobantes de venta y facturas de venta)
        /// </summary>
        public SalesDocument CreateSalesDocument(IUnitOfWork docUOW, int documentID)
        {
            var salesDocument = (SalesDocument)GetDocBuilder(docUOW, null, documentID);
            return salesDocument;
        }

        /// <summary>
        /// Creates a ReceiptDocument from the provided database pair (clasedoc,tipodoc).
        /// </summary>
        public ReceiptDocument CreateNewReceiptDocument(IUnitOfWork docUOW, string tipodocID)
        {
            return (ReceiptDocument)GetDocBuilder(docUOW, tipodocID, null);
        }

        /// <summary>
        /// Loads a ReceiptDocument object into the app for view or edit
        /// </summary>
        public ReceiptDocument CreateReceiptDocument(IUnitOfWork docUOW, int documentID)
        {
            var salesDocument = (ReceiptDocument)GetDocBuilder(docUOW, null, documentID);
            return salesDocument;
        }

        /// <summary>
        /// Creates a TransferDocument from the provided database pair (clasedoc,tipodoc)
        /// </summary>
        internal InventoryNoteDocument CreateNewTransferDocument(IUnitOfWork docUOW, string tipodocID)
        {
            return (InventoryNoteDocument)GetDocBuilder(docUOW, tipodocID, null);
        }

        /// <summary>
        /// Loads a TransferDocument object into the app for view or edit
        /// </summary>
        public InventoryNoteDocument CreateTransferDocument(IUnitOfWork docUOW, int documentID)
        {
            var salesDocument = (InventoryNoteDocument)GetDocBuilder(docUOW, null, documentID);
            return salesDocument;
        }

        /// <summary>
        /// Creates a new DocumentBuilder from the provided database pair (clasedoc,tipodoc) or loads a document with the provided documentID
        /// </summary>
        /// <summary>
        /// Handed to each document builder so it can open a unit of work of its own.
        /// </summary>
        static IUnitOfWork CreateUoW() => SalesApplication.Current.UOWGenerator.Create();

        DocumentBuilderBase GetDocBuilder(IUnitOfWork docUOW, string tipodocID = null, int? documentID = null)
        {
            // Non-short-circuit & is harmless here because both operands are side-effect free.
            if (string.IsNullOrEmpty(tipodocID) & !documentID.HasValue)
                throw new ArgumentNullException("Los parámetros 'tipodocID' y 'documentID' no pueden ser nulos al mismo tiempo");

            // Debido a que el parámetro tipodocID se puede llegar nulo en algunas llamadas se hace este ajuste
            if (documentID.HasValue & string.IsNullOrEmpty(tipodocID))
                tipodocID = DocRepo.GetById(documentID).tipo;


            tipodoc tipodoc = TipodocRepo.GetById(tipodocID);
            if (tipodoc == null)
                throw new Exception($"No se encontró el tipo de documento '{tipodocID}'");

            // Orders, remissions, sales invoices, sales debit notes and quotations all share
            // SalesDocument.
            if (tipodoc.clasedoc == ClasesComprobante.Pedido.Codigo
                || tipodoc.clasedoc == ClasesComprobante.Remision.Codigo
                || tipodoc.clasedoc == ClasesComprobante.FacturaDeVenta.Codigo
                || tipodoc.clasedoc == ClasesComprobante.NotaDebitoVenta.Codigo
                || tipodoc.clasedoc == ClasesComprobante.Cotizacion.Codigo)
            {
                SalesDocument salesDocument = null;
                // Without an id a new document is started, tagged with the device name.
                if (!documentID.HasValue)
                    salesDocument = new SalesDocument(docUOW, tipodocID, deviceInfo.DeviceName, CreateUoW);
                else
                    salesDocument = new SalesDocument(docUOW, documentID.Value, CreateUoW);
                return salesDocument;
            }
            else
            if (tipodoc.clasedoc == ClasesComprobante.ReciboDeCaja.Codigo)
            {
                ReceiptDocument salesDocument = null;
                if (!documentID.HasValue)
                    salesDocument = new ReceiptDocument(docUOW, tipodocID, deviceInfo.DeviceName, CreateUoW);
                else
                    salesDocument = new ReceiptDocument(docUOW, documentID.Value, CreateUoW);
                return salesDocument;
            }
            else
            if (tipodoc.clasedoc == ClasesComprobante.TrasladoEntreBodegas.Codigo)
            {
                InventoryNoteDocument salesDocument = null;
                if (!documentID.HasValue)
                    salesDocument = new InventoryNoteDocument(docUOW, tipodocID, deviceInfo.DeviceName, CreateUoW);
                else
                    salesDocument = new InventoryNoteDocument(docUOW, documentID.Value, CreateUoW);
                return salesDocument;
            }
            else
            {
                // Any other document class is rejected, including purchase or unlisted classes.
                throw new Exception("Clase de documento no soportado");
            }
        }
    }
}
