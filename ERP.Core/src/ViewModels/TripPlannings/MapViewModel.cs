/*
 * Looks up map coordinates for delivery and trip destinations through the Bing Maps REST Locations
 * service and pins them on a map, through callbacks supplied by whoever builds the view-model.
 * Delivery items and trip rows are first turned into PushPinItem values, marked unplanned or
 * planned respectively. AddToMap then stops early when no API key is configured or the caller
 * reports the pin as already shown, geocodes the address, and hands a Pushpin to the add callback.
 * The search tries the full city-and-address text first and falls back to the city alone. The
 * small classes at the end mirror only the part of the JSON response that is read.
 */
using Humanizer;
using Microsoft.Maps.MapControl.WPF;
using Newtonsoft.Json;
using System.Data;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Database.Views;
using System.Net.Http;
using System.Linq;

namespace ERP.Core.ViewModels.TripPlannings
{
    public class MapViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Built from the settings the first time Center is read and cached afterwards, so later
        /// changes to those settings do not move the center.
        /// </summary>
        Location _center;

        #endregion
        #region Public ConstValues

        public ushort Zoom => 8;

        #endregion
        #region Public properties

        /// <summary>
        /// A null or empty key turns map work off; ClearMap, AddToMap and the single-item
        /// RemoveFromMap all check this before touching the callbacks.
        /// </summary>
        public bool HasMap => !string.IsNullOrEmpty(ApiKey);
        public string ApiKey => AppSettings.GetValue("Trips.MapKey");

        public double CenterLatitude => AppSettings.GetValue<double>("Trips.CenterLatitude");
        public double CenterLongitude => AppSettings.GetValue<double>("Trips.CenterLongitude");

        public Location Center
        {
            get
            {
                if (_center == null)
                {
                    _center = new Location(CenterLatitude, CenterLongitude);
                }
                return _center;
            }
        }

        /// <summary>
        /// The view-model holds no map control itself, and every marker change goes through these
        /// delegates passed to the constructor. What counts as a duplicate pin is decided entirely
        /// by the _hasPin callback.
        /// </summary>
        private Action<Pushpin, PushpinType> _addMarker { get; set; }
        private Action<PushPinItem> _removeMarker { get; set; }
        private Action _clearMap { get; set; }
        private Func<PushPinItem, bool> _hasPin { get; set; }


        #endregion
        public MapViewModel(
            Action<Pushpin, PushpinType> addMarker,
            Action<PushPinItem> removeMarker,
            Action clearMap,
            Func<PushPinItem, bool> hasPin
            ) : base(true)
        {
            _addMarker = addMarker;
            _removeMarker = removeMarker;
            _clearMap = clearMap;
            _hasPin = hasPin;
        }

        public void ClearMap()
        {
            if (HasMap)
            {
                _clearMap();
            }
        }

        public PushPinItem GetPushPinItem(DeliveryItem deliveryItem)
        {
            return new PushPinItem
            {
                IsPlanned = false,
                DepositId = deliveryItem.DepositId,
                DestinationId = deliveryItem.DestinationId,
                PlantId = deliveryItem.PlantId,
                City = deliveryItem.DestinationCity,
                Address = deliveryItem.DestinationAddress,
                Description = deliveryItem.DestinationName
            };
        }

        /// <summary>
        /// Trip rows supply HolderDepositId as the deposit, which affects the PushpinType chosen
        /// later.
        /// </summary>
        public PushPinItem GetPushPinItem(TripRowItem tripRowItem)
        {
            return new PushPinItem
            {
                IsPlanned = true,
                DepositId = tripRowItem.HolderDepositId,
                DestinationId = tripRowItem.DestinationId,
                PlantId = tripRowItem.PlantId,
                City = tripRowItem.DestinationCity,
                Address = tripRowItem.DestinationAddress,
                Description = tripRowItem.DestinationName
            };
        }

        /// <summary>
        /// Items are geocoded one after another, each awaited, so n items can cost up to 2n web
        /// requests.
        /// </summary>
        public async Task AddToMap(IEnumerable<DeliveryItem> deliveryItems)
        {
            foreach (var deliveryItem in deliveryItems)
            {
                await AddToMap(GetPushPinItem(deliveryItem));
            }
        }

        public async Task AddToMap(IEnumerable<TripRowItem> tripRowItems)
        {
            foreach (var tripRowItem in tripRowItems) 
            {
                await AddToMap(GetPushPinItem(tripRowItem));
            }
        }

        public async Task AddToMap(DeliveryItem deliveryItem)
        {
            await AddToMap(GetPushPinItem(deliveryItem));
        }

