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
    }
}
