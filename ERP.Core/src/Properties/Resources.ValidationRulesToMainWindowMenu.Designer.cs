namespace ERP.Core.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione! La data di consegna dell&apos;ordine non è compresa tra: Consegna vendita - 10 giorni / Consegna vendita + 10 giorni.
        ///Procedere comunque con l&apos;inserimento&quot;;
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_checkProductionDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.checkProductionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è possibile utilizzare  unità di misura diverse da [MQ] per Articoli di Categoria Taglierina [ProductId].
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_CutterOutput {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.CutterOutput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Resa taglierina.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_CutterOutput_Title {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.CutterOutput.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità minima di un articolo non è multipla della quantità del bancale o del collo..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_DeliveriesMinimumQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.DeliveriesMinimumQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità totale dell&apos;articolo deve essere un multiplo delle consegne, impostazioni BCT.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_DeliveriesQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.DeliveriesQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non &apos;e possibile passare da gestione&apos;gestione proprio stabilimento a gestione &apos;gestione conto terzi&apos;.
        ///E viceversa..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_DeliveryDestinationAgentsNotCompatible {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.DeliveryDestinationAgentsNotCompatible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data di spedizione della riga delivery non è compresa nell&apos;intervallo: data di consegna della riga vendita &lt; data spedizione riga vendita &lt; data di consegna riga vendita + max giorni ritardo impostazioni BCT.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_DeliverySalesShippingDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.DeliverySalesShippingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di consegna delivery non è multiplo dei giorni di consegna delivery impostazioni BCT..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_DeliveryShippingDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.DeliveryShippingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Controllo onde.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_Flutes_Title {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.Flutes.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Controllo resa
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_OutputCheck_Amount {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.OutputCheck.Amount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Controllo resa al metro quadro
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_OutputCheck_Int {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.OutputCheck.Int", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Articoli con UM diversa dai fogli possono avere solo prezzo unitario diverso da 0..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_Price {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.Price", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data di preventivo della riga &apos; + NumberOrder + &apos; non è compreso nell&apos;intervallo [data di consegna - data di consegna + max Giorni da preventivo impostazioni BCT]
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_ProductionDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ProductionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione! Il prezzo della riga preventivo non coincide con quello  del cliente  stabilito nell&apos;ultimo listino.
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_QuotePrice {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.QuotePrice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione! La quantità della riga preventivo non coincide con quello stabilita....
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_QuoteQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.QuoteQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attenzione: max lavorazione m2 giornalieri impostazioni BCT.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_SheetsOrderDailyMaxM2 {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.SheetsOrderDailyMaxM2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data di spedizione della riga non è compresa nell&apos;intervallo: data di produzione &lt;data di spedizione &lt; [data di spedizione + max giorni lavorazioni multiple impostazioni BCT].
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_Add_ShippingDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.ShippingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a L&apos;utilizzo di questa serie causerà il blocco del cliente. Verificare l&apos;anagrafica del cliente, si desidera salvare comunque?.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_CustomerWillBeBlocked_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.CustomerWillBeBlocked.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_ProductionDateOverShippingDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.ProductionDateOverShippingDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a La rata delle consegne è in contrasto con la rata di produzione.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_ProductionQuality {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.ProductionQuality", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è possibile salvare il documento con questa serie. Utilizzare una serie che non stata precedentemente bloccata.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.SeriesIsNotValidForThisDocument.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Bisogna inserire almeno un costo tra fase di stampa, stereo o scatola esterna..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PreProductionCost_MustIncludeToolOrStereo {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PreProductionCost.MustIncludeToolOrStereo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire un tipo carta per questa bobina.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Product_ProductAdd_PaperRollMustHavePaperType {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Product.ProductAdd.PaperRollMustHavePaperType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità della riga è diversa dalla quantità per bancale nel documento padre.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductionOrderRow_CustomerOnlyUseBomQuantityPerPallet {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductionOrderRow.CustomerOnlyUseBomQuantityPerPallet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossibile avere più articoli per lo stesso cliente. Se è necessario ciò, rimuovere lo stesso cliente prima di salvare..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Products_CannotHaveMultipleReferencesForSameCustomer_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Products.CannotHaveMultipleReferencesForSameCustomer.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossibile avere più articoli per lo stesso fornitore. Se è necessario ciò, rimuovere lo stesso fornitore prima di salvare..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Products_CannotHaveMultipleReferencesForSameSupplier_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Products.CannotHaveMultipleReferencesForSameSupplier.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Bisogna inserire l&apos;altezza di default del rotolo di carta.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Products_EmptyPaperRollHeight_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Products.EmptyPaperRollHeight.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a L&apos;altezza di default del rotolo di carta non è un numero intero..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Products_NotValidPaperRollHeight_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Products.NotValidPaperRollHeight.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Numero documento.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransaction_DocumentNumber_Title {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransaction.DocumentNumber.Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data fattura &apos;{0}&apos; deve essere maggiore o uguale alla data documento padre. Modificare.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransaction_MaxIssueDateDistance {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransaction.MaxIssueDateDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esiste una certificazione che risulta Fallita.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactionRows_FailedCertificationWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactionRows.FailedCertificationWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Le righe sconti devono avere articoli di categoria uguale a Accessorio. Modificare riga [RowNumber].
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactionRows.ProductCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è possibile inserire più di uno sconto nella stessa riga..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactionRows.RowDiscounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esiste una certificazione che risulta Positiva.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactionRows_SucceededCertificationWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactionRows.SucceededCertificationWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactions_Add_DocumentNumber {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactions.Add.DocumentNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data di fattura non è compresa nell&apos;intervallo: data {0} &lt;= data fattura &lt;= data {0} + max giorni da {0} impostazioni BCT {1}.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactions_Add_IssueDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactions.Add.IssueDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di trasporto non &apos;e compresa nell&apos;intervallo: data{0} &lt;= data di trasporto &lt;= data{0}+ max giorni da{0} impostazioni BCT {1}.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactions_Add_TransportDateTime {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactions.Add.TransportDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sono stati trovati altri documenti con stesso numero. Procedere comunque con la conferma?.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ProductTransactions_ProductTransactionsFound {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ProductTransactions.ProductTransactionsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Articolo dal cliente incompleto
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseCatalog_PurchaseCatalogRows {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseCatalog.PurchaseCatalogRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossibile salvare: non è possibile inserire certificazioni diverse nello stesso documento..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrderRows_DifferentCertifications {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrderRows.DifferentCertifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il prodotto acquistato non è certificato per il fornitore selezionato. Si intende comunque procedere con il salvataggio del documento?.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrderRows_SupplierWithoutCertification {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrderRows.SupplierWithoutCertification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di spedizione della riga non è compresa nell&apos;intervallo: data di produzione &lt; data di spedizione &lt; data di consegna.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrders_Add_ArrivalShippingDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrders.Add.ArrivalShippingDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità minima dell&apos;articolo non è multipla della quantità dell&apos;unità di spedizione..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrders_Add_ArrivalsMinimumQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrders.Add.ArrivalsMinimumQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità totale dell&apos;articolo deve essere uguale a delle consegne, impostazioni BCT.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrders_Add_ArrivalsQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrders.Add.ArrivalsQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Data di consegna arrivo non &apos;e multiplo dei giorni di consegna arrivo impostazioni BCT.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrders_Add_DeliveryDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrders.Add.DeliveryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La data di produzione della riga &apos; + NumberOrder + &apos; non è compreso nell&apos;intervallo [data di spedizione - data di spedizione + max Giorni da produzione impostazioni BCT].
        /// </summary>
        internal static string Validator_ValidationRules_Custom_PurchaseOrders_Add_ProductionDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.PurchaseOrders.Add.ProductionDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non è possibile avere più flute simili.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_QualityCatalogMinimumQuantities_CannotAddDuplicateFlutes_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.QualityCatalogMinimumQuantities.CannotAddDuplicateFlutes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossibile avere più di una certificazione con lo stesso numero di fogli.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_QualityModel_NumberOfPapers {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.QualityModel.NumberOfPapers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità della riga preventivo deve essere uguale a quella dell&apos;ordine cliente.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_QuoteRowQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.QuoteRowQuantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il preventivo non può essere salvato poiché il prezzo non è conforme a quello del cliente.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Quotes_Price {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Quotes.Price", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esiste già un altro stato assegnato come definizione di default..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_QuoteStatuses_DefaultAlreadyExists {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.QuoteStatuses.DefaultAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità richiesta è inferiore a quella disponibile a magazzino: assicurarsi che sia rispettato il minimo prelevabile del prodotto.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ReservationRows_StocksCheck {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ReservationRows.StocksCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Listino cliente scaduto.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogExpired_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRow.SalesCatalogExpired.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Nessun listino cliente trovato.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogNotFound_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRow.SalesCatalogNotFound.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Riga prezzo lotto cliente scaduta.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogRowLotNotFound_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRow.SalesCatalogRowLotNotFound.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La quantità della riga è diversa dalla quantità per bancale nel documento padre.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_SalesOrderRowDelivery_CustomerOnlyUseBomQuantityPerPallet {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRowDelivery.CustomerOnlyUseBomQuantityPerPallet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Il valore immesso nel campo codice colore non è in formato esadecimale.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ScoreTypes_MustBeHex {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ScoreTypes.MustBeHex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_SheetOrderRow_MaxSheetPerStack {
            get {
                return ResourceManager.GetString("Validator_ValidationRules_Custom_SheetOrderRow_MaxSheetPerStack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire solo prodotto o unità di m2 con tolleranza manuale del flute diverso da crea produzione..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_ToleranceDefinitions_Add_ProductIdOrM2Unit {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.ToleranceDefinitions.Add.ProductIdOrM2Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esiste già un altro tipo trasporto assegnato come definizione di default..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_TransportTypes_DefaultTransportTypeAlreadyExists {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.TransportTypes.DefaultTransportTypeAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Esistono già costi con le stesse caratteristiche..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_TrayAssemblyCost_DuplicateSupplierCustomerProduct {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.TrayAssemblyCost.DuplicateSupplierCustomerProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Cassetta richiede cauzione ma articolo non ha cauzione assegnata.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_TripRow_HolderDepositIsMandatory {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.TripRow.HolderDepositIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire il riferimento riga delivery o ordine produzione; non è possibile eseguire un carico di qualità.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_TripRow_InsertDeliveryOrProductionOrderRow {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.TripRow.InsertDeliveryOrProductionOrderRow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a L&apos;importo non &apos;e compreso nell&apos;intervallo di importi del tipo transazione .
        /// </summary>
        internal static string Validator_ValidationRules_Custom_TripRow_TransactionTypeIsMandatory {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.TripRow.TransactionTypeIsMandatory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Impossibile forzare la scadenza della password all&apos;utente: è già stata inviata una richiesta di reset password..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_ChangePassword {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.ChangePassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a L&apos;azienda non può essere vuota.
        ///Definire l&apos;azienda.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_CompanyRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.CompanyRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a L&apos;azienda dell&apos;addetto deve essere la stessa dell&apos;utente.
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_Employee {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.Employee", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Le password inserite non coincidono.
        ///Rimettere password.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_PasswordMatch {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.PasswordMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire la password obbligatoria.
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_PasswordNotEmpty {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.PasswordNotEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Inserire almeno un carattere in Maiuscolo.
        ///Inserire almeno un carattere in Minuscolo.
        ///Inserire almeno un carattere Speciale.
        ///Inserire almeno un carattere
        ///Inserire almeno un  8 caratteri per la Password..
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_PasswordStrength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.PasswordStrength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Username già in uso .
        ///Inserire Username valido.
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_Custom_Users_Add_UsernameAlreadyUsed {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Users.Add.UsernameAlreadyUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La transazione di prodotto viene salvata impostando l&apos;ubicazione di carico non coperta allo stato di non coperta della presa.
        ///.
        /// </summary>
        internal static string Validator_ValidationRules_ProductTransactions_CarrierNotInCanLoadLocation {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.ProductTransactions.CarrierNotInCanLoadLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Carrier non presente su nessun movimento mezzi di trasporto&apos;Il carrier verrà rimosso per il salvataggio..
        /// </summary>
        internal static string Validator_ValidationRules_ProductTransactions_CarrierWithoutMovements {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.ProductTransactions.CarrierWithoutMovements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Le quantità dei prodotti in ordine devono essere maggiori del lotto cliente..
        /// </summary>
        internal static string Validator_ValidationRules_SalesOrderRow_MinimumQuantityMustBeOverSalesCatalogLot {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.SalesOrderRow.MinimumQuantityMustBeOverSalesCatalogLot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tutte le righe devono avere lo stesso VAT..
        /// </summary>
        internal static string Validator_ValidationRules_SalesOrderRows_MustHaveSameVAT {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.SalesOrderRows.MustHaveSameVAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Misura bobina vendita superiore al formato ondulato utilizzato nel documento padre.
        /// </summary>
        internal static string Validator_ValidationRules_SheetsOrderRow_SalesRollSizeMustBeLessOrEqualToSheetWidth_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.SheetsOrderRow.SalesRollSizeMustBeLessOrEqualToSheetWidth.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Viaggio non può essere schedulato.
        /// </summary>
        internal static string Validator_ValidationRules_TripPlannning_TripCantBeSetAsScheduled_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.TripPlannning.TripCantBeSetAsScheduled.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non sono presenti sigilli nel viaggio. Salvataggio viaggio automaticamente annullato..
        /// </summary>
        internal static string Validator_ValidationRules_TripSeal_NoSealsInsert_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.TripSeal.NoSealsInsert.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Non tutti i carrier del viaggio hanno movimenti associati. Di seguito l&apos;elenco degli articoli e i numeri di formato dei carrier:           {0} L&apos;operazione sarà comunque registrata..
        /// </summary>
        internal static string Validator_ValidationWarnings_MissingPalletMovements_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationWarnings.MissingPalletMovements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggiungi Iva.
        /// </summary>
        internal static string Vats_VatAdd_Title_Label {
            get {
                return ResourceManager.GetString("Vats.VatAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modifica Iva.
        /// </summary>
        internal static string Vats_VatEdit_Title_Label {
            get {
                return ResourceManager.GetString("Vats.VatEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Capacità in mq.
        /// </summary>
        internal static string VehicleTypeFluteCapacities_VehicleTypeFluteCapacity_M2_Label {
            get {
                return ResourceManager.GetString("VehicleTypeFluteCapacities.VehicleTypeFluteCapacity.M2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggiungi capacità mezzo in mq per Flute.
        /// </summary>
        internal static string VehicleTypeFluteCapacities_VehicleTypeFluteCapacityAdd_Title_Label {
            get {
                return ResourceManager.GetString("VehicleTypeFluteCapacities.VehicleTypeFluteCapacityAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modifica capacità mezzo in mq per Flute.
        /// </summary>
        internal static string VehicleTypeFluteCapacities_VehicleTypeFluteCapacityEdit_Title_Label {
            get {
                return ResourceManager.GetString("VehicleTypeFluteCapacities.VehicleTypeFluteCapacityEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggiungi tipo mezzo.
        /// </summary>
        internal static string VehicleTypes_VehicleTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("VehicleTypes.VehicleTypeAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Modifica tipo mezzo.
        /// </summary>
        internal static string VehicleTypes_VehicleTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("VehicleTypes.VehicleTypeEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tolleranza.
        /// </summary>
        internal static string Views_FinderPerDimensions_Tollerance_Text {
            get {
                return ResourceManager.GetString("Views.FinderPerDimensions.Tollerance.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a La versione attuale non è supportata e potrebbero non essere garantite le funzioni presenti su questo client. Utilizzare la versione {0} o successiva..
        /// </summary>
        internal static string Views_LoginWindow_Errors_VersionNotFound_Message {
            get {
                return ResourceManager.GetString("Views.LoginWindow.Errors.VersionNotFound.Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Attività.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Activities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Activities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stato attività.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_ActivityStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ActivityStatus.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Campi extra.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AdditionalFieldDefinitions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AdditionalFieldDefinitions.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Anagrafiche &amp; Tabelle.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AddressBooks_Label {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AddressBooks.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Anagrafiche.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AddressBooks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AddressBooks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Administration.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Administration_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Administration.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Controllo giroconti anticipi.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AdvanceInvoiceDivertsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AdvanceInvoiceDivertsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Analisi efficienza macchine.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AgingReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AgingReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Allarme giacenze.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AlarmStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AlarmStocks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tipi anilox.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AniloxTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AniloxTypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aspetto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Appearances_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Appearances.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Costi trasporto per zona.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AreaTransportCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AreaTransportCosts.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Entrate merce.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Arrivals_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Arrivals.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tipi allegati.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AttachmentTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AttachmentTypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stampa rese stato prelevato/fatturato.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AvailableBilledStockReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AvailableBilledStockReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Consegne da eseguire per articolo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AvailableDeliveriesCheck_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AvailableDeliveriesCheck.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Formati carta  disponibili.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_AvailableHeights_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.AvailableHeights.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Back in stock manager.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BackInStockManager_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BackInStockManager.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Banche.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Banks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Banks.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Parametri di calcolo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BctCalculationParams_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BctCalculationParams.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a DistBase Boms - Componenti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomComponents_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomComponents.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Dettagli DistBase Boms.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomDetails_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomDetails.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Quantità minime DistBase Boms.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomMinimumQuantities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomMinimumQuantities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tipi bancale DistBase Boms.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomPalletType_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomPalletType.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Progetti DistBase Boms.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomProject_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomProject.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stampa distinte base materiali fase impianti.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomRoutingMaterialsClicheLocationsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomRoutingMaterialsClicheLocationsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stampa distinte base materiali fase.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomRoutingMaterialsCutterLocationsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomRoutingMaterialsCutterLocationsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Reports distinta base materiali fase.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomRoutingMaterialsReports_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomRoutingMaterialsReports.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Distinte base.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Boms_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Boms.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Report distinte che contengono articolo.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomsContainingProductReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomsContainingProductReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Lista distinte base.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomsList_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomsList.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stato distinta boms.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BomStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BomStatus.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Marche.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Brands_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Brands.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Aggiornamento peso conai distintbase.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BulkBomConaiWeightUpdate_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BulkBomConaiWeightUpdate.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Unità di business.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_BusinessUnits_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.BusinessUnits.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Stampa impronta ambientale.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CarbonFootprintReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CarbonFootprintReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Camere di carico.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CarriageTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CarriageTypes.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Caricamento carrier su prese.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CarrierLocations_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CarrierLocations.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Movimenti mezzi di trasporto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CarrierMovements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CarrierMovements.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Saldo movimenti mezzi di trasporto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CarrierMovementsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CarrierMovementsReport.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Mezzi di Trasporto.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_Carriers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Carriers.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Stock ordini produzione tipologia stampa.
        /// </summary>
        internal static string Views_MainWindow_Menu_Items_CartonProductionOrderRowsStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CartonProductionOrderRowsStocks.Text", resourceCulture);
            }
        }
    }
}
