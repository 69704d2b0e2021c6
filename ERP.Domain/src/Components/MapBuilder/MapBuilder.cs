/*
 * Renders a deposit floor map as a WPF control by reading one Excel sheet through OLE DB; each
 * non-empty cell holds a location code, and cells sharing a code merge into one clickable button
 * on a grid of 20-pixel cells. Setting TemplatePath, DepositCode or SelectedGroup rebuilds the
 * whole map: the workbook is opened, the sheet named after the deposit and optional group is read,
 * and LocationButtons is refilled keyed by code. Callers then push occupancy data through
 * UpdateStorages, which swaps each button's DataContext so the template bindings show fill and
 * labels. LightUpLocation fades in every other button so one location stands out.
 */
namespace ERP.Domain.Components.MapBuilder
{
    using System;
    using System.Collections.Generic;
    using System.Data.OleDb;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;

    /// <summary>
    /// Builds a deposit map from a spreadsheet template.
    /// </summary>
    public class MapBuilder : ContentControl
    {
        #region Fields

        /// <summary>
        /// TemplatePath Property.
        /// </summary>
        public static readonly DependencyProperty TemplatePathProperty =
            DependencyProperty.RegisterAttached("TemplatePath", typeof(string), typeof(MapBuilder), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// DepositCode Property.
        /// </summary>
        public static readonly DependencyProperty DepositCodeProperty =
            DependencyProperty.RegisterAttached("DepositCode", typeof(string), typeof(MapBuilder), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Command Property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(System.Windows.Input.ICommand), typeof(MapBuilder), new PropertyMetadata(OnPropertyChanged));

        //Proveedores OLEDB a probar en orden.
        private static readonly string[] _oleDbProviders =
        {
            "Microsoft.ACE.OLEDB.16.0",
            "Microsoft.ACE.OLEDB.12.0",
            "Microsoft.Jet.OLEDB.4.0"
        };

        /// <summary>
        /// Group
        /// </summary>
        public string _selectedGroup;

        /// <summary>
        /// Location Buttons
        /// </summary>
        private Dictionary<string, Button> _locationButtons;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapBuilder" /> class.
        /// </summary>
        public MapBuilder()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// On Property Changed.
        /// </summary>
        /// <param name="d">d.</param>
        /// <param name="e">e.</param>
        static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Reached when either dependency property changes, including through bindings, and
            // forwards the new value to the CLR setter so the map is rebuilt. Because that setter
            // calls SetValue with the same value, WPF raises no second callback. A CLR-side set
            // still runs _buildMap twice: once from here and once in the setter. Command changes
            // match neither name, so buttons already built keep the earlier command until the next
            // rebuild.
            if (e.Property.Name == "TemplatePath")
            {
                (d as MapBuilder).TemplatePath = e.NewValue?.ToString();
            }
            if (e.Property.Name == "DepositCode")
            {
                (d as MapBuilder).DepositCode = e.NewValue?.ToString();
            }
        }

        /// <summary>
        /// Template Path
        /// </summary>
        public string TemplatePath
        {
            get { return GetValue(TemplatePathProperty)?.ToString(); }
            set
            {
                SetValue(TemplatePathProperty, value);
                // Rebuilds even when the value is unchanged, because the rebuild runs in the
                // setter and not only in the change callback.
                _buildMap();
            }
        }

        /// <summary>
        /// DepositCode.
        /// </summary>
        public string DepositCode
        {
            get { return GetValue(DepositCodeProperty)?.ToString(); }
            set
            {
                SetValue(DepositCodeProperty, value);
                _buildMap();
            }
        }

        /// <summary>
        /// Group.
        /// </summary>
        public string SelectedGroup
        {
            get { return _selectedGroup; }
            set 
            {
                // The equality check avoids a rebuild when the same group is assigned again.
                // Writing the public _selectedGroup field directly skips both the rebuild and the
                // UpdateLocations call.
                if (_selectedGroup != value)
                {
                    _selectedGroup = value;
                    _buildMap();
                    // UpdateLocations is invoked without a null check, so it must be assigned
                    // before the group ever changes. The returned Task is not awaited, and it runs
                    // after the new buttons exist, so a handler that calls UpdateStorages targets
                    // the rebuilt map.
                    UpdateLocations();
                } 
            }
        }

