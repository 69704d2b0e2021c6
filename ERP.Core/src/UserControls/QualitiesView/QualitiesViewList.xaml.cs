/*
 * Code-behind for the qualities list, which creates its own QualitiesViewListViewModel as
 * DataContext before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.QualitiesView;

namespace ERP.Core.UserControls.QualitiesView;

/// <summary>
///     Interaction logic for QualitiesViewList.xaml
/// </summary>
public partial class QualitiesViewList : DynaUserControl
{
    #region Constructors and Destructors

    public QualitiesViewList()
    {
        DataContext = new QualitiesViewListViewModel();

        InitializeComponent();
    }

    #endregion
}
