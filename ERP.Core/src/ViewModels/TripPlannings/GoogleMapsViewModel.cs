using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain.Components;
using Microsoft.Web.WebView2.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// The trip planning map shown in a web view: a Google map (key in the "Trips.MapKey" setting)
    /// with a marker at the destination of each delivery picked (unplanned) and of each trip row
    /// (planned). Without a key no map is shown.
    /// </summary>
    public class GoogleMapsViewModel : BaseViewModel
    {
        private readonly WebView2 _webView;

        // Delivery markers are keyed "D<delivery id>", trip row markers "T<trip row id>".
        private readonly Dictionary<string, PushPinItem> _markers = new Dictionary<string, PushPinItem>();

        public string ApiKey => AppSettings.GetValue("Trips.MapKey");

        public bool HasMap => !string.IsNullOrEmpty(ApiKey);

        public GoogleMapsViewModel(WebView2 webView) : base(true)
        {
            _webView = webView;
        }

        public Task AddMarker(DeliveryItem deliveryItem)
        {
            _markers["D" + deliveryItem.Id] = new PushPinItem
            {
                IsPlanned = false,
                DestinationId = deliveryItem.DestinationId,
                Address = deliveryItem.DestinationAddress,
                City = deliveryItem.DestinationCity,
                Description = deliveryItem.DestinationName
            };
            return Render();
        }

        public Task AddMarker(TripRowItem tripRowItem)
        {
            _markers["T" + tripRowItem.Id] = new PushPinItem
            {
                IsPlanned = true,
                DestinationId = tripRowItem.DestinationId,
                Address = tripRowItem.DestinationAddress,
                City = tripRowItem.DestinationCity,
                Description = tripRowItem.DestinationName
            };
            return Render();
        }

        /// <summary>
        /// Takes off the marker of a delivery (by its id).
        /// </summary>
        public void RemoveMarker(int deliveryId)
        {
            if (_markers.Remove("D" + deliveryId))
                _ = Render();
        }

        public void DeleteMarkers()
        {
            _markers.Clear();
            _ = Render();
        }

        /// <summary>
        /// Shows the map again with the markers held, each placed by geocoding its address.
        /// </summary>
        private async Task Render()
        {
            if (!HasMap || _webView == null)
                return;

            await _webView.EnsureCoreWebView2Async();

            var pins = JsonSerializer.Serialize(_markers.Values.Select(x => new
            {
                address = string.Join(", ", new[] { x.Address, x.City }.Where(y => !string.IsNullOrWhiteSpace(y))),
                title = x.Description ?? string.Empty,
                planned = x.IsPlanned
            }));

            var html = "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><style>html,body,#map{height:100%;margin:0}</style></head><body><div id=\"map\"></div><script>"
                     + "var pins=" + pins + ";"
                     + "function initMap(){var map=new google.maps.Map(document.getElementById('map'),{zoom:8,center:{lat:" + AppSettings.GetValue<double>("Trips.CenterLatitude").ToString(System.Globalization.CultureInfo.InvariantCulture)
                     + ",lng:" + AppSettings.GetValue<double>("Trips.CenterLongitude").ToString(System.Globalization.CultureInfo.InvariantCulture) + "}});"
                     + "var geocoder=new google.maps.Geocoder();pins.forEach(function(p){geocoder.geocode({address:p.address},function(r,s){if(s==='OK'){new google.maps.Marker({map:map,position:r[0].geometry.location,title:p.title,"
                     + "icon:p.planned?'https://maps.google.com/mapfiles/ms/icons/green-dot.png':'https://maps.google.com/mapfiles/ms/icons/red-dot.png'});}});});}"
                     + "</script><script async src=\"https://maps.googleapis.com/maps/api/js?key=" + System.Uri.EscapeDataString(ApiKey) + "&callback=initMap\"></script></body></html>";

            _webView.NavigateToString(html);
        }
    }
}