        public async Task AddToMap(TripRowItem tripRowItem)
        {
            await AddToMap(GetPushPinItem(tripRowItem));
        }

        public async Task AddToMap(PushPinItem pushPinItem)
        {
            if (!HasMap)
            {
                return;
            }

            // Checked before geocoding so that a pin already on the map costs no web request.
            if (_hasPin(pushPinItem))
            {
                return;
            }

            Location coordinates = await _getCoordinatesFromAddress(pushPinItem.Address, pushPinItem.City);

            // When neither the full address nor the city alone yields a match, the item is simply
            // not shown.
            if (coordinates == null)
            {
                return;
            }

            _setPin(coordinates, pushPinItem);
        }

        public void RemoveFromMap(DeliveryItem deliveryItem)
        {
            RemoveFromMap(GetPushPinItem(deliveryItem));
        }

        public void RemoveFromMap(TripRowItem tripRowItem)
        {
            RemoveFromMap(GetPushPinItem(tripRowItem));
        }

        public void RemoveFromMap(PushPinItem pushPinItem)
        {
            if (HasMap)
            {
                _removeMarker(pushPinItem);
            }
        }

        public void RemoveFromMap(IEnumerable<DeliveryItem> deliveryItems)
        {
            foreach (var deliveryItem in deliveryItems)
            {
                _removeMarker(GetPushPinItem(deliveryItem));
            }
        }

        private void _setPin(Location position, PushPinItem dataContext)
        {
            var pin = new Pushpin
            {
                Location = position,
                DataContext = dataContext
            };

            // The pin type is passed separately and comes from which id is set on the item.
            _addMarker(pin, dataContext.PushpinType);
        }

        private async Task<Location> _getCoordinatesFromAddress(string address, string city)
        {
            // For example, city "Springfield" and address "Main St 1" give the query "Springfield
            // Main St 1".
            string searchExpression = $"{city} {address}";
            Location coordinatedFound = await _performCall(searchExpression);

            if (coordinatedFound == null)
            {
                // Second attempt with the city alone, so an address the service cannot resolve
                // still lands in the right town.
                coordinatedFound = await _performCall(city);
            }

            return coordinatedFound;
        }

        private async Task<Location> _performCall(string searchExpression)
        {
            // A null search becomes an empty query, and the text is percent-encoded so spaces and
            // symbols survive the query string.
            string url = $"https://dev.virtualearth.net/REST/v1/Locations?q={Uri.EscapeDataString(searchExpression ?? string.Empty)}&key={ApiKey}";
            using (HttpClient client = new HttpClient())
            {
                // GetStringAsync throws on a non-success status, and that exception propagates out
                // through AddToMap to its caller.
                string result = await client.GetStringAsync(url);

                var bingMapsResult = JsonConvert.DeserializeObject<BingMapsResult>(result);

                // Only the first resource of the first set is used, and its coordinates are read
                // as [latitude, longitude].
                if(bingMapsResult.ResourceSets.Any() && bingMapsResult.ResourceSets[0].Resources.Any())
                {
                    var coordinates = bingMapsResult.ResourceSets[0].Resources[0].Point.Coordinates;
                    double latitude = coordinates[0];
                    double longitude = coordinates[1];

                    return new Location(latitude, longitude);
                }
            }

            return null;
        }
    }

    public class PushPinItem
    {
        public PushpinType PushpinType
        {
            get
            {
                // Ids are checked in priority order: deposit, then destination, then plant. For
                // example, DepositId null, DestinationId 0 and PlantId 5 gives Plant, and if
                // IsNullOrZero is true for all three, the result is Warehouse.
                return
                    !DepositId.IsNullOrZero()
                    ? PushpinType.Deposit
                    : (!DestinationId.IsNullOrZero()
                        ? PushpinType.Destination
                        : (!PlantId.IsNullOrZero()
                            ? PushpinType.Plant
                            : PushpinType.Warehouse));
            }
        }

        public int? DepositId { get; set; }
        public int? DestinationId { get; set; }
        public int? PlantId { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string Description { get; set; }
        public bool IsPlanned { get; set; }
    }

    /// <summary>
    /// Deserialization target holding only the response fields this code reads; StatusCode and
    /// StatusDescription are not checked.
    /// </summary>
    public class BingMapsResult
    {
        public string StatusCode { get; set; }
        public string StatusDescription { get; set; }
        public List<ResourceSet> ResourceSets { get; set; }
    }

    public class ResourceSet
    {
        public int EstimatedTotal { get; set; }
        public List<Resource> Resources { get; set; }
    }

    public class Resource
    {
        public string Name { get; set; }
        public Point Point { get; set; }
    }

    public class Point
    {
        public List<double> Coordinates { get; set; }
    }
}
