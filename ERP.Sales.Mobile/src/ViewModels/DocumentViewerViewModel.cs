/*
 * Wraps a downloaded documentoDTO for read-only display. The constructor turns its article lines,
 * accounting lines and payment lines into three lists of line view models, and the properties
 * expose header fields and formatted dates and amounts. CopyDocument asks for confirmation and
 * creates a new local document from the same DTO through DocumentHelper, using a fresh unit of
 * work.
 */
using Fennetix.Common.MVVM;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile.DTO;
using System;
using System.Collections.Generic;

namespace ERP.Sales.Mobile.ViewModels
{
    public class DocumentViewerViewModel : ViewModelBase<ApplicationPages>
    {

        

        UnitOfWorkSLGenerator uowGenerator;

        documentoDTO _documentoDTO;

        /// <summary>
        /// These lists are filled only in the constructor; they are plain lists, so the view gets
        /// no notice of later changes.
        /// </summary>
        public List<DocumentViewerArticleLineViewModel> ArticleLinesViewModel { get; } = new List<DocumentViewerArticleLineViewModel>();
        public List<DocumentViewerItcontabLineViewModel> ItcontabLinesViewModel { get; } = new List<DocumentViewerItcontabLineViewModel>();
        public List<DocumentViewerPaymentLineViewModel> PaymentLinesViewModel { get; } = new List<DocumentViewerPaymentLineViewModel>();



        public DocumentViewerViewModel(documentoDTO documentoDTO, UnitOfWorkSLGenerator uowGen)
        {
            uowGenerator = uowGen;
            _documentoDTO = documentoDTO;                                 

            // Itarts, Itcontabs and Itfpagos are all enumerated here, so the DTO must provide all
            // three collections.
            foreach (var it in _documentoDTO.Itarts)
            {
                ArticleLinesViewModel.Add(new DocumentViewerArticleLineViewModel(it));
            }

            foreach(var itc in _documentoDTO.Itcontabs)
            {
                ItcontabLinesViewModel.Add(new DocumentViewerItcontabLineViewModel(itc));
            }

            foreach (var ifp in _documentoDTO.Itfpagos)
            {
                PaymentLinesViewModel.Add(new DocumentViewerPaymentLineViewModel(ifp));
            }
        }

        public documentoDTO DocumentoDTO => _documentoDTO;

        public int ID => _documentoDTO.id;
        /// <summary>
        /// Joins tipo and numero with a single space.
        /// </summary>
        public string TipoNumero => DocumentoDTO.tipo + " " + DocumentoDTO.numero;
        public decimal Vrtotal => _documentoDTO.vrtotal;
        public DateTime Fecha => _documentoDTO.fecha;
        public string FechaStr => Fecha.ToString("dd MMM yyyy");
        /// <summary>
        /// When logfecreopkt is missing, the current time is used, taken at each read, so the value
        /// can change between reads; Logfecreo below works the same way.
        /// </summary>
        public DateTime Logfecreopkt => _documentoDTO.logfecreopkt.GetValueOrDefault(DateTime.Now);
        public string LogfecreopktStr => Logfecreopkt.ToString("dd MMM yyyy");
        public DateTime Logfecreo => _documentoDTO.logfecreo.GetValueOrDefault(DateTime.Now);

        public string LogfecreoStr => Logfecreo.ToString("dd MMM yyyy");
        public string Observacion1 => _documentoDTO.observac;
        public string Observacion2 => _documentoDTO.observac2;
        /// <summary>
        /// Observacion3 shows the msjreqaprobcomer field.
        /// </summary>
        public string Observacion3 => _documentoDTO.msjreqaprobcomer;

        public string ClienteID => _documentoDTO.clienteID;
        public string NomCliente => _documentoDTO.nomcliente;

