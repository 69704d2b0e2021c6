/*
 * User control that plots geolocated clients on a Bing Maps WPF map and lists them beside it. A
 * button click loads the clients through a unit of work and groups them by salesperson. It then
 * draws one pushpin per client on a dedicated layer, coloured by group and numbered in sequence,
 * and the same numbers appear in the list's view models. Clicking a pushpin selects its client in
 * the list and scrolls to it. The expander handlers stretch the list only while it is expanded.
 */
using Fennetix.Common.Controls.WPF;
using Fennetix.Common.Geolocation;
using ERP.DAL;
using ERP.Entities.DTO;
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Lógica de interacción para uscThirdPartyMap.xaml
    /// </summary>
    public partial class uscThirdPartyMap : UserControl
    {
        /// <summary>
        /// A single layer holds all pushpins so a reload can clear them without touching the map's
        /// other children.
        /// </summary>
        MapLayer pushpinsLayer = new MapLayer();

        public uscThirdPartyMap()
        {
            InitializeComponent();

            mapa.Children.Add(pushpinsLayer);


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

        private async  void Button_Click(object sender, RoutedEventArgs e)
        {
            // The repository is fetched before the loading bar appears and outside the try block
            // below.
            var cq = (await SalesAdminApplication.Current.CreateUnitOfWork()).TerceroRepo;

            bar.ShowLoading("Cargando clientes..");
            try
            {

            // Groups are ordered largest first. For example, groups of 5, 12 and 3 clients come
            // out as 12, 5 and 3, so the 12-client group gets colour index 0 and pushpins 0 to 11.
            var pds = (await cq.GetClientesWithGeolocationAsync()).ToList().GroupBy(t => t.vendedorID)
                .Select(terceros => new { terceros, vendedorID = terceros.Key })
                .OrderByDescending(a => a.terceros.Count())
                .Select(a => new { vendedorID = a.vendedorID, terceros = a.terceros }).ToList();


            int contVendedor = 0;
            int contPP = 0;

            // Earlier pushpins are removed so that a repeated click redraws the map instead of
            // stacking pins.
            pushpinsLayer.Children.Clear();

            var cViewModels = new List<GeoclienteViewModel>();

            foreach (var p in pds)
            {
                foreach (var cmap in p.terceros)
                {


                    Pushpin pp = new Pushpin();
                    pp.Style = (Style)FindResource("PushpinStyle");
                    // The coordinate is parsed from the client's stored geocoordinate string.
                    var simpleCoord = GeolocationHelper.StringToSimpleCoordinate(cmap.geocoordenadas);
                    pp.Location = new Microsoft.Maps.MapControl.WPF.Location(simpleCoord.Latitude, simpleCoord.Longitude);
                    // contVendedor picks one colour per group and advances after each group.
                    pp.Background = new SolidColorBrush(Fennetix.Common.Controls.WPF.ColorsHelper.ObtenerColor(contVendedor));
                    // contPP runs across all groups, so each number is unique on the map and
                    // matches GeoclienteViewModel.Num.
                    pp.Content = contPP;
                    pp.Opacity = 0.5;
                    pushpinsLayer.Children.Add(pp);
                    var c = new GeoclienteViewModel(cmap, contPP);
                    cViewModels.Add(c);
                    // Tag links the pushpin to its list item for the click handler.
                    pp.Tag = c;
                    pp.MouseLeftButtonDown += ppin_MouseLeftButtonDown;
                    contPP++;
                }

                contVendedor++;
            }

            // The list is replaced only after every pushpin has been added.
            listClientes.ItemsSource = cViewModels;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                bar.HideLoading();
            }
        }

        private void ppin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            listClientes.SelectedItem = (GeoclienteViewModel)((Pushpin)sender).Tag;
            listClientes.ScrollIntoView(listClientes.SelectedItem);
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            expandClientes.VerticalAlignment = VerticalAlignment.Top;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            expandClientes.VerticalAlignment = VerticalAlignment.Stretch;
        }
    }

    /// <summary>
    /// Read-only wrapper that exposes a client's name and ID, plus its pushpin number, to the list.
    /// </summary>
    public class GeoclienteViewModel
    {
        geoclienteDTO geoC;

        public GeoclienteViewModel(geoclienteDTO geoc, int num)
        {
            geoC = geoc;
            Num = num;
        }

        public int Num { get; }

        public string Nombre => geoC.nomcliente;
        public string ID => geoC.clienteID;


    }
}
