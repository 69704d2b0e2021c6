using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add form of a bag BOM: the BOM add form, its BOM stored with the bag type code.
    /// </summary>
    public class BagBomAddViewModel : BomAddViewModel
    {
        public BagBomAddViewModel(BomsEditableListViewModel bomsEditableListViewModel, BomModel bomModel, bool shouldSetOldBomOutOfProduction = false)
            : base(bomsEditableListViewModel, bomModel, shouldSetOldBomOutOfProduction)
        {
            Model.Entity.Type = (int)BomType.Bag;
        }
    }
}
