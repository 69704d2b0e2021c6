namespace Infralution.Localization.Wpf.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Infralution.Localization.Wpf.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Default_Actions_No_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.No.Button.Text", resourceCulture);
            }
        }
        
        public static string Entities_ProductStock_Properties_InitialStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductStock.Properties.InitialStock.Label", resourceCulture);
            }
        }
        
        public static string Entities_ProductTransaction_Properties_AlreadyUsed_Label {
            get {
                return ResourceManager.GetString("Entities.ProductTransaction.Properties.AlreadyUsed.Label", resourceCulture);
            }
        }
        
        public static string Entities_SalesCatalogRow_Properties_Renewed_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.Renewed.Label", resourceCulture);
            }
        }
        
        public static string InventoryStatus_FinishedInventory {
            get {
                return ResourceManager.GetString("InventoryStatus.FinishedInventory", resourceCulture);
            }
        }
        
        public static string InventoryStatus_PendingForInventory {
            get {
                return ResourceManager.GetString("InventoryStatus.PendingForInventory", resourceCulture);
            }
        }
        
        public static string InventoryStatus_ReadingBarcodes {
            get {
                return ResourceManager.GetString("InventoryStatus.ReadingBarcodes", resourceCulture);
            }
        }
    }
}
