namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Items of the combo box "States" (ComboBoxes.States.Items.*) that the screens name.
    /// </summary>
    public enum StatesComboBoxItems
    {
        Done
    }
}
