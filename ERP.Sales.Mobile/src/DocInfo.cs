/*
 * Sends locally stored sales documents to the server and records each outcome as a local state
 * code on the document. It also approves, annuls, loads, counts and deletes those documents.
 * Instance methods share one unit of work and a document repository taken from it, so every mark
 * written by MarcarDocumento is persisted by that unit of work's save. EnviarDocumento and
 * SepararMercancia call the sales model over HTTP and turn the reply into a mark. MarcarDocumento
 * maps that mark to a state code and saves it. The static helpers take the unit of work as an
 * argument and need no instance.
 */
using Fennetix.Common.Core;
using Fennetix.Common.Data.Core.Repositories;
using ERP.Core.Mobile;
using ERP.Core.Mobile.Exceptions;
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.LogDatabase.DTO;
using ERP.Sales.Mobile.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ERP.Constants;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Extensions;

namespace ERP.Sales.Mobile
{
    public class DocInfo:BindableUI
    {
        /// <summary>
        /// Shared unit of work; all saves made by the instance methods go through it.
        /// </summary>
        IUnitOfWork UOW;
        /// <summary>
        /// Taken from UOW in the constructor, so updates made through it are written by
        /// UOW.SaveAsync.
        /// </summary>
        private IDocumentoRepository documentoRep;
        private SalesModel SalesModel;
        #region Constructores
        public DocInfo(IUnitOfWork uow, SalesModel salesModel)
        {
            UOW = uow;

            SalesModel = salesModel;
            // The cast throws InvalidCastException if the unit of work's documento repository does
            // not implement IDocumentoRepository.
            documentoRep = (IDocumentoRepository)uow.GetRepository<documento>(); 
        }
        #endregion

