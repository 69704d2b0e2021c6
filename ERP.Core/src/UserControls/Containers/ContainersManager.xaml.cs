/*
 * Hosts the container management view for a list of container items in a given mode. Users drop
 * files onto a card to queue them in the view model's FileManagementItems, or remove an entry with
 * its button. Both handlers cast DataContext to ContainersManagerViewModel, so they rely on the
 * constructor having set it.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Containers;
using ERP.Database;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Containers
{
    /// <summary>
    /// Interaction logic for ContainersManager.xaml
    /// </summary>
    public partial class ContainersManager : UserControl
    {
        public ContainersManager(List<ERP.Database.Views.ContainerItem> containerItems, ContainerManagementMode mode)
        {
            DataContext = new ContainersManagerViewModel(containerItems, mode);
            InitializeComponent();
        }


        /// <summary>
        /// Handles a drag and drop onto the card. A drop that carries no file list is ignored.
        /// </summary>
        private void Card_Drop(object sender, DragEventArgs e)
        {
            string[] fileArray = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (fileArray == null)
                return;
            foreach (var filePath in fileArray)
            {
                // Paths already in the list are skipped by exact string comparison, so dropping
                // a.pdf twice leaves one entry.
                if ((DataContext as ContainersManagerViewModel).FileManagementItems.Any(x => x.FilePath == filePath) == false)
                    (DataContext as ContainersManagerViewModel).FileManagementItems.Add(new FileManagementItem() { FilePath = filePath });
            }
        }

        /// <summary>
        /// Each row's button carries its FileManagementItem as its own DataContext, and that is the
        /// entry removed.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as ContainersManagerViewModel).FileManagementItems.Remove((sender as Button).DataContext as FileManagementItem);
        }
    }
}
