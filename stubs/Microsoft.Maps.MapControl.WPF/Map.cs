// Stand-in for the Bing Maps WPF control (Microsoft.Maps.MapControl.WPF, not on NuGet): plain WPF elements that hold the view, pins and shapes the parts place; no map tiles are drawn.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Microsoft.Maps.MapControl.WPF
{
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public override string ToString() => FormattableString.Invariant($"{Latitude},{Longitude}");
    }

    public class LocationCollection : ObservableCollection<Location>
    {
    }

    public abstract class CredentialsProvider
    {
    }

    /// <summary>Credentials given as a Bing Maps key.</summary>
    public class ApplicationIdCredentialsProvider : CredentialsProvider
    {
        public ApplicationIdCredentialsProvider(string applicationId)
        {
            ApplicationId = applicationId;
        }

        public string ApplicationId { get; }
    }

    /// <summary>The map: a panel of layers, pins and shapes, with the view's centre and zoom.</summary>
    public class Map : Grid
    {
        public static readonly DependencyProperty CenterProperty = DependencyProperty.Register(
            nameof(Center), typeof(Location), typeof(Map), new PropertyMetadata(null));

        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(
            nameof(ZoomLevel), typeof(double), typeof(Map), new PropertyMetadata(1.0));

        public Location Center
        {
            get => (Location)GetValue(CenterProperty);
            set => SetValue(CenterProperty, value);
        }

        public double ZoomLevel
        {
            get => (double)GetValue(ZoomLevelProperty);
            set => SetValue(ZoomLevelProperty, value);
        }

        public CredentialsProvider CredentialsProvider { get; set; }

        /// <summary>Centres the view on <paramref name="center"/> at <paramref name="zoomLevel"/>.</summary>
        public void SetView(Location center, double zoomLevel)
        {
            Center = center;
            ZoomLevel = zoomLevel;
        }
    }

    public class MapLayer : Canvas
    {
    }

    public class Pushpin : ContentControl
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register(
            nameof(Location), typeof(Location), typeof(Pushpin), new PropertyMetadata(null));

        public Location Location
        {
            get => (Location)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }
    }

    /// <summary>A shape through map locations; without a projection it has no geometry of its own.</summary>
    public abstract class MapShapeBase : Shape
    {
        public static readonly DependencyProperty LocationsProperty = DependencyProperty.Register(
            nameof(Locations), typeof(LocationCollection), typeof(MapShapeBase), new PropertyMetadata(null));

        public LocationCollection Locations
        {
            get => (LocationCollection)GetValue(LocationsProperty);
            set => SetValue(LocationsProperty, value);
        }

        protected override Geometry DefiningGeometry => Geometry.Empty;
    }

    public class MapPolyline : MapShapeBase
    {
    }

    public class MapPolygon : MapShapeBase
    {
    }
}
