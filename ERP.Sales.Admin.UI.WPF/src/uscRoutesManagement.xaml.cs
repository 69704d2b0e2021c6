/*
 * Shows the executed route of the vendor picked in lbVendedores on a map: each stop with
 * coordinates becomes a numbered, coloured pushpin, and those stops are joined by one polyline. On
 * the first Loaded the view model is created, bound as DataContext and asked to load vendors.
 * Picking a vendor asks it to load that route, and its RutaCargada event redraws both map layers.
 * Pins and route items point at each other through their Tag properties, so clicking a pin selects
 * its item in lbRutas and selecting an item pans the map to its pin; selectPin keeps a pin click
 * from also panning.
 */
using Fennetix.Common.Controls.WPF;
using ERP.Sales.Mobile.ViewModels;
using Microsoft.Maps.MapControl.WPF;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ERP.Sales.Admin.UI.WPF
{
    /// <summary>
    /// Interaction logic for uscRoutesManagement.xaml
    /// </summary>
    public partial class uscRoutesManagement : UserControl
    {
        /// <summary>
        /// Stays null until the first Loaded event, which the guard in uscRoutesManagement_Loaded
        /// relies on.
        /// </summary>
        private SuperviseRoutesViewModel VM;
        /// <summary>
        /// Returns null when nothing is selected, since casting null succeeds.
        /// </summary>
        public VendedorDTOViewModel VendedorSeleccionado { get { return (VendedorDTOViewModel)lbVendedores.SelectedItem; } }
        public uscRoutesManagement()
        {
            InitializeComponent();

            // Creates new MapLayer to add to map
            this.map.Children.Add(directRouteLayer);
            // The route layer is added before the pushpin layer, so pins draw on top of the line.
            this.map.Children.Add(pushpinsLayer);
            SubscribeToEvents();
        }

        private MapLayer directRouteLayer = new MapLayer();
        private MapLayer pushpinsLayer = new MapLayer();

        private void uscRoutesManagement_Loaded(object sender, RoutedEventArgs e)
        {
            if (VM != null)
                return;
            // Later Loaded events return at the guard above, so RutaCargada is hooked once and
            // vendors are not reloaded.
            VM = AppHelper.App.CreateSuperviseRoutesViewModel();
            VM.Messaging = new MessagingService(this.bar);
            DataContext = VM;
            VM.RutaCargada += VM_RutaCargada;
            VM.LoadVendors();
        }

        private bool PrimerZoom = true;
        private void VM_RutaCargada(object sender, VendedorDTOViewModel e)
        {
            CargarObjetosRuta(e);
            // PrimerZoom only turns false once a route with at least one stop has loaded; empty
            // routes leave it true.
            if (e.RutavenEj.Any())
            {
                if (!PrimerZoom)
                {
                    int zoom = (int)map.ZoomLevel;
                }
                PrimerZoom = false;
            }
        }

        /// <summary>
        /// Both layers are cleared first, so each call replaces the previous route. When
        /// usarListaPrincipal is true, the view model's own RutavenEjecutada list is drawn instead
        /// of the vendor's.
        /// </summary>
        private void CargarObjetosRuta(VendedorDTOViewModel vendedorVM, bool usarListaPrincipal = false)
        {
            var context = usarListaPrincipal ? VM.RutavenEjecutada : vendedorVM.RutavenEj;
            pushpinsLayer.Children.Clear();
            directRouteLayer.Children.Clear();
            foreach (RutavenejecutadaDTOViewModel rutaV in context)
            {
                // Stops without coordinates get no pin and are also left out of the fan-out and
                // the polyline below.
                if (!string.IsNullOrEmpty(rutaV.geocoordenadas))
                {
                    var geoCoordenadas = StrToGeoCoordinate(rutaV.geocoordenadas);
                    // ColorVend must be a string WPF's ColorConverter accepts, such as a colour
                    // name or #RRGGBB; anything else throws.
                    var color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(rutaV.ColorVend);
                    var ppin = new Pushpin();
                    ppin.Style = (Style)FindResource("PushpinStyle");
                    var tmpScale = new ScaleTransform();
                    var tmpRotate = new RotateTransform();
                    var tmpTranslate = new TranslateTransform();
                    var tmpSkew = new SkewTransform();
                    // The children are kept in this order because code below fetches them by
                    // index: 0 is the scale and 1 is the rotation. Reordering them breaks those
                    // casts.
                    var tmpTransform = new TransformGroup();
                    tmpTransform.Children.Add(tmpScale);
                    tmpTransform.Children.Add(tmpRotate);
                    tmpTransform.Children.Add(tmpTranslate);
                    tmpTransform.Children.Add(tmpSkew);
                    // An origin of (0,1) is the pin's bottom-left corner, so scaling and fanning
                    // pivot about that point.
                    ppin.RenderTransformOrigin = new Point(0, 1);
                    ppin.RenderTransform = tmpTransform;
                    ppin.Opacity = 0.5;
                    ppin.Background = new SolidColorBrush(color);
                    ppin.Content = rutaV.Orden.ToString();
                    ppin.Location = geoCoordenadas;
                    pushpinsLayer.Children.Add(ppin);
                    rutaV.Tag = ppin;
                    ppin.Tag = rutaV;
                    ppin.MouseDown += (s, a) =>
                    {
                        // Cleared while SelectedItem is set, so lbRutas_SelectionChanged does not
                        // pan to the pin that was just clicked.
                        selectPin = false;

                        lbRutas.SelectedItem = ppin.Tag;
                        selectPin = true;
                        lbRutas.ScrollIntoView(ppin.Tag);
                        ScaleTransform tmpTransformLoc = (ScaleTransform)((TransformGroup)ppin.RenderTransform).Children[0];
                        // Toggles the size: a scale of 1 becomes 3-1=2, and the next click turns 2
                        // back into 1.
                        tmpTransformLoc.ScaleX = 3 - tmpTransformLoc.ScaleX;
                        tmpTransformLoc.ScaleY = 3 - tmpTransformLoc.ScaleY;
                    };
                }
            }
            //para desplazar los puntos que están en la misma ubicación
            var DifUbicaciones = (from r in context
                                  where !String.IsNullOrEmpty(r.geocoordenadas)
                                  group r by r.geocoordenadas into Group
                                  select new { Group, geocoordenadas = Group.Key }).Select(a => new { a.geocoordenadas, a.Group });
            // Groups on the raw coordinate string, so "1.0;2.0" and "1;2" count as different
            // places and are not fanned.
            foreach (var Ubic in DifUbicaciones)
            {
                var numPush = Ubic.Group.Count();
                if (numPush > 1)
                {
                    // Up to 8 pins are spaced 20° apart; more are spaced 160/n so the spread stays
                    // below 160°. For 3 pins: start -20, giving angles -20, 0, 20. For 10 pins:
                    // 16° apart from -72 to 72.
                    var degrees = numPush <= 8 ? 20d : 160d / numPush;
                    var startDeg = -((numPush - 1) * degrees / 2);
                    foreach (var rut in Ubic.Group)
                    {
                        // Tag is a pushpin here because the grouping keeps only stops with
                        // coordinates, and each of those got a pin in the first loop.
                        var r = (RotateTransform)((TransformGroup)((Pushpin)rut.Tag).RenderTransform).Children[1];
                        r.Angle = startDeg;
                        startDeg += degrees;
                    }
                }
            }
            // The line joins stops in list order, not by Orden. The query is lazy and is only
            // parsed when CreateNewPolyline enumerates it.
            var locations = (from r in context
                             where !String.IsNullOrEmpty(r.geocoordenadas)
                             select StrToGeoCoordinate(r.geocoordenadas));
            var directRoute = CreateNewPolyline(locations);
            directRouteLayer.Children.Add(directRoute);
        }

        /// <summary>
        /// Expects "latitude;longitude" with dots as decimal separators; for example, "10.5;-20.25"
        /// gives Location(10.5, -20.25). Null or empty returns null, a string without ';' throws
        /// IndexOutOfRangeException, and non-numeric parts throw FormatException.
        /// </summary>
        public static Location StrToGeoCoordinate(string str)
        {
            if (string.IsNullOrEmpty(str)) return null;
            var coor = str.Split(';');
            var latitude = Convert.ToDouble(coor[0], CultureInfo.InvariantCulture);
            var longitude = Convert.ToDouble(coor[1], CultureInfo.InvariantCulture);
            return new Location(latitude, longitude);
        }

        private bool selectPin = true;


        private void lbVendedores_SelecionChanged(object sender, SelectionChangedEventArgs e)
        {
            CargarRutavenEjecutada();
        }

        private void CargarRutavenEjecutada()
        {
            // Asks the view model for the route; the redraw happens later, when it raises
            // RutaCargada.
            VM.LoadExecutedRoute(VendedorSeleccionado);
        }

        private void CargarPuntosTrayecto()
        {

        }

        private MapPolyline CreateNewPolyline(IEnumerable<Location> locations)
        {
            // The dash array {5, 0} has no gap, so the line is drawn solid.
            MapPolyline polyline = new MapPolyline()
            {
                Stroke = new SolidColorBrush(Colors.Blue),
                StrokeThickness = 1.5,
                StrokeLineJoin = PenLineJoin.Round,
                StrokeDashArray = new DoubleCollection { 5, 0 },
                Opacity = 0.3,
                Locations = new LocationCollection()
            };
            foreach (var geoCoord in locations)
            {
                polyline.Locations.Add(geoCoord);
            }
            return polyline;
        }
        /// <summary>
        /// Builds a filled polygon through the points in enumeration order; the caller must add it
        /// to a layer.
        /// </summary>
        private MapPolygon AddNewPolygon(IEnumerable<Location> locations)
        {
            MapPolygon polygon = new MapPolygon()
            {
                Fill = new SolidColorBrush(Colors.Blue),
                Stroke = new SolidColorBrush(Colors.Green),
                StrokeThickness = 5,
                Opacity = 0.7,
                StrokeLineJoin = PenLineJoin.Round,
                Locations = new LocationCollection()
            };

            foreach (var geoCoord in locations)
            {
                polygon.Locations.Add(geoCoord);
            }
            return polygon;
        }

        private void lbRutas_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (lbRutas.SelectedItem != null)
            {
                var Sel = (RutavenejecutadaDTOViewModel)lbRutas.SelectedItem;
                if (Sel.Tag != null)
                {
                    var Selppin = (Pushpin)Sel.Tag;
                    // Keeps the current zoom and only recentres the map; this is skipped while a
                    // pin click sets the selection.
                    if (selectPin)
                        map.SetView(Selppin.Location, map.ZoomLevel);
                }
            }
        }

        bool EventsSubscribed;
        /// <summary>
        /// Same once-only guard as the Loaded logic, so the handler cannot be added twice.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (EventsSubscribed)
                return;
            EventsSubscribed = true;
            this.Loaded += new RoutedEventHandler(uscRoutesManagement_Loaded);
        }
    }
}
