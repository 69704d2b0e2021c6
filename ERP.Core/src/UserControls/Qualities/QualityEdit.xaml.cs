/*
 * Hosts the quality edit form: the constructor taking an id binds the control to a new
 * QualityEditViewModel before the XAML loads. A handler shuts any combo drop-down the moment it
 * opens.
 */
using System;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Qualities
{
    /// <summary>
    /// Логика взаимодействия для QualityEdit.xaml
    /// </summary>
    public partial class QualityEdit : DynaUserControl
    {
        public QualityEdit()
        {
            InitializeComponent();
        }

        public QualityEdit(QualitiesEditableListViewModel editableListViewModel, int qualityId)
        {
            DataContext = new QualityEditViewModel(editableListViewModel, qualityId);
            InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = (sender as ComboBox);
            // Closing it at once means the list never shows for any combo wired to this handler.
            combo.IsDropDownOpen = false;
        }
    }
}
