/*
 * Gathers one document's header values together with its item lines and payment lines for a
 * verification view. The two line collections are created with the object and exposed read-only.
 * Callers therefore add or remove entries rather than replacing a collection, and anything bound
 * to them keeps the same ObservableCollection instance. The scalar properties are plain
 * auto-properties, so changing them raises no notification even though the class derives from
 * BindableBase.
 */
using Fennetix.Common.Core;
using System.Collections.ObjectModel;

namespace ERP.Entities.Results.Document
{
    public class DocumentVerifierResult : BindableBase
    {
        public bool sel { get; set; }
        public documento documento { get; set; }
        /// <summary>
        /// Only a getter is exposed, and the backing field is initialised when the object is built,
        /// so this collection is never null.
        /// </summary>
        public ObservableCollection<DocumentVerifierItartResult> Itarts
        {
            get { return _Itarts; }
        }
        private ObservableCollection<DocumentVerifierItartResult> _Itarts = new ObservableCollection<DocumentVerifierItartResult>();

        /// <summary>
        /// Same pattern as Itarts: a getter over a field created at construction, so callers fill
        /// this list in place.
        /// </summary>
        public ObservableCollection<DocumentVerifierItfpagoResult> Itfpagos
        {
            get { return _Itfpagos; }
        }
        private ObservableCollection<DocumentVerifierItfpagoResult> _Itfpagos = new ObservableCollection<DocumentVerifierItfpagoResult>();

        public int id { get; set; }
        public byte[] versionfila { get; set; }
        public string estado { get; set; }
        public string estadoFludoc { get; set; }
        public DateTime? fechafludoc { get; set; }
        public DateTime? logfecreo { get; set; }
        public string tipo { get; set; }
        public string clasedoc { get; set; }
        public string numero { get; set; }
        public int numeroint { get; set; }
        public DateTime fecha { get; set; }
        public string terceroID { get; set; }
        public string nombrecompleto { get; set; }
        public decimal vrsubtotal { get; set; }
        public decimal vriva { get; set; }
        public decimal vrtotal { get; set; }
        public string ciudadID { get; set; }
        public string nomvende { get; set; }
        public string nomciu { get; set; }
        /// <summary>
        /// docrela1ID is a string here, unlike the int? of the same name in DocumentInfoResult, so
        /// values need converting between the two.
        /// </summary>
        public string docrela1ID { get; set; }
        public bool? apropedcomer { get; set; }
        public bool? apropedcarte { get; set; }
        public string observac { get; set; }
        public string observac2 { get; set; }
        public string observacanulacion { get; set; }
        public string msjreqaprobcomer { get; set; }
        public int impresiones { get; set; }
        public string tiponumero { get; set; }
        public bool registseparado { get; set; }
        public bool modifidenegada { get; set; }
        public string conceptoID { get; set; }
        public string nomconcepto { get; set; }
        public string legaliza1 { get; set; }
        public string bodegaOrigen { get; set; }
        public string bodegaOrigenID { get; set; }
        public string numexterno { get; set; }
        public DateTime? fechapago { get; set; }
        public int? periodonomiID { get; set; }
        /// <summary>
        /// anulado is nullable, so an unset state (null) differs from false.
        /// </summary>
        public bool? anulado { get; set; }
        public string MensajeEstado { get; set; }
    }
}
