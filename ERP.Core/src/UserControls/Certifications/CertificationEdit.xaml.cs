/*
 * Hosts the certification edit form; the two-argument constructor ties a new edit view model to
 * the owning list's view model and the certification id.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Certifications;

public partial class CertificationEdit : DynaUserControl
{
    /// <summary>
    /// Leaves DataContext to the markup or the hosting element.
    /// </summary>
    public CertificationEdit()
    {
        InitializeComponent();
    }

    public CertificationEdit(CertificationsEditableListViewModel editableListViewModel, int certificationId)
    {
        DataContext = new CertificationEditViewModel(editableListViewModel, certificationId);
        InitializeComponent();
    }
}