        #region Metodos
        /// <summary>
        /// Returns four strings: [0] the local state after marking, [1] the server's error body,
        /// [2] the id the server generated, [3] the document number. Slots with no value stay empty
        /// strings.
        /// </summary>
        public async Task<string[]> EnviarDocumento(int documentoID)
        {
            string[] stringResponse= {String.Empty, String.Empty, String.Empty, String.Empty};
            documento doclocal;
            tipodoc tipodoc = null;

            try
            {
                // The server receives the document with its lines, payments, cheques, accounting
                // lines and line taxes.
                doclocal = await documentoRep.GetWithDetailsAsync(documentoID, includeItarts: true, includeItfpagos: true, includeCheques: true,
                    includeItcontabs: true, includeItContabsAuto: true, includeItartimpos: true);
            }
            catch (Exception ex)
            {
                throw new Exception("Error obteniendo documento localmente", ex);
            }

            try
            {
                var tipodocID = doclocal.tipo;
                // Looks up the document type whose codigo equals the document's tipo.
                tipodoc = UOW.GetRepository<tipodoc>().Get(t => t.codigo.Equals(tipodocID));
            }
            catch (Exception ex3)
            {
                throw ex3;
            }
            var clasedoc = tipodoc.clasedoc;

            // A document that was never sent is flagged as new before it goes to the server.
            if (doclocal.estadolocal == EstadosDocLocales.NoEnviado.Codigo)
            {
                doclocal.EsNuevoDoc = true;
            }
            HttpResponseMessage response = null;
            Exception ExceptionSend = null;
            // A transport failure is kept instead of rethrown at once, so the document can first
            // be marked as a communication error.
            try
            {
                response = await SalesModel.SendDocumentV2(doclocal);
            }
            catch (Exception ex2)
            {
                ExceptionSend = ex2;
            }

            if (ExceptionSend != null)
            {
                // Failures while marking are ignored here, so the exception the caller receives is
                // always the original send error.
                try
                {
                    await MarcarDocumento(doclocal, MarcasDocLocal.ErrorComunicacion);
                }
                catch(Exception ex2)
                {

                }
                throw ExceptionSend;
            }

            if (response.IsSuccessStatusCode)
            {
                // On success the body holds the generated server id as text.
                var documentoGeneradoID = await response.Content.ReadAsStringAsync();
                // An empty body or "0" leaves slot 2 empty and the state unchanged; a body that is
                // not an integer makes int.Parse throw out of the method.
                if (!string.IsNullOrEmpty(documentoGeneradoID) && int.Parse(documentoGeneradoID) != 0)
                {
                    try
                    {
                        // The id is returned only when the save worked; after a failed save
                        // MarcarDocumento returns the previous state, which is not the Enviado
                        // code.
                        if (await MarcarDocumento(doclocal, MarcasDocLocal.Enviado) == EstadosDocLocales.Enviado.Codigo)
                        {
                            stringResponse[2] = documentoGeneradoID;
                        }
                    }
                    catch(Exception ex)
                    {

                    }
                }
            }
            else
            {
                // The error body goes back to the caller, and the reason phrase picks the mark.
                // Type.ToString gives the exception type's full name, which is compared with the
                // phrase.
                stringResponse[1] = await response.Content.ReadAsStringAsync();
                if (response.ReasonPhrase == typeof(LockedDocumentException).ToString())
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.Bloqueado);
                    }
                    catch(Exception ex)
                    {

                    }
                }
                else if (response.ReasonPhrase == typeof(ElectronicDocumentAlreadyIssuedException).ToString())
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.Bloqueado);
                    }
                    catch(Exception ex)
                    {

                    }
                }
                else if(response.ReasonPhrase == typeof(ConsecutiveRepeatException).ToString())
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.ProblemasNum);
                    }
                    catch(Exception ex)
                    {

                    }
                }
                else if (response.ReasonPhrase == typeof(ClosedPeriodException).ToString())
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.PeriodoCerrado);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else if (response.ReasonPhrase == typeof(DocumentNotProcessedException).ToString())
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.NoEnviado);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                else if (doclocal.estadolocal != EstadosDocLocales.ErrorDeComunicacion.Codigo)
                {
                    try
                    {
                        await MarcarDocumento(doclocal, MarcasDocLocal.NoEnviado);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // Read after marking, so this is the saved state or, if saving failed, the state from
            // before.
            stringResponse[0] = doclocal.estadolocal;
            stringResponse[3] = doclocal.numero;
            return stringResponse;
        }

        /// <summary>
        /// Returns (isError, problems, message). For example, a 202 reply with two problems gives
        /// (false, those two, null), and a 500 reply gives (true, empty list, fixed message).
        /// </summary>
        public async Task<(bool, List<logapprovaldocDTO>, string)> SepararMercancia(int documentoRemotoID, int documentoLocalID)
        {//split merchandise
            // The approval call takes an array of ids; only the remote id is sent.
            string[] docsId = { documentoRemotoID.ToString() };
            List<logapprovaldocDTO> problems = new List<logapprovaldocDTO>();

            documento doclocal;
            HttpResponseMessage response;

            try
            {
                doclocal = await documentoRep.GetWithDetailsAsync(documentoLocalID);
            }
            catch (Exception ex)
            {
                // Errors are returned in the tuple instead of thrown; the problem list is still
                // empty at this point.
                return (true, problems, ex.Message);
            }

            response = null;
            try
            {
                response = await SalesModel.ApproveDocument(docsId);
            }
            catch (Exception ex)
            {
                return (true, problems, ex.Message);
            }

            // 200 means approval went through with no problems, so the alert fields are left at
            // their defaults.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                await MarcarDocumento(doclocal, MarcasDocLocal.AprobacionCompletada);
                return (false, problems, null);
            }
            else if(response.StatusCode == HttpStatusCode.Accepted)
            {
                // 202 carries a JSON list of problems. The raw JSON is also stored on the document
                // as its alert, with IsCediProblems set.
                var json = await response.Content.ReadAsStringAsync();
                // A body of "null" deserializes to null, so the empty list is kept.
                problems = JsonConvert.DeserializeObject<List<logapprovaldocDTO>>(json) ?? problems;
                await MarcarDocumento(doclocal, MarcasDocLocal.AprobacionCompletada, json, true);
                return (false, problems, null);
            }
            else
            {
                // Any other status leaves the local document unmarked.
                return (true, problems, "Ha ocurrido un error al separar la marcancía"); // split the merchandise
            }
        }

        /// <summary>
        /// Marks the document behind a view model, copies the new state back, and sets a status
        /// message for the blocked, numbering and closed-period states. Any exception is swallowed,
        /// so the view model keeps its earlier values.
        /// </summary>
        public async Task MarcarDocumento(DocumentExplorerInfodocViewModel DocExplorInfoVM, MarcasDocLocal Marca)
        {
            try
            {
                var docinfo_result = DocExplorInfoVM.DocInfo_Result;
                // Reloads the entity by id, so the mark applies to the stored document rather than
                // to the view model's copy.
                documento doclocal = await documentoRep.GetByIdAsync(docinfo_result.documentoID);
                string nuevoEstadolocal=await MarcarDocumento(doclocal, Marca);
                DocExplorInfoVM.estadolocal = nuevoEstadolocal;

                // doclocal.estadolocal equals the value MarcarDocumento returned, including the
                // restored state after a failed save.
                if (doclocal.estadolocal == EstadosDocLocales.Bloqueado.Codigo)
                {
                    docinfo_result.StatusMessage = "Documento bloqueado en servidor"; // Blocked document on server
                }
                else if (doclocal.estadolocal == EstadosDocLocales.ProblemasNumeracion.Codigo)
                {
                    docinfo_result.StatusMessage = "Documento con consecutivo repetido (número)"; // Document with repeated consecutive (number) 
                }
                else if (doclocal.estadolocal == EstadosDocLocales.PeriodoCerrado.Codigo)
                {
                    docinfo_result.StatusMessage = "Documento tiene fecha de un periodo cerrado"; // Document has a closed period date
                }
                else
                {
                    // Every other state clears any earlier message.
                    docinfo_result.StatusMessage = "";
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Maps a mark to a local state code, saves the document and returns the code. If saving
        /// throws, the error is swallowed and the state before marking is restored and returned.
        /// </summary>
        public async Task<string> MarcarDocumento(documento doclocal, MarcasDocLocal Marca, string approvalProblems = null, bool isCediProblems=false)
        {
            var est = doclocal.estadolocal;
            var estAnterior = est;
            try
            {
                // Marks not listed here leave the state unchanged, but the document is still
                // updated and saved.
                switch (Marca)
                {
                    case MarcasDocLocal.Enviado:
                        est = EstadosDocLocales.Enviado.Codigo;
                        break;
                    case MarcasDocLocal.Bloqueado:
                        est = EstadosDocLocales.Bloqueado.Codigo;
                        break;
                    case MarcasDocLocal.ProblemasNum:
                        est = EstadosDocLocales.ProblemasNumeracion.Codigo;
                        break;
                    case MarcasDocLocal.PeriodoCerrado:
                        est = EstadosDocLocales.PeriodoCerrado.Codigo;
                        break;
                    case MarcasDocLocal.ErrorComunicacion:
                        est = EstadosDocLocales.ErrorDeComunicacion.Codigo;
                        break;
                    case MarcasDocLocal.NoEnviado:
                        // A document already in NoReenviado stays there; any other state,
                        // ErrorDeComunicacion for example, becomes NoEnviado.
                        if (est == EstadosDocLocales.NoReenviado.Codigo)
                        {
                            est= EstadosDocLocales.NoReenviado.Codigo;
                        }
                        else
                        {
                            est = EstadosDocLocales.NoEnviado.Codigo;
                        }
                        break;
                    case MarcasDocLocal.AprobacionCompletada:
                        est = EstadosDocLocales.AprobacionCompletada.Codigo;
                        // Only approval writes the alert fields; the defaults clear them when no
                        // problems are passed.
                        doclocal.AlertResponse = approvalProblems;
                        doclocal.IsCediProblems = isCediProblems;
                        break;
                }
                doclocal.estadolocal = est;
                documentoRep.Update(doclocal);
                await UOW.SaveAsync();
            }
            catch (Exception ex)
            {
                // Restores only the in-memory state; the returned value then matches it.
                doclocal.estadolocal = estAnterior;
                est = estAnterior;
            }

            return est;
        }

        /// <summary>
        /// Toggles annulment and copies the resulting flag and state to the result row; any error
        /// leaves the row as it was.
        /// </summary>
        public void AnularDocumento(DocumentoInfo_Result Docinfo_result)
        {
            try
            {
                documento doclocal = Anular(Docinfo_result.documentoID, UOW);

                Docinfo_result.anulado = doclocal.anulado;
                Docinfo_result.estadolocal = doclocal.estadolocal;
            }
            catch (Exception ex2)
            {
            }
        }

        /// <summary>
        /// Calling it twice restores the anulado flag. The state moves to whatever
        /// LocalStateHelper.GetNextLocalState returns for the current state, and it is saved
        /// synchronously.
        /// </summary>
        public static documento Anular(int docid, IUnitOfWork UOW)
        {
            var documentoRep = UOW.GetRepository<documento>();
            // An id with no document makes the next line throw.
            var documento=documentoRep.GetById(docid);
            documento.anulado = !documento.anulado;
            documento.estadolocal = LocalStateHelper.GetNextLocalState(documento.estadolocal);
            documentoRep.Update(documento);
            UOW.Save();
            return documento;
        }

        public static DocumentoInfo_Result CargarDocumento(IUnitOfWork UOW, int documentoID)
        {
            var documentoRep = (IDocumentoRepository)UOW.GetRepository<documento>();
            var query = documentoRep.GetListResult(documentoID);

            try
            {
                // Returns null when no row matches; more than one row throws, and the exception is
                // wrapped with a message.
                return query.SingleOrDefault();
            }
            catch (Exception ex)
            {
                throw new Exception("Error cargando listado de documentos para sincronizar", ex);
            }
        }

        /// <summary>
        /// Keeps only the given classes, sorted by class and then newest logfecreopkt first; with
        /// no classes passed the list is empty.
        /// </summary>
        public static List<DocumentoInfo_Result> CargarDocumentos(IUnitOfWork UOW, params string[] clasesDoc)
        {
            var documentoRep = (IDocumentoRepository)UOW.GetRepository<documento>();
            var query = documentoRep.GetListResult();

            return query.Where(d => clasesDoc.Contains(d.clasedoc))
                                    .OrderBy(d => d.clasedoc)
                                        .ThenByDescending(d => d.logfecreopkt).ToList();
        }

        public static int CantDocsNoEnviados(IUnitOfWork UOW)
        {
            // Counts documents waiting to go out: those never sent and those whose last send hit a
            // communication error.
            return (UOW.GetRepository<documento>()).Count(t => t.estadolocal.Equals(ERP.Constants.EstadosDocLocales.NoEnviado.Codigo) | t.estadolocal.Equals(EstadosDocLocales.ErrorDeComunicacion.Codigo));
        }

        public static int CantDocsEnviadosYBloqueados(IUnitOfWork UOW)
        {
            // Counts every document whose state is not Enviado: blocked, pending, errored or any
            // other.
            return (UOW.GetRepository<documento>()).Count(t => !t.estadolocal.Equals(ERP.Constants.EstadosDocLocales.Enviado.Codigo));
        }

        public static async Task EliminarDocumento(int docid, IUnitOfWork UOW, bool DevolverConsecutivo = false)
        {
            // Declared outside the try so the error message can name the document even if deleting
            // fails.
            string tipo = string.Empty;
            string numero = string.Empty;
            try
            {
                documento doc = await UOW.GetRepository<documento>().GetByIdAsync(docid);
                tipo = doc.tipo;
                numero = doc.numero;
                // Deletion uses the concrete UnitOfWorkSL's repository, so any other unit of work
                // type throws InvalidCastException here.
                await ((UnitOfWorkSL)UOW).documentoRep.DeleteWithDetailsAsync(docid);
                if (DevolverConsecutivo)
                {
                     // Gives the number back to the document type: a consec of 15 becomes 14. The
                     // change is written by the same save as the deletion.
                     UOW.GetRepository<tipodoc>().Get(t => t.codigo.Equals(tipo)).consec -= 1;
                }
                await UOW.SaveAsync();
            }
            catch (Exception ex)
            {
                throw new Exception($"Error eliminado documento {tipo}-{numero} localmente. ", ex);
            }
        }

        public static async Task EliminarDocumentos(IUnitOfWork UOW, IEnumerable<string> Estadosc = null)
        {
            
            try
            {
                // With no state list every document is deleted at once. The one-argument call
                // resolves to the private overload, which takes no optional parameter, so there is
                // no recursion.
                if (Estadosc == null)
                {
                    await EliminarDocumentos(UOW);
                }
                else
                {
                    // Only ids are needed; each document is then deleted on its own with its own
                    // save, so a failure partway through keeps the deletions already saved.
                    var Docsinfo = ((IDocumentoRepository)UOW.GetRepository<documento>()).GetListResult().Where(d => Estadosc.Contains(d.estadolocal)).Select(d => new { d.documentoID, d.tipo, d.numero }).ToList();

                    foreach (var Docinfo in Docsinfo)
                    {
                        await DocInfo.EliminarDocumento(Docinfo.documentoID, UOW);
                    }
                }                
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        private static async Task EliminarDocumentos(IUnitOfWork UOW)
        {
            try
            {
                await ((IDocumentoRepository)UOW.GetRepository<documento>()).DeleteAllWithDetailsAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("Error eliminado todos los documentos localmente. ", ex);
            }
        }

        public static async Task DeleteDocumentsSent(IUnitOfWork UOW)
        {
            // Documents marked PeriodoCerrado, NoEnviado or with any other state are kept.
            string[] Estadosc = { EstadosDocLocales.Enviado.Codigo, EstadosDocLocales.Bloqueado.Codigo, EstadosDocLocales.ProblemasNumeracion.Codigo};
            await EliminarDocumentos(UOW, Estadosc);
        }

        public static async Task<int> EliminarTipoDoc(IUnitOfWork UOW)
        {
            int tipodocsEliminados = 0;
            try
            {
                // Loads every document type, removes them all in one save, and returns how many
                // there were.
                var tipodocs = await UOW.GetRepository<tipodoc>().GetQuery().ToListAsync();
                UOW.GetRepository<tipodoc>().Remove(tipodocs);
                await UOW.SaveAsync();
                tipodocsEliminados = tipodocs.Count();
            }
            catch (Exception ex)
            {
                throw new Exception("Error eliminado tipos de documentos");
            }
            return tipodocsEliminados;
        }
        #endregion
    }
}
