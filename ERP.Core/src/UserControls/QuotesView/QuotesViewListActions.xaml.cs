namespace ERP.Core.UserControls.QuotesView;

/// <summary>
///     Interaction logic for QuotesViewListActions.xaml
/// </summary>
public partial class QuotesViewListActions
{
    #region Constructors and Destructors

    /// <summary>
    /// Markup-only control with no view model of its own; it takes whatever DataContext it
    /// inherits.
    /// </summary>
    public QuotesViewListActions()
    {
        InitializeComponent();
    }

    #endregion
}
