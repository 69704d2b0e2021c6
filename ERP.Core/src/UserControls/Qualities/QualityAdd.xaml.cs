/*
 * WPF user control for adding a quality, bound to a QualityAddViewModel built from the source list
 * and model, with a handler that keeps a combo box closed.
 */
using ERP.Core.ViewModels;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities
{
    public partial class QualityAdd : UserControl, DynaUserControl
    {
        #region Constructors
        public QualityAdd()
        {
            InitializeComponent();
        }

        public QualityAdd(QualitiesEditableListViewModel editableListViewModel, Models.QualityModel model)
        {
            this.DataContext = new QualityAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Closes the sending ComboBox's dropdown as soon as it opens, so the combo boxes that use
        /// this handler never show their list.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
