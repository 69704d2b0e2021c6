/*
 * Lists audit records and keeps a list of at most two selected audits. The two entries must share
 * a table and a first key value. That list is handed to the view model by reference in the
 * constructor, together with the diff viewer control from the XAML.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.ViewModels;
using Diff = DiffPlex.DiffBuilder.Model;
using DiffPlex;
using DiffPlex.DiffBuilder;
using DiffPlex.Wpf;
using DiffPlex.Wpf.Controls;
using Humanizer;
using ERP.Database;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace ERP.Core.UserControls.Logs
{
    /// <summary>
    /// Logica di interazione per AuditManager.xaml
    /// </summary>
    public partial class AuditManager : UserControl, DynaUserControl
    {
        /// <summary>
        /// Shared with the view model by reference, so the handler below clears and refills it in
        /// place instead of replacing it.
        /// </summary>
        List<Audit> SelectedItems = new List<Audit>();

        public AuditManager()
        {
            this.DataContext = new AuditManagerViewModel(SelectedItems);
            InitializeComponent();
            // Runs after InitializeComponent because DiffView exists only once the XAML has
            // loaded.
            var vm = this.DataContext as AuditManagerViewModel;
            vm.DiffViewer = DiffView;
            // Raises a change for IsSideBySide after the viewer is attached, so bindings read it
            // again.
            vm.NotifyPropertyChanged(nameof(vm.IsSideBySide));
        }

        private void Audits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Caps the grid selection at two by dropping the item at index 0 when a third row is
            // picked.
            if (AuditManagerDynaGrid.SelectedItems.Count > 2)
                AuditManagerDynaGrid.SelectedItems.RemoveAt(0);

            // Cleared first, so a mismatched pair leaves the shared list empty.
            SelectedItems.Clear();

            if (AuditManagerDynaGrid.SelectedItems.Count > 1)
            {
                // Example: audits on the same table with first keys 5 and 7 return here, leaving
                // nothing selected for the view model.
                if ((AuditManagerDynaGrid.SelectedItems[0] as Audit).TableName != (AuditManagerDynaGrid.SelectedItems[1] as Audit).TableName ||
                    (AuditManagerDynaGrid.SelectedItems[0] as Audit).KeyValues[0].AsInt32 != (AuditManagerDynaGrid.SelectedItems[1] as Audit).KeyValues[0].AsInt32)
                    return;
            }

            foreach (var item in AuditManagerDynaGrid.SelectedItems)
                SelectedItems.Add((Audit)item);
        }
    }
}
