/*
 * Keeps the sales app's device, licence, service address, printing, search and sync preferences as
 * named keys through the base class's GetValue and SetValue pair. Most properties pass a key and a
 * default value to GetValue. Draft documents are handled differently: they are read once into a
 * cached dictionary and changed in place through TempDocuments. Those changes are written back
 * only when SaveTempDocuments is called. Reading drafts falls back to an older key when the
 * current key holds none, and every save empties that older key.
 */
using Fennetix.Common.Settings;
using ERP.Constants;
using System;
using System.Collections.Generic;

namespace ERP.Sales.Mobile
{
    /// <summary>
    /// Each stored property is a thin wrapper: the getter hands GetValue its key plus the value to
    /// fall back on, and the setter hands the new value to SetValue under the same key, so a
    /// property and its key constant must stay paired.
    /// </summary>
    public class SalesSettings : AppSettingsBase
    {
        public SalesSettings(IAppSettingsService appSettingsService) : base(appSettingsService) { }

        #region Settings constants

        /// <summary>
        /// Private keys are reached only through the properties below; the public ones further down
        /// can also be used by name from outside this class.
        /// </summary>
        private const string Servicio_str = "sales_servicio";
        private const string CodDispositivo_str = "sales_coddispositivo";
        private const string EmpresaID_str = "sales_empresaID";
        private const string LicenciaMovilID_str = "sales_licenciamovilid";
        private const string LicenciaID_str = "sales_licenciaid";
        private const string UrlImagenes_str = "sales_urlimagenes";
        private const string DescripcionLicencia_str = "sales_descripcionlicencia";
        private const string BDMovil_str = "sales_bdmovil";
        private const string PerfilDispositivo_str = "sales_perfildispositivo";
        private const string ActivarSolCant_str = "sales_activarsolcant";
        private const string ActivarUsoImg_str = "sales_activarusoimg";
        private const string ActivarTotalGrande_str = "sales_activartotalgrande";
        private const string ActivarFVContingencia_str = "sales_activarfvcontingencia";
        private const string ActivarObservaciones_str = "sales_activarobservaciones";
        private const string ActivarOriginalCliente_str = "sales_activaroriginalcliente";
        private const string ActivarLocalizacion_str = "sales_activarlocalizacion";
        private const string OrdenBuscador_str = "sales_ordenbuscador"; // Parámetro para el modo de búsqueda en artículos
        public const string AnchoImpresion_str = "sales_anchoimpresion"; // Para imprimir los documentos
        public const string NomImpresora_str = "sales_nomimpresora";
        public const string ModeloImpresora_str = "sales_modeloimpresora";
        public const string TamanoFuenteImpresion_str = "sales_tamanofuenteimpresion";
        public const string TipoFuenteImpresion_str = "sales_tipofuenteimpresion";
        public const string UltimaRutaVendet_str = "sales_ultimarutavendet";
        public const string BuscarSoloArtsConSaldo_str = "sales_buscarsoloartsconsaldo";
        public const string BuscarPorCodigoBarras_str = "sales_buscarporcodigobarras";

        /// <summary>
        /// Kept only so drafts saved under this key can still be loaded; TempDocumentsStorage reads
        /// it as a fallback and its setter overwrites it with an empty dictionary.
        /// </summary>
        public const string TempDocuments_StrOld = "sales_draftdocuments";
        public const string TempDocuments_Str = "sales_tempdocuments";
        public const string LastSyncRecordDate_Str = "sales_lastsyncrecorddate";
        public const string LastSyncRecordFailedMessages_Str = "sales_lastsyncrecordfailedmessages";
        public const string LastSyncRecordMessage_Str = "sales_lastsyncrecordmessage";
        public const string IsSyncInProgress_Str = "sales_issyncinprogress";
        public const string ServicioPersonalizado_str = "sales_serviciopersonalizado";
        public const string ServicioLicencias_str = "sales_serviciolicencias";
        public const string ServicioAprobaciones_str = "sales_servicioaprobaciones";
        public const string ShouldUpdate_Str = "sales_shouldupdate";
        #endregion

        public string ServicioPersonalizado
        {
            // Falls back to an empty string when no custom service address has been stored.
            get { return GetValue(ServicioPersonalizado_str, string.Empty); }
            set { SetValue(ServicioPersonalizado_str, value); }
        }

        /// <summary>
        /// Address of the licensing service that activates the device.
        /// </summary>
        public string ServicioLicencias
        {
            // This address is returned until a different one is stored with the setter.
            get { return GetValue(ServicioLicencias_str, "http://licensing.example"); }
            set { SetValue(ServicioLicencias_str, value); }
        }

