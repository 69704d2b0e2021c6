using ERP.Core.Models;
using ERP.Domain.Components;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.StereoDefinitionInks
{
    /// <summary>
    /// The ink slots of a flexo stereo definition, where each unit of the machine holds a colour or
    /// a paint: the ink list's slots over both material types.
    /// </summary>
    public class StereoDefinitionColorsPaintsInnerEditableListViewModel : StereoDefinitionInksInnerEditableListViewModel
    {
        public StereoDefinitionColorsPaintsInnerEditableListViewModel(ObservableCollection<Database.StereoDefinitionInk> fatherCollection, Database.ErpDatabaseContainer dbContext, int elementsNumber, StereoDefinitionModel fatherModel) :
            base(fatherCollection, dbContext, elementsNumber, fatherModel)
        {
            int colorMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Color");
            int paintMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint");
            Predicate = x => x != null && (x.MaterialTypeId == colorMaterialTypeId || x.MaterialTypeId == paintMaterialTypeId) && x.IsDeleted == false;
        }
    }
}
