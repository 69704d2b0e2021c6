namespace ERP.Core.Properties {
    using System;
    
    
    internal partial class Resources {

        internal static string Entities_TabItem_Properties_Payment_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Payment.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_ProductionStandards_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.ProductionStandards.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Routing_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Routing.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_SetUpStandards_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.SetUpStandards.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Shipping_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Shipping.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Sizes_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Sizes.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Tables_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Tables.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Transport_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Transport.Label", resourceCulture);
            }
        }

        internal static string Entities_TabItem_Properties_Type_Label {
            get {
                return ResourceManager.GetString("Entities.TabItem.Properties.Type.Label", resourceCulture);
            }
        }

        internal static string Entities_Table_Properties_DeletionModeId_Label {
            get {
                return ResourceManager.GetString("Entities.Table.Properties.DeletionModeId.Label", resourceCulture);
            }
        }

        internal static string Entities_Table_Properties_EntityName_Label {
            get {
                return ResourceManager.GetString("Entities.Table.Properties.EntityName.Label", resourceCulture);
            }
        }

        internal static string Entities_Table_Properties_IsVirtualized_Label {
            get {
                return ResourceManager.GetString("Entities.Table.Properties.IsVirtualized.Label", resourceCulture);
            }
        }

        internal static string Entities_Table_Properties_NameResourceKey_Label {
            get {
                return ResourceManager.GetString("Entities.Table.Properties.NameResourceKey.Label", resourceCulture);
            }
        }

        internal static string Entities_Table_Properties_SetEntityName_Label {
            get {
                return ResourceManager.GetString("Entities.Table.Properties.SetEntityName.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_AllowsDefaultValue_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.AllowsDefaultValue.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_DisplayValueIndex_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.DisplayValueIndex.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_EntityType_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.EntityType.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_ForeignKeyTable_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.ForeignKeyTable.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsDisplayValue_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsDisplayValue.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsForeignKey_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsForeignKey.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsNullable_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsNullable.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsPrimaryKey_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsPrimaryKey.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsRelationDeleteCascade_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsRelationDeleteCascade.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_IsVirtualized_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.IsVirtualized.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_NameResourceKey_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.NameResourceKey.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_NavigationPropertyValue_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.NavigationPropertyValue.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_SetNameResourceKey_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.SetNameResourceKey.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_Table_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.Table.Label", resourceCulture);
            }
        }

        internal static string Entities_TableField_Properties_Type_Label {
            get {
                return ResourceManager.GetString("Entities.TableField.Properties.Type.Label", resourceCulture);
            }
        }

        internal static string Entities_TableFieldsApplicationFunctionalities_Properties_ApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("Entities.TableFieldsApplicationFunctionalities.Properties.ApplicationFunctionality" +
                        ".Label", resourceCulture);
            }
        }

        internal static string Entities_TableFieldsApplicationFunctionalities_Properties_TableField_Label {
            get {
                return ResourceManager.GetString("Entities.TableFieldsApplicationFunctionalities.Properties.TableField.Label", resourceCulture);
            }
        }

        internal static string Entities_TableFieldsApplicationFunctionalities_Properties_TableField_Table_Label {
            get {
                return ResourceManager.GetString("Entities.TableFieldsApplicationFunctionalities.Properties.TableField.Table.Label", resourceCulture);
            }
        }

        internal static string Entities_ThresholdType_Properties_ThresholdType_Label {
            get {
                return ResourceManager.GetString("Entities.ThresholdType.Properties.ThresholdType.Label", resourceCulture);
            }
        }

        internal static string Entities_ThresholdType_Values_Monetary_Label {
            get {
                return ResourceManager.GetString("Entities.ThresholdType.Values.Monetary.Label", resourceCulture);
            }
        }

        internal static string Entities_ThresholdType_Values_Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.ThresholdType.Values.Quantity.Label", resourceCulture);
            }
        }

        internal static string Entities_ThresholdType_Values_SurfaceArea_Label {
            get {
                return ResourceManager.GetString("Entities.ThresholdType.Values.SurfaceArea.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_Blade_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.Blade.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BladeLength_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BladeLength.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottleCapacity_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottleCapacity.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottleHeight_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottleHeight.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottleShoulderDiameter_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottleShoulderDiameter.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottlesPerBox_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottlesPerBox.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottlesSchema_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottlesSchema.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottomClosure_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottomClosure.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BottomDiameter_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BottomDiameter.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BoxBody_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BoxBody.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_BoxFeatures_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.BoxFeatures.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_ClampPosition_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.ClampPosition.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_GluePoints_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.GluePoints.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_Guillotine_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.Guillotine.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_HasExtractor_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.HasExtractor.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_HiveProduct_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.HiveProduct.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_Hives_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.Hives.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_HivesPerBox_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.HivesPerBox.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_ObjectDispositions_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.ObjectDispositions.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_ObjectsInTheBox_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.ObjectsInTheBox.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_ObjectType_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.ObjectType.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_OtherObjectDimensions_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.OtherObjectDimensions.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_TopClosure_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.TopClosure.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolDetails_Properties_VersusFurrowersLength_Label {
            get {
                return ResourceManager.GetString("Entities.ToolDetails.Properties.VersusFurrowersLength.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolFamilies_Properties_ToolFamily_Label {
            get {
                return ResourceManager.GetString("Entities.ToolFamilies.Properties.ToolFamily.Label", resourceCulture);
            }
        }

        internal static string Entities_ToolRoutingMaterials_Title_Label {
            get {
                return ResourceManager.GetString("Entities.ToolRoutingMaterials.Title.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_NominalLifeSpan_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.NominalLifeSpan.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_ColorsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.ColorsNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_Description_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.Description.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_Description2_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.Description2.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_Description3_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.Description3.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_Output_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.Output.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_PieceSize_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.PieceSize.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_PieceSize2_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.PieceSize2.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetGrossLength_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetGrossLength.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetGrossSize_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetGrossSize.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetGrossWidth_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetGrossWidth.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetNetLength_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetNetLength.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetNetSize_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetNetSize.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetNetWidth_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetNetWidth.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SheetSize_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SheetSize.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SpecialColorsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SpecialColorsNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_SystemStatusId_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.SystemStatusId.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_ToolTraceProduct_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.ToolTraceProduct.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_ToolType_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.ToolType.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_TotalOutput_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.TotalOutput.Label", resourceCulture);
            }
        }

        internal static string Entities_Tools_Properties_Trim_Label {
            get {
                return ResourceManager.GetString("Entities.Tools.Properties.Trim.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_AccountType_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.AccountType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_AllowedSigns_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.AllowedSigns.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_CounterGroup_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.CounterGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_Execute_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.Execute.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_FiscalDescription_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.FiscalDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_Invoicing_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.Invoicing.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_IsAdvanceInvoiceDocument_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.IsAdvanceInvoiceDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_IsCreditNote_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.IsCreditNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_IsFiscal_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.IsFiscal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_IsManagement_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.IsManagement.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_IsReturn_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.IsReturn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_Reference_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.Reference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_TransactionTypeSubcontractorTreatment_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.TransactionTypeSubcontractorTreatment.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_TransactionTypeThirdPartyTreatment_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.TransactionTypeThirdPartyTreatment.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionType_Properties_Treatment_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.Treatment.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionType_Properties_ValueTypes_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionType.Properties.ValueTypes.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_DepositRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.DepositRule.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_DestinationRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.DestinationRule.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_DocumentDateRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.DocumentDateRule.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_DocumentNumberRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.DocumentNumberRule.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_HolderRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.HolderRule.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypeChildrenRule_Properties_IsForSubcontractor_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.IsForSubcontractor.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypeChildrenRule_Properties_ProductionOrderRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.ProductionOrderRule.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypeChildrenRule_Properties_PurchaseOrderRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.PurchaseOrderRule.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypeChildrenRule_Properties_SalesOrderRule_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.SalesOrderRule.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypeChildrenRule_Properties_SwitchSign_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.SwitchSign.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypeChildrenRule_Properties_TransactionType_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypeChildrenRule.Properties.TransactionType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypes_Properties_IsLinkedProductAvailable_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.IsLinkedProductAvailable.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypes_Properties_IsLinkedProductTransactionRowAvailable_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.IsLinkedProductTransactionRowAvailable.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypes_Properties_IsProductionOrderReference_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.IsProductionOrderReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypes_Properties_IsStrongLink_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.IsStrongLink.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransactionTypes_Properties_LinkedProductTransactionRowAvailableTransactionTypes_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.LinkedProductTransactionRowAvailableTransactionT" +
                        "ypes.Label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypes_Properties_ShouldBePrinted_label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.Properties.ShouldBePrinted.label", resourceCulture);
            }
        }

        internal static string Entities_TransactionTypes_ShouldWarnMissingPalletMovements_Label {
            get {
                return ResourceManager.GetString("Entities.TransactionTypes.ShouldWarnMissingPalletMovements.Label", resourceCulture);
            }
        }

        internal static string Entities_TransportCost_Properties_Cost_Label {
            get {
                return ResourceManager.GetString("Entities.TransportCost.Properties.Cost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportCost_Properties_TransportCostExtensions_Label {
            get {
                return ResourceManager.GetString("Entities.TransportCost.Properties.TransportCostExtensions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportCostAdjustment_Properties_FatherTransportCostAdjustment_Label {
            get {
                return ResourceManager.GetString("Entities.TransportCostAdjustment.Properties.FatherTransportCostAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportCostExtension_Properties_Extension_Label {
            get {
                return ResourceManager.GetString("Entities.TransportCostExtension.Properties.Extension.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportType_Properties_CopiesDescriptions_Label {
            get {
                return ResourceManager.GetString("Entities.TransportType.Properties.CopiesDescriptions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportType_Properties_CopiesNumber_Label {
            get {
                return ResourceManager.GetString("Entities.TransportType.Properties.CopiesNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TransportType_Properties_IsFree_Label {
            get {
                return ResourceManager.GetString("Entities.TransportType.Properties.IsFree.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TrayAssembly_Code_Label {
            get {
                return ResourceManager.GetString("Entities.TrayAssembly.Code.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TrayAssembly_Label {
            get {
                return ResourceManager.GetString("Entities.TrayAssembly.Label", resourceCulture);
            }
        }
        
        internal static string Entities_TrayAssembly_Warnings_MissingDelivery {
            get {
                return ResourceManager.GetString("Entities.TrayAssembly.Warnings.MissingDelivery", resourceCulture);
            }
        }

        internal static string Entities_TrayAssemblyDistanceTransportCost_Properties_DistanceOrDestination_Label {
            get {
                return ResourceManager.GetString("Entities.TrayAssemblyDistanceTransportCost.Properties.DistanceOrDestination.Label", resourceCulture);
            }
        }

        internal static string Entities_Trip_Properties_Activities_TotalDuration_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.Activities.TotalDuration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_Activities_TotalDurationS_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.Activities.TotalDurationS.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_Cost_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.Cost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_CustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.CustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_DeliveriesAlreadyReferredAlert_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.DeliveriesAlreadyReferredAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_ExtraCost_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.ExtraCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_PalletMovementsCount_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.PalletMovementsCount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_PrintTripDocument_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.PrintTripDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_ReturnedPallets_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.ReturnedPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_ReturnJourneys_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.ReturnJourneys.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_ReturnJourneysShort_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.ReturnJourneysShort.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_Status_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.Status.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TotalCost_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TotalCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TotalTripQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TotalTripQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TotalUdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TotalUdcNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TripActivities_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TripActivities.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TripAlreadyReferredAlert_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TripAlreadyReferredAlert.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_Trips_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.Trips.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TripsAndDocuments_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TripsAndDocuments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Properties_TripsClosed_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Properties.TripsClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Trip_Warning_M3MoreThanAvailable_Label {
            get {
                return ResourceManager.GetString("Entities.Trip.Warning.M3MoreThanAvailable.Label", resourceCulture);
            }
        }

        internal static string Entities_TripPickings_Properties_FoundEmptyRows {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.FoundEmptyRows", resourceCulture);
            }
        }
    }
}
