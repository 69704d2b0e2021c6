/*
 * Hosts the form for adding a certification, giving it a CertificationAddViewModel built from the
 * owning editable list and the certification model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;


namespace ERP.Core.UserControls.Certifications
{
    /// <summary>
    /// Logica di interazione per CertificationAdd.xaml
    /// </summary>
    public partial class CertificationAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the XAML bindings use whatever the parent element supplies.
        /// </summary>
        public CertificationAdd()
        {
            InitializeComponent();
        }
        public CertificationAdd(CertificationsEditableListViewModel editableListViewModel, CertificationModel model)
        {
            DataContext = new CertificationAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
