using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit form of a roll cut BOM: the BOM edit form.
    /// </summary>
    public class RollCutBomEditViewModel : BomEditViewModel
    {
        public RollCutBomEditViewModel(BomsEditableListViewModel bomsEditableListViewModel, int bomId)
            : base(bomsEditableListViewModel, bomId)
        {
        }
    }
}
