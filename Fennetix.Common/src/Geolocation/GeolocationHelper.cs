using System;
using System.Globalization;

namespace Fennetix.Common.Geolocation
{
    public class SimpleCoordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    /// <summary>
    /// Coordinates kept as text: "latitude;longitude" in invariant culture (the comma is left free
    /// for decimals written the other way, which the callers normalise).
    /// </summary>
    public static class GeolocationHelper
    {
        public static string GeocoordinateToString(double latitude, double longitude)
        {
            return latitude.ToString(CultureInfo.InvariantCulture) + ";" + longitude.ToString(CultureInfo.InvariantCulture);
        }

        public static SimpleCoordinate StringToSimpleCoordinate(string coordinates)
        {
            var parts = coordinates.Split(';');
            if (parts.Length != 2)
            {
                throw new FormatException($"'{coordinates}' is not a 'latitude;longitude' pair.");
            }
            return new SimpleCoordinate
            {
                Latitude = double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                Longitude = double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture),
            };
        }
    }

    public static class GoogleGeolocationHelper
    {
        /// <summary>
        /// Address of a static map image of the given size centred and marked on the coordinates.
        /// </summary>
        public static string GetGoogleMapsStaticImageURL(string coordinates, int width, int height)
        {
            string position = Uri.EscapeDataString(coordinates);
            return $"https://maps.googleapis.com/maps/api/staticmap?center={position}&zoom=16&size={width}x{height}&markers={position}";
        }
    }
}
