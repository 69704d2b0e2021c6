namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string WMSInventory_Actions_Shipped {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Shipped", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_ShortLocationChanged {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.ShortLocationChanged", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_SplittedSuccessfully {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.SplittedSuccessfully", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_Transfered {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Transfered", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_Unloaded {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Unloaded", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_WasDeleted {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.WasDeleted", resourceCulture);
            }
        }
        
        internal static string WrappingTypes_WrappingTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("WrappingTypes.WrappingTypeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string WrappingTypes_WrappingTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("WrappingTypes.WrappingTypeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Boms_BomAttachmentNewFromAttachmentModal_AttachmentCreatedSuccessfully_Label {
            get {
                return ResourceManager.GetString("Boms.BomAttachmentNewFromAttachmentModal.AttachmentCreatedSuccessfully.Label", resourceCulture);
            }
        }
        
        internal static string Boms_BomAttachmentNewFromAttachmentModal_AttachmentWithVersion_Label {
            get {
                return ResourceManager.GetString("Boms.BomAttachmentNewFromAttachmentModal.AttachmentWithVersion.Label", resourceCulture);
            }
        }
        
        internal static string Code {
            get {
                return ResourceManager.GetString("Code", resourceCulture);
            }
        }
        
        internal static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        internal static string DaysLate {
            get {
                return ResourceManager.GetString("DaysLate", resourceCulture);
            }
        }
        
        internal static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_NotInDynaPack_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.NotInDynaPack.Label", resourceCulture);
            }
        }
        
        internal static string FatherCustomerStatisticalGroup {
            get {
                return ResourceManager.GetString("FatherCustomerStatisticalGroup", resourceCulture);
            }
        }
        
        internal static string ProducingCustomerTypes {
            get {
                return ResourceManager.GetString("ProducingCustomerTypes", resourceCulture);
            }
        }
        
        internal static string QuarantineGroups {
            get {
                return ResourceManager.GetString("QuarantineGroups", resourceCulture);
            }
        }
        
        internal static string QuarantineTypes {
            get {
                return ResourceManager.GetString("QuarantineTypes", resourceCulture);
            }
        }
        
        internal static string Region {
            get {
                return ResourceManager.GetString("Region", resourceCulture);
            }
        }
    }
}
