namespace ERP.Core.Properties {
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca di stringhe localizzate e così via.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX ed eseguire nuovamente ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    internal partial class Resources {
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ordini prospetti confermati.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OrderConfirmationsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrderConfirmationsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Crea da distinta base multipla.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OrderFromMultiBomAdd_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrderFromMultiBomAdd.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe da preventivo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OrderRowsEstimatesReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrderRowsEstimatesReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ordini.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Orders_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Orders.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Lista ordini.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OrdersList_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrdersList.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe ordine di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OrdersSheetWasteControlReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrdersSheetWasteControlReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto aggiornamento prezzi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OutboundPriceAdjustmentReportViewModel_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OutboundPriceAdjustmentReportViewModel.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto rimanenze in uscita magazzino.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OutboundProdTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OutboundProdTransactions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto rimanenze in uscita magazzino.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OutboundProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OutboundProductTransactions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Verifica prodotti da ddt sorgente.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OutboundProductTransactionsReportVALVONIA_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OutboundProductTransactionsReportVALVONIA.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe non fatturate, gestionali e passivi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_OutboundProductTransactionsStatusManagementReportViewModel_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OutboundProductTransactionsStatusManagementReportViewModel.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Regole custom spostamenti pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletMovementCustomRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletMovementCustomRules.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Spostamenti pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletMovements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletMovements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto spostamenti pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletMovementsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletMovementsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto giacenza pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletProductStockReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletProductStockReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a P.A.C.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletProductTransactionRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Pallets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Pallets.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Schemi pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletSchemas_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletSchemas.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Inventari pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletsInventories_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletsInventories.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Pallets qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletsQualityControls_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletsQualityControls.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi pallet qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletTypeQualities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletTypeQualities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi Pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletTypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi spedizione pallet.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PalletTypeShippeds_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PalletTypeShippeds.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Costi carta aggiuntivi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperAdditionalCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperAdditionalCosts.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto prezzi medi carta per fornitori.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperPerSupplierProductTransactionRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperPerSupplierProductTransactionRowsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Previsioni articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperPrevisionsProductsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperPrevisionsProductsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Declassamento bobine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperRollDowngrade_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperRollDowngrade.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Inventario bobine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperRollsInventory_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperRollsInventory.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto bobine senza tipo carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperRollsWithoutPaperType_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperRollsWithoutPaperType.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Dati tecnici carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperTechnicalDatas_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperTechnicalDatas.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Cataloghi tipi carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperTypeCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperTypeCatalogs.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ricalcola cataloghi tipi carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperTypeCatalogsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperTypeCatalogsRecalc.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaperTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaperTypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Passivi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PassiveCharges_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PassiveCharges.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Metodi pagamento.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PaymentMethods_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PaymentMethods.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Template PDF.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PdfTemplates_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PdfTemplates.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Permessi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Permissions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Permissions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Planned Report.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PlannedReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PlannedReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stabilimenti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Plants_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Plants.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Popolamento Articoli+Fase di Lavoro per valori esistenti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PopulateSK1Values_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PopulateSK1Values.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a PowerBI.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PowerBI_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PowerBI.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Preproduzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PreProduction_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PreProduction.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Problemi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Problems_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Problems.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto conai produttore-cliente.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProducingCustomerConaiReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProducingCustomerConaiReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Categorie articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductCategories_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductCategories.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe per Cat. e Anno.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductCategoryBudgets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductCategoryBudgets.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Riferimenti interni Articoli Clienti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductCustomerReferences_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductCustomerReferences.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Scorte di allarme per singolo deposito.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductDepositAlarmStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductDepositAlarmStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe per Gruppo e Anno.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductGroupBudgets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductGroupBudgets.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Gruppi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductGroups_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductGroups.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto disponibilità consegna produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionDeliveryProductsAvailability_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionDeliveryProductsAvailability.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Manager Produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionManager_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionManager.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto costi righe ordine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowCostsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowCostsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto Fasi Righe Ordine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowRoutings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowRoutings.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stati righe fase.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowRoutingStatus.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto stati fasi righe ordine di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatusReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowRoutingStatusReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe ordine di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe ordine di produzione avanzato.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsAdvancedStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsAdvancedStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto fasi produzione aperte.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsCleaner_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsCleaner.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto finale prazzatura carta.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsPaperFinal_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsPaperFinal.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe ordine di produzione con parametri di avanzamento.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsReadyStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsReadyStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe ordine di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe ordine di produzione con parametri di avanzamento.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto riepilogo CC.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrderRowsSubcontractors_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrderRowsSubcontractors.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ordini di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionOrders_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionOrders.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Fabbisogni produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionRequirements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionRequirements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe Regole Tolleranze Produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionToleranceRuleRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionToleranceRuleRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Regole Tolleranze Produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductionToleranceRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductionToleranceRules.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Linee di produzione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductLines_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductLines.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Products_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Products.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prezzi di riferimento articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductsStandardPrices_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductsStandardPrices.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stati articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductStatus.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Giacenza Articolo per Deposito.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductStockPerDeposit_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductStockPerDeposit.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Giacenze.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Riferimenti interni Articoli Fornitori.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductSupplierReferences_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductSupplierReferences.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto riepilogo valore prodotti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductsValues_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductsValues.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Causali trasporto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductTransactionReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductTransactionReasons.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Pallet racc.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductTransactionRowPallets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductTransactionRowPallets.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe movimento merce.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductTransactionRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Movimenti merce.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductTransactions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Modifica tipo movimento Vendite.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProductTransactionTransactionTypeChange_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProductTransactionTransactionTypeChange.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Valutazioni.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProjectResults_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProjectResults.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe commessa.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProjectRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProjectRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Commesse.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Projects_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Projects.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stati commessa.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ProjectStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ProjectStatus.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Preventivi Tecnici.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Prototypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Prototypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Verifica preventivi tecnici.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PrototypeValidation_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PrototypeValidation.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Provincie o Stati esteri.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Provinces_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Provinces.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe Cataloghi Acquisto per Fornitore-Qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseCatalogRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseCatalogRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Cataloghi Acquisto per Fornitore-Qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseCatalogs.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ricalcola cataloghi acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseCatalogsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseCatalogsRecalc.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto Cataloghi Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseCatalogsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseCatalogsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe contratti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseContractRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseContractRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Contratti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseContracts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseContracts.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ufficio Acquisti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseDepartment_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseDepartment.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Impegni di spesa.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseLimits_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseLimits.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Causali creazione ordini.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderReasons.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe ordini acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Reminder righe ordini di acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderRowsReminderReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderRowsReminderReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto Ordini di Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderRowsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ordini di acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrders_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrders.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stati ordine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderStatuses_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderStatuses.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe Lavorazioni Ordini.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseOrderSubContractorWorks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseOrderSubContractorWorks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Qualità fornitori.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseQualities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseQualities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Offerte Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseQuotes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseQuotes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Codici chiusura richiesta acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseRequestClosingCodes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseRequestClosingCodes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Richieste Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseRequests_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseRequests.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto Richieste Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseRequestsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseRequestsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Fabbisogni Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseRequirements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseRequirements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Regole Validazioni di Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseValidationRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseValidationRules.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Validazioni di Acquisto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_PurchaseValidations_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.PurchaseValidations.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Qualità articoli.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Qualities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Qualities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe definizioni ondulazione.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogFluteDefinitionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogFluteDefinitionRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Imposta Minimo qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogMinimumQuantity_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogMinimumQuantity.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe tipi carta catalogo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogPaperTypeRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogPaperTypeRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe qualità catalogo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogQualityRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogQualityRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ricalcola caratteristiche righe catalogo qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogRowsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogRowsRecalc.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Catalogo qualità.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualityCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualityCatalogs.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto qualità fornitori da cataloghi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QualitySuppliersCatalogsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QualitySuppliersCatalogsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi addebiti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QuickCharges_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QuickCharges.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tipi costi fissi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QuickExpenses_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QuickExpenses.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Righe preventivi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QuoteRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QuoteRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto righe di preventivo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QuoteRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QuoteRowsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Preventivi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Quotes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Quotes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Stati preventivo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_QuoteStatuses_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.QuoteStatuses.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Tariffe.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Rates_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Rates.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Sconti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Rebates_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Rebates.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ricalcola sconti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_RebatesRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RebatesRecalc.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto sconti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_RebatesReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RebatesReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Ricalcola Peso Conai.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_RecalculateConaiWeight_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RecalculateConaiWeight.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto bobine di Carta ricevute da fornitore.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ReceivedPaperRollsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReceivedPaperRollsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prospetto bilancio carta riciclata.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_RecycledPaperBalanceReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RecycledPaperBalanceReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Codici riciclo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_RecyclingCodes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RecyclingCodes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Regioni italiane.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Regions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Regions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Fabbisogni Magazzino.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Requirements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Requirements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Cerca una stringa localizzata simile a Prenotazioni componenti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ReservationRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReservationRows.Text", resourceCulture);
            }
        }
    }
}
