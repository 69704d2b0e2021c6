/*
 * Builds copies of a document and its line collections so they can be stored as new rows.
 * GetClonedDocument picks collections from the document's navigation lists by flag;
 * GetClonedItarts and GetClonedItart wrap a list or a single line; all three go through
 * GetClonedDocumentByParts. That method copies each collection with CloneHelper, then on every
 * copy saves the old id in originalID and zeroes id and documentID; for itart and itfpago it also
 * reloads or clears navigation references. A collection that is not copied comes back as an empty
 * list, never null.
 */
using Fennetix.Common.Serialization;
using ERP.DAL.Repositories;
using ERP.Entities;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Documents.Clone
{
    /// <summary>
    /// Result holder; DocClonado is null when only lines were copied.
    /// </summary>
    public class ClonedDocumentElement
    {
        public documento DocClonado { get; set; }
        public List<itart> ItartsClonados { get; set; }
        public List<itfpago> ItfpagosClonados { get; set; }
        public List<itcontab> ItcontabsClonados { get; set; }
        public List<itinvent> ItinventsClonados { get; set; }
        public List<flujodoc> FlujodocsClonados { get; set; }
        public List<itnomi> ItnomisClonados { get; set; }
        public List<itestadofe> ItEstadoFesClonados { get; set; }
    }

    public class DocumentCloneHelper
    {
        /// <summary>
        /// By default itinvents, itcontabs and itnomis are left out. If a flag is true but the
        /// document's collection is null, the result still gets an empty list.
        /// </summary>
        public static ClonedDocumentElement GetClonedDocument(documento originalDocument, UnitOfWorkEF UoW, bool reassignNavigationProperties = true, bool cloneItarts = true, bool cloneItfpagos = true, bool cloneItinvents = false, bool cloneItcontabs = false, bool cloneFlujodocs = true, bool cloneItnomis = false, bool cloneItestadoFes = true)
        {
            var originalItarts = cloneItarts ? originalDocument.itarts : new List<itart>();
            var originalItfpagos = cloneItfpagos ? originalDocument.itfpagos : new List<itfpago>();
            var originalItcontabs = cloneItcontabs ? originalDocument.itcontabs : new List<itcontab>();
            var originalItinvents = cloneItinvents ? originalDocument.itinvents : new List<itinvent>();
            var originalFlujodocs = cloneFlujodocs ? originalDocument.flujodocs : new List<flujodoc>();
            var originalItestadoFes = cloneItestadoFes ? originalDocument.itestadofes : new List<itestadofe>();
            var originalItnomis = cloneItnomis ? originalDocument.itnomis : new List<itnomi>();

            return GetClonedDocumentByParts(originalDocument, UoW, reassignNavigationProperties, originalItarts, originalItfpagos, originalItcontabs, originalItinvents, originalFlujodocs, originalItnomis, originalItestadoFes);
        }

        public static ClonedDocumentElement GetClonedDocumentByParts(documento originalDocument, UnitOfWorkEF UoW, bool reassignNavigationProperties = true, ICollection<itart> originalItarts = null, ICollection<itfpago> originalItfpagos = null, ICollection<itcontab> originalItcontabs = null, ICollection<itinvent> originalItinvents = null, ICollection<flujodoc> originalFlujodocs = null, ICollection<itnomi> originalItnomis = null, ICollection<itestadofe> originalItEstadoFes = null)
        {
            var result = new ClonedDocumentElement();
            // A null document gives a null DocClonado, which skips the document reset below.
            result.DocClonado = originalDocument == null ? null : Fennetix.Common.Serialization.CloneHelper.Clone(originalDocument);
            // The cast to IEnumerable chooses the collection overload of Clone; ToList makes the
            // result a concrete list.
            result.ItartsClonados = originalItarts == null ? new List<itart>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itart>)originalItarts).ToList();
            result.ItfpagosClonados = originalItfpagos == null ? new List<itfpago>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itfpago>)originalItfpagos).ToList();
            result.ItcontabsClonados = originalItcontabs == null ? new List<itcontab>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itcontab>)originalItcontabs).ToList();
            result.ItinventsClonados = originalItinvents == null ? new List<itinvent>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itinvent>)originalItinvents).ToList();
            result.FlujodocsClonados = originalFlujodocs == null ? new List<flujodoc>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<flujodoc>)originalFlujodocs).ToList();
            result.ItnomisClonados = originalItnomis == null ? new List<itnomi>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itnomi>)originalItnomis).ToList();
            result.ItEstadoFesClonados = originalItEstadoFes == null ? new List<itestadofe>() : Fennetix.Common.Serialization.CloneHelper.Clone((IEnumerable<itestadofe>)originalItEstadoFes).ToList();

            #region Documento
            if (result.DocClonado != null)
            {
                // The copy keeps a link to its source in originalID, and id 0 marks it as not yet
                // stored.
                result.DocClonado.originalID = result.DocClonado.id;
                result.DocClonado.id = 0;
            }
            #endregion

            #region Itart
            foreach (var itart in result.ItartsClonados)
            {
                itart.originalID = itart.id;

                #region Navigation properties
                // When reassignNavigationProperties is true, each reference is reloaded by its ID
                // field through UoW, which costs one lookup per reference per line; when false it
                // is cleared, leaving only the ID fields.
                itart.articulo = reassignNavigationProperties ? UoW.ArticuloRepo.GetById(itart.articuloID) : null;
                itart.bodega = reassignNavigationProperties ? UoW.BodegaRepo.GetById(itart.bodegaID) : null;
                itart.areadatos = reassignNavigationProperties ? UoW.AreaDatosRepo.GetById(itart.areadatosID) : null;
                #endregion

                //Id
                itart.id = 0;

                //DocumentID
                itart.documentID = 0;
            }
            #endregion

            #region Itfpago
            foreach (var itfpago in result.ItfpagosClonados)
            {
                itfpago.originalID = itfpago.id;

                //Id
                itfpago.id = 0;

                //DocumentID
                itfpago.documentID = 0;

                #region Navigation properties
                // Same choice as for itart, for the payment-form and data-area references.
                itfpago.fpago = reassignNavigationProperties ? UoW.FPagoRepo.GetById(itfpago.fpagoID) : null;
                itfpago.areadatos = reassignNavigationProperties ? UoW.AreaDatosRepo.GetById(itfpago.areadatosID) : null;
                #endregion
            }
            #endregion

            #region Itcontab
            // This collection and the ones after it get only the id, originalID and documentID
            // reset, with no navigation handling.
            foreach (var itcontab in result.ItcontabsClonados)
            {
                itcontab.originalID = itcontab.id;

                //Id
                itcontab.id = 0;

                //DocumentID
                itcontab.documentID = 0;
            }
            #endregion

            #region Itinvent
            foreach (var itinvent in result.ItinventsClonados)
            {
                itinvent.originalID = itinvent.id;

                //Id
                itinvent.id = 0;

                //DocumentID
                itinvent.documentID = 0;
            }
            #endregion

            #region Flujodoc
            foreach (var flujodoc in result.FlujodocsClonados)
            {
                flujodoc.originalID = flujodoc.id;

                //Id
                flujodoc.id = 0;

                //DocumentID
                flujodoc.documentID = 0;
            }
            #endregion

            #region Itnomi
            foreach (var itnomi in result.ItnomisClonados)
            {
                // On itnomi and itestadofe the property is OriginalID, with a capital O.
                itnomi.OriginalID = itnomi.id;

                //Id
                itnomi.id = 0;

                //DocumentID
                itnomi.documentID = 0;
            }
            #endregion

            #region Itestadofe
            foreach (var itestadofe in result.ItEstadoFesClonados)
            {
                itestadofe.OriginalID = itestadofe.id;

                //Id
                itestadofe.id = 0;

                //DocumentID
                itestadofe.documentID = 0;
            }
            #endregion

            return result;
        }

        public static ClonedDocumentElement GetClonedItarts(List<itart> originalItarts, UnitOfWorkEF UoW, bool reassignNavigationProperties = true)
        {
            // Unlike GetClonedDocumentByParts, which treats a null collection as empty, this entry
            // rejects null.
            if (originalItarts == null)
            {
                throw new System.ArgumentNullException("El parametro originalItarts está null y es la colección esperada para clonar.");
            }

            // No document is passed, so DocClonado is null and only ItartsClonados has content.
            return GetClonedDocumentByParts(null, UoW, reassignNavigationProperties, originalItarts, null, null, null, null, null, null);
        }

        public static ClonedDocumentElement GetClonedItart(itart originalItart, UnitOfWorkEF UoW, bool reassignNavigationProperties = true)
        {
            if (originalItart == null)
            {
                throw new System.ArgumentNullException("El parametro originalItart está null y es el item que se desea clonar.");
            }

            // The single line is wrapped in a set to reuse the collection path; ItartsClonados
            // will hold one element.
            var originalItarts = new HashSet<itart>();
            originalItarts.Add(originalItart);

            return GetClonedDocumentByParts(null, UoW, reassignNavigationProperties, originalItarts, null, null, null, null, null, null);
        }
    }
}
