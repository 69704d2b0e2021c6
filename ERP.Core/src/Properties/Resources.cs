/*
 * Exposes named, read-only text entries as static string properties of the Resources class,
 * grouped by entity (additional field definitions, aging report, BOM, BOM detail and others). Each
 * getter turns a fixed dotted key into a lookup through the shared ResourceManager, passing the
 * shared resourceCulture, and returns the result as is. Nothing is cached here and no getter
 * changes state, so every read repeats the lookup with whatever culture resourceCulture holds at
 * that moment. Callers depend on each key literal matching an entry in the resource data exactly.
 */
namespace ERP.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        /// The key literal is the property name with each underscore replaced by a dot:
        /// Entities_AdditionalFieldDefinitions_Properties_FieldType_Label becomes
        /// "Entities.AdditionalFieldDefinitions.Properties.FieldType.Label". Renaming the property
        /// does not change the key, and editing the key without the resource data breaks the
        /// lookup.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_FieldType_Label {
            get {
                // Whatever GetString yields for this key and culture, including null, goes
                // straight back to the caller with no default or fallback text, so code that shows
                // labels must cope with a missing entry.
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.FieldType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same pattern as the other label getters: a fixed key, the shared resourceCulture, and
        /// one lookup on every read.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_IsRequired_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.IsRequired.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property twice runs two lookups, because the getter stores nothing. If
        /// resourceCulture changes between the reads, the two results can differ.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_Name_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.Name.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Prefix and Suffix keys sit in the same AdditionalFieldDefinitions group. Each has
        /// its own entry, so a translation added for one does not cover the other.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_Prefix_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.Prefix.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key follows the Entities.&lt;Entity&gt;.Properties.&lt;Name&gt;.Label shape that
        /// most getters in this group use.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_Sequence_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.Sequence.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Unlike its neighbours, this key ends in ".Text" rather than ".Label". The name
        /// "SequenceMustBeContinuos" is spelled the same way in the property and the key literal,
        /// and the resource data must use that exact spelling for the lookup to match.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_SequenceMustBeContinuos_Text {
            get {
                // The lookup key is written out in full rather than built from the property name,
                // so a search for the dotted key finds this getter directly.
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.SequenceMustBeContinuos.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Maps to "Entities.AdditionalFieldDefinitions.Properties.ShouldSync.Label" by the
        /// underscore-to-dot rule used throughout this class.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_ShouldSync_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.ShouldSync.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Pairs with the Prefix getter above. Both read from the same entity group but from
        /// separate keys.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_Suffix_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.Suffix.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last entry of the AdditionalFieldDefinitions group. The next getter starts the
        /// AddressBookDetail group.
        /// </summary>
        internal static string Entities_AdditionalFieldDefinitions_Properties_TableDescription_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.TableDescription.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no "Properties" segment and ends in ".Text":
        /// "Entities.AddressBookDetail.AddressBookEntry.Text". The underscore-to-dot rule still
        /// holds, but callers looking for it under a Properties path will not find it.
        /// </summary>
        internal static string Entities_AddressBookDetail_AddressBookEntry_Text {
            get {
                // Static and without a setter, so callers can only read the current lookup result
                // and cannot override the text from code.
                return ResourceManager.GetString("Entities.AddressBookDetail.AddressBookEntry.Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AgingReport group pairs each "Aging…" label with a matching "NotAging…" label
        /// (DaysInStock, ExternalDepositQuantity, InternalDepositQuantity, QualityDepositQuantity,
        /// Quantity, Udc). Each side is looked up separately.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingDaysInStock_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingDaysInStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Counterpart of Entities_AgingReport_Properties_NotAgingExternalDepositQuantity_Label
        /// further down. A culture that defines only one of the two returns text for that one and
        /// whatever GetString yields for the other.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingExternalDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingExternalDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Internal, like every member here, so only code in this assembly can reach these strings.
        /// Other assemblies need their own way to get the same text.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingInternalDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingInternalDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is "Entities.AgingReport.Properties.AgingQualityDepositQuantity.Label", derived
        /// by the underscore-to-dot rule.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingQualityDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingQualityDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup as the other AgingReport labels. Only the final name segment differs.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key segment "AgingUdc" is used exactly as written. The lookup matches this literal text,
        /// not a reformatted version of it.
        /// </summary>
        internal static string Entities_AgingReport_Properties_AgingUdc_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.AgingUdc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Plain "DaysInStock" differs from "AgingDaysInStock" and "NotAgingDaysInStock" above and
        /// below. These are three distinct keys, so three entries must exist for all three to
        /// resolve.
        /// </summary>
        internal static string Entities_AgingReport_Properties_DaysInStock_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.DaysInStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// First of the "NotAging" counterparts. Its key mirrors the Aging key, with the name
        /// segment prefixed by "NotAging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingDaysInStock_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingDaysInStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Matches the "AgingExternalDepositQuantity" key above, with "NotAging" in place of
        /// "Aging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingExternalDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingExternalDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Matches the "AgingInternalDepositQuantity" key above, with "NotAging" in place of
        /// "Aging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingInternalDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingInternalDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Matches the "AgingQualityDepositQuantity" key above, with "NotAging" in place of
        /// "Aging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingQualityDepositQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingQualityDepositQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Matches the "AgingQuantity" key above, with "NotAging" in place of "Aging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Matches the "AgingUdc" key above, with "NotAging" in place of "Aging".
        /// </summary>
        internal static string Entities_AgingReport_Properties_NotAgingUdc_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.NotAgingUdc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// An action-style label kept under the same Properties path as the field labels. The key
        /// shape does not tell fields from actions.
        /// </summary>
        internal static string Entities_AgingReport_Properties_SeeDetails_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.SeeDetails.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Closes the AgingReport group. Getters are ordered by name, and that order has no effect
        /// on lookup.
        /// </summary>
        internal static string Entities_AgingReport_Properties_TemplateTable_Label {
            get {
                return ResourceManager.GetString("Entities.AgingReport.Properties.TemplateTable.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// AlarmStocks and AlarmStocksReportFilter, which follows, are separate key prefixes. A
        /// label stored under one prefix is not found through the other.
        /// </summary>
        internal static string Entities_AlarmStocks_Properties_ProductSupplierReference_Label {
            get {
                return ResourceManager.GetString("Entities.AlarmStocks.Properties.ProductSupplierReference.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.AlarmStocksReportFilter.Properties.RequirementsQuantity.Label".
        /// </summary>
        internal static string Entities_AlarmStocksReportFilter_Properties_RequirementsQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.AlarmStocksReportFilter.Properties.RequirementsQuantity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another key without a "Properties" segment:
        /// "Entities.AlternativeStereoDefinitions.OtherStereoDefinition.Label".
        /// </summary>
        internal static string Entities_AlternativeStereoDefinitions_OtherStereoDefinition_Label {
            get {
                return ResourceManager.GetString("Entities.AlternativeStereoDefinitions.OtherStereoDefinition.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three AlternativeTools keys (OtherTool, Title, Tool) also skip the "Properties"
        /// segment. The underscore-to-dot rule still gives the exact key, for example
        /// "Entities.AlternativeTools.OtherTool.Label".
        /// </summary>
        internal static string Entities_AlternativeTools_OtherTool_Label {
            get {
                return ResourceManager.GetString("Entities.AlternativeTools.OtherTool.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.AlternativeTools.Title.Label". Like its neighbours it sits directly under
        /// the entity segment.
        /// </summary>
        internal static string Entities_AlternativeTools_Title_Label {
            get {
                return ResourceManager.GetString("Entities.AlternativeTools.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.AlternativeTools.Tool.Label". It is distinct from "OtherTool" two getters
        /// up.
        /// </summary>
        internal static string Entities_AlternativeTools_Tool_Label {
            get {
                return ResourceManager.GetString("Entities.AlternativeTools.Tool.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// AniloxTypeMachine (singular) and AniloxTypes (plural), which follow, are different key
        /// prefixes and must each exist as written.
        /// </summary>
        internal static string Entities_AniloxTypeMachine_Properties_StartupKg_Label {
            get {
                return ResourceManager.GetString("Entities.AniloxTypeMachine.Properties.StartupKg.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// NominalValue and RealValue, next, are separate entries under the AniloxTypes prefix.
        /// </summary>
        internal static string Entities_AniloxTypes_Properties_NominalValue_Label {
            get {
                return ResourceManager.GetString("Entities.AniloxTypes.Properties.NominalValue.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.AniloxTypes.Properties.RealValue.Label".
        /// </summary>
        internal static string Entities_AniloxTypes_Properties_RealValue_Label {
            get {
                return ResourceManager.GetString("Entities.AniloxTypes.Properties.RealValue.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The name segment "CostPerM3" is used verbatim in the key.
        /// </summary>
        internal static string Entities_AreaTransportCost_Properties_CostPerM3_Label {
            get {
                return ResourceManager.GetString("Entities.AreaTransportCost.Properties.CostPerM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Attachment group holds CreationDate plus its From and To variants and a separate
        /// FileCreationDate. Each is its own key with its own entry.
        /// </summary>
        internal static string Entities_Attachment_Properties_CreationDate_Label {
            get {
                return ResourceManager.GetString("Entities.Attachment.Properties.CreationDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Attachment.Properties.CreationDateFrom.Label". It is a different entry
        /// from plain CreationDate, so editing one does not affect the other.
        /// </summary>
        internal static string Entities_Attachment_Properties_CreationDateFrom_Label {
            get {
                return ResourceManager.GetString("Entities.Attachment.Properties.CreationDateFrom.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Attachment.Properties.CreationDateTo.Label". It is the partner of the
        /// From key above.
        /// </summary>
        internal static string Entities_Attachment_Properties_CreationDateTo_Label {
            get {
                return ResourceManager.GetString("Entities.Attachment.Properties.CreationDateTo.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// FileCreationDate is a separate key from CreationDate. The two labels can differ per
        /// culture.
        /// </summary>
        internal static string Entities_Attachment_Properties_FileCreationDate_Label {
            get {
                return ResourceManager.GetString("Entities.Attachment.Properties.FileCreationDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.AvailableHeight.Properties.CombinationHeight.Label".
        /// </summary>
        internal static string Entities_AvailableHeight_Properties_CombinationHeight_Label {
            get {
                return ResourceManager.GetString("Entities.AvailableHeight.Properties.CombinationHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The BackInStockPallet group has four keys (BackInStock, Details, Error, Selected), all
        /// under the Properties path and all ending in ".Label".
        /// </summary>
        internal static string Entities_BackInStockPallet_Properties_BackInStock_Label {
            get {
                return ResourceManager.GetString("Entities.BackInStockPallet.Properties.BackInStock.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BackInStockPallet.Properties.Details.Label".
        /// </summary>
        internal static string Entities_BackInStockPallet_Properties_Details_Label {
            get {
                return ResourceManager.GetString("Entities.BackInStockPallet.Properties.Details.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BackInStockPallet.Properties.Error.Label".
        /// </summary>
        internal static string Entities_BackInStockPallet_Properties_Error_Label {
            get {
                return ResourceManager.GetString("Entities.BackInStockPallet.Properties.Error.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BackInStockPallet.Properties.Selected.Label".
        /// </summary>
        internal static string Entities_BackInStockPallet_Properties_Selected_Label {
            get {
                return ResourceManager.GetString("Entities.BackInStockPallet.Properties.Selected.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// BagBomDetail has PieceSize, SheetSize and ToolSize labels, each under its own key.
        /// </summary>
        internal static string Entities_BagBomDetail_Properties_PieceSize_Label {
            get {
                return ResourceManager.GetString("Entities.BagBomDetail.Properties.PieceSize.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagBomDetail.Properties.SheetSize.Label".
        /// </summary>
        internal static string Entities_BagBomDetail_Properties_SheetSize_Label {
            get {
                return ResourceManager.GetString("Entities.BagBomDetail.Properties.SheetSize.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagBomDetail.Properties.ToolSize.Label".
        /// </summary>
        internal static string Entities_BagBomDetail_Properties_ToolSize_Label {
            get {
                return ResourceManager.GetString("Entities.BagBomDetail.Properties.ToolSize.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Innerliner1 to Innerliner3 are three numbered keys. Each number is part of the key text,
        /// so each needs its own entry.
        /// </summary>
        internal static string Entities_BagQuality_Properties_Innerliner1_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Innerliner1.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagQuality.Properties.Innerliner2.Label".
        /// </summary>
        internal static string Entities_BagQuality_Properties_Innerliner2_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Innerliner2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagQuality.Properties.Innerliner3.Label".
        /// </summary>
        internal static string Entities_BagQuality_Properties_Innerliner3_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Innerliner3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagQuality.Properties.Layers.Label".
        /// </summary>
        internal static string Entities_BagQuality_Properties_Layers_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Layers.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BagQuality.Properties.Outerliner.Label". There is a single outer liner
        /// key, unlike the numbered inner liners.
        /// </summary>
        internal static string Entities_BagQuality_Properties_Outerliner_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Outerliner.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last of the BagQuality keys: "Entities.BagQuality.Properties.Structure.Label".
        /// </summary>
        internal static string Entities_BagQuality_Properties_Structure_Label {
            get {
                return ResourceManager.GetString("Entities.BagQuality.Properties.Structure.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bank group's name segments (Abi, AccountNumber, Cab, Iban) are used exactly as
        /// written in the keys.
        /// </summary>
        internal static string Entities_Bank_Properties_Abi_Label {
            get {
                return ResourceManager.GetString("Entities.Bank.Properties.Abi.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bank.Properties.AccountNumber.Label".
        /// </summary>
        internal static string Entities_Bank_Properties_AccountNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Bank.Properties.AccountNumber.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bank.Properties.Cab.Label".
        /// </summary>
        internal static string Entities_Bank_Properties_Cab_Label {
            get {
                return ResourceManager.GetString("Entities.Bank.Properties.Cab.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bank.Properties.Iban.Label".
        /// </summary>
        internal static string Entities_Bank_Properties_Iban_Label {
            get {
                return ResourceManager.GetString("Entities.Bank.Properties.Iban.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BctCalculationParamValue.Properties.Multiplier.Label". BomDetail has its
        /// own BctMultiplier key further down, so the two labels are independent entries.
        /// </summary>
        internal static string Entities_BctCalculationParamValue_Properties_Multiplier_Label {
            get {
                return ResourceManager.GetString("Entities.BctCalculationParamValue.Properties.Multiplier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Bom has two keys without a "Properties" segment, Convert and ProductFilter:
        /// "Entities.Bom.Convert.Label".
        /// </summary>
        internal static string Entities_Bom_Convert_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Convert.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bom.ProductFilter.Label".
        /// </summary>
        internal static string Entities_Bom_ProductFilter_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.ProductFilter.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bom group is the largest here. All of its Properties keys share the prefix
        /// "Entities.Bom.Properties.", and most end in ".Label".
        /// </summary>
        internal static string Entities_Bom_Properties_Addons_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.Addons.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// BomDescription1 to BomDescription3 are three numbered keys, looked up independently.
        /// </summary>
        internal static string Entities_Bom_Properties_BomDescription1_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomDescription1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_BomDescription2_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomDescription2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_BomDescription3_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomDescription3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// BomStatus, BomStatusCode, BomStatusDescription and CurrentBomStatus are four separate
        /// keys, so each needs its own entry.
        /// </summary>
        internal static string Entities_Bom_Properties_BomStatus_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_BomStatusCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomStatusCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_BomStatusDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.BomStatusDescription.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no ".Label" suffix: "Entities.Bom.Properties.Changed". Adding ".Label" to
        /// the literal would point at a different entry.
        /// </summary>
        internal static string Entities_Bom_Properties_Changed {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.Changed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bom.Properties.CurrentBomStatus.Label". It is separate from the BomStatus
        /// keys above.
        /// </summary>
        internal static string Entities_Bom_Properties_CurrentBomStatus_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.CurrentBomStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_CustomerFullName_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.CustomerFullName.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// CutterCode and CutterDescription are adjacent but distinct keys.
        /// </summary>
        internal static string Entities_Bom_Properties_CutterCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.CutterCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_CutterDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.CutterDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_DeletedMachinePalletData_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.DeletedMachinePalletData.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_DuplicateAsEstimateBom_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.DuplicateAsEstimateBom.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The First Cliche and First Tool labels come in threes: the item, its Code, and its
        /// ProductGroupCode. That gives six separate entries.
        /// </summary>
        internal static string Entities_Bom_Properties_FirstCliche_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstCliche.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_FirstClicheCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstClicheCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_FirstClicheProductGroupCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstClicheProductGroupCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bom.Properties.FirstTool.Label". It is the tool counterpart of
        /// FirstCliche above.
        /// </summary>
        internal static string Entities_Bom_Properties_FirstTool_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstTool.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_FirstToolCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstToolCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_FirstToolProductGroupCode_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.FirstToolProductGroupCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Hide and Show variants (HideBomNotes and ShowBomNotes, HideEstimate and ShowEstimate)
        /// are separate keys. Each side is looked up on its own, with no shared or inverted text.
        /// </summary>
        internal static string Entities_Bom_Properties_HideBomNotes_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.HideBomNotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_HideEstimate_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.HideEstimate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.Bom.Properties.HideEstimateBoms.Label". It differs from HideEstimate
        /// above by the plural "Boms".
        /// </summary>
        internal static string Entities_Bom_Properties_HideEstimateBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.HideEstimateBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_HideOutOfProductionBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.HideOutOfProductionBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_HolderCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.HolderCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ImportPalletData_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ImportPalletData.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// IsFirstProduction and IsForcedFirstProduction are separate entries, so their texts can
        /// differ.
        /// </summary>
        internal static string Entities_Bom_Properties_IsFirstProduction_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.IsFirstProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_IsForcedFirstProduction_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.IsForcedFirstProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_IsGeneric_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.IsGeneric.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_IsToAssembly_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.IsToAssembly.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// LatestBomStatusUpdateTime and LatestBomStatusUpdateUsername share a prefix in the key
        /// but resolve independently.
        /// </summary>
        internal static string Entities_Bom_Properties_LatestBomStatusUpdateTime_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.LatestBomStatusUpdateTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_LatestBomStatusUpdateUsername_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.LatestBomStatusUpdateUsername.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The segment "M2ConaiHigherThanM2Unit" is used verbatim as part of the key.
        /// </summary>
        internal static string Entities_Bom_Properties_M2ConaiHigherThanM2Unit_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.M2ConaiHigherThanM2Unit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_MachineFullName_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.MachineFullName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_MissingCustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.MissingCustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_NotesSummary_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.NotesSummary.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_OnlyBoxes_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.OnlyBoxes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_PurchaseSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.PurchaseSupplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_PurchaseSupplierFinishedGood_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.PurchaseSupplierFinishedGood.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ReferredCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ReferredCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Show…Boms keys (Bag, Box, RollCut, Sheets, SheetsOrder) each have their own entry.
        /// Adding a new kind means adding both a getter and a resource entry.
        /// </summary>
        internal static string Entities_Bom_Properties_ShowBagBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowBagBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowBomNotes_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowBomNotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowBoxBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowBoxBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowEstimate_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowEstimate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowGeneric_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowGeneric.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ShowOnly keys (BomCustomer, Generic, InProduction, NotGeneric) are four independent
        /// entries. ShowOnlyGeneric and ShowOnlyNotGeneric are separate keys, not one negated from
        /// the other.
        /// </summary>
        internal static string Entities_Bom_Properties_ShowOnlyBomCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowOnlyBomCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowOnlyGeneric_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowOnlyGeneric.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowOnlyInProduction_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowOnlyInProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowOnlyNotGeneric_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowOnlyNotGeneric.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowRollCutBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowRollCutBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowSheetsBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowSheetsBoms.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Bom_Properties_ShowSheetsOrderBoms_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.ShowSheetsOrderBoms.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last Bom entry: "Entities.Bom.Properties.WentIntoProductionDate.Label".
        /// </summary>
        internal static string Entities_Bom_Properties_WentIntoProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.Bom.Properties.WentIntoProductionDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key without a "Properties" segment: "Entities.BomDetail.CalculatedBCT.Label". The
        /// uppercase "BCT" differs from "Bct" in the Properties keys below, so they are different
        /// entries.
        /// </summary>
        internal static string Entities_BomDetail_CalculatedBCT_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.CalculatedBCT.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Adjustments and the numbered AdjustmentSize keys are separate. The plain key is
        /// "Entities.BomDetail.Properties.Adjustments.Label".
        /// </summary>
        internal static string Entities_BomDetail_Properties_Adjustments_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Adjustments.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// AdjustmentSize1 to AdjustmentSize10 are ten numbered keys. They are listed in text
        /// order, so 10 appears between 1 and 2, and each number maps only to its own entry.
        /// </summary>
        internal static string Entities_BomDetail_Properties_AdjustmentSize1_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize1.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key: "Entities.BomDetail.Properties.AdjustmentSize10.Label". It is listed here by text
        /// order, but lookup does not depend on position.
        /// </summary>
        internal static string Entities_BomDetail_Properties_AdjustmentSize10_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize10.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize2_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize3_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize4_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize4.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize5_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize5.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize6_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize6.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize7_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize7.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize8_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize8.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_AdjustmentSize9_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.AdjustmentSize9.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Bag… keys (Base, Factory, FoldedHeight, Folding, Patch, Valve) are all under
        /// BomDetail and each is separate from the BagBomDetail and BagQuality groups above.
        /// </summary>
        internal static string Entities_BomDetail_Properties_BagBase_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagBase.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BagFactory_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagFactory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BagFoldedHeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagFoldedHeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BagFolding_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagFolding.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BagPatch_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagPatch.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BagValve_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BagValve.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Bct and BctMultiplier are two BomDetail keys, distinct from CalculatedBCT and from the
        /// BctCalculationParamValue multiplier label.
        /// </summary>
        internal static string Entities_BomDetail_Properties_Bct_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Bct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BctMultiplier_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BctMultiplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_BoxSizePrintingModes_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BoxSizePrintingModes.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Another key without a ".Label" suffix: "Entities.BomDetail.Properties.BusinessUnit".
        /// </summary>
        internal static string Entities_BomDetail_Properties_BusinessUnit {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.BusinessUnit", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Calculate_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Calculate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Allowed and NotAllowed variants for changing the purchase supplier are separate
        /// entries, each returned as looked up.
        /// </summary>
        internal static string Entities_BomDetail_Properties_ChangePurchaseSupplierAllowed_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ChangePurchaseSupplierAllowed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ChangePurchaseSupplierNotAllowed_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ChangePurchaseSupplierNotAllowed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Cobb_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Cobb.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Code_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Code.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// ConaiWeight and ConaiWeightQ are different keys. The trailing "Q" is part of the key
        /// text.
        /// </summary>
        internal static string Entities_BomDetail_Properties_ConaiWeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ConaiWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ConaiWeightQ_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ConaiWeightQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ContentWeightKg_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ContentWeightKg.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// This name has one extra segment, so the key is
        /// "Entities.BomDetail.Properties.CorrugatedSheet.Warehouse.Label", with "CorrugatedSheet"
        /// and "Warehouse" as separate dotted parts.
        /// </summary>
        internal static string Entities_BomDetail_Properties_CorrugatedSheet_Warehouse_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CorrugatedSheet.Warehouse.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_CorrugatorScorePressure_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CorrugatorScorePressure.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three CustomLabel keys (Quantity, Number and Type) are independent entries. Note
        /// that the Number key is written "CustomLabelsNumber", with an "s".
        /// </summary>
        internal static string Entities_BomDetail_Properties_CustomLabelQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CustomLabelQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_CustomLabelsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CustomLabelsNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_CustomLabelType_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CustomLabelType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last getter in this part of the class:
        /// "Entities.BomDetail.Properties.CutterBudgetQuantity.Label". It is resolved through the
        /// same shared ResourceManager and resourceCulture as every other entry.
        /// </summary>
        internal static string Entities_BomDetail_Properties_CutterBudgetQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CutterBudgetQuantity.Label", resourceCulture);
            }
        }
    }
}
