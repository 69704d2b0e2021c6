/*
 * Shows the trip planning screen with trips and deliveries side by side. When
 * CustomizedCode.IsElrorio() is true and a Mongo store is available, it also remembers each user's
 * column widths in a MongoDB collection. The widths are read once, when the grid first loads with
 * Mongo available, and written each time the grid unloads. Each save deletes one stored document
 * for the user and inserts a new one stamped with the current time, and loading takes the user's
 * newest document.
 */
using ERP.Core.Components;
using ERP.Core.UserControls.TripPlannings.Sections;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Services;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings;
/// <summary>
/// Interaction logic for TripPlannings.xaml
/// </summary>
public partial class TripPlannings : UserControl
{
    public TripPlannings()
    {
        DataContext = new TripPlanningsViewModel();

        InitializeComponent();

        if (CustomizedCode.IsElrorio())
        {
            ContentGrid.Loaded += OnContentGridLoaded;
            ContentGrid.Unloaded += OnContentGridUnloaded;
        }
    }

    #region Events
    private void OnContentGridLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        if (!MongoManager.IsThereAnyMongo())
            return;

        _reloadTripPlannings();

        // The handler unsubscribes only after a load with Mongo available, so the early return
        // above leaves the restore to the next Loaded event; a missing saved document still counts
        // as done.
        ContentGrid.Loaded -= OnContentGridLoaded;
    }

    private void OnContentGridUnloaded(object sender, System.Windows.RoutedEventArgs e)
    {
        if (!MongoManager.IsThereAnyMongo())
            return;

        // _save has no await inside, so its whole body runs before this handler returns.
        _save();
    }
    #endregion

    #region Methods
    private void _reloadTripPlannings()
    {
        TripPlanningsTemplateDocument tripPlanningsTemplateDocument = _getLastGridConfiguration();

        if (tripPlanningsTemplateDocument == null)
            return;

        // Column 0 holds trips and column 1 deliveries; a saved Value of 2 with GridUnitType Star
        // restores as a 2* width.
        ContentGrid.ColumnDefinitions[0].Width = new System.Windows.GridLength(tripPlanningsTemplateDocument.Trips.Value, tripPlanningsTemplateDocument.Trips.GridUnitType);
        ContentGrid.ColumnDefinitions[1].Width = new System.Windows.GridLength(tripPlanningsTemplateDocument.Deliveries.Value, tripPlanningsTemplateDocument.Deliveries.GridUnitType);
    }

    /// <summary>
    /// Returns last grid configuration by trip plannings
    /// </summary>
    private TripPlanningsTemplateDocument _getLastGridConfiguration()
    {
        MongoClient client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
        IMongoDatabase database = client.GetDatabase("Jalvovik_Data");
        var collection = database.GetCollection<TripPlanningsTemplateDocument>("TripPlannings");
        // When the user has more than one stored document, the one with the newest DateTime is
        // used.
        var document = collection.Find(x => x.UserId == ERP.Domain.Components.SessionHandler.CurrentSession.UserId).SortByDescending(x => x.DateTime).FirstOrDefault();

        return document;
    }

    private async System.Threading.Tasks.Task _save()
    {
        MongoClient client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
        IMongoDatabase database = client.GetDatabase("Jalvovik_Data");
        var collection = database.GetCollection<TripPlanningsTemplateDocument>("TripPlannings");

        // Without a session, the layout is stored under user id 0.
        int userId = ERP.Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0;

        //Remove last document
        collection.DeleteOne(x => x.UserId == userId);

        collection.InsertOne(new TripPlanningsTemplateDocument()
        {
            UserId = userId,
            Trips = new TripPlanningGridTemplateDocument()
            {
                GridUnitType = ContentGrid.ColumnDefinitions[0].Width.GridUnitType,
                Value = ContentGrid.ColumnDefinitions[0].Width.Value
            },
            Deliveries = new TripPlanningGridTemplateDocument()
            {
                GridUnitType = ContentGrid.ColumnDefinitions[1].Width.GridUnitType,
                Value = ContentGrid.ColumnDefinitions[1].Width.Value
            }
        });
    }
    #endregion
}

/// <summary>
/// Lets stored documents carry fields this class lacks, such as MongoDB's _id, without failing
/// deserialization.
/// </summary>
[BsonIgnoreExtraElements]
public class TripPlanningsTemplateDocument
{
    public int UserId { get; set; }
    public DateTime DateTime { get; set; }
    public TripPlanningGridTemplateDocument Trips { get; set; }
    public TripPlanningGridTemplateDocument Deliveries { get; set; }

    public TripPlanningsTemplateDocument()
    {
        // Stamps the creation time; on a document read back, the stored value then replaces it.
        DateTime = DateTime.Now;
    }
}

public class TripPlanningGridTemplateDocument
{
    public GridUnitType GridUnitType { get; set; }
    public double Value { get; set; }
}