        public void CopyDocument()
        {
            Messaging.ShowMsgBox("¿Desea crear un nuevo documento a partir del documento seleccionado?", "Copiar", Fennetix.Common.MVVM.Messaging.MsgBoxMode.YesOrNo, async () => {
                try
                {
                    Messaging.ShowLoading("Copiando...");

                    // A new unit of work is created for each copy instead of reusing one.
                    var docHelper = new DocumentHelper(uowGenerator.Create(), SalesApplication.Current.DeviceInfoService);

                    var newDoc = await docHelper.CopyDocument(DocumentoDTO);

                    Messaging.ShowMsgBox($"Se creó un nuevo documento '{newDoc.Documento.tipo}-{newDoc.Documento.numero}'. Podrá verlo en el examinador de documentos", "Documento creado correctamente.");
                }
                catch (Exception ex)
                {
                    Messaging.ShowMsgException(ex, "Problema copiando documento.");
                }
                finally
                {
                    Messaging.HideLoading();
                }
            });

        }


    }



    /// <summary>
    /// Read-only row for one article line, exposing the DTO fields directly.
    /// </summary>
    public class DocumentViewerArticleLineViewModel : ViewModelBase
    {
        itartDTO _It;

        public DocumentViewerArticleLineViewModel(itartDTO itartDTO)
        {
            _It = itartDTO;
        }

        public itartDTO It => _It;

        public string ArticuloID => _It.articuloID;
        public string NomArticulo => _It.nomarticulo;
        public string Presentacion => _It.presentacion;
        public decimal Cantidadpres => _It.cantidadpres;
        public decimal Pdto => _It.pdto;
        /// <summary>
        /// A missing pdtoe reads as 0.
        /// </summary>
        public decimal PdtoE => _It.pdtoe.GetValueOrDefault();
        public decimal Vrprecio => _It.vrprecio;
        public decimal Vrunit => _It.vrunit;
        public decimal VrIva => _It.vriva;
        public decimal Vrtotal => _It.vrtotal;
        public bool Esbonificado => _It.esbonificado.GetValueOrDefault();

        /// <summary>
        /// especial is always false, so this is true exactly when PdtoE is above 0.
        /// </summary>
        public bool DebeMostrarPdtoe => !especial & PdtoE > 0;

        public bool especial => false;
    }

    public class DocumentViewerPaymentLineViewModel : ViewModelBase
    {
        itfpagoDTO _It;

        public DocumentViewerPaymentLineViewModel(itfpagoDTO it)
        {
            _It = it;
        }

        public itfpagoDTO It => _It;

        public string NomFpago => It.nomfpago;
        public decimal VrFpago => It.vrfpago;

        /// <summary>
        /// Formats with a currency sign and grouping: 1234.5 gives "$1,234.5" and 0 gives "$0"; the
        /// separators follow the current culture.
        /// </summary>
        public string VrFpagoStr => VrFpago.ToString("$#,0.##");

        public int Plazo => It.plazo;

        public DateTime FechaVen => It.fechaven.GetValueOrDefault();
        /// <summary>
        /// Formats the due date as text and parses it back, which yields a DateTime at midnight of
        /// that day rather than a string; a missing fechaven gives DateTime.MinValue.
        /// </summary>
        public DateTime FechaVenStr => Convert.ToDateTime(FechaVen.ToString("dd MMM yyyy"));
    }

    public class DocumentViewerItcontabLineViewModel : ViewModelBase
    {
        itcontabDTO _It;

        public DocumentViewerItcontabLineViewModel(itcontabDTO it)
        {
            _It = it;
        }

        public itcontabDTO It => _It;

        public string cuentaID => It.cuentaID;
        public decimal Debito => It.debito;
        public decimal Credito => It.credito;
        /// <summary>
        /// Net value is debit minus credit: a debit of 0 and a credit of 500 gives -500, shown as
        /// "-$500".
        /// </summary>
        public decimal Valor => It.debito - It.credito;
        public string ValorFormatted => Valor.ToString("$#,0.##");

        public string DebitoStr => Debito.ToString("$#,0.##");
        public string CreditoStr => Credito.ToString("$#,0.##");
        public string Detalle => It.detalle;
    }

}