        /// <summary>
        /// Command
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get { return GetValue(CommandProperty) as System.Windows.Input.ICommand; }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// LocationButtons.
        /// </summary>
        public Dictionary<string, Button> LocationButtons
        {
            get
            {
                // Created lazily so _buildMap and the update methods can use the map before any
                // build has run.
                if (_locationButtons == null)
                {
                    _locationButtons = new Dictionary<string, Button>();
                }
                return _locationButtons;
            }
        }

        /// <summary>
        /// Set by the owner. SelectedGroup calls it after each group change to reload occupancy for
        /// the newly built buttons.
        /// </summary>
        public Func<System.Threading.Tasks.Task> UpdateLocations { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Refresh.
        /// </summary>
        /// <param name="depositCode">depositCode.</param>
        public void Refresh(string depositCode)
        {
            // Always triggers a full rebuild through the DepositCode setter, even when the code is
            // unchanged, so it can reload a template whose sheet content changed.
            DepositCode = depositCode;
        }

        /// <summary>
        /// Open Template Connection
        /// </summary>
        private OleDbConnection _openTemplateConnection()
        {
            Exception lastException = null;

            // Tries the providers in array order and returns the first connection that opens. The
            // caller owns it and must dispose it. A connection that fails to open is disposed
            // before the next provider is tried.
            foreach (var provider in _oleDbProviders)
            {
                // HDR=Yes makes the provider treat the sheet's first row as column headers. The
                // first spreadsheet row is therefore never returned as data, and data row 0 is the
                // second sheet row.
                var conn = new OleDbConnection($"Provider={provider};Data Source={TemplatePath};Extended Properties='Excel 8.0;HDR=Yes;'");
                try
                {
                    conn.Open();
                    return conn; // Se abrió exitosamente
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    conn.Dispose();
                }
            }

            // Reached only if every provider failed. The error from the last provider, Jet 4.0, is
            // what the caller sees.
            throw lastException; // Si ninguno funcionó, lanza la última excepción
        }

        /// <summary>
        /// Build Map
        /// </summary>
        private void _buildMap()
        {
            // Every failure below is caught and ignored: a missing resource, an unopenable file, a
            // missing sheet, an empty sheet or a duplicate button key. Because the buttons and
            // Content are cleared first, a failure leaves Content null. LocationButtons keeps
            // whatever buttons were added before the error.
            try
            {
                // Builds nothing until both values are set. Setting only one of them leaves the
                // previous map in place.
                if (!string.IsNullOrEmpty(DepositCode) && !string.IsNullOrEmpty(TemplatePath))
                {
                    LocationButtons.Clear();
                    this.Content = null;

                    //Container
                    Grid container = new Grid();
                    container.HorizontalAlignment = HorizontalAlignment.Stretch;
                    container.VerticalAlignment = VerticalAlignment.Stretch;
                    // Row 0 is a star-sized row for the scrollable map. A second auto-sized row
                    // for the exit button is added only while a group is selected.
                    container.RowDefinitions.Add(new RowDefinition());

                    if (!string.IsNullOrEmpty(SelectedGroup))
                    {
                        container.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        Button exitButton = new Button();
                        exitButton.Cursor = System.Windows.Input.Cursors.Hand;
                        exitButton.HorizontalAlignment = HorizontalAlignment.Stretch;
                        exitButton.VerticalAlignment = VerticalAlignment.Stretch;
                        exitButton.Height = 70;
                        exitButton.Style = (Style)Application.Current.FindResource("MaterialDesignFlatButton");
                        exitButton.Focusable = false;
                        exitButton.Background = (Brush)Application.Current.FindResource("WarningRed");
                        exitButton.Content = new TextBlock { Text = ERP.Domain.Properties.Resources.Default_Exit_Label, FontSize = 25, FontWeight = FontWeights.DemiBold, Foreground = Brushes.White };
                        exitButton.Click += (sender, e) =>
                        {
                            // Clearing the group goes through the SelectedGroup setter, which
                            // rebuilds the full deposit sheet and calls UpdateLocations.
                            SelectedGroup = null;
                        };
                        container.Children.Add(exitButton);
                        Grid.SetRow(exitButton, 1);
                    }

                    ScrollViewer scrollViewer = new ScrollViewer();
                    scrollViewer.Margin = new Thickness(5);
                    scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
                    scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    scrollViewer.Background = Brushes.Transparent;

                    Grid grid = new Grid();
                    grid.Children.Clear();
                    grid.ColumnDefinitions.Clear();
                    grid.RowDefinitions.Clear();
                    grid.HorizontalAlignment = HorizontalAlignment.Center;
                    grid.VerticalAlignment = VerticalAlignment.Center;

                    // The connection stays open only while the sheet is read; the button grid is
                    // built inside the same using block.
                    using (OleDbConnection conn = _openTemplateConnection())
                    {

                        // Group sheets are named deposit plus underscore plus group. For example,
                        // DepositCode "D1" with group "A" queries [D1_A$], and with no group it
                        // queries [D1$].
                        string selectedGroup = !string.IsNullOrEmpty(SelectedGroup) ? "_" + SelectedGroup : string.Empty;
                        // Square brackets are stripped because the name is wrapped in [ ... $] in
                        // the query, and a bracket inside it would end the identifier early.
                        string sheetName = (DepositCode + selectedGroup).Replace("[", string.Empty).Replace("]", string.Empty);
                        using (OleDbCommand cmd = new OleDbCommand("select * from [" + sheetName + "$]", conn))
                        {
                            // Execute the reader and read the values
                            List<FloorPlan> floor = new List<FloorPlan>();

                            using (OleDbDataReader reader = cmd.ExecuteReader())
                            {
                                int row = 0;
                                // Turns every cell of every data row into a FloorPlan with its row
                                // and column index. Blank cells come back as DBNull, and DBNull's
                                // ToString gives an empty string, so blanks become "" and are
                                // dropped later.
                                while (reader.Read())
                                {
                                    for (int i = 0; i < reader.VisibleFieldCount; i++)
                                    {
                                        FloorPlan c = new FloorPlan
                                        {
                                            Column = i,
                                            Row = row,
                                            LocationCode = reader[i]?.ToString(),

                                        };

                                        floor.Add(c);
                                    }
                                    row++;
                                }
                            }

                            // Max throws on an empty list, so a sheet with no data rows ends in
                            // the silent catch with no map shown.
                            int maxColumn = floor.Select(x => x.Column).Max();
                            int maxRow = floor.Select(x => x.Row).Max();

                            // One fixed 20-pixel column and row per sheet cell, so sheet geometry
                            // maps one-to-one onto the grid. For example, five data rows by eight
                            // columns give an 8×5 grid of 160×100 pixels.
                            for (int i = 0; i <= maxColumn; i++)
                            {
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                            }

                            for (int i = 0; i <= maxRow; i++)
                            {
                                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                            }

                            // Empty cells and cells holding exactly "B" are excluded. All
                            // remaining cells with the same text form one location, wherever they
                            // sit on the sheet.
                            List<IGrouping<string, FloorPlan>> loc = floor.Where(x => x.LocationCode != "" && x.LocationCode != "B").GroupBy(x => x.LocationCode).ToList();

                            foreach (IGrouping<string, FloorPlan> location in loc)
                            {
                                string notation = location.First().LocationCode;
                                // A location covers the bounding box of its cells. For example,
                                // cells at (row 2, col 3), (2, 4), (3, 3) and (3, 4) give minrow
                                // 2, mincolumn 3, rowspan 2 and colspan 2. An L-shaped group still
                                // gets the full rectangle, and only its own cells get canvases in
                                // the template.
                                int mincolumn = location.Select(y => y.Column).Min();
                                int minrow = location.Select(y => y.Row).Min();
                                int colspan = location.Select(y => y.Column).Max() - location.Select(y => y.Column).Min() + 1;
                                int rowspan = location.Select(y => y.Row).Max() - location.Select(y => y.Row).Min() + 1;
                                Button locationButton = new Button();
                                locationButton.Cursor = System.Windows.Input.Cursors.Hand;
                                // An empty LocationInfo stands in as the binding source until
                                // UpdateStorages assigns real data. The Background binding and
                                // every binding in the template read from this DataContext.
                                locationButton.DataContext = new LocationInfo() { };
                                locationButton.SetBinding(Button.BackgroundProperty, new Binding("Background"));
                                locationButton.HorizontalAlignment = HorizontalAlignment.Stretch;
                                locationButton.VerticalAlignment = VerticalAlignment.Stretch;
                                // Height is fixed at 20 pixels per spanned row to match the grid
                                // rows. Width comes from stretching across the spanned columns.
                                locationButton.Height = 20 * rowspan;
                                //Asignar Comando
                                if (Command != null)
                                {
                                    // Only the command present at build time is attached. The
                                    // parameter is the location code with every "=" removed, the
                                    // same form used as the LocationButtons key.
                                    locationButton.Command = Command;
                                    //Parametro de Comando
                                    locationButton.CommandParameter = location.First().LocationCode.Replace("=", string.Empty);
                                }
                                //Estilo del Boton
                                locationButton.Template = _buildButtonTemplate(location.Select(y => y.Column).Max() - location.Select(y => y.Column).Min(), location.Select(y => y.Row).Max() - location.Select(y => y.Row).Min(), location.Select(x => new FloorPlan() { Row = x.Row - minrow, Column = x.Column - mincolumn, LocationCode = x.LocationCode }).ToList());

                                //Agregarlo a la grilla
                                grid.Children.Add(locationButton);
                                Grid.SetRow(locationButton, minrow);
                                Grid.SetColumn(locationButton, mincolumn);
                                Grid.SetRowSpan(locationButton, rowspan);
                                Grid.SetColumnSpan(locationButton, colspan);
                                // Keys are codes with "=" removed. Two codes that differ only by
                                // "=", such as "A1" and "=A1", collide here; Add then throws, and
                                // the rest of the build is abandoned through the catch.
                                LocationButtons.Add(location.First().LocationCode.Replace("=", string.Empty), locationButton);
                            }
                        }
                    }
                    scrollViewer.Content = grid;
                    //Agregar Grilla al Container

                    container.Children.Add(scrollViewer);
                    // The new map becomes visible only here, after the sheet has been read in
                    // full.
                    this.Content = container;
                }
            }
            catch (Exception) {}
        }

        /// <summary>
        /// BuildButton Template.
        /// </summary>
        /// <param name="columns">columns.</param>
        /// <param name="rows">rows.</param>
        /// <param name="floor">floor.</param>
        /// <returns>.</returns>
        private ControlTemplate _buildButtonTemplate(int columns, int rows, List<FloorPlan> floor)
        {
            // Falls back to white when the MaterialDesignPaper resource cannot be found, instead
            // of throwing as FindResource would.
            Brush darkBackgroundBrush = (Application.Current.TryFindResource("MaterialDesignPaper") as Brush) ?? Brushes.White;
            // The template's root Grid stacks three layers in the same cell. The border is drawn
            // at the default z-order, the fill bar above it at z-index 2, and the labels on top at
            // z-index 3.
            ControlTemplate buttonTemplate = new ControlTemplate(typeof(Button));
            FrameworkElementFactory gridFactory = new FrameworkElementFactory(typeof(Grid));
            buttonTemplate.VisualTree = gridFactory;

            FrameworkElementFactory progressFactory = new FrameworkElementFactory(typeof(ProgressBar));
            FrameworkElementFactory borderFactory = new FrameworkElementFactory(typeof(Border));
            FrameworkElementFactory innerGridFactory = new FrameworkElementFactory(typeof(Grid));
            borderFactory.AppendChild(innerGridFactory);
            borderFactory.SetValue(Border.BackgroundProperty, new Binding("Background"));
            borderFactory.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            borderFactory.SetValue(Border.BorderThicknessProperty, new Thickness(4));
            borderFactory.SetValue(Border.BorderBrushProperty, new Binding("Background"));
            progressFactory.SetValue(ProgressBar.OrientationProperty, System.Windows.Controls.Orientation.Vertical);
            // The bar fills vertically from its Percentage binding. Like every binding in this
            // template that has no source, it resolves against the DataContext inherited from the
            // button.
            progressFactory.SetValue(ProgressBar.ValueProperty, new Binding("Percentage"));
            progressFactory.SetValue(ProgressBar.ForegroundProperty, new Binding("Foreground"));
            progressFactory.SetValue(ProgressBar.BackgroundProperty, new Binding("Background"));
            progressFactory.SetValue(ProgressBar.BorderThicknessProperty, new Thickness(0));
            progressFactory.SetValue(ProgressBar.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            progressFactory.SetValue(ProgressBar.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            progressFactory.SetValue(ProgressBar.MarginProperty, new Thickness(5));
            progressFactory.SetValue(ProgressBar.BorderThicknessProperty, new Thickness(1));
            progressFactory.SetValue(ProgressBar.BorderBrushProperty, new Binding("Background"));
            progressFactory.SetValue(ProgressBar.HeightProperty, 10000.0);
            progressFactory.SetValue(Panel.ZIndexProperty, 2);
            gridFactory.AppendChild(progressFactory);
            gridFactory.AppendChild(borderFactory);

            // Receives span minus one, so the loop's <= bound yields exactly colspan columns of 20
            // pixels. This mirrors the outer grid cells the button covers.
            for (int column = 0; column <= columns; column++)
            {
                FrameworkElementFactory column_1 = new FrameworkElementFactory(typeof(System.Windows.Controls.ColumnDefinition));
                column_1.SetValue(System.Windows.Controls.ColumnDefinition.WidthProperty, new GridLength(20));
                innerGridFactory.AppendChild(column_1);
            }

            for (int row = 0; row <= rows; row++)
            {
                FrameworkElementFactory row_1 = new FrameworkElementFactory(typeof(System.Windows.Controls.RowDefinition));
                row_1.SetValue(System.Windows.Controls.RowDefinition.HeightProperty, new GridLength(20));
                innerGridFactory.AppendChild(row_1);
            }

            // Coordinates here are relative to the button's top-left cell, shifted by the caller.
            // A transparent canvas marks each cell that carries this location's code.
            foreach (FloorPlan fp in floor)
            {
                FrameworkElementFactory canvas = new FrameworkElementFactory(typeof(Canvas));
                canvas.SetValue(Canvas.BackgroundProperty, Brushes.Transparent);
                canvas.SetValue(Canvas.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
                canvas.SetValue(Canvas.VerticalAlignmentProperty, VerticalAlignment.Stretch);
                canvas.SetValue(Grid.RowProperty, fp.Row);
                canvas.SetValue(Grid.ColumnProperty, fp.Column);
                innerGridFactory.AppendChild(canvas);

            }

            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            // The location code is drawn in the DarkBackground brush of the bound data, centered
            // above the badge.
            text.SetValue(TextBlock.ForegroundProperty, new Binding("DarkBackground"));
            text.SetValue(TextBlock.BackgroundProperty, Brushes.Transparent);
            text.SetValue(TextBlock.TextProperty, new Binding("Code"));
            text.SetValue(TextBlock.FontWeightProperty, FontWeights.DemiBold);
            text.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            text.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            text.SetValue(TextBlock.MarginProperty, new Thickness(-20, -2, -20, 10));
            text.SetValue(TextBlock.FontSizeProperty, 15.0);

            // The badge behind the EmptynessString text is filled with DarkBackground and outlined
            // in the paper brush. The badge text also uses the paper brush, so it reads against
            // the badge.
            FrameworkElementFactory emptyBorder = new FrameworkElementFactory(typeof(Border));
            emptyBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            emptyBorder.SetValue(Border.BackgroundProperty, new Binding("DarkBackground"));
            emptyBorder.SetValue(Border.BorderBrushProperty, darkBackgroundBrush);
            emptyBorder.SetValue(Border.BorderThicknessProperty, new Thickness(2));
            emptyBorder.SetValue(Border.VerticalAlignmentProperty, VerticalAlignment.Center);
            emptyBorder.SetValue(Border.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            emptyBorder.SetValue(Border.MarginProperty, new Thickness(-5, 2, -5, 0));
            FrameworkElementFactory emptyText = new FrameworkElementFactory(typeof(TextBlock));
            emptyText.SetValue(TextBlock.ForegroundProperty, darkBackgroundBrush);
            emptyText.SetValue(TextBlock.TextProperty, new Binding("EmptynessString"));
            emptyText.SetValue(TextBlock.FontWeightProperty, FontWeights.DemiBold);
            emptyText.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            emptyText.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            emptyText.SetValue(TextBlock.MarginProperty, new Thickness(2));
            emptyText.SetValue(TextBlock.FontSizeProperty, 10.0);
            emptyBorder.AppendChild(emptyText);

            FrameworkElementFactory stackPanel = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel.SetValue(StackPanel.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            stackPanel.SetValue(StackPanel.MarginProperty, new Thickness(0, -20, 0, 0));
            // Added last and at the highest z-index, so the code and badge always draw over the
            // fill bar. The negative top margin pulls them upward.
            stackPanel.SetValue(StackPanel.ZIndexProperty, 3);
            stackPanel.AppendChild(text);
            stackPanel.AppendChild(emptyBorder);

            gridFactory.AppendChild(stackPanel);

            return buttonTemplate;
        }

        /// <summary>
        /// Update Storages
        /// </summary>
        /// <param name="locationInfos">list of location information</param>
        public void UpdateStorages(List<LocationInfo> locationInfos)
        {
            // Each entry either binds to the button with its exact Code, or feeds a group summary
            // button. Entries that match neither are ignored.
            foreach (LocationInfo location in locationInfos)
            {
                LocationInfo tmp = location;
                Button containerButton = LocationButtons.Where(x => x.Key == location.Code).Select(x => x.Value).FirstOrDefault();

                //Button For Sums of Storage
                if (containerButton == null)
                {
                    // The fallback matches a key with underscores removed against the entry's
                    // Group. For example, a button keyed "G_1" serves the entries whose Group is
                    // "G1".
                    containerButton = LocationButtons.Where(x => x.Key.Replace("_", string.Empty) == location.Group).Select(x => x.Value).FirstOrDefault();
                    // The summary sums pallet and m3 figures over every entry sharing this group.
                    // Entries {Group "G1", PalletNumber 3} and {Group "G1", PalletNumber 5} give
                    // PalletNumber 8. The same summary is rebuilt once per member, with equal
                    // results, and the member entry itself guarantees at least one value.
                    tmp = new LocationInfo()
                    {
                        Id = 0,
                        Code = location.Group,
                        Description = location.Group,
                        PalletNumber = locationInfos.Where(x => x.Group == location.Group).Select(x => x.PalletNumber).DefaultIfEmpty(0).Sum(),
                        MaxPalletNumber = locationInfos.Where(x => x.Group == location.Group).Select(x => x.MaxPalletNumber).DefaultIfEmpty(0).Sum(),
                        PalletM3 = locationInfos.Where(x => x.Group == location.Group).Select(x => x.PalletM3).DefaultIfEmpty(0).Sum(),
                        MaxM3 = locationInfos.Where(x => x.Group == location.Group).Select(x => x.MaxM3).DefaultIfEmpty(0).Sum()
                    };
                }

                if (containerButton != null)
                {
                    // Replacing the DataContext is what refreshes the button: the Background
                    // binding and every template binding re-read from the new object.
                    containerButton.DataContext = tmp;
                }
            }
        }

        /// <summary>
        /// Light Up Location
        /// </summary>
        /// <param name="code">Location Code</param>
        public void LightUpLocation(string code)
        {
            // The code must be given in its "="-stripped form, the form used for the keys.
            List<Button> refreshColorLocation = LocationButtons.Where(x => x.Key != code).Select(x => x.Value).ToList();
            Button ilumLocation = LocationButtons.Where(x => x.Key == code).Select(x => x.Value).FirstOrDefault();

            // Nothing animates unless the code exists and at least one other button is present.
            if (refreshColorLocation.Any() && ilumLocation != null)
            {
                System.Windows.Media.Animation.Storyboard sb = new System.Windows.Media.Animation.Storyboard();
                foreach (Button butt in refreshColorLocation)
                {
                    // Every button except the chosen one has its opacity run from 0 to 1 over
                    // three seconds. The chosen button stays fully visible the whole time, which
                    // makes it stand out.
                    var fadeIn = new System.Windows.Media.Animation.DoubleAnimation
                    {
                        From = 0,
                        To = 1,
                        Duration = TimeSpan.FromSeconds(3) // Ajusta la duración del efecto de encendido
                    };

                    System.Windows.Media.Animation.Storyboard.SetTarget(fadeIn, butt);
                    System.Windows.Media.Animation.Storyboard.SetTargetProperty(fadeIn, new PropertyPath(OpacityProperty));

                    sb.Children.Add(fadeIn);

                }

                // One storyboard starts all the fades together. With the default hold-end fill,
                // each button stays at opacity 1 afterward.
                sb.Begin();
            }
        }
        #endregion
    }
}
