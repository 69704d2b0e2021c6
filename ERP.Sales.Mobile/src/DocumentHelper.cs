/*
 * Builds a new sales document from a copied document DTO, optionally under a different client. It
 * resolves the document type and the client from the local database, then recreates each non-bonus
 * line through SalesDocument. Only lines that come back with a positive price are added. The other
 * lines are listed in the copy remark. The document gets its remarks and is then saved, unless the
 * caller asks to keep it unsaved.
 */
using Fennetix.Common.Data.Core.Repositories;
using Fennetix.Common.Settings;
using ERP.Constants;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;
using System;
using System.Threading.Tasks;

namespace ERP.Sales.Mobile
{
    public class DocumentHelper
    {
        IUnitOfWork UOW;

        IDocumentoRepository DocRepo;

        IRepository<tipodoc> TipodocRepo;


        IDeviceInfoService deviceInfo;

        public DocumentHelper(IUnitOfWork UOW, IDeviceInfoService deviceInfo)
        {
            this.UOW = UOW;
            this.deviceInfo = deviceInfo;
            DocRepo = (IDocumentoRepository)UOW.GetRepository<documento>();
            TipodocRepo = UOW.GetRepository<tipodoc>();
        }

        /// <summary>
        /// Copia un documento
        /// </summary>
        public async Task<SalesDocument> CopyDocument(documentoDTO docDTO, bool saveCopiedDocument = true, string otherCliente = null)
        {
            // Header of the copy log, which only reaches the remark when at least one line was
            // skipped.
            string strlogcopia = "Log de copia";

            string tipodocID = docDTO.tipo;

            // A non-null otherCliente replaces the DTO's client, so the copy can be issued to a
            // different customer.
            string clientID = otherCliente ?? docDTO.clienteID;

            string claseDoc = docDTO.clasedoc;

            // Obtiene el tipo de documento
            tipodoc tipodocToApply = UOW.GetRepository<tipodoc>().GetById(tipodocID);

            // If the exact type code is missing locally, the first type with the same document
            // class is used instead.
            if(tipodocToApply == null)
            {
                tipodocToApply = UOW.GetRepository<tipodoc>().Get(t => t.clasedoc.Equals(claseDoc));
            }

            if (tipodocToApply == null)
                throw new Exception("El tipo de documento '" + tipodocID + "' a copiar, no se encuentra en la base de datos. Tampoco se encontró un documento del mismo tipo.");

            string nombre = deviceInfo.DeviceName;

            // Crea el documento para la segunda empresa
            SalesDocument SalesDoc = new SalesDocument(UOW, tipodocToApply.codigo, nombre, () => SalesApplication.Current.UOWGenerator.Create());

            // The client must exist locally, or the copy fails before any line is created.
            var clienteToApply = UOW.GetRepository<tercero>().Get(t => t.id.Equals(clientID));

            if (clienteToApply == null)
            {
                throw new Exception("El cliente '" + clientID + "' del documento a copiar '" + docDTO.tipo + "-" + docDTO.numero + "', no se encuentra en la base de datos local");
            }

            SalesDoc.SetCliente(clienteToApply, false);

            var itartsForAdd = new System.Collections.Generic.List<itart>();

            string strlogArticleNotCopyByPriceZero = string.Empty;

            int NumArticlesWithoutPrice = 0;

            foreach (var itDTO in docDTO.Itarts)
            {
                // Bonus lines are skipped, and a null flag counts as not bonus.
                if (!(itDTO.esbonificado ?? false))
                {
                    // Creates the line with the article's local price and the DTO's presentation
                    // quantity.
                    var itToCopy = await SalesDoc.CreateItartX_EXPERIMENTAL_TEMPORAL(itDTO.articuloID, itDTO.cantidadpres) ;

                    SalesDoc.SetPresentacion(itDTO.presentacion, itDTO.factorpres, itToCopy, false);

                    // Lines priced at zero or less are left out and recorded with their article id
                    // and name.
                    if (itToCopy.vrprecio > 0)
                    {
                        itartsForAdd.Add(itToCopy);
                    }
                    else
                    {
                        strlogArticleNotCopyByPriceZero = strlogArticleNotCopyByPriceZero
                            + "\r\n"
                            + $" '{itDTO.articuloID} - {itDTO.nomarticulo}'.MOTIVO: No se encontró precio en la base de datos local";
                        NumArticlesWithoutPrice++;
                    }
                }
            }

            // Lines are added only after every line has been priced, so rejected lines never touch
            // the document.
            foreach (var it in itartsForAdd)
            {
                SalesDoc.AddItart(it, true, false);
            }

            // With two skipped lines, for example, the log gets "No se copiaron 2 artículos:"
            // followed by one line for each article.
            if(NumArticlesWithoutPrice > 0)
            {
                strlogcopia += $"\r\n" + $"No se copiaron {NumArticlesWithoutPrice} artículos:";

                if (!string.IsNullOrEmpty(strlogArticleNotCopyByPriceZero))
                    strlogcopia += "\r\n" + strlogArticleNotCopyByPriceZero;
            }

            SalesDoc.CalculoVerticalItart();

            string comentarioPara2da = $"documento copiado de ({docDTO.tipo}-{docDTO.numero})";

            // An empty source remark yields just "documento copiado de (tipo-numero)". Otherwise
            // that text goes on a new line after the original remark.
            if (string.IsNullOrEmpty(docDTO.observac))
                SalesDoc.Documento.observac = comentarioPara2da;
            else
                SalesDoc.Documento.observac = docDTO.observac + System.Environment.NewLine + comentarioPara2da;

            SalesDoc.Documento.observac2 = docDTO.observac2;

            // The copy log lists the items left out so that the omission is visible in the remark.
            if (NumArticlesWithoutPrice > 0)
                SalesDoc.Documento.observac = SalesDoc.Documento.observac + System.Environment.NewLine + strlogcopia;

            // When saving is turned off, the caller receives the document unsaved and must persist
            // it itself.
            if (saveCopiedDocument)
                await SalesDoc.SaveAsync(false);

            return SalesDoc;
        }
    }
}
