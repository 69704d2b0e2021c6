namespace ERP.Core.UserControls.Qualities
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    using ERP.Core.ViewModels.Qualities;
    using ERP.Database;

    using Models;

    /// <summary>
    /// <para in="es">
    /// Lógica de interacción para QualitiesCompareView.xaml
    /// </para>
    /// <para in="en">
    /// Logic for interaction with QualitiesCompareView.xaml
    /// </para>
    /// </summary>
    public partial class QualitiesCompareView : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="models">Listado de partias a comparar</param>
        /// <param name="quantity">Nº de unidades de cartón</param>
        public QualitiesCompareView(List<Quality> models, decimal quantity = 1, decimal sheetWidth = 1000, decimal sheetLength = 1000)
        {
            // Defaults compare one unit on a 1000 by 1000 sheet, so with no size given each
            // quality is shown per 1000 x 1000 sheet.
            this.DataContext = new QualitiesCompareViewModel(models, quantity, sheetWidth, sheetLength);
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="quantity">Nº de unidades de cartón</param>
        public QualitiesCompareView(DateTime date, int qualityId, decimal quantity = 1, decimal m2Sheet = 1, decimal sheetLength = 1000)
        {
            // This overload takes m2Sheet in the slot the other uses for sheet width and always
            // passes 1000 as the last argument, so callers cannot change that value here.
            this.DataContext = new QualitiesCompareViewModel(date, qualityId, quantity, m2Sheet, sheetLength, 1000);
            this.InitializeComponent();
        }

        /// <summary>
        /// Expander expanded event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void exp_Expanded(object sender, RoutedEventArgs e)
        {
            var parent = (sender as Visual);

            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;

                    row.DetailsVisibility = (row.DetailsVisibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                // The walk ends at the root or at a non-Visual parent, so outside a row nothing
                // changes.
                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }

        /// <summary>
        /// Expander collapsed event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void exp_Collapsed(object sender, RoutedEventArgs e)
        {
            var parent = (sender as Visual);

            while (parent != null)
            {
                if (parent is DataGridRow)
                {
                    var row = (DataGridRow)parent;

                    row.DetailsVisibility = (row.DetailsVisibility == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible;
                    break;
                }

                parent = VisualTreeHelper.GetParent(parent) as Visual;
            }
        }
    }
}