        /// <summary>
        /// Address of the service that approves documents (goods separation).
        /// </summary>
        public string ServicioAprobaciones
        {
            get { return GetValue(ServicioAprobaciones_str, "https://approvals-api.example"); }
            set { SetValue(ServicioAprobaciones_str, value); }
        }

        public string CodDispositivo
        {
            get { return GetValue(CodDispositivo_str, string.Empty); }
            set { SetValue(CodDispositivo_str, value); }
        }

        /// <summary>
        /// Null stands for a device with no mobile licence recorded; DispositivoEstaActivado
        /// depends on exactly this null check.
        /// </summary>
        public int? LicenciaMovilID
        {
            get { return GetValue(LicenciaMovilID_str, (int?)null); }
            set { SetValue(LicenciaMovilID_str, value); }
        }

        public int? LicenciaID
        {
            get { return GetValue(LicenciaID_str, (int?)null); }
            set { SetValue(LicenciaID_str, value); }
        }

        public string URLImagenes
        {
            get { return GetValue(UrlImagenes_str, string.Empty); }
            set { SetValue(UrlImagenes_str, value); }
        }

        public string DescripcionLicencia
        {
            get { return GetValue(DescripcionLicencia_str, string.Empty); }
            set { SetValue(DescripcionLicencia_str, value); }
        }

        public string BdMovil
        {
            get { return GetValue(BDMovil_str, string.Empty); }
            set { SetValue(BDMovil_str, value); }
        }

        public string PerfilDispositivo
        {
            // An unset profile reads as the seller profile code, so EsPerfilGerencial and
            // EsPerfilVentas judge a fresh install as that profile.
            get { return GetValue(PerfilDispositivo_str, ERP.Constants.PerfilDispositivo.Vendedor.Codigo); }
            set { SetValue(PerfilDispositivo_str, value); }
        }

        /// <summary>
        /// Computed on every read from the current PerfilDispositivo value and never stored, so
        /// assigning a new profile changes the result at once.
        /// </summary>
        public bool EsPerfilGerencial
        {
            get { return ERP.Constants.PerfilDispositivo.EsPerfilGerencial(PerfilDispositivo); }
        }

        public bool EsPerfilVentas
        {
            get { return ERP.Constants.PerfilDispositivo.EsPerfilVentas(PerfilDispositivo); }
        }

        /// <summary>
        /// Returns true for any stored LicenciaMovilID, zero included, and ignores LicenciaID and
        /// CodDispositivo entirely.
        /// </summary>
        public Boolean DispositivoEstaActivado()
        {
            if (LicenciaMovilID == null)
                return false;
            else
                return true;
        }

        public bool ActivarSolCant
        {
            get { return GetValue(ActivarSolCant_str, true); }
            set { SetValue(ActivarSolCant_str, value); }
        }

        public bool ActivarUsoImg
        {
            get { return GetValue(ActivarUsoImg_str, true); }
            set { SetValue(ActivarUsoImg_str, value); }
        }

        public bool ActivarLocalizacion
        {
            get { return GetValue(ActivarLocalizacion_str, true); }
            set { SetValue(ActivarLocalizacion_str, value); }
        }

        public string OrdenBuscador
        {
            // Search order falls back to the by-name option code when nothing is stored.
            get { return GetValue(OrdenBuscador_str, TipoOrdenBusc.Nombre.Codigo); }
            set { SetValue(OrdenBuscador_str, value); }
        }

        public int AnchoImpresion
        {
            // Unset print width reads as 45.
            get { return GetValue(AnchoImpresion_str, 45); }
            set { SetValue(AnchoImpresion_str, value); }
        }

        public string NomImpresora
        {
            get { return GetValue(NomImpresora_str, string.Empty); }
            set { SetValue(NomImpresora_str, value); }
        }

        public string ModeloImpresora
        {
            // Printer model falls back to the Zebra code.
            get { return GetValue(ModeloImpresora_str, TipoModeloImpresora.Zebra.Codigo); }
            set { SetValue(ModeloImpresora_str, value); }
        }

        public string TamanoFuenteImpresion
        {
            // Font size and font type fall back to their Normal and TipoA codes respectively.
            get { return GetValue(TamanoFuenteImpresion_str, TamanosFuenteImpresion.Normal.Codigo); }
            set { SetValue(TamanoFuenteImpresion_str, value); }
        }

        public string TipoFuenteImpresion
        {
            get { return GetValue(TipoFuenteImpresion_str, Constants.TiposFuenteImpresion.TipoA.Codigo); }
            set { SetValue(TipoFuenteImpresion_str, value); }
        }

        public bool ActivarTotalGrande
        {
            get { return GetValue(ActivarTotalGrande_str, false); }
            set { SetValue(ActivarTotalGrande_str, value); }
        }

