/*
 * Exposes localized strings as static read-only properties of the partial Resources class, each
 * bound to one fixed dotted key under prefixes such as PurchaseRequests, Qualities, Quotes,
 * Rebates and Requirements. Every getter passes its key and the shared resourceCulture to
 * ResourceManager.GetString and returns the result directly, so each read is a fresh lookup and no
 * property holds a value of its own. Because resourceCulture is read at call time, setting it
 * changes the result of every later read from every property here at once. No property depends on
 * another, so they can be read in any order and from any thread that can reach the internal class.
 */
namespace ERP.Core.Properties {
    
    internal partial class Resources {
        
        /// <summary>
        /// Each property name in this class is its key with every '.' replaced by '_':
        /// "PurchaseOrderStatus.PurchaseOrderStatusAdd.Title.Label" becomes
        /// PurchaseOrderStatus_PurchaseOrderStatusAdd_Title_Label. The compiler checks only the
        /// property name, so a typo inside the string literal compiles and shows up only at run
        /// time.
        /// </summary>
        internal static string PurchaseOrderStatus_PurchaseOrderStatusAdd_Title_Label {
            get {
                // When resourceCulture is null, GetString uses the current UI culture of the
                // calling thread; otherwise it uses that culture. If the key is missing there,
                // lookup falls back to the parent culture and then to the neutral resources, so
                // with it-IT the order is it-IT, it, neutral.
                return ResourceManager.GetString("PurchaseOrderStatus.PurchaseOrderStatusAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderStatus_PurchaseOrderStatusEdit_Title_Label {
            get {
                // If the key is found in no culture along the fallback chain, GetString returns
                // null instead of throwing, so a caller that concatenates or formats this value
                // must cope with null.
                return ResourceManager.GetString("PurchaseOrderStatus.PurchaseOrderStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseOrderStatus_PurchaseOrderStatusView_Title_Label {
            get {
                // ResourceManager compares keys case-sensitively unless its IgnoreCase flag is
                // set, so "PurchaseOrderStatusView" and "PurchaseOrderstatusView" are different
                // entries and the literal must match the resource file exactly.
                return ResourceManager.GetString("PurchaseOrderStatus.PurchaseOrderStatusView.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseQualities_PurchaseQualityAdd_Title_Label {
            get {
                // The getter keeps nothing between calls; ResourceManager keeps resource sets it
                // has loaded, so repeated reads reuse them. Copying the returned string into a
                // field freezes it at whatever culture was in effect when it was read.
                return ResourceManager.GetString("PurchaseQualities.PurchaseQualityAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseQualities_PurchaseQualityEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseQualities.PurchaseQualityEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// If the entry under this key holds something other than a string, GetString throws
        /// InvalidOperationException rather than returning null; the getter does no conversion of
        /// its own.
        /// </summary>
        internal static string PurchaseQuoteEdit_ApproveSelectedRows_Text {
            get {
                return ResourceManager.GetString("PurchaseQuoteEdit.ApproveSelectedRows.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Add and Edit keys of one prefix differ only in their middle segment, so they are two
        /// separate entries and each needs its own value in every culture that should show it.
        /// </summary>
        internal static string PurchaseQuoteRows_PurchaseQuoteRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseQuoteRows.PurchaseQuoteRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseQuoteRows_PurchaseQuoteRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseQuoteRows.PurchaseQuoteRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same pattern under the PurchaseQuotes prefix:
        /// "PurchaseQuotes.PurchaseQuoteAdd.Title.Label" and the Edit key below are looked up
        /// independently, and one can fall back to neutral while the other resolves in a specific
        /// culture.
        /// </summary>
        internal static string PurchaseQuotes_PurchaseQuoteAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseQuotes.PurchaseQuoteAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseQuotes_PurchaseQuoteEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseQuotes.PurchaseQuoteEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The final segment here is "Text" rather than "Label"; the suffix is just part of the key
        /// and the getter treats both the same way.
        /// </summary>
        internal static string PurchaseQuotes_RequirementsAndPurchaseRequestsLists_Text {
            get {
                return ResourceManager.GetString("PurchaseQuotes.RequirementsAndPurchaseRequestsLists.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The singular prefix "PurchaseRequest" names a different key space from the plural
        /// "PurchaseRequests" used further down; the property name keeps the singular form because
        /// it mirrors the key.
        /// </summary>
        internal static string PurchaseRequest_ConsumeAlreadyExists_Text {
            get {
                return ResourceManager.GetString("PurchaseRequest.ConsumeAlreadyExists.Text", resourceCulture);
            }
        }
        
        internal static string PurchaseRequest_CreateConsume_Text {
            get {
                return ResourceManager.GetString("PurchaseRequest.CreateConsume.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has three segments instead of four; the mapping to the property name does not
        /// depend on the segment count, giving
        /// PurchaseRequest_PurchaseRequestSetRejectReason_Label.
        /// </summary>
        internal static string PurchaseRequest_PurchaseRequestSetRejectReason_Label {
            get {
                return ResourceManager.GetString("PurchaseRequest.PurchaseRequestSetRejectReason.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Add, Edit and View keys for PurchaseRequestClosingCodes form a triple; adding another
        /// variant needs both a resource entry and a matching property written in the same style.
        /// </summary>
        internal static string PurchaseRequestClosingCodes_PurchaseRequestClosingCodeAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequestClosingCodes.PurchaseRequestClosingCodeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequestClosingCodes_PurchaseRequestClosingCodeEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequestClosingCodes.PurchaseRequestClosingCodeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequestClosingCodes_PurchaseRequestClosingCodeView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequestClosingCodes.PurchaseRequestClosingCodeView.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// These three keys share the plural PurchaseRequests prefix but have "Consume" in the
        /// middle segment, so they are distinct from the PurchaseRequestAdd, Edit and View keys
        /// that follow.
        /// </summary>
        internal static string PurchaseRequests_ConsumePurchaseRequestAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.ConsumePurchaseRequestAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequests_ConsumePurchaseRequestEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.ConsumePurchaseRequestEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequests_ConsumePurchaseRequestView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.ConsumePurchaseRequestView.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequests_PurchaseRequestAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.PurchaseRequestAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequests_PurchaseRequestEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.PurchaseRequestEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseRequests_PurchaseRequestView_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseRequests.PurchaseRequestView.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "PurchaseRequestsView" is its own prefix, separate from "PurchaseRequests"; placing this
        /// key under the other prefix would make the lookup miss and return null.
        /// </summary>
        internal static string PurchaseRequestsView_OpenBulkEdit_Text {
            get {
                return ResourceManager.GetString("PurchaseRequestsView.OpenBulkEdit.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key for this getter is read only on access, so an entry missing from the resource
        /// file is not noticed when the class is loaded, only when this property is read.
        /// </summary>
        internal static string PurchaseValidationRules_PurchaseValidationRuleAdd_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseValidationRules.PurchaseValidationRuleAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string PurchaseValidationRules_PurchaseValidationRuleEdit_Title_Label {
            get {
                return ResourceManager.GetString("PurchaseValidationRules.PurchaseValidationRuleEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bag, Box and FoldingCarton keys differ from "Qualities.QualityAdd.Title.Label" only
        /// in their middle segment; each is a separate entry with its own fallback.
        /// </summary>
        internal static string Qualities_BagQualityAdd_Title_Label {
            get {
                return ResourceManager.GetString("Qualities.BagQualityAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Qualities_BoxQualityAdd_Title_Label {
            get {
                return ResourceManager.GetString("Qualities.BoxQualityAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four segments under "Qualities.ComparePrices"; note the sibling key
        /// "Qualities.QualitiesEditableList.ComparePrices.Label" below is a different entry despite
        /// sharing the word ComparePrices.
        /// </summary>
        internal static string Qualities_ComparePrices_ShowEmpty_Label {
            get {
                return ResourceManager.GetString("Qualities.ComparePrices.ShowEmpty.Label", resourceCulture);
            }
        }
        
        internal static string Qualities_FoldingCartonQualityAdd_Title_Label {
            get {
                return ResourceManager.GetString("Qualities.FoldingCartonQualityAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "M2" stays as written in both key and property name; digits are allowed in a C#
        /// identifier once it starts with a letter.
        /// </summary>
        internal static string Qualities_MinimumM2Prices_Text {
            get {
                return ResourceManager.GetString("Qualities.MinimumM2Prices.Text", resourceCulture);
            }
        }
        
        internal static string Qualities_QualitiesEditableList_ComparePrices_Label {
            get {
                return ResourceManager.GetString("Qualities.QualitiesEditableList.ComparePrices.Label", resourceCulture);
            }
        }
        
        internal static string Qualities_QualitiesEditableList_SetM2Prices_Label {
            get {
                return ResourceManager.GetString("Qualities.QualitiesEditableList.SetM2Prices.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Qualities keeps a Title "Label" suffix for Add and Edit, but the View key below ends in
        /// "Text"; the suffixes are not interchangeable in the resource file.
        /// </summary>
        internal static string Qualities_QualityAdd_Title_Label {
            get {
                return ResourceManager.GetString("Qualities.QualityAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Qualities_QualityEdit_Title_Label {
            get {
                return ResourceManager.GetString("Qualities.QualityEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key ends in ".Title.Text"; looking it up as ".Title.Label" like its Add and Edit
        /// neighbors would return null.
        /// </summary>
        internal static string Qualities_QualityView_Title_Text {
            get {
                return ResourceManager.GetString("Qualities.QualityView.Title.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The singular prefix "Quality.Properties" is separate from the plural "Qualities" prefix
        /// above; both RecycledGrams and RecycledPerc live under the singular one.
        /// </summary>
        internal static string Quality_Properties_RecycledGrams_Label {
            get {
                return ResourceManager.GetString("Quality.Properties.RecycledGrams.Label", resourceCulture);
            }
        }
        
        internal static string Quality_Properties_RecycledPerc_Label {
            get {
                return ResourceManager.GetString("Quality.Properties.RecycledPerc.Label", resourceCulture);
            }
        }

        /// <summary>
        /// Long keys map one to one, segment by segment, onto long property names; QualityCatalog
        /// here is singular, unlike the QualityCatalogs prefix used further down.
        /// </summary>
        internal static string QualityCatalog_BulkAddQualityCatalogQualityRowQuantities_Text {
            get {
                return ResourceManager.GetString("QualityCatalog.BulkAddQualityCatalogQualityRowQuantities.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Four QualityCatalogExportItem keys follow, each read on its own; they do not share a
        /// lookup, so a missing translation affects only the one property that reads it.
        /// </summary>
        internal static string QualityCatalogExportItem_CatalogType_Label {
            get {
                return ResourceManager.GetString("QualityCatalogExportItem.CatalogType.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogExportItem_MinimumQuantityMinLm_Label {
            get {
                return ResourceManager.GetString("QualityCatalogExportItem.MinimumQuantityMinLm.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogExportItem_MinimumQuantityMinM2_Label {
            get {
                return ResourceManager.GetString("QualityCatalogExportItem.MinimumQuantityMinM2.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogExportItem_QualityRowMeasureUnit_Label {
            get {
                return ResourceManager.GetString("QualityCatalogExportItem.QualityRowMeasureUnit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// FluteDefinitionRows and PaperTypeRows under QualityCatalog follow the same Add and Edit
        /// pattern; the whole row name is repeated inside the middle segment of each key.
        /// </summary>
        internal static string QualityCatalogFluteDefinitionRows_QualityCatalogFluteDefinitionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogFluteDefinitionRows.QualityCatalogFluteDefinitionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogFluteDefinitionRows_QualityCatalogFluteDefinitionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogFluteDefinitionRows.QualityCatalogFluteDefinitionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both QualityCatalogMinimumQuantities keys have three segments; the property name carries
        /// exactly those three parts joined by underscores.
        /// </summary>
        internal static string QualityCatalogMinimumQuantities_QuantityUnderMinimumPerFlute_Label {
            get {
                return ResourceManager.GetString("QualityCatalogMinimumQuantities.QuantityUnderMinimumPerFlute.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogMinimumQuantities_UsingMinimumQuantity_Label {
            get {
                return ResourceManager.GetString("QualityCatalogMinimumQuantities.UsingMinimumQuantity.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogPaperTypeRows_QualityCatalogPaperTypeRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogPaperTypeRows.QualityCatalogPaperTypeRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogPaperTypeRows_QualityCatalogPaperTypeRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogPaperTypeRows.QualityCatalogPaperTypeRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "QualityCatalogQualityRow" is singular here and "QualityCatalogQualityRows" is plural in
        /// the next two keys; the two prefixes are different key spaces.
        /// </summary>
        internal static string QualityCatalogQualityRow_PairDuplicated_Text {
            get {
                return ResourceManager.GetString("QualityCatalogQualityRow.PairDuplicated.Text", resourceCulture);
            }
        }
        
        internal static string QualityCatalogQualityRows_QualityCatalogQualityRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogQualityRows.QualityCatalogQualityRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogQualityRows_QualityCatalogQualityRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogQualityRows.QualityCatalogQualityRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bag and FoldingCarton catalog keys follow the same Add variant pattern as the
        /// Qualities keys, with their own QualityCatalogs prefix.
        /// </summary>
        internal static string QualityCatalogs_BagQualityCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogs.BagQualityCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogs_FoldingCartonQualityCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogs.FoldingCartonQualityCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogs_QualityCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogs.QualityCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogs_QualityCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogs.QualityCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogs_QualityRowQuantity_Title_Label {
            get {
                return ResourceManager.GetString("QualityCatalogs.QualityRowQuantity.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The five QualityCatalogsImporter keys are looked up independently, so a culture that
        /// translates some of them and not others shows a mix of translated and neutral text.
        /// </summary>
        internal static string QualityCatalogsImporter_Import_Success_Label {
            get {
                return ResourceManager.GetString("QualityCatalogsImporter.Import.Success.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogsImporter_ImportNotUpdatedQualities_Label {
            get {
                return ResourceManager.GetString("QualityCatalogsImporter.ImportNotUpdatedQualities.Label", resourceCulture);
            }
        }
        
        internal static string QualityCatalogsImporter_ImportNotUpdatedQualitiesWithZeroPrice_Label {
            get {
                return ResourceManager.GetString("QualityCatalogsImporter.ImportNotUpdatedQualitiesWithZeroPrice.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has five segments, ending in "ConfirmDialog.Text"; the property name keeps all
        /// five parts joined by underscores.
        /// </summary>
        internal static string QualityCatalogsImporter_InheritFluteMinimumQuantities_ConfirmDialog_Text {
            get {
                return ResourceManager.GetString("QualityCatalogsImporter.InheritFluteMinimumQuantities.ConfirmDialog.Text", resourceCulture);
            }
        }
        
        internal static string QualityCatalogsImporter_NotUpdatedQualities_Label {
            get {
                return ResourceManager.GetString("QualityCatalogsImporter.NotUpdatedQualities.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// QualitySuppliers Add and Edit keys; the getter below is the same call with a different
        /// literal, and the tab indentation has no effect on the lookup.
        /// </summary>
        internal static string QualitySuppliers_QualitySupplierAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualitySuppliers.QualitySupplierAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualitySuppliers_QualitySupplierEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualitySuppliers.QualitySupplierEdit.Title.Label", resourceCulture);
			}
		}
				
        /// <summary>
        /// "QualitySuppliersCatalogsReport" is its own prefix; HideWithoutPrice is reached only
        /// through this full key.
        /// </summary>
        internal static string QualitySuppliersCatalogsReport_HideWithoutPrice_Label {
            get {
                return ResourceManager.GetString("QualitySuppliersCatalogsReport.HideWithoutPrice.Label", resourceCulture);
			}
		}
        
        /// <summary>
        /// QualitySupplierSpecifications has a capital S in "Supplier" and a plural Specifications;
        /// the literal must keep that exact casing for the case-sensitive lookup.
        /// </summary>
        internal static string QualitySupplierSpecifications_QualitySupplierSpecificationAdd_Title_Label {
            get {
                return ResourceManager.GetString("QualitySupplierSpecifications.QualitySupplierSpecificationAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QualitySupplierSpecifications_QualitySupplierSpecificationEdit_Title_Label {
            get {
                return ResourceManager.GetString("QualitySupplierSpecifications.QualitySupplierSpecificationEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// A two-segment key, so the property name has a single underscore:
        /// Question_CustomerOrProspect.
        /// </summary>
        internal static string Question_CustomerOrProspect {
            get {
                return ResourceManager.GetString("Question.CustomerOrProspect", resourceCulture);
            }
        }
        
        /// <summary>
        /// "QuoteRowBulkBuilder.Properties" is a prefix of its own, different from the key
        /// "Quotes.QuoteRowBulkBuilder.Label" further down, which holds a separate value.
        /// </summary>
        internal static string QuoteRowBulkBuilder_Properties_EstimatePrice_Label {
            get {
                return ResourceManager.GetString("QuoteRowBulkBuilder.Properties.EstimatePrice.Label", resourceCulture);
            }
        }

        internal static string QuoteRows_CreateSalesCatalogRow_Label {
            get {
                return ResourceManager.GetString("QuoteRows.CreateSalesCatalogRow.Label", resourceCulture);
            }
        }

        /// <summary>
        /// QuoteRows keys come in several variants; QuoteRowAddFromEstimate is a different entry
        /// from QuoteRowAdd even though one name starts with the other.
        /// </summary>
        internal static string QuoteRows_ManageAllEstimatesInQuote_Text {
            get {
                return ResourceManager.GetString("QuoteRows.ManageAllEstimatesInQuote.Text", resourceCulture);
            }
        }
        
        internal static string QuoteRows_QuoteRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("QuoteRows.QuoteRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QuoteRows_QuoteRowAddFromEstimate_Title_Label {
            get {
                return ResourceManager.GetString("QuoteRows.QuoteRowAddFromEstimate.Title.Label", resourceCulture);
            }
        }
        
        internal static string QuoteRows_QuoteRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("QuoteRows.QuoteRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Quotes_ConfirmAddRowsMessage_Label {
            get {
                return ResourceManager.GetString("Quotes.ConfirmAddRowsMessage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two Quotes.Dialogs keys are separate entries; each getter resolves its own key
        /// through the fallback chain.
        /// </summary>
        internal static string Quotes_Dialogs_RowsWithoutClosingCode_Text {
            get {
                return ResourceManager.GetString("Quotes.Dialogs.RowsWithoutClosingCode.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_Dialogs_SomeRowsHasNotSetClosingCode_Text {
            get {
                return ResourceManager.GetString("Quotes.Dialogs.SomeRowsHasNotSetClosingCode.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_InvalidElementsMessage_Label {
            get {
                return ResourceManager.GetString("Quotes.InvalidElementsMessage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Body and Subject are fetched by separate calls, so if only one is translated for a
        /// culture, the pair can mix cultures: with it-IT, Body could come from it and Subject from
        /// the neutral resources.
        /// </summary>
        internal static string Quotes_QuoteAdd_Email_Body {
            get {
                return ResourceManager.GetString("Quotes.QuoteAdd.Email.Body", resourceCulture);
            }
        }
        
        internal static string Quotes_QuoteAdd_Email_Subject {
            get {
                return ResourceManager.GetString("Quotes.QuoteAdd.Email.Subject", resourceCulture);
            }
        }
        
        internal static string Quotes_QuoteAdd_Title_Label {
            get {
                return ResourceManager.GetString("Quotes.QuoteAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Quotes_QuoteEdit_Title_Label {
            get {
                return ResourceManager.GetString("Quotes.QuoteEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Quotes_QuoteRowBulkBuilder_Label {
            get {
                return ResourceManager.GetString("Quotes.QuoteRowBulkBuilder.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// NoticeDate, NoticeDateFrom and NoticeDateTo are three independent keys; the From and To
        /// keys do not take their values from the base key.
        /// </summary>
        internal static string Quotes_QuotesEditableList_NoticeDate_Text {
            get {
                return ResourceManager.GetString("Quotes.QuotesEditableList.NoticeDate.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_QuotesEditableList_NoticeDateFrom_Text {
            get {
                return ResourceManager.GetString("Quotes.QuotesEditableList.NoticeDateFrom.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_QuotesEditableList_NoticeDateTo_Text {
            get {
                return ResourceManager.GetString("Quotes.QuotesEditableList.NoticeDateTo.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_SetClosingCode_Text {
            get {
                return ResourceManager.GetString("Quotes.SetClosingCode.Text", resourceCulture);
            }
        }
        
        internal static string Quotes_SortQuoteRows_Label {
            get {
                return ResourceManager.GetString("Quotes.SortQuoteRows.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// QuoteStatus Add, Edit and View form a triple like the PurchaseOrderStatus keys at the
        /// top of this class, under a different prefix.
        /// </summary>
        internal static string QuoteStatus_QuoteStatusAdd_Title_Label {
            get {
                return ResourceManager.GetString("QuoteStatus.QuoteStatusAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string QuoteStatus_QuoteStatusEdit_Title_Label {
            get {
                return ResourceManager.GetString("QuoteStatus.QuoteStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string QuoteStatus_QuoteStatusView_Title_Label {
            get {
                return ResourceManager.GetString("QuoteStatus.QuoteStatusView.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Rates Add and Edit; each getter evaluates resourceCulture when it runs, so reading both
        /// after a culture change gives both in the new culture.
        /// </summary>
        internal static string Rates_RateAdd_Title_Label {
            get {
                return ResourceManager.GetString("Rates.RateAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Rates_RateEdit_Title_Label {
            get {
                return ResourceManager.GetString("Rates.RateEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three RebateRecurringEffectivenessEnum keys end in a single bare word each, Monthly,
        /// Weekly and Yearly; adding another such word needs a new resource entry and a matching
        /// property.
        /// </summary>
        internal static string RebateRecurringEffectivenessEnum_Monthly {
            get {
                return ResourceManager.GetString("RebateRecurringEffectivenessEnum.Monthly", resourceCulture);
            }
        }
        
        internal static string RebateRecurringEffectivenessEnum_Weekly {
            get {
                return ResourceManager.GetString("RebateRecurringEffectivenessEnum.Weekly", resourceCulture);
            }
        }
        
        internal static string RebateRecurringEffectivenessEnum_Yearly {
            get {
                return ResourceManager.GetString("RebateRecurringEffectivenessEnum.Yearly", resourceCulture);
            }
        }
        
        /// <summary>
        /// RebateRows and Rebates keys follow the Add and Edit pattern; both properties and keys
        /// differ only in their middle segment.
        /// </summary>
        internal static string RebateRows_RebateRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("RebateRows.RebateRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string RebateRows_RebateRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("RebateRows.RebateRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Rebates_RebateAdd_Title_Label {
            get {
                return ResourceManager.GetString("Rebates.RebateAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Rebates_RebateEdit_Title_Label {
            get {
                return ResourceManager.GetString("Rebates.RebateEdit.Title.Label", resourceCulture);
            }
        }


        /// <summary>
        /// A three-segment key under the RebatesReport prefix, separate from the Rebates prefix
        /// above.
        /// </summary>
        internal static string RebatesReport_ShowActiveOnlyInThisPeriod_Text {
            get {
                return ResourceManager.GetString("RebatesReport.ShowActiveOnlyInThisPeriod.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The prefix is spelled "RebateTypEnum" in both key and property; renaming the property
        /// leaves the lookup working, while changing the literal needs the resource entry renamed
        /// to match.
        /// </summary>
        internal static string RebateTypEnum_BestLots {
            get {
                return ResourceManager.GetString("RebateTypEnum.BestLots", resourceCulture);
            }
        }
        
        internal static string RebateTypEnum_Lots {
            get {
                return ResourceManager.GetString("RebateTypEnum.Lots", resourceCulture);
            }
        }
        
        internal static string RebateTypEnum_ProgressiveLots {
            get {
                return ResourceManager.GetString("RebateTypEnum.ProgressiveLots", resourceCulture);
            }
        }
        
        /// <summary>
        /// Five RecycledPaperBalanceReport keys follow; Sold, SoldInTons and SoldInTonsRecycled are
        /// three distinct entries even though each name starts with the one before it.
        /// </summary>
        internal static string RecycledPaperBalanceReport_PurchasedInTons_Text {
            get {
                return ResourceManager.GetString("RecycledPaperBalanceReport.PurchasedInTons.Text", resourceCulture);
            }
        }
        
        internal static string RecycledPaperBalanceReport_PurchasedInTonsRecycled_Text {
            get {
                return ResourceManager.GetString("RecycledPaperBalanceReport.PurchasedInTonsRecycled.Text", resourceCulture);
            }
        }
        
        internal static string RecycledPaperBalanceReport_Sold_Text {
            get {
                return ResourceManager.GetString("RecycledPaperBalanceReport.Sold.Text", resourceCulture);
            }
        }
        
        internal static string RecycledPaperBalanceReport_SoldInTons_Text {
            get {
                return ResourceManager.GetString("RecycledPaperBalanceReport.SoldInTons.Text", resourceCulture);
            }
        }
        
        internal static string RecycledPaperBalanceReport_SoldInTonsRecycled_Text {
            get {
                return ResourceManager.GetString("RecycledPaperBalanceReport.SoldInTonsRecycled.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// RecyclingCode Add, Edit and View triple, same pattern as the other status and code
        /// triples in this class.
        /// </summary>
        internal static string RecyclingCode_RecyclingCodeAdd_Title_Label {
            get {
                return ResourceManager.GetString("RecyclingCode.RecyclingCodeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string RecyclingCode_RecyclingCodeEdit_Title_Label {
            get {
                return ResourceManager.GetString("RecyclingCode.RecyclingCodeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string RecyclingCode_RecyclingCodeView_Title_Label {
            get {
                return ResourceManager.GetString("RecyclingCode.RecyclingCodeView.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Regions Add and Edit; two plain lookups with no shared state apart from ResourceManager
        /// and resourceCulture.
        /// </summary>
        internal static string Regions_RegionAdd_Title_Label {
            get {
                return ResourceManager.GetString("Regions.RegionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Regions_RegionEdit_Title_Label {
            get {
                return ResourceManager.GetString("Regions.RegionEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "RequirementEdit" without an s is a different prefix from "Requirements.RequirementEdit"
        /// used further down; the two groups do not overlap.
        /// </summary>
        internal static string RequirementEdit_ConvertRequirement_Text {
            get {
                return ResourceManager.GetString("RequirementEdit.ConvertRequirement.Text", resourceCulture);
            }
        }
        
        internal static string RequirementEdit_ViewSimilarRequirements_Text {
            get {
                return ResourceManager.GetString("RequirementEdit.ViewSimilarRequirements.Text", resourceCulture);
            }
        }

        /// <summary>
        /// Six RequirementPriceSelector keys follow; four share the "Collapse" start and differ
        /// only in the word after it, so each literal must be checked on its own.
        /// </summary>
        internal static string RequirementPriceSelector_CollapseInboundRows_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.CollapseInboundRows.Text", resourceCulture);
            }
        }
        
        internal static string RequirementPriceSelector_CollapsePurchaseCatalogs_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.CollapsePurchaseCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string RequirementPriceSelector_CollapsePurchaseOrders_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.CollapsePurchaseOrders.Text", resourceCulture);
            }
        }
        
        internal static string RequirementPriceSelector_CollapseQualities_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.CollapseQualities.Text", resourceCulture);
            }
        }
        
        internal static string RequirementPriceSelector_NextLot_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.NextLot.Text", resourceCulture);
            }
        }
        
        internal static string RequirementPriceSelector_PricePerBox_Text {
            get {
                return ResourceManager.GetString("RequirementPriceSelector.PricePerBox.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key segment "Draberia" is used exactly as it appears here. It must be the same in the
        /// resource file.
        /// </summary>
        internal static string Requirements_Draberia_OpenProductionOrderExists_Warning {
            // The property name and the key literal must both keep this segment for the mapping to
            // hold.
            get {
                return ResourceManager.GetString("Requirements.Draberia.OpenProductionOrderExists.Warning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CreateProductionOrder keys share the "Requirements" prefix with the Draberia key
        /// above but sit under a different second segment.
        /// </summary>
        internal static string Requirements_CreateProductionOrder_ChooseCustomerType_Text {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrder.ChooseCustomerType.Text", resourceCulture);
            }
        }
        
        internal static string Requirements_CreateProductionOrder_ErrorFindingCustomers_Text {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrder.ErrorFindingCustomers.Text", resourceCulture);
            }
        }
        
        internal static string Requirements_CreateProductionOrderRow_MissingGenericCustomer_Text {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrderRow.MissingGenericCustomer.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three CreateProductionOrderTypeEnum keys differ only in their third segment,
        /// BomCustomer, GenericCustomer and OrderCustomer, and end in "Label".
        /// </summary>
        internal static string Requirements_CreateProductionOrderTypeEnum_BomCustomer_Label {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrderTypeEnum.BomCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_CreateProductionOrderTypeEnum_GenericCustomer_Label {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrderTypeEnum.GenericCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_CreateProductionOrderTypeEnum_OrderCustomer_Label {
            get {
                return ResourceManager.GetString("Requirements.CreateProductionOrderTypeEnum.OrderCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both Requirements.Delete keys end in "Message" rather than "Text" or "Label"; the suffix
        /// is part of the key and must match the resource file.
        /// </summary>
        internal static string Requirements_Delete_MergeChildren_Message {
            get {
                return ResourceManager.GetString("Requirements.Delete.MergeChildren.Message", resourceCulture);
            }
        }
        
        internal static string Requirements_Delete_SiblingManaged_Message {
            get {
                return ResourceManager.GetString("Requirements.Delete.SiblingManaged.Message", resourceCulture);
            }
        }
        
        internal static string Requirements_ProductionRequirements_CreateProductionOrder_Label {
            get {
                return ResourceManager.GetString("Requirements.ProductionRequirements.CreateProductionOrder.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// PriceDelta, PriceDeltaPerc and PriceMqDelta under "Requirements.Properties" are three
        /// separate entries; the Perc key does not derive its value from PriceDelta.
        /// </summary>
        internal static string Requirements_Properties_PriceDelta_Label {
            get {
                return ResourceManager.GetString("Requirements.Properties.PriceDelta.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_Properties_PriceDeltaPerc_Label {
            get {
                return ResourceManager.GetString("Requirements.Properties.PriceDeltaPerc.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_Properties_PriceMqDelta_Label {
            get {
                return ResourceManager.GetString("Requirements.Properties.PriceMqDelta.Label", resourceCulture);
            }
        }

        /// <summary>
        /// The RequirementEdit keys here are under the "Requirements" prefix; they must not be
        /// confused with the "RequirementEdit" prefix used by ConvertRequirement and
        /// ViewSimilarRequirements.
        /// </summary>
        internal static string Requirements_RequirementEdit_ChangeCorrugatedSheet_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.ChangeCorrugatedSheet.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_ChangeQuality_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.ChangeQuality.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_CreateNewStockCorrugatedSheet_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.CreateNewStockCorrugatedSheet.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_OverwriteRequirements_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.OverwriteRequirements.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_Split_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.Split.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_Title_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// UseStockCorrugatedSheet and UseStockCorrugatedSheets differ by one trailing letter; they
        /// are two entries, and swapping the literals would show the wrong text with no error.
        /// </summary>
        internal static string Requirements_RequirementEdit_UseStockCorrugatedSheet_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.UseStockCorrugatedSheet.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementEdit_UseStockCorrugatedSheets_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementEdit.UseStockCorrugatedSheets.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// FirstQuantity, OriginalQuantity and SecondQuantity under RequirementSplit are
        /// independent keys; none is built from another.
        /// </summary>
        internal static string Requirements_RequirementSplit_FirstQuantity_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementSplit.FirstQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementSplit_OriginalQuantity_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementSplit.OriginalQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Requirements_RequirementSplit_SecondQuantity_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementSplit.SecondQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// "RequirementsView" here is plural, while the next key uses singular "RequirementView";
        /// the two middle segments are different entries and the literals must keep that
        /// difference.
        /// </summary>
        internal static string Requirements_RequirementsView_LastPurchaseSupplier_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementsView.LastPurchaseSupplier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last getter of this part; like every property here it returns whatever GetString finds
        /// for the key in the current culture chain, or null.
        /// </summary>
        internal static string Requirements_RequirementView_Title_Label {
            get {
                return ResourceManager.GetString("Requirements.RequirementView.Title.Label", resourceCulture);
            }
        }
    }
}
