using System;
using System.Windows.Controls;
using System.Windows.Data;
using static ERP.Domain.Components.AppSettings;

namespace ERP.Core.UserControls.DistanceTransportCostRows
{
    public partial class DistanceTransportCostRows
    {
        /// <summary>
        /// Read from application settings on every access, so columns generated later pick up a
        /// changed value.
        /// </summary>
        public int PriceDecimalsNumber => GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

        public DistanceTransportCostRows()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the event's vertical offset onto the Distances grid, reaching its ScrollViewer
        /// through the non-public InternalScrollHost property by reflection. Any exception,
        /// including a null result, is swallowed and leaves Distances where it was.
        /// </summary>
        private void OnDetailsScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer content = null;
            Type type = Distances.GetType();

            try
            {
                content = type.InvokeMember(
                    "InternalScrollHost", System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.GetProperty, null, Distances,
                    null) as ScrollViewer;

                content.ScrollToVerticalOffset(e.VerticalOffset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Mirror of the handler above, applying the offset to the Details grid the same way.
        /// </summary>
        private void OnDistancesScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            ScrollViewer content = null;
            Type type = Details.GetType();

            try
            {
                content = type.InvokeMember(
                    "InternalScrollHost", System.Reflection.BindingFlags.Instance
                    | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.GetProperty, null, Details,
                    null) as ScrollViewer;

                content.ScrollToVerticalOffset(e.VerticalOffset);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rebinds a column generated for property P to P.Cost, formatted as N plus
        /// PriceDecimalsNumber. With 2 decimals, 1234.5 shows as 1,234.50 under an en-US culture.
        /// It expects every generated column to be a text column with a Binding.
        /// </summary>
        private void DataGrid_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            DataGridTextColumn textColumn = e.Column as DataGridTextColumn;
            textColumn.Binding = new Binding(((Binding)textColumn.Binding).Path.Path + ".Cost");
            ((Binding)textColumn.Binding).StringFormat = string.Format("N{0}", PriceDecimalsNumber);
        }
    }
}
