/*
 * Defines the export columns for paper-type product range rows, one row per
 * PaperTypeProductRangeItem. The constructor passes the rows to the base class and calls
 * LoadUserBaseViewExportableFields. The LoadExportableFields override runs the base version and
 * then swaps in its own collection. The first six columns read the parent paper type through
 * PaperTypeItem, and the last four read the product range row itself.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using System.Linq.Expressions;
using Resources = ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.PaperTypesView
{
    public class PaperTypesViewExportViewModel : BaseViewExportViewModel<PaperTypeProductRangeItem>
    {
        public PaperTypesViewExportViewModel(ObservableCollection<PaperTypeProductRangeItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // Whatever the base stores in ExportableFields is replaced by the assignment at the
            // end of this method.
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<PaperTypeProductRangeItem>> exportableFields = new ObservableCollection<BaseViewExportableField<PaperTypeProductRangeItem>>();
            // The integers 0 to 9 follow the order in which the fields are added.
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Default_Properties_Code_Label, x => x.PaperTypeItem.Code, 0));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Default_Properties_Description_Label, x => x.PaperTypeItem.Description, 1));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Product_Properties_Grammage_Label, x => x.PaperTypeItem.Grammage, 2));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_PaperType_Properties_ActualGrammage_Label, x => x.PaperTypeItem.ActualGrammage, 3));
            // This header text is read from the application setting
            // ManufacturingInformations.ShouldUseSCTOnPaperTypes rather than from a resource
            // string.
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(AppSettings.GetValue("ManufacturingInformations.ShouldUseSCTOnPaperTypes"), x => x.PaperTypeItem.Sct, 4));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_PaperTypes_Properties_Color_Label, x => x.PaperTypeItem.TranslatedColor, 5));


            // From here on, the selectors read the product range row's own Code and descriptions
            // instead of the parent paper type's.
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Product_Properties_Code_Label, x => x.Code, 6));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Product_Properties_Description_Label, x => x.Description1, 7));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Product_Properties_Description2_Label, x => x.Description2, 8));
            exportableFields.Add(new BaseViewExportableField<PaperTypeProductRangeItem>(Resources.Entities_Product_Properties_Description3_Label, x => x.Description3, 9));


            ExportableFields = exportableFields;
        }
    }
}
