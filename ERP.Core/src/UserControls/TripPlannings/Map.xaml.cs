/*
 * Displays a map of trip planning pins whose view model controls them only through four callbacks
 * handed over at construction: add, remove, clear and a presence check. Pins are told apart by the
 * destination, plant and deposit ids of the PushPinItem in their data context. The map starts at
 * the view model's center at zoom level 8 and uses the view model's API key for its credentials.
 */
using ERP.Core.ViewModels.TripPlannings;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Maps.MapControl.WPF;
using ERP.Core.Components;

namespace ERP.Core.UserControls.TripPlannings;

/// <summary>
/// Lógica de interacción para Map.xaml
/// </summary>
public partial class Map : UserControl
{
    public Map()
    {
        // Runs first because MyMap, used below, is created by the markup.
        InitializeComponent();

        DataContext = new MapViewModel(
            _addMarker,
            _removeMarker,
            _clearMap,
            _hasPin
        );

        MyMap.Center = (DataContext as MapViewModel).Center;

        MyMap.SetView(MyMap.Center, 8);
        MyMap.CredentialsProvider = new ApplicationIdCredentialsProvider((DataContext as MapViewModel).ApiKey);
    }
    #region Events
    /// <summary>
    /// Adds a pushpin to map
    /// </summary>
    private void _addMarker(Pushpin pushpin, PushpinType pushpinType)
    {
        // Each PushpinType value needs a template resource named after it with a Pin suffix.
        ControlTemplate template = (ControlTemplate)Resources[$"{pushpinType.ToString()}Pin"];

        pushpin.Template = template;

        ToolTipService.SetToolTip(pushpin, new ToolTip()
        {
            Content = pushpin.DataContext,
            Style = Resources["ToolTipPin"] as Style
        });

        MyMap.Children.Add(pushpin);
    }

    /// <summary>
    /// Removes a pushpin from map
    /// </summary>
    private void _removeMarker(PushPinItem pushpinItem)
    {
        Pushpin pushpin = _getPin(pushpinItem);

        if (pushpin != null)
            MyMap.Children.Remove(pushpin);
    }

    /// <summary>
    /// Clears map of all pushpins
    /// </summary>
    private void _clearMap()
    {
        // Removes every child of the map, not only pushpins.
        MyMap.Children.Clear();
    }

    /// <summary>
    /// Checks if map already has pin
    /// </summary>
    private bool _hasPin(PushPinItem pushpinItem)
    {
        return _getPin(pushpinItem) != null;
    }

    private Pushpin _getPin(PushPinItem pushpinItem)
    {
        // Pins without a data context are skipped, and a pin counts as the same only when all
        // three ids match.
        Pushpin actualPushpin = MyMap
            .Children
            .OfType<Pushpin>()
            .Where(x => x.DataContext != null && (x.DataContext as PushPinItem).DestinationId == pushpinItem.DestinationId && (x.DataContext as PushPinItem).PlantId == pushpinItem.PlantId && (x.DataContext as PushPinItem).DepositId == pushpinItem.DepositId)
            .FirstOrDefault();

        return actualPushpin;
    }
    #endregion
}
