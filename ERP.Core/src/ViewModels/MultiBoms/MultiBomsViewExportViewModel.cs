/*
 * Configures exporting of the multi-BOM view list. The constructor hands the displayed items to
 * the base class, loads the user's saved export settings and then stores the view's filter view
 * model. LoadExportableFields runs the base behaviour and then replaces ExportableFields with a
 * fixed set of twelve columns. Each column pairs a localized header with a selector over
 * MultiBomItem and a position index.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.MultiBoms;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.MultiBoms
{
    public class MultiBomsViewExportViewModel : BaseViewExportViewModel<MultiBomItem>
    {
        #region Construtor
        #endregion Construtor

        public MultiBomsViewExportViewModel(ObservableCollection<MultiBomItem> itemsCollection, MultiBomsViewFilterViewModel multiBomsViewFilterViewModel) : base(itemsCollection)
        {
            // The user settings load before FilterViewModel is assigned, so that loading runs
            // while the filter is not yet set here.
            LoadUserBaseViewExportableFields();
            FilterViewModel = multiBomsViewFilterViewModel;
        }

        #region Métodos

        public override void LoadExportableFields()
        {
            // The base call runs first; its ExportableFields value is then overwritten by the
            // assignment below.
            base.LoadExportableFields();

            // The column indexes run from 0 to 11 in the order listed. The Description column
            // reads ProductDescription1, while the second and third descriptions get their own
            // columns.
            ExportableFields = new ObservableCollection<BaseViewExportableField<MultiBomItem>>
                {
                   new BaseViewExportableField<MultiBomItem>( Resources.Entities_Default_Properties_Code_Label, multiBom => multiBom.Code , 0),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Default_Properties_Description_Label, multiBom => multiBom.ProductDescription1 , 1),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Product_Properties_Description2_Label, multiBom => multiBom.ProductDescription2 , 2),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Product_Properties_Description3_Label, multiBom => multiBom.ProductDescription3 , 3),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Default_Properties_Customer_Label, multiBom => multiBom.CustomerName , 4),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Product_Properties_CustomerReference_Label, multiBom => multiBom.CustomerReference , 5),
                    new BaseViewExportableField<MultiBomItem>( Resources.Views_MainWindow_Menu_Items_BomStatus_Text, multiBom => multiBom.BomStatus , 6),
                    new BaseViewExportableField<MultiBomItem>( Resources.MultiBom_AssemblyType_Properties_label, multiBom => multiBom.AssemblyType , 7),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_ProductionOrderRowRoutings_Properties_PalletTypeId_Label, multiBom => multiBom.PalletType , 8),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_Product_Properties_PalletQuantity_Label, multiBom => multiBom.QuantityPerPallet , 9),
                    new BaseViewExportableField<MultiBomItem>( Resources.Entities_PalletType_Properties_PalletTypeDimensions_Label, multiBom => multiBom.PalletDimensions , 10),
                    new BaseViewExportableField<MultiBomItem>( Resources.EntityTypes_Machine_Label, multiBom => multiBom.Machine , 11),

                };
        }

        #endregion Métodos
    }
}
