using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add form of a roll cut BOM: the BOM add form, its BOM stored with the roll cut type code
    /// (5, the code the BOM and order lists read as a roll cut).
    /// </summary>
    public class RollCutBomAddViewModel : BomAddViewModel
    {
        public RollCutBomAddViewModel(BomsEditableListViewModel bomsEditableListViewModel, BomModel bomModel, bool shouldSetOldBomOutOfProduction = false)
            : base(bomsEditableListViewModel, bomModel, shouldSetOldBomOutOfProduction)
        {
            Model.Entity.Type = 5;
        }
    }
}
