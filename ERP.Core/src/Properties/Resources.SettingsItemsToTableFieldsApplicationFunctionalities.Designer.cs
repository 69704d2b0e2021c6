namespace ERP.Core.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Indirizzi PEC e-mail.
        /// </summary>
        internal static string Settings_Items_MailInformations {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        internal static string Settings_Items_MailInformations_Password {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations.Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POP.
        /// </summary>
        internal static string Settings_Items_MailInformations_POP {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations.POP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Porta POP.
        /// </summary>
        internal static string Settings_Items_MailInformations_PopPort {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations.PopPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mittente.
        /// </summary>
        internal static string Settings_Items_MailInformations_Sender {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations.Sender", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMTP.
        /// </summary>
        internal static string Settings_Items_MailInformations_SMTP {
            get {
                return ResourceManager.GetString("Settings.Items.MailInformations.SMTP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numero massimo destinatari email.
        /// </summary>
        internal static string Settings_Items_MailSettings_MaxNumberOfEmailRecipients_Label {
            get {
                return ResourceManager.GetString("Settings.Items.MailSettings.MaxNumberOfEmailRecipients.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consenti modifica dimensioni prodotto.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_CanEditProductDimensions_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.CanEditProductDimensions.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Percentuale soglia disponibilità righe per allineare Stato disponibilità ordine di spedizione.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_CloseShippingOrderOutboundRowThresholdPercentage {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.CloseShippingOrderOutboundRowThresholdPercentage" +
                        "", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stato di sistema predefinito disponibile.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_DefaultAvailableSystemStatusId {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.DefaultAvailableSystemStatusId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numero di cifre decimali prezzi default.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_DefaultPriceDecimalsNumber {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.DefaultPriceDecimalsNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stato di sistema predefinito non disponibile.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_DefaultUnavailableSystemStatusId {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.DefaultUnavailableSystemStatusId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movimento fantasma.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_GhostProductionTransactionType {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.GhostProductionTransactionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sovrascrivi dati su distinta.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_OverrideDataOnBom_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.OverrideDataOnBom.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consenti protocollazione ordini solo se stato sistema è disponibile.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldBlockOrderIfStatusNotAvailable_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldBlockOrderIfStatusNotAvailable.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiorna descrizione cataloghi ed attività su distinta ordine ciclo.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldBomUpdateCatalogsDescriptions_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldBomUpdateCatalogsDescriptions.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Avvisa se ordine a prezzo zero.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldOrderWarnZeroPrice {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldOrderWarnZeroPrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Compila campo Destinazione su consegna.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldPopulateDestinationOnDelivery_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldPopulateDestinationOnDelivery.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Acquisizione ordini cataloghi fustelle deve unificare righe con medesime caratteristiche.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldPurchaseOrderMergeCorrugatedSheetRows {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldPurchaseOrderMergeCorrugatedSheetRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to La scansione di immagine deve utilizzare le virgolette progressive.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_ShouldScoreImageUseProgressiveQuotes_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.ShouldScoreImageUseProgressiveQuotes.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Causale ordine predefinita per gestione stereotipi ed utensili.
        /// </summary>
        internal static string Settings_Items_ManufacturingInformations_StereoDefinitionsAndToolsManagementDefaultPurchaseOrderReason {
            get {
                return ResourceManager.GetString("Settings.Items.ManufacturingInformations.StereoDefinitionsAndToolsManagementDefaultPurchaseO" +
                        "rderReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orario invio notifiche.
        /// </summary>
        internal static string Settings_Items_Notifications_NotificationTime {
            get {
                return ResourceManager.GetString("Settings.Items.Notifications.NotificationTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data scadenza.
        /// </summary>
        internal static string Settings_Items_Outbounds_CAIExpirationDate {
            get {
                return ResourceManager.GetString("Settings.Items.Outbounds.CAIExpirationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numero CAI.
        /// </summary>
        internal static string Settings_Items_Outbounds_CAINumber {
            get {
                return ResourceManager.GetString("Settings.Items.Outbounds.CAINumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prefisso.
        /// </summary>
        internal static string Settings_Items_Prefix {
            get {
                return ResourceManager.GetString("Settings.Items.Prefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data del movimento di scarico uguale alla data emissione in reso.
        /// </summary>
        internal static string Settings_Items_ReturnPalletIssueDateSameAsEmissionDate_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ReturnPalletIssueDateSameAsEmissionDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Root.
        /// </summary>
        internal static string Settings_Items_Root {
            get {
                return ResourceManager.GetString("Settings.Items.Root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Separatore.
        /// </summary>
        internal static string Settings_Items_Separator {
            get {
                return ResourceManager.GetString("Settings.Items.Separator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilizza quantità cartelli da distinta base trasformazione.
        /// </summary>
        internal static string Settings_Items_ShouldTransformationUseBomPalletQuantity_Label {
            get {
                return ResourceManager.GetString("Settings.Items.ShouldTransformationUseBomPalletQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Suffisso.
        /// </summary>
        internal static string Settings_Items_Suffix {
            get {
                return ResourceManager.GetString("Settings.Items.Suffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visibilità.
        /// </summary>
        internal static string Settings_Items_Visibilities {
            get {
                return ResourceManager.GetString("Settings.Items.Visibilities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Il costo trasporto può essere indicato su ordine di spedizione.
        /// </summary>
        internal static string Settings_ManufacturingInformations_CanSetTripCostFromOutbound_Label {
            get {
                return ResourceManager.GetString("Settings.ManufacturingInformations.CanSetTripCostFromOutbound.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blocca obblighi fustella e cliché.
        /// </summary>
        internal static string Settings_ManufacturingInformations_ShouldBlockCutterOrClicheRequirements_Label {
            get {
                return ResourceManager.GetString("Settings.ManufacturingInformations.ShouldBlockCutterOrClicheRequirements.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stampa stato ordine con ordine di avanzamento.
        /// </summary>
        internal static string Settings_ManufacturingInformations_ShouldPrintOrderStatusWithInbound_Label {
            get {
                return ResourceManager.GetString("Settings.ManufacturingInformations.ShouldPrintOrderStatusWithInbound.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lavora con stati sistema.
        /// </summary>
        internal static string Settings_ManufacturingInformations_WorkWithSystemStatus_Label {
            get {
                return ResourceManager.GetString("Settings.ManufacturingInformations.WorkWithSystemStatus.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gestisce quantità da/a righe lotti listini da riga cataloghi fustelle.
        /// </summary>
        internal static string Settings_SalesCatalogs_ShouldHandleSalesCatalogRowLotsQuantityFromTo {
            get {
                return ResourceManager.GetString("Settings.SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mostra voci di sola fatturazione su ordini di spedizione.
        /// </summary>
        internal static string Settings_Setting_OnlyInvoice_Label {
            get {
                return ResourceManager.GetString("Settings.Setting.OnlyInvoice.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Impossibile processare, file in utilizzo da parte di altro processo!.
        /// </summary>
        internal static string SheetsCatalogImporter_FileIsLocked_Text {
            get {
                return ResourceManager.GetString("SheetsCatalogImporter.FileIsLocked.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta formato cartone riga catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogRowFormats_SheetsCatalogRowFormatAdd_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogRowFormats.SheetsCatalogRowFormatAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica formato cartone riga catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogRowFormats_SheetsCatalogRowFormatEdit_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogRowFormats.SheetsCatalogRowFormatEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta riga catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogRows_SheetsCatalogRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogRows.SheetsCatalogRowAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica riga catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogRows_SheetsCatalogRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogRows.SheetsCatalogRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importa.
        /// </summary>
        internal static string SheetsCatalogs_ImportFromOldCatalog_Text {
            get {
                return ResourceManager.GetString("SheetsCatalogs.ImportFromOldCatalog.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approssimazione inferiore.
        /// </summary>
        internal static string SheetsCatalogs_RoundTypes_LowerRounding {
            get {
                return ResourceManager.GetString("SheetsCatalogs.RoundTypes.LowerRounding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approssimazione matematica.
        /// </summary>
        internal static string SheetsCatalogs_RoundTypes_MathematicalRounding {
            get {
                return ResourceManager.GetString("SheetsCatalogs.RoundTypes.MathematicalRounding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approssimazione superiore.
        /// </summary>
        internal static string SheetsCatalogs_RoundTypes_UpperRounding {
            get {
                return ResourceManager.GetString("SheetsCatalogs.RoundTypes.UpperRounding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogs_SheetsCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogs.SheetsCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica catalogo fustelle.
        /// </summary>
        internal static string SheetsCatalogs_SheetsCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("SheetsCatalogs.SheetsCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Requisiti iniziali.
        /// </summary>
        internal static string SheetsOrders_InitialRequirements_Title_Label {
            get {
                return ResourceManager.GetString("SheetsOrders.InitialRequirements.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta ordine cartone.
        /// </summary>
        internal static string SheetsOrders_SheetsOrderAdd_Title_Label {
            get {
                return ResourceManager.GetString("SheetsOrders.SheetsOrderAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposito cartone al subfornitore.
        /// </summary>
        internal static string ShippedReport_Properties_InternalDepositTosubcontractorCorrugatedSheet_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.InternalDepositTosubcontractorCorrugatedSheet.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposito prodotto finito al subfornitore.
        /// </summary>
        internal static string ShippedReport_Properties_InternalDepositTosubcontractorFinishedGood_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.InternalDepositTosubcontractorFinishedGood.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposito carta bobina al subfornitore.
        /// </summary>
        internal static string ShippedReport_Properties_InternalDepositTosubcontractorPaperRoll_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.InternalDepositTosubcontractorPaperRoll.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposito semilavorato al subfornitore.
        /// </summary>
        internal static string ShippedReport_Properties_InternalDepositTosubcontractorSemiFinishedGood_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.InternalDepositTosubcontractorSemiFinishedGood.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Altre attività.
        /// </summary>
        internal static string ShippedReport_Properties_Others_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.Others.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PZ.
        /// </summary>
        internal static string ShippedReport_Properties_PZ_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.PZ.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendita scatole in deposito esterno.
        /// </summary>
        internal static string ShippedReport_Properties_SalesToExternalDepositBox_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.SalesToExternalDepositBox.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendita cartone in deposito esterno.
        /// </summary>
        internal static string ShippedReport_Properties_SalesToExternalDepositSheet_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.SalesToExternalDepositSheet.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendita scatole in deposito interno.
        /// </summary>
        internal static string ShippedReport_Properties_SalesToInternalDepositBox_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.SalesToInternalDepositBox.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vendita cartoni in deposito interno.
        /// </summary>
        internal static string ShippedReport_Properties_SalesToInternalDepositSheet_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.SalesToInternalDepositSheet.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trasferimento dai depositi esterni.
        /// </summary>
        internal static string ShippedReport_Properties_TransferFromExternalDeposits_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.TransferFromExternalDeposits.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trasferimento dai depositi interni.
        /// </summary>
        internal static string ShippedReport_Properties_TransferFromInternalDeposits_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.TransferFromInternalDeposits.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data consegna.
        /// </summary>
        internal static string ShippedReport_Properties_TransportDateTime_Label {
            get {
                return ResourceManager.GetString("ShippedReport.Properties.TransportDateTime.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scelta del tipo valorizzato.
        /// </summary>
        internal static string ShippedReport_ShippedValueType_Label {
            get {
                return ResourceManager.GetString("ShippedReport.ShippedValueType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consegne in ritardo.
        /// </summary>
        internal static string ShowDeliveryOnTimeOrNotComboItems_Late_Label {
            get {
                return ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.Late.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consegne in tempo.
        /// </summary>
        internal static string ShowDeliveryOnTimeOrNotComboItems_OnTime_Label {
            get {
                return ResourceManager.GetString("ShowDeliveryOnTimeOrNotComboItems.OnTime.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Crea bobina.
        /// </summary>
        internal static string SK1ValueItem_CreatePaperRoll_Label {
            get {
                return ResourceManager.GetString("SK1ValueItem.CreatePaperRoll.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSCC della bobina finale.
        /// </summary>
        internal static string SK1ValueItem_FinalPaperRollSSCC_Label {
            get {
                return ResourceManager.GetString("SK1ValueItem.FinalPaperRollSSCC.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSCC della prima bobina.
        /// </summary>
        internal static string SK1ValueItem_FirstPaperRollSSCC_Label {
            get {
                return ResourceManager.GetString("SK1ValueItem.FirstPaperRollSSCC.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSCC della seconda bobina.
        /// </summary>
        internal static string SK1ValueItem_SecondPaperRollSSCC_Label {
            get {
                return ResourceManager.GetString("SK1ValueItem.SecondPaperRollSSCC.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta imballo.
        /// </summary>
        internal static string Solutions_SolutionAdd_Title_Label {
            get {
                return ResourceManager.GetString("Solutions.SolutionAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica imballo.
        /// </summary>
        internal static string Solutions_SolutionEdit_Title_Label {
            get {
                return ResourceManager.GetString("Solutions.SolutionEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data.
        /// </summary>
        internal static string StereoAndToolsUsagesReport_PreProductionCostDate_Label {
            get {
                return ResourceManager.GetString("StereoAndToolsUsagesReport.PreProductionCostDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prezzo.
        /// </summary>
        internal static string StereoAndToolsUsagesReport_PreProductionCostPrice_Label {
            get {
                return ResourceManager.GetString("StereoAndToolsUsagesReport.PreProductionCostPrice.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attività.
        /// </summary>
        internal static string StereoAndToolsUsagesReport_PreProductionPreProductionWorkType_Label {
            get {
                return ResourceManager.GetString("StereoAndToolsUsagesReport.PreProductionPreProductionWorkType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stato.
        /// </summary>
        internal static string StereoAndToolsUsagesReport_SystemStatus_Label {
            get {
                return ResourceManager.GetString("StereoAndToolsUsagesReport.SystemStatus.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utilizzabile da ultimo stato (data).
        /// </summary>
        internal static string StereoAndToolsUsagesReport_UsedFromLastStatus_Label {
            get {
                return ResourceManager.GetString("StereoAndToolsUsagesReport.UsedFromLastStatus.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta componente stereotipo.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionComponentAdd_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionComponentAdd.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica componente stereotipo.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionComponentEdit_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionComponentEdit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Componenti.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionComponents_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionComponents.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numero componenti.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionComponentsNumber_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionComponentsNumber.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionComponentType_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionComponentType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tipo preassemblagio.
        /// </summary>
        internal static string StereoDefinition_StereoDefinitionPreAssemblyType_Label {
            get {
                return ResourceManager.GetString("StereoDefinition.StereoDefinitionPreAssemblyType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nuovo cat.stereotipo.
        /// </summary>
        internal static string StereoDefinitionCatalogs_StereoDefinitionCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionCatalogs.StereoDefinitionCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica cat.stereotipo.
        /// </summary>
        internal static string StereoDefinitionCatalogs_StereoDefinitionCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionCatalogs.StereoDefinitionCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nuovo cat.componente stereotipo.
        /// </summary>
        internal static string StereoDefinitionComponentCatalogs_StereoDefinitionComponentCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionComponentCatalogs.StereoDefinitionComponentCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica cat.componente stereotipo.
        /// </summary>
        internal static string StereoDefinitionComponentCatalogs_StereoDefinitionComponentCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionComponentCatalogs.StereoDefinitionComponentCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nuovo macchinario stereotipi.
        /// </summary>
        internal static string StereoDefinitionMachines_StereoDefinitionMachineAdd_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionMachines.StereoDefinitionMachineAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica macchinario stereotipi.
        /// </summary>
        internal static string StereoDefinitionMachines_StereoDefinitionMachineEdit_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionMachines.StereoDefinitionMachineEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nuovo cat.tipo preassemblaggio stereotipo.
        /// </summary>
        internal static string StereoDefinitionPreAssemblyCatalogs_StereoDefinitionPreAssemblyCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionPreAssemblyCatalogs.StereoDefinitionPreAssemblyCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica cat.tipo preassemblaggio stereotipo.
        /// </summary>
        internal static string StereoDefinitionPreAssemblyCatalogs_StereoDefinitionPreAssemblyCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionPreAssemblyCatalogs.StereoDefinitionPreAssemblyCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta stereotipo.
        /// </summary>
        internal static string StereoDefinitions_StereoDefinitionAdd_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitions.StereoDefinitionAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica stereotipo.
        /// </summary>
        internal static string StereoDefinitions_StereoDefinitionEdit_Title_Label {
            get {
                return ResourceManager.GetString("StereoDefinitions.StereoDefinitionEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sconto.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_ChargeDiscount_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.ChargeDiscount.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sconto 2.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_ChargeDiscount2_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.ChargeDiscount2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documento mov.deposito n°.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_ChargeDocumentNumber_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.ChargeDocumentNumber.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Prezzo.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_ChargePrice_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.ChargePrice.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantità.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_ChargeQuantity_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.ChargeQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Da.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_DeliveryFrom_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.DeliveryFrom.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_DeliveryTo_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.DeliveryTo.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data bolla ingresso.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_InboundDocumentDate_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.InboundDocumentDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Numero bolla ingresso.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_InboundDocumentNumber_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.InboundDocumentNumber.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modello.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_PlantMaterialDescr_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.PlantMaterialDescr.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Differenza prezzo.
        /// </summary>
        internal static string StereoDefinitionsAndToolsManagementReport_Properties_PriceDifference_Label {
            get {
                return ResourceManager.GetString("StereoDefinitionsAndToolsManagementReport.Properties.PriceDifference.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Riepilogo ordini acquisto fustelle.
        /// </summary>
        internal static string StockCorrugatedSheets_PurchaseOrdersRecap_Title_Label {
            get {
                return ResourceManager.GetString("StockCorrugatedSheets.PurchaseOrdersRecap.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta tipo reggetta.
        /// </summary>
        internal static string StrappingTypes_StrappingTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("StrappingTypes.StrappingTypeAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica tipo reggetta.
        /// </summary>
        internal static string StrappingTypes_StrappingTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("StrappingTypes.StrappingTypeEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raggruppa per conto lavoro e cliente.
        /// </summary>
        internal static string SubcontractorProductTransactionRowsReport_GroupBySupplierAndCustomer_Label {
            get {
                return ResourceManager.GetString("SubcontractorProductTransactionRowsReport.GroupBySupplierAndCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta listino attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkCatalog_SubcontractorWorkCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkCatalog.SubcontractorWorkCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica listino attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkCatalog_SubcontractorWorkCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkCatalog.SubcontractorWorkCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visualizza listino attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkCatalog_SubcontractorWorkCatalogView_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkCatalog.SubcontractorWorkCatalogView.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta importo listino attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkCatalogAdjustment_SubcontractorWorkCatalogAdjustmentAdd_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkCatalogAdjustment.SubcontractorWorkCatalogAdjustmentAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica importo listino attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkCatalogAdjustment_SubcontractorWorkCatalogAdjustmentEdit_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkCatalogAdjustment.SubcontractorWorkCatalogAdjustmentEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta macchinario attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkMachines_SubcontractorWorkMachineAdd_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkMachines.SubcontractorWorkMachineAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica macchinario attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorkMachines_SubcontractorWorkMachineEdit_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorkMachines.SubcontractorWorkMachineEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorks_SubcontractorWorkAdd_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorks.SubcontractorWorkAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Costi attivit livello n°{0} su macchinario.
        /// </summary>
        internal static string SubcontractorWorks_SubcontractorWorkCost_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorks.SubcontractorWorkCost.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica attività conto lavoro.
        /// </summary>
        internal static string SubcontractorWorks_SubcontractorWorkEdit_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorks.SubcontractorWorkEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta ordine acquisto chiusura stock {0}.
        /// </summary>
        internal static string SubcontractorWorks_SubcontractorWorkOrdered_Title_Label {
            get {
                return ResourceManager.GetString("SubcontractorWorks.SubcontractorWorkOrdered.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta conto lavoro.
        /// </summary>
        internal static string Suppliers_SuppliersAdd_Title_Text {
            get {
                return ResourceManager.GetString("Suppliers.SuppliersAdd.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica conto lavoro.
        /// </summary>
        internal static string Suppliers_SuppliersEdit_Title_Text {
            get {
                return ResourceManager.GetString("Suppliers.SuppliersEdit.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visualizza conto lavoro.
        /// </summary>
        internal static string Suppliers_SuppliersView_Title_Text {
            get {
                return ResourceManager.GetString("Suppliers.SuppliersView.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta gruppo statistico fornitore.
        /// </summary>
        internal static string SuppliersStatisticalGroups_SuppliersStatisticalGroupAdd_Title_Text {
            get {
                return ResourceManager.GetString("SuppliersStatisticalGroups.SuppliersStatisticalGroupAdd.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica gruppo statistico fornitore.
        /// </summary>
        internal static string SuppliersStatisticalGroups_SuppliersStatisticalGroupEdit_Title_Text {
            get {
                return ResourceManager.GetString("SuppliersStatisticalGroups.SuppliersStatisticalGroupEdit.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Visualizza gruppo statistico fornitore.
        /// </summary>
        internal static string SuppliersStatisticalGroups_SuppliersStatisticalGroupView_Title_Text {
            get {
                return ResourceManager.GetString("SuppliersStatisticalGroups.SuppliersStatisticalGroupView.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ok.
        /// </summary>
        internal static string SupplierStatisticalGroup_SupplierStatisticalGroupAdd_Saved_Label {
            get {
                return ResourceManager.GetString("SupplierStatisticalGroup.SupplierStatisticalGroupAdd.Saved.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salvataggio in corso.
        /// </summary>
        internal static string SupplierStatisticalGroup_SupplierStatisticalGroupAdd_Saving_Label {
            get {
                return ResourceManager.GetString("SupplierStatisticalGroup.SupplierStatisticalGroupAdd.Saving.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trovato un ingresso sospeso per l&apos;utente  &lt;Username&gt;, desideri riattivarlo?.
        /// </summary>
        internal static string SuspendedInboundsHandler_DialogMessage_Text {
            get {
                return ResourceManager.GetString("SuspendedInboundsHandler.DialogMessage.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta stato di sistema.
        /// </summary>
        internal static string SystemStatus_SystemStatusAdd_Title_Label {
            get {
                return ResourceManager.GetString("SystemStatus.SystemStatusAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stato di sistema del documento &apos;&lt;typeAbbreviation&gt; &lt;documentNumber&gt; del &lt;documentDate&gt;&apos; è stato modificato da &apos;&lt;oldStatus&gt;&apos; a &apos;&lt;$SystemStatusChangedNewStatus&gt;&apos;!.
        /// </summary>
        internal static string SystemStatus_SystemStatusChanged_NotificationBody_Label {
            get {
                return ResourceManager.GetString("SystemStatus.SystemStatusChanged.NotificationBody.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cambio stato di sistema.
        /// </summary>
        internal static string SystemStatus_SystemStatusChanged_NotificationTitle_Label {
            get {
                return ResourceManager.GetString("SystemStatus.SystemStatusChanged.NotificationTitle.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selezione stato di sistema.
        /// </summary>
        internal static string SystemStatus_SystemStatusCombo_Title_Label {
            get {
                return ResourceManager.GetString("SystemStatus.SystemStatusCombo.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modifica stato di sistema.
        /// </summary>
        internal static string SystemStatus_SystemStatusEdit_Title_Label {
            get {
                return ResourceManager.GetString("SystemStatus.SystemStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aggiunta blocco funzionalità campo.
        /// </summary>
        internal static string TableFieldApplicationFunctionalitiesBulkAdd_Title_Label {
            get {
                return ResourceManager.GetString("TableFieldApplicationFunctionalitiesBulkAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SQL Generato.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_Actions_SqlPreview {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.Actions.S" +
                        "qlPreview", resourceCulture);
            }
        }
    }
}