        public bool ActivarFVContingencia
        {
            get { return GetValue(ActivarFVContingencia_str, false); }
            set { SetValue(ActivarFVContingencia_str, value); }
        }

        public bool ActivarObservaciones
        {
            get { return GetValue(ActivarObservaciones_str, false); }
            set { SetValue(ActivarObservaciones_str, value); }
        }

        public bool ActivarOriginalCliente
        {
            get { return GetValue(ActivarOriginalCliente_str, false); }
            set { SetValue(ActivarOriginalCliente_str, value); }
        }

        public int UltimaRutavendet
        {
            get
            {
                // Reads as -1 when no route has been stored yet.
                return GetValue(UltimaRutaVendet_str, -1);
            }
            set
            {
                SetValue(UltimaRutaVendet_str, value);
            }
        }

        public bool BuscarSoloArtsConSaldo
        {
            get { return GetValue(BuscarSoloArtsConSaldo_str, false); }
            set { SetValue(BuscarSoloArtsConSaldo_str, value); }
        }

        public bool BuscarPorCodigoBarras
        {
            get { return GetValue(BuscarPorCodigoBarras_str, false); }
            set { SetValue(BuscarPorCodigoBarras_str, value); }
        }

        /// <summary>
        /// Holds the drafts after the first read of TempDocuments. While it is set, storage is not
        /// read again, so draft values written to the settings by other means are not seen through
        /// this instance.
        /// </summary>
        private Dictionary<Guid, string> _TempDocuments;

        private Dictionary<Guid, string> TempDocumentsStorage
        {
            get
            {
                // Example: if the current key holds 2 drafts, those 2 are returned. If it holds 0
                // and the old key holds 3, the old 3 are returned. If both are empty, a new empty
                // dictionary comes back.
                Dictionary<Guid, string> _docs = GetValue(TempDocuments_Str, new Dictionary<Guid, string>());
                if (_docs.Count > 0)
                    return _docs;
                else
                {
                    return GetValue(TempDocuments_StrOld, new Dictionary<Guid, string>());
                }
            }
            set
            {
                // Writes to the current key and empties the old key, so an empty dictionary saved
                // here does not bring back the drafts once stored under the old key.
                SetValue(TempDocuments_Str, value);
                SetValue(TempDocuments_StrOld, new Dictionary<Guid, string>());
            }
        }

        /// <summary>
        /// There is no setter. Callers add or remove entries on the returned cached dictionary, and
        /// none of that is persisted until SaveTempDocuments runs.
        /// </summary>
        public Dictionary<Guid, string> TempDocuments
        {
            get
            {
                // The first access loads from storage, which may pull the drafts kept under the
                // old key. Later accesses return the same instance.
                if (_TempDocuments == null)
                {
                    _TempDocuments = TempDocumentsStorage;
                }

                return _TempDocuments;
            }
        }

        public void SaveTempDocuments()
        {
            // Going through TempDocuments loads the cache first if nothing has touched it yet, so
            // a save before any read writes back the loaded drafts rather than null. The setter
            // then stores them under the current key and empties the old one.
            TempDocumentsStorage = TempDocuments;
        }

        public DateTime? LastSyncRecordDate
        {
            get
            {
                // Null means no sync has been recorded.
                return GetValue(LastSyncRecordDate_Str, (DateTime?)null);
            }
            set
            {
                SetValue(LastSyncRecordDate_Str, value);
            }
        }

        public string LastSyncRecordMessage
        {
            get
            {
                return GetValue(LastSyncRecordMessage_Str, string.Empty);
            }
            set
            {
                SetValue(LastSyncRecordMessage_Str, value);
            }
        }

        public Dictionary<string, string> LastSyncRecordFailedMessages
        {
            get
            {
                // Not cached like TempDocuments: every read goes back to GetValue, and new
                // contents are stored only by assigning a dictionary through the setter.
                return GetValue(LastSyncRecordFailedMessages_Str, new Dictionary<string, string>());
            }
            set
            {
                SetValue(LastSyncRecordFailedMessages_Str, value);
            }
        }

        public bool IsSyncInProgress
        {
            get
            {
                // Kept as a stored setting rather than a field, so each read goes back to GetValue
                // instead of an in-memory flag.
                return GetValue(IsSyncInProgress_Str, false);
            }
            set
            {
                SetValue(IsSyncInProgress_Str, value);
            }
        }

        public bool ShouldUpdate
        {
            get
            {
                // Falls back to false when the key has never been set.
                return GetValue(ShouldUpdate_Str, false);
            }
            set
            {
                SetValue(ShouldUpdate_Str, value);
            }
        }
    }
}
