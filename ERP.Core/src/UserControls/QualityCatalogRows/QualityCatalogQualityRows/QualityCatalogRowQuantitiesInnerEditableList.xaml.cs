/*
 * Code-behind for a WPF user control holding the inner editable list of quality catalog row
 * quantities. Its only constructor loads the XAML and sets no DataContext, so its bindings use the
 * inherited one.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Database;
using ERP.Core.Models;
using System.Data.Entity;
using Notification.Wpf;
using TomsToolbox.Essentials;
using System.Windows;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRows
{
    public partial class QualityCatalogRowQuantitiesInnerEditableList : System.Windows.Controls.UserControl
    {
        #region Constructor
        public QualityCatalogRowQuantitiesInnerEditableList()
        {
            InitializeComponent();
        }
        #endregion
    }
}
