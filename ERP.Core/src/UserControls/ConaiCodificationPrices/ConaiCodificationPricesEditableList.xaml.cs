namespace ERP.Core.UserControls.ConaiCodificationPrices
{
  using System;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for ConaiCodificationPricesEditableList.xaml
  /// </summary>
  public partial class ConaiCodificationPricesEditableList : UserControl, DynaUserControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ConaiCodificationPricesEditableList"/> class.
    /// </summary>
    public ConaiCodificationPricesEditableList()
    {
      this.InitializeComponent();
    }

    #region EventHandlers

    /// <summary>
    /// Event handler dropdown type combo opened
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Combo_DropDownOpened(object sender, EventArgs e)
    {
      // This handler is meant only for ComboBox senders.
      ComboBox combo = sender as ComboBox;
      // The drop-down is closed as soon as it opens, so the value cannot be changed from its list
      // here.
      combo.IsDropDownOpen = false;
    }

    #endregion
  }
}
