namespace ERP.Core.UserControls.QualitiesView;

/// <summary>
///     Interaction logic for QualitiesDynaSearchList.xaml
/// </summary>
public partial class QualitiesDynaSearchList
{
    #region Constructors and Destructors

    /// <summary>
    /// No view model is set here; the DataContext comes from the hosting control.
    /// </summary>
    public QualitiesDynaSearchList()
    {
        InitializeComponent();
    }
    #endregion
}
