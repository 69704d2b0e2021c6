/*
 * A WPF DataGrid that keeps a per-user column layout (order, width, visibility, header text) in
 * the MongoDB collection "DynaGrids", keyed by session UserId and the grid's Name. On the first
 * Loaded for which MongoManager.IsThereAnyMongo() is true, ReloadDynaGrid fetches the newest
 * stored layout, rebuilds Columns in stored order, appends unmatched columns at Auto width and
 * writes the layout back; with no stored layout it saves the current one instead. Unloaded and
 * ColumnReordered call SaveDynaGrid, which snapshots Columns into DynaGridTemplateDocument and
 * replaces the stored document by delete then insert. RestoreOriginalColumns returns to the
 * declared order kept in _originalColumns. Every column must implement IDynaGridColumn, as the
 * column subclasses below do.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using MongoDB.Driver;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System.Windows.Input;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Components;
using System.Configuration;
using ERP.Core.UserControls.StockCorrugatedSheets;
using MaterialDesignThemes.Wpf;
using ERP.Database;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.UserControls.Styles.Components.Grids
{
    public class DynaGrid : DataGrid
    {
        #region Public Properties

        /// <summary>
        /// Last snapshot built by SaveColumnState; UpdateMongoDocument writes it when called
        /// without an argument, and each save with a session replaces it with a new instance.
        /// </summary>
        public DynaGridTemplateDocument DynaGridTemplateDocument { get; set; }
        /// <summary>
        /// Invoked at the start of each Loaded handling, before any stored layout is applied, and
        /// still invoked when the Mongo check then returns early.
        /// </summary>
        public Action BeforeLoaded { get; set; }

        #endregion

        #region Private Property

        /// <summary>
        /// Column names in declared order, captured once by the first ReloadDynaGrid or
        /// RestoreOriginalColumns and never refreshed, so later layout changes do not alter it.
        /// </summary>
        private List<string> _originalColumns;

        #endregion

        #region Constructor

        /// <summary>
        /// The grid itself, handed to the view model that binds it (one way to source) as the provider
        /// of what the grid shows.
        /// </summary>
        public static readonly DependencyProperty DynaGridDataProviderProperty =
            DependencyProperty.Register(nameof(DynaGridDataProvider), typeof(object), typeof(DynaGrid));

        public object DynaGridDataProvider
        {
            get { return GetValue(DynaGridDataProviderProperty); }
            set { SetValue(DynaGridDataProviderProperty, value); }
        }

        public static readonly DependencyProperty BottomMarginProperty =
            DependencyProperty.Register(nameof(BottomMargin), typeof(double), typeof(DynaGrid));

        /// <summary>
        /// The room kept under the grid.
        /// </summary>
        public double BottomMargin
        {
            get { return (double)GetValue(BottomMarginProperty); }
            set { SetValue(BottomMarginProperty, value); }
        }

        public static readonly DependencyProperty FilterVisibleProperty =
            DependencyProperty.Register(nameof(FilterVisible), typeof(bool), typeof(DynaGrid));

        /// <summary>
        /// Whether the grid shows its filter row.
        /// </summary>
        public bool FilterVisible
        {
            get { return (bool)GetValue(FilterVisibleProperty); }
            set { SetValue(FilterVisibleProperty, value); }
        }

        /// <summary>
        /// Sorting is off and columns are not generated, so the grid holds only declared columns;
        /// these must implement IDynaGridColumn because saving casts each column to it.
        /// </summary>
        public DynaGrid() : base()
        {
            DynaGridDataProvider = this;
            CanUserResizeColumns = true;
            CanUserReorderColumns = true;
            CanUserSortColumns = false;
            AutoGenerateColumns = false;

            // Loaded detaches itself after a reload, while reorder and unload persist the layout
            // every time they fire.
            this.ColumnReordered += DynaGrid_ColumnReordered;
            this.Loaded += DynaGrid_Loaded;
            this.Unloaded += DynaGrid_Unloaded;
            this.MouseRightButtonDown += DynaGrid_MouseRightButtonDown;
        }

        private void DynaGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each right mouse press reaching the grid opens a new DynaGridSettings window bound
            // to this grid instance.
            WindowsManager.OpenWindow(new DynaGridSettings(this), "GRID SETTINGS");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Save Grid regulation
        /// </summary>
        private void DynaGrid_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded fires whenever the grid leaves the visual tree, so the layout is saved each
            // time its view is closed or swapped out.
            SaveDynaGrid();
        }

        /// <summary>
        /// Load Grid regulation
        /// </summary>
        private void DynaGrid_Loaded(object sender, RoutedEventArgs e)
        {
            BeforeLoaded?.Invoke();

            // Returning before the handler is removed keeps it subscribed, so a later Loaded tries
            // again once Mongo is reachable.
            if (!MongoManager.IsThereAnyMongo()) return;

            ReloadDynaGrid();

            // Removed only after a reload, so the stored layout is applied once per instance and
            // re-entering the tree does not rebuild the columns.
            this.Loaded -= DynaGrid_Loaded;
        }

        /// <summary>
        /// Save Grid regulation
        /// </summary>
        private void DynaGrid_ColumnReordered(object sender, DataGridColumnEventArgs e)
        {
            // Each drag-reorder is written to Mongo immediately, not only on unload.
            SaveDynaGrid();
        }

        /// <summary>
        /// Save columns settings...
        /// </summary>
        /// <param name="columns"></param>
        private void SaveColumnState(ObservableCollection<DataGridColumn> columns)
        {
            // With no session nothing is rebuilt, and the previous snapshot, if any, stays for
            // UpdateMongoDocument to write.
            if (SessionHandler.CurrentSession != null)
            {
                // A new document each save; its constructor stamps DateTime.Now, the value
                // GetLastGridConfiguration sorts by.
                DynaGridTemplateDocument = new DynaGridTemplateDocument();
                DynaGridTemplateDocument.DynaGridName = Name;
                DynaGridTemplateDocument.UserId = SessionHandler.CurrentSession.UserId;

                // The foreach casts each column to IDynaGridColumn, and sorting by DisplayIndex
                // makes the list follow on-screen order. Columns with a null Name are never stored
                // and so come back among the appended Auto-width columns on reload.
                foreach (IDynaGridColumn dynaColumn in columns.OrderBy(column => column.DisplayIndex))
                {
                    if (dynaColumn.Name != null)
                    {
                        var col = dynaColumn as DataGridColumn;

                        // ActualWidth is the rendered width, so an Auto or star width is stored as
                        // a plain number and restored later as a fixed pixel width.
                        DynaGridTemplateDocument.dynaGridColumns.Add(new DynaGridColumnDocument
                        {
                            Name = dynaColumn.Name,
                            Width = col.ActualWidth,
                            Position = col.DisplayIndex,
                            Translated = GetColumnHeaderTitle(col),
                            IsVisible = col.Visibility == Visibility.Visible
                        });
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Save in Mongo the current grid conguration by the Unique Column Identification
        /// </summary>
        public void SaveDynaGrid()
        {
            // Without Mongo no snapshot is taken either, so DynaGridTemplateDocument keeps its old
            // value.
            if (!MongoManager.IsThereAnyMongo()) return;

            SaveColumnState(Columns);

            UpdateMongoDocument();
        }

        /// <summary>
        /// Executes in Mongo an indentification easurement
        /// </summary>
        /// <param name="dynaGridTemplateDocument"></param>
        public void UpdateMongoDocument(DynaGridTemplateDocument dynaGridTemplateDocument = null)
        {
            // Falls back to the instance snapshot; with none, or with an empty column list,
            // nothing is written, so an empty grid never replaces a stored layout.
            if (dynaGridTemplateDocument == null) dynaGridTemplateDocument = DynaGridTemplateDocument;
            if (dynaGridTemplateDocument == null) return;
            if (!dynaGridTemplateDocument.dynaGridColumns.Any()) return;

            // The "Mongo" connection string is read and a new client built on every call.
            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase("Jalvovik_Data");

            var collection = database.GetCollection<DynaGridTemplateDocument>("DynaGrids");

            // Delete current
            collection.DeleteOne(x => x.UserId == dynaGridTemplateDocument.UserId && x.DynaGridName == dynaGridTemplateDocument.DynaGridName);
            // Save current
            collection.InsertOne(dynaGridTemplateDocument);
        }

        /// <summary>
        /// Gets the configuration of a dynaGrid throug an identifier and a userId
        /// </summary>
        /// <returns></returns>
        public DynaGridTemplateDocument GetLastGridConfiguration()
        {
            // Same database and collection as UpdateMongoDocument, opened afresh for each lookup.
            var client = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
            var database = client.GetDatabase("Jalvovik_Data");

            var collection = database.GetCollection<DynaGridTemplateDocument>("DynaGrids");

            // Without a session there is no stored layout to look up. The newest DateTime wins when
            // several documents match. Grids sharing a Name share one layout per user.
            if (SessionHandler.CurrentSession == null) return null;
            var lastUpdate = collection.Find(x => x.UserId == SessionHandler.CurrentSession.UserId && x.DynaGridName == Name).SortByDescending(x => x.DateTime).FirstOrDefault();

            return lastUpdate;
        }

        /// <summary>
        /// Loads grid configured
        /// </summary>
        public void ReloadDynaGrid()
        {
            // Can apply the change on the grid...
            if (_originalColumns == null) _originalColumns = Columns.Select(x => (x as IDynaGridColumn).Name).ToList();

            // Null here means no matching document, as FirstOrDefault returns null on an empty
            // result.
            var userGridTemplate = GetLastGridConfiguration();

            // If there isn't any configuration, save the current one.
            if (userGridTemplate == null)
            {
                // The declared layout is stored as is and the columns are left untouched.
                SaveDynaGrid();
                return;
            }

            // Order the query based in the user's selection order...
            userGridTemplate.dynaGridColumns = new ObservableCollection<DynaGridColumnDocument>(userGridTemplate.dynaGridColumns.OrderBy(x => x.Position));

            // Eliminate disabled columns (hidden...)
            var realControlCurrentColumns = new List<IDynaGridColumn>();

            // Iterates a copy because Columns is cleared below. Only a column whose header is a
            // Grid with Visibility Collapsed is left out; it is not re-added after the clear, so
            // it disappears from this grid and from what RestoreOriginalColumns can find later.
            foreach (DataGridColumn col in Columns.ToList())
            {
                bool hideItem = false;

                if (col.Header != null)
                {
                    // Has a control
                    if (col.Header is Grid)
                    {
                         var gridHeader = col.Header as Grid;

                        if (gridHeader.Visibility == Visibility.Collapsed)
                        {
                            hideItem = true;
                        }
                    }
                }
                
                if (hideItem == false)
                {
                    realControlCurrentColumns.Add(col as IDynaGridColumn);
                }
            }

            // Clear the listview for resetting the properties and recreate all columns 
            Columns.Clear();

            // Fetch the new properties user has and add the columns with the same properties so user does not lose its template...

            foreach (var dynaGridColumnDocument in userGridTemplate.dynaGridColumns.OrderBy(x => x.Position).ToList())
            {
                // Search for the real column...
                var currentDataGridColumn = realControlCurrentColumns.FirstOrDefault(x => x.Name == dynaGridColumnDocument.Name);

                // Stored entries whose Name matches no remaining column are skipped; because the
                // match is removed below, a duplicated stored name finds nothing the second time.
                // Example: stored A (0), C (1) with live A, B, C gives A, C, then B appended at
                // Auto width.
                if (currentDataGridColumn != null)
                {
                    // Header text is refreshed from the live column, so the stored Translated
                    // follows the current header, not the saved one.
                    dynaGridColumnDocument.Translated = GetColumnHeaderTitle(currentDataGridColumn as DataGridColumn);
                    (currentDataGridColumn as DataGridColumn).Width = dynaGridColumnDocument.Width;
                    // The double converts to a pixel DataGridLength; InitialWidth records the same
                    // restored value on the column.
                    currentDataGridColumn.InitialWidth = dynaGridColumnDocument.Width;
                    (currentDataGridColumn as DataGridColumn).Visibility = dynaGridColumnDocument.IsVisible ? Visibility.Visible : Visibility.Collapsed;

                    Columns.Add(currentDataGridColumn as DataGridColumn);

                    // Removing the match leaves only columns with no stored entry for the loop
                    // below.
                    realControlCurrentColumns.Remove(currentDataGridColumn);
                }
            }

            // Add none ordered columns yet
            foreach (DataGridColumn col in realControlCurrentColumns.ToList())
            {
                // Unmatched columns get Auto width; they are not added to userGridTemplate, so the
                // stored layout gains them only at the next SaveDynaGrid.
                col.Width = new DataGridLength(1, DataGridLengthUnitType.Auto);
                Columns.Add(col);
            }

            // Writes back the loaded document with refreshed Translated values and its original
            // DateTime.
            UpdateMongoDocument(userGridTemplate);
        }

        /// <summary>
        /// Returns column header as a string
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public string GetColumnHeaderTitle(DataGridColumn column)
        {
            // Header forms are tried in order and the first match wins; a Button is also a
            // ContentControl, so one whose content is neither TextBlock nor Run reaches the last
            // check and returns null.
            if (column.Header is string stringValue)
            {
                return stringValue;
            }

            if (column.Header is TextBlock txtBlock)
            {
                return txtBlock.Text;
            }

            if (column.Header is Button button)
            {
                if (button.Content is TextBlock textBlock)
                {
                    return textBlock.Text;
                }
                else if (button.Content is Run run)
                {
                    return run.Text;
                }
            }

            // Uses the first Button child whose content is a TextBlock or Run; other children and
            // buttons with other content are passed over.
            if (column.Header is Grid)
            {
                var gridHeader = column.Header as Grid;

                foreach (var kid in gridHeader.Children)
                {
                    if (kid is Button)
                    {
                        var contentValueButton = kid as Button;

                        if (contentValueButton.Content is TextBlock textBlock)
                        {
                            return textBlock.Text;
                        }
                        else if (contentValueButton.Content is Run run)
                        {
                            return run.Text;
                        }
                    }
                }
            }

            if (column.Header is ContentControl content)
            {
                if (content.Content is TextBlock textBlock)
                {
                    return textBlock.Text;
                }
            }

            // Any other header shape yields null, which SaveColumnState stores as Translated.
            return null;
        }

        /// <summary>
        /// Set column header title as specified.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="value"></param>
        public void SetColumnHeaderTitle(DataGridColumn column, string value)
        {
            // Only string headers and ContentControl headers holding a TextBlock change;
            // TextBlock, Grid and other headers are left as they were with no error.
            if (column.Header is string stringValue)
            {
                column.Header = value;
            }

            if (column.Header is ContentControl content)
            {
                if (content.Content is TextBlock textBlock)
                {
                    textBlock.Text = value;
                }
            }
        }

        /// <summary>
        /// Uses _originalColumns, filled with the declared order by the first ReloadDynaGrid or,
        /// if that never ran, here.
        /// </summary>
        public async Task RestoreOriginalColumns()
        {
            if (_originalColumns == null) _originalColumns = Columns.Select(x => (x as IDynaGridColumn).Name).ToList();
            // Snapshot taken before clearing, because restoration can only reuse column objects
            // still in the grid.
            var currentDataGridColumns = Columns.ToList();
            
            // Clear the listview for resetting the properties and recreate all columns 
            Columns.Clear();

            // Add original columns (ordered).
            foreach (var columnName in _originalColumns)
            {
                // Names no longer present are skipped, and current columns absent from
                // _originalColumns are dropped from the grid.
                var currentDataGridColumn = currentDataGridColumns.Where(x => (x as IDynaGridColumn).Name == columnName).FirstOrDefault();

                if (currentDataGridColumn != null)
                {
                    // Every restored column becomes visible at Auto width, discarding the user's
                    // widths and hidden state.
                    currentDataGridColumn.Visibility = Visibility.Visible;
                    currentDataGridColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Auto);

                    Columns.Add(currentDataGridColumn);
                }
            }

            // The restored order is persisted right away, replacing the user's stored layout.
            SaveDynaGrid();
        }

        #endregion
    }

    /// <summary>
    /// Column subclasses that add Name, Translated and InitialWidth; DataGridColumn has no Name of
    /// its own, and DynaGrid matches stored entries to columns by this Name.
    /// </summary>
    internal class DynaGridTemplateColumn : DataGridTemplateColumn, IDynaGridColumn
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        public double InitialWidth { get; set; }
    }

    internal class DynaGridCheckBoxColumn : DataGridCheckBoxColumn, IDynaGridColumn
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        public double InitialWidth { get; set; }

        public DynaGridCheckBoxColumn() : base()
        {
            // Styles come from application resources; FindResource throws when a key is absent, so
            // these Material Design resources must be merged before a column is created.
            ElementStyle = Application.Current.FindResource("MaterialDesignDataGridCheckBoxColumnStyle") as Style;
            EditingElementStyle = Application.Current.FindResource("MaterialDesignDataGridCheckBoxColumnEditingStyle") as Style;
        }
    }

    internal class DynaGridTextColumn : MaterialDesignThemes.Wpf.DataGridTextColumn, IDynaGridColumn
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        public double InitialWidth { get; set; }
    }

    internal class DynaGridComboBoxColumn : MaterialDesignThemes.Wpf.DataGridComboBoxColumn, IDynaGridColumn
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        public double InitialWidth { get; set; }
    }

    internal class DynaGridHyperlinkColumn : DataGridHyperlinkColumn, IDynaGridColumn
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        public double InitialWidth { get; set; }
    }

    /// <summary>
    /// Ignoring extra elements lets stored fields with no matching member, such as Mongo's _id, be
    /// skipped on read.
    /// </summary>
    [BsonIgnoreExtraElements]
    public class DynaGridTemplateDocument
    {
        public int UserId { get; set; }
        public string DynaGridName { get; set; }
        /// <summary>
        /// Local time at construction; the newest value picks the layout when several documents
        /// match.
        /// </summary>
        public DateTime DateTime { get; set; }
        /// <summary>
        /// The camel-case member name is also the element name in the stored document.
        /// </summary>
        public ObservableCollection<DynaGridColumnDocument> dynaGridColumns { get; set; }

        public DynaGridTemplateDocument()
        {
            dynaGridColumns = new ObservableCollection<DynaGridColumnDocument>();
            DateTime = DateTime.Now;
        }
    }

    public class DynaGridColumnDocument
    {
        public string Name { get; set; }
        public string Translated { get; set; }
        /// <summary>
        /// DisplayIndex at save time; ReloadDynaGrid orders entries by it.
        /// </summary>
        public int Position { get; set; }
        public double Width { get; set; }
        public bool IsVisible { get; set; }

        public DynaGridColumnDocument()
        {
            // Defaults to visible, so a stored entry missing this field deserializes as visible.
            IsVisible = true;
        }
    }
}
