namespace ERP.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   Classe di risorse fortemente tipizzata per la ricerca e così via di stringhe localizzate.
    /// </summary>
    // Questa classe è stata generata automaticamente dalla classe StronglyTypedResourceBuilder
    // tramite uno strumento quale ResGen o Visual Studio.
    // Per aggiungere o rimuovere un membro, modificare il file con estensione ResX, quindi rieseguire ResGen
    // con l'opzione /str oppure ricompilare il progetto VS.
    internal partial class Resources {

        /// <summary>
        ///   Cerca una stringa localizzata simile a Filter by application functionalities.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_ApplicationFunctionalitiesFilter_PlaceHolder {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.ApplicationFunctionalitiesFilter.PlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Search for a SQL filter for Application Functionalities list.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_Dialogs_SqlAlert_Message {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.Dialogs.SqlAlert" +
                        ".Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Select at least a table field..
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_TableFields_PlaceHolder {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.TableFields.Plac" +
                        "eHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Filter by table&apos;s field.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_TableFieldsFilter_PlaceHolder {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.TableFieldsFilt" +
                        "er.PlaceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Filter by table.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_TablesFilter_PlaceHolder {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.TablesFilter.Pl" +
                        "aceHolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Table fields - Functionalities bulk add.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalitiesBulkAdd_Title_Label {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalitiesBulkAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit aplication functionality.
        /// </summary>
        internal static string TableFieldsApplicationFunctionalities_TableFieldApplicationFunctionalityEdit_Title_Label {
            get {
                return ResourceManager.GetString("TableFieldsApplicationFunctionalities.TableFieldApplicationFunctionalityEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Today.
        /// </summary>
        internal static string Today_Value {
            get {
                return ResourceManager.GetString("Today Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit tolerance.
        /// </summary>
        internal static string ToleranceDefinitions_ToleranceDefinitionEdit_Title_Label {
            get {
                return ResourceManager.GetString("ToleranceDefinitions.ToleranceDefinitionEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Add tolerance.
        /// </summary>
        internal static string Tolerances_ToleranceAdd_Title_Label {
            get {
                return ResourceManager.GetString("Tolerances.ToleranceAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Delivery.
        /// </summary>
        internal static string ToleranceTypeEnum_Delivery {
            get {
                return ResourceManager.GetString("ToleranceTypeEnum.Delivery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Possibility to change sales order row.
        /// </summary>
        internal static string ToleranceTypeEnum_SalesOrderRow {
            get {
                return ResourceManager.GetString("ToleranceTypeEnum.SalesOrderRow", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool component.
        /// </summary>
        internal static string ToolComponents_ToolComponent_Title_Label {
            get {
                return ResourceManager.GetString("ToolComponents.ToolComponent.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool component - Add.
        /// </summary>
        internal static string ToolComponents_ToolComponentAdd_Title_Label {
            get {
                return ResourceManager.GetString("ToolComponents.ToolComponentAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool component - Edit.
        /// </summary>
        internal static string ToolComponents_ToolComponentEdit_Title_Label {
            get {
                return ResourceManager.GetString("ToolComponents.ToolComponentEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool family - Add.
        /// </summary>
        internal static string ToolFamilies_ToolFamilyAdd_Title_Label {
            get {
                return ResourceManager.GetString("ToolFamilies.ToolFamilyAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool family - Edit.
        /// </summary>
        internal static string ToolFamilies_ToolFamilyEdit_Title_Label {
            get {
                return ResourceManager.GetString("ToolFamilies.ToolFamilyEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Bottom closure.
        /// </summary>
        internal static string ToolFider_BottomClosure_Label {
            get {
                return ResourceManager.GetString("ToolFider.BottomClosure.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Box body.
        /// </summary>
        internal static string ToolFider_BoxBody_Label {
            get {
                return ResourceManager.GetString("ToolFider.BoxBody.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Top closure.
        /// </summary>
        internal static string ToolFider_TopClosure_Label {
            get {
                return ResourceManager.GetString("ToolFider.TopClosure.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Blade len..
        /// </summary>
        internal static string ToolFinder_BladeLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BladeLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Max diam. on base.
        /// </summary>
        internal static string ToolFinder_BottleBottomDiameterMax_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleBottomDiameterMax.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Min diam. on base.
        /// </summary>
        internal static string ToolFinder_BottleBottomDiameterMin_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleBottomDiameterMin.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a height.
        /// </summary>
        internal static string ToolFinder_BottleHeight_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX Height.
        /// </summary>
        internal static string ToolFinder_BottleHeightMax_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleHeightMax.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN Height.
        /// </summary>
        internal static string ToolFinder_BottleHeightMin_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleHeightMin.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX diam. on neck.
        /// </summary>
        internal static string ToolFinder_BottleNeckDiameterMax_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleNeckDiameterMax.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN diam. on neck.
        /// </summary>
        internal static string ToolFinder_BottleNeckDiameterMin_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleNeckDiameterMin.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Diam. always performed..
        /// </summary>
        internal static string ToolFinder_BottleShoulderDiameter_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottleShoulderDiameter.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a bottles/box.
        /// </summary>
        internal static string ToolFinder_BottlesPerBox_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottlesPerBox.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Bottle schema..
        /// </summary>
        internal static string ToolFinder_BottlesSchema_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottlesSchema.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Base diam..
        /// </summary>
        internal static string ToolFinder_BottomDiameter_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BottomDiameter.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Box Dimensions.
        /// </summary>
        internal static string ToolFinder_BoxDimensions_Label {
            get {
                return ResourceManager.GetString("ToolFinder.BoxDimensions.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Clamp position.
        /// </summary>
        internal static string ToolFinder_ClampPosition_Label {
            get {
                return ResourceManager.GetString("ToolFinder.ClampPosition.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Deposit Location.
        /// </summary>
        internal static string ToolFinder_DepositLocation_Label {
            get {
                return ResourceManager.GetString("ToolFinder.DepositLocation.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Hives/box.
        /// </summary>
        internal static string ToolFinder_HivesPerBox_Label {
            get {
                return ResourceManager.GetString("ToolFinder.HivesPerBox.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX box height.
        /// </summary>
        internal static string ToolFinder_MaxBoxHeight_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxBoxHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX box length.
        /// </summary>
        internal static string ToolFinder_MaxBoxLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxBoxLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX box width.
        /// </summary>
        internal static string ToolFinder_MaxBoxWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxBoxWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX object height.
        /// </summary>
        internal static string ToolFinder_MaxObjectHeight_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxObjectHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX object length.
        /// </summary>
        internal static string ToolFinder_MaxObjectLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxObjectLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX object width.
        /// </summary>
        internal static string ToolFinder_MaxObjectWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxObjectWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX sheet gross length.
        /// </summary>
        internal static string ToolFinder_MaxSheetGrossLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxSheetGrossLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX sheet gross width.
        /// </summary>
        internal static string ToolFinder_MaxSheetGrossWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxSheetGrossWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX sheet net length.
        /// </summary>
        internal static string ToolFinder_MaxSheetNetLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxSheetNetLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MAX sheet net width.
        /// </summary>
        internal static string ToolFinder_MaxSheetNetWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MaxSheetNetWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN box height.
        /// </summary>
        internal static string ToolFinder_MinBoxHeight_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinBoxHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN box length.
        /// </summary>
        internal static string ToolFinder_MinBoxLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinBoxLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN box width.
        /// </summary>
        internal static string ToolFinder_MinBoxWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinBoxWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN object height.
        /// </summary>
        internal static string ToolFinder_MinObjectHeight_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinObjectHeight.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN object length.
        /// </summary>
        internal static string ToolFinder_MinObjectLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinObjectLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN object width.
        /// </summary>
        internal static string ToolFinder_MinObjectWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinObjectWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN sheet gross length.
        /// </summary>
        internal static string ToolFinder_MinSheetGrossLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinSheetGrossLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN sheet gross width.
        /// </summary>
        internal static string ToolFinder_MinSheetGrossWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinSheetGrossWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN sheet net length.
        /// </summary>
        internal static string ToolFinder_MinSheetNetLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinSheetNetLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a MIN sheet net width.
        /// </summary>
        internal static string ToolFinder_MinSheetNetWidth_Label {
            get {
                return ResourceManager.GetString("ToolFinder.MinSheetNetWidth.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Object Dimensions.
        /// </summary>
        internal static string ToolFinder_ObjectDimensions_Label {
            get {
                return ResourceManager.GetString("ToolFinder.ObjectDimensions.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LAST use with previous ERP.
        /// </summary>
        internal static string ToolFinder_PreviousErpLastUse_Label {
            get {
                return ResourceManager.GetString("ToolFinder.PreviousErpLastUse.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Processed sheets number.
        /// </summary>
        internal static string ToolFinder_ProcessedSheets_Text {
            get {
                return ResourceManager.GetString("ToolFinder.ProcessedSheets.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Versus length obtained on furrowers..
        /// </summary>
        internal static string ToolFinder_VersusFurrowersLength_Label {
            get {
                return ResourceManager.GetString("ToolFinder.VersusFurrowersLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Net sheet length.
        /// </summary>
        internal static string ToolProduct_SheetLength_Label {
            get {
                return ResourceManager.GetString("ToolProduct.SheetLength.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Net sheet width.
        /// </summary>
        internal static string ToolProduct_SheetWidth_Label {
            get {
                return ResourceManager.GetString("ToolProduct.SheetWidth.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool.
        /// </summary>
        internal static string Tools_Tool_Title_Label {
            get {
                return ResourceManager.GetString("Tools.Tool.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool n. 14 - 2022-10-18.
        /// </summary>
        internal static string Tools_ToolAdd_Title_Label {
            get {
                return ResourceManager.GetString("Tools.ToolAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool n. 14 - 2022-10-18.
        /// </summary>
        internal static string Tools_ToolEdit_Title_Label {
            get {
                return ResourceManager.GetString("Tools.ToolEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Info tools for production order rows.
        /// </summary>
        internal static string Tools_ToolInfo_Title_Label {
            get {
                return ResourceManager.GetString("Tools.ToolInfo.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tool n. 14 - 2022-10-18.
        /// </summary>
        internal static string Tools_ToolView_Title_Label {
            get {
                return ResourceManager.GetString("Tools.ToolView.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Add tool machine.
        /// </summary>
        internal static string ToolsMachines_ToolMachineAdd_Title_Label {
            get {
                return ResourceManager.GetString("ToolsMachines.ToolMachineAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Edit tool machine.
        /// </summary>
        internal static string ToolsMachines_ToolMachineEdit_Title_Label {
            get {
                return ResourceManager.GetString("ToolsMachines.ToolMachineEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Rule child of transaction type - Add.
        /// </summary>
        internal static string TransactionTypeChildrenRules_TransactionTypeChildrenRuleAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypeChildrenRules.TransactionTypeChildrenRuleAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Rule child of transaction type - Edit.
        /// </summary>
        internal static string TransactionTypeChildrenRules_TransactionTypeChildrenRuleEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypeChildrenRules.TransactionTypeChildrenRuleEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transaction typeEdit rule between transaction types and packaging.
        /// </summary>
        internal static string TransactionTypePalletRules_TransactionTypePalletRuleAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypePalletRules.TransactionTypePalletRuleAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transaction typeEdit rule between transaction types and packaging.
        /// </summary>
        internal static string TransactionTypePalletRules_TransactionTypePalletRuleEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypePalletRules.TransactionTypePalletRuleEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transaction type - Add.
        /// </summary>
        internal static string TransactionTypes_TransactionTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypes.TransactionTypeAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transaction type - Edit.
        /// </summary>
        internal static string TransactionTypes_TransactionTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransactionTypes.TransactionTypeEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transfer product transaction - Add.
        /// </summary>
        internal static string TransferProductTransactions_TransferProductTransactionAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransferProductTransactions.TransferProductTransactionAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transfer product transaction - Edit.
        /// </summary>
        internal static string TransferProductTransactions_TransferProductTransactionEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransferProductTransactions.TransferProductTransactionEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transformation product transaction row - Add.
        /// </summary>
        internal static string TransformationProductTransactionRows_TransformationProductTransactionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactionRows.TransformationProductTransactionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transformation product transaction row - Edit.
        /// </summary>
        internal static string TransformationProductTransactionRows_TransformationProductTransactionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactionRows.TransformationProductTransactionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transformation product transaction row - View.
        /// </summary>
        internal static string TransformationProductTransactionRows_TransformationProductTransactionRowView_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Bulk stock unload - Wizard.
        /// </summary>
        internal static string TransformationProductTransactions_BulkStockUnload_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactions.BulkStockUnload.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Chose product transaction type:.
        /// </summary>
        internal static string TransformationProductTransactions_ChoseProductTransactionType_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactions.ChoseProductTransactionType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a LOADED pallet.
        /// </summary>
        internal static string TransformationProductTransactions_TransformationProductTransaction_LoadedPallet_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactions.TransformationProductTransaction.LoadedPallet.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transformation product transaction - Add.
        /// </summary>
        internal static string TransformationProductTransactions_TransformationProductTransactionAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactions.TransformationProductTransactionAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transformation product transaction - Edit.
        /// </summary>
        internal static string TransformationProductTransactions_TransformationProductTransactionEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransformationProductTransactions.TransformationProductTransactionEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport area - Add.
        /// </summary>
        internal static string TransportAreas_TransportAreaAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransportAreas.TransportAreaAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport area - Edit.
        /// </summary>
        internal static string TransportAreas_TransportAreaEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransportAreas.TransportAreaEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost adjustment - Add.
        /// </summary>
        internal static string TransportCostAdjustments_TransportCostAdjustmentAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransportCostAdjustments.TransportCostAdjustmentAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost adjustment - Edit.
        /// </summary>
        internal static string TransportCostAdjustments_TransportCostAdjustmentEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransportCostAdjustments.TransportCostAdjustmentEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost extension - Add.
        /// </summary>
        internal static string TransportCostExtensions_TransportCostExtensionAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransportCostExtensions.TransportCostExtensionAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost extension - Edit.
        /// </summary>
        internal static string TransportCostExtensions_TransportCostExtensionEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransportCostExtensions.TransportCostExtensionEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost - Add.
        /// </summary>
        internal static string TransportCosts_TransportCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransportCosts.TransportCostAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport cost - Edit.
        /// </summary>
        internal static string TransportCosts_TransportCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransportCosts.TransportCostEdit.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Duplicate selected costs.
        /// </summary>
        internal static string TransportCosts_TransportCostsEditableList_DuplicateSelectedCosts_Label {
            get {
                return ResourceManager.GetString("TransportCosts.TransportCostsEditableList.DuplicateSelectedCosts.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport type saved!.
        /// </summary>
        internal static string TransportType_TransportTypeAdd_Saved_Label {
            get {
                return ResourceManager.GetString("TransportType.TransportTypeAdd.Saved.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Saving transport type....
        /// </summary>
        internal static string TransportType_TransportTypeAdd_Saving_Label {
            get {
                return ResourceManager.GetString("TransportType.TransportTypeAdd.Saving.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport type - Add.
        /// </summary>
        internal static string TransportTypes_TransportTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("TransportTypes.TransportTypeAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Transport type - Edit.
        /// </summary>
        internal static string TransportTypes_TransportTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("TransportTypes.TransportTypeEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly syncronization.
        /// </summary>
        internal static string TrayAssemblyActions_SyncTrayAssembly {
            get {
                return ResourceManager.GetString("TrayAssemblyActions.SyncTrayAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly customer enrichment..
        /// </summary>
        internal static string TrayAssemblyActions_SyncTrayAssemblyCustomers {
            get {
                return ResourceManager.GetString("TrayAssemblyActions.SyncTrayAssemblyCustomers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly documents enrichment.
        /// </summary>
        internal static string TrayAssemblyActions_SyncTrayAssemblyDocuments {
            get {
                return ResourceManager.GetString("TrayAssemblyActions.SyncTrayAssemblyDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Type.
        /// </summary>
        internal static string TrayAssemblyActions_Type {
            get {
                return ResourceManager.GetString("TrayAssemblyActions.Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a In from tray assembly.
        /// </summary>
        internal static string TrayAssemblyActionTypes_InFromTrayAssembly {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.InFromTrayAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Off to Tray Assembly.
        /// </summary>
        internal static string TrayAssemblyActionTypes_OffToTrayAssembly {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.OffToTrayAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Sale to Tray Assembly.
        /// </summary>
        internal static string TrayAssemblyActionTypes_SaleToTrayAssembly {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.SaleToTrayAssembly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly consumption.
        /// </summary>
        internal static string TrayAssemblyActionTypes_TrayAssemblyConsumption {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.TrayAssemblyConsumption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly inbound.
        /// </summary>
        internal static string TrayAssemblyActionTypes_TrayAssemblyInbound {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.TrayAssemblyInbound", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly invoiced outbound.
        /// </summary>
        internal static string TrayAssemblyActionTypes_TrayAssemblyInvoicedOutbound {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.TrayAssemblyInvoicedOutbound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly outbound.
        /// </summary>
        internal static string TrayAssemblyActionTypes_TrayAssemblyOutbound {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.TrayAssemblyOutbound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Purchase from tray refered to customer invoice.
        /// </summary>
        internal static string TrayAssemblyActionTypes_TrayAssemblyPurchaseFromInvoiceCustomer {
            get {
                return ResourceManager.GetString("TrayAssemblyActionTypes.TrayAssemblyPurchaseFromInvoiceCustomer", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly cost of.
        /// </summary>
        internal static string TrayAssemblyCosts_TrayAssemblyCost_AssemblyCost_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyCosts.TrayAssemblyCost.AssemblyCost.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly cost - Add.
        /// </summary>
        internal static string TrayAssemblyCosts_TrayAssemblyCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyCosts.TrayAssemblyCostAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly cost - Edit.
        /// </summary>
        internal static string TrayAssemblyCosts_TrayAssemblyCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyCosts.TrayAssemblyCostEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly distance transport cost - Add.
        /// </summary>
        internal static string TrayAssemblyDistanceTransportCosts_TrayAssemblyDistanceTransportCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostAdd.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Tray assembly distance transport cost - Edit.
        /// </summary>
        internal static string TrayAssemblyDistanceTransportCosts_TrayAssemblyDistanceTransportCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyDistanceTransportCosts.TrayAssemblyDistanceTransportCostEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Are assembly cost equal?.
        /// </summary>
        internal static string TrayAssemblyReport_AreAssemblyCostEqual_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyReport.AreAssemblyCostEqual.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Catalog tray cost.
        /// </summary>
        internal static string TrayAssemblyReport_CatalogTrayAssemblyCost_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyReport.CatalogTrayAssemblyCost.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Outbound price.
        /// </summary>
        internal static string TrayAssemblyReport_OutboundPrice_Label {
            get {
                return ResourceManager.GetString("TrayAssemblyReport.OutboundPrice.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Truck loading alert threshold over max: {0}%.
        /// </summary>
        internal static string TripPalnnings_TripPlanningRowTruckLoadInfos_Text {
            get {
                return ResourceManager.GetString("TripPalnnings.TripPlanningRowTruckLoadInfos.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Trips can&apos;t be edited becauses picking sessions of type trip exist..
        /// </summary>
        internal static string TripPickings_CannotDelete_Text {
            get {
                return ResourceManager.GetString("TripPickings.CannotDelete.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a {0}: waiting for code.
        /// </summary>
        internal static string TripPickings_DocNumberWithTransactionType_Text {
            get {
                return ResourceManager.GetString("TripPickings.DocNumberWithTransactionType.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Following trips can&apos;t be deleted, deliveries are still used: {0}..
        /// </summary>
        internal static string TripPickings_FollowingDeliveriesAreAlreadyReferred_Text {
            get {
                return ResourceManager.GetString("TripPickings.FollowingDeliveriesAreAlreadyReferred.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Following individual trips codes will stay unused.
        /// </summary>
        internal static string TripPickings_FollowingDocNumbersAreNotUsed_Text {
            get {
                return ResourceManager.GetString("TripPickings.FollowingDocNumbersAreNotUsed.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Please remove deliveries before trying to delete picking (see EditableList of TripPickingViewGrids)..
        /// </summary>
        internal static string TripPickings_RemoveDeliveriesToContinue_Text {
            get {
                return ResourceManager.GetString("TripPickings.RemoveDeliveriesToContinue.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Use following individual trip codes?.
        /// </summary>
        internal static string TripPickings_UseFollowingCodes_Text {
            get {
                return ResourceManager.GetString("TripPickings.UseFollowingCodes.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Quantity is different from bom routing last.
        /// </summary>
        internal static string TripPickingsViewModel_PalletQuantityDifferentFromLastBomRouting_Label {
            get {
                return ResourceManager.GetString("TripPickingsViewModel.PalletQuantityDifferentFromLastBomRouting.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Pallet M3.
        /// </summary>
        internal static string TripPlanningRowTruckLoadInfo_Properties_PalletTypeM3_Label {
            get {
                return ResourceManager.GetString("TripPlanningRowTruckLoadInfo.Properties.PalletTypeM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Missing udc.
        /// </summary>
        internal static string TripPlanningRowTruckLoadInfo_Properties_UdcExcess_Label {
            get {
                return ResourceManager.GetString("TripPlanningRowTruckLoadInfo.Properties.UdcExcess.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Truck loading M3.
        /// </summary>
        internal static string TripPlanningRowTruckLoadInfo_Properties_UnitTruckLoadM3_Label {
            get {
                return ResourceManager.GetString("TripPlanningRowTruckLoadInfo.Properties.UnitTruckLoadM3.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Calculate cubic meters.
        /// </summary>
        internal static string TripPlannings_CalculateCubicMeters_Text {
            get {
                return ResourceManager.GetString("TripPlannings.CalculateCubicMeters.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Warning! Stock from previous production order found.
        /// </summary>
        internal static string TripPlannings_PreviousProductionOrderRowStockFound_Text {
            get {
                return ResourceManager.GetString("TripPlannings.PreviousProductionOrderRowStockFound.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Extra cost details.
        /// </summary>
        internal static string TripProductTransactionRowChecks_ExtraCostDetails_Label {
            get {
                return ResourceManager.GetString("TripProductTransactionRowChecks.ExtraCostDetails.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a TripInvoice.
        /// </summary>
        internal static string TripProductTransactionRowChecks_TripInvoice_Label {
            get {
                return ResourceManager.GetString("TripProductTransactionRowChecks.TripInvoice.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Missing info on detail Deposit successive to Head Deposit.
        /// </summary>
        internal static string TripRows_TripRowAdd_MissingDefaultDeposit_Label {
            get {
                return ResourceManager.GetString("TripRows.TripRowAdd.MissingDefaultDeposit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip row - Add.
        /// </summary>
        internal static string TripRows_TripRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("TripRows.TripRowAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip row - Edit.
        /// </summary>
        internal static string TripRows_TripRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("TripRows.TripRowEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip row - View.
        /// </summary>
        internal static string TripRows_TripRowView_Title_Label {
            get {
                return ResourceManager.GetString("TripRows.TripRowView.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Close trip.
        /// </summary>
        internal static string Trips_CloseTrip_Title_Label {
            get {
                return ResourceManager.GetString("Trips.CloseTrip.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Customer shipment date selection.
        /// </summary>
        internal static string Trips_CustomerIssueDateSelection_Title_Label {
            get {
                return ResourceManager.GetString("Trips.CustomerIssueDateSelection.Title.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Error creating purchase order.
        /// </summary>
        internal static string Trips_ErrorCreatingPurchaseOrder_Text {
            get {
                return ResourceManager.GetString("Trips.ErrorCreatingPurchaseOrder.Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip document.
        /// </summary>
        internal static string Trips_Pdf_TripDocument_Label {
            get {
                return ResourceManager.GetString("Trips.Pdf.TripDocument.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Purchase order created, check errors!.
        /// </summary>
        internal static string Trips_PurchaseOrderCreated_Text {
            get {
                return ResourceManager.GetString("Trips.PurchaseOrderCreated.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Remove customer shipment date selection.
        /// </summary>
        internal static string Trips_RemoveCustomerIssueDate_Title_Label {
            get {
                return ResourceManager.GetString("Trips.RemoveCustomerIssueDate.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip - Add.
        /// </summary>
        internal static string Trips_TripAdd_Title_Label {
            get {
                return ResourceManager.GetString("Trips.TripAdd.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Trip - Edit.
        /// </summary>
        internal static string Trips_TripEdit_Title_Label {
            get {
                return ResourceManager.GetString("Trips.TripEdit.Title.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a The following trips can&apos;t be planned since quantities aren&apos;t covered by production order: {0}.
        /// </summary>
        internal static string Trips_TripsCantBeSetAsScheduled_Label {
            get {
                return ResourceManager.GetString("Trips.TripsCantBeSetAsScheduled.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Deposits ({0}x): .
        /// </summary>
        internal static string TripsViewList_DistinctDeposits_Label {
            get {
                return ResourceManager.GetString("TripsViewList.DistinctDeposits.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Refreshing context for Trip update....
        /// </summary>
        internal static string TripsViewList_RefreshContext_Text {
            get {
                return ResourceManager.GetString("TripsViewList.RefreshContext.Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Cerca una stringa localizzata simile a Create carrier and light trip.
        /// </summary>
        internal static string TripWeight_CreateCarrierAndTrip_Label {
            get {
                return ResourceManager.GetString("TripWeight.CreateCarrierAndTrip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Create light trip.
        /// </summary>
        internal static string TripWeight_CreateTrip_Label {
            get {
                return ResourceManager.GetString("TripWeight.CreateTrip.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cerca una stringa localizzata simile a Light trip created, check for errors.
        /// </summary>
        internal static string TripWeight_LightTripCreated_Text {
            get {
                return ResourceManager.GetString("TripWeight.LightTripCreated.Text", resourceCulture);
            }
        }
    }
}
