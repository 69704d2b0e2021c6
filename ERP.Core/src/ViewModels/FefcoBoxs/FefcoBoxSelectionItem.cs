/*
 * Wraps one FefcoBox as a selection-list entry labelled "code - description" and runs a callback
 * supplied by its owner whenever its selection changes.
 */
using System;
using ERP.Database;

namespace ERP.Core.ViewModels.FefcoBoxs;

public class FefcoBoxSelectionItem: ComboBoxItems.BaseSelectionItem
{
    bool _isSelected;
        
    public FefcoBox FefcoBox { get; set; }
                    
    public override bool IsSelected
    {
        get { return _isSelected; }
            
        set
        {
            _isSelected = value;
                
            // The callback runs after the field is set and before the change notice, so it already
            // sees the new value.
            UpdateAction.Invoke();
                
            NotifyPropertyChanged("IsSelected");
        }
    }
        
    public Action UpdateAction { get; set; }
        
    public override string DisplayMemberPath => FefcoBox.Code + " - " + FefcoBox.Description;
        
    public FefcoBoxSelectionItem(FefcoBox fefcoBox, Action updateAction)
    {
        Id = fefcoBox.Id;
        FefcoBox = fefcoBox;
        UpdateAction = updateAction;
    }
}
