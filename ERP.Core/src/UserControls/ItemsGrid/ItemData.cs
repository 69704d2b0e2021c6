using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Controls;
using ERP.Domain.Components;
namespace ERP.Core.UserControls.ItemsGrid
{
    /// <summary>
    /// Definition of a Widget that can be managed by a WidgetGrid.
    /// </summary>
    public class ItemData : INotifyPropertyChanged
    {
        private int _width;
        private int _height;

        /// <summary>
        /// Event for notifying someone about a property change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Widget Id. Defined by the programmer.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// Widget non-translated name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Widget name resource key.
        /// </summary>
        public string NameResourceKey { get; private set; }

        /// <summary>
        /// Widget description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Widget class name. Uses the naming convention of <widget.Name>Widget. <br/>
        /// Example: HelloWorld => HelloWorldWidget.
        /// </summary>
        public string ClassName { get { return string.Format("{0}Widget", Name); } }

        /// <summary>
        /// Widget localized name.
        /// </summary>
        public string Translated
        {
            get
            {

                // The resource text is used as a format string with the configured currency as
                // argument {0}; a key that resolves to itself falls back to Name.
                var translated = string.Format(App.Resources.GetByKey(NameResourceKey), AppSettings.GetValue("Advanced.LocalizationSettings.Currency"));
                if (translated != null && translated.ToString() != NameResourceKey)
                    return translated.ToString();
                return Name;
            }
        }

        /// <summary>
        /// Index of the first widget occupied <b>row</b>. 
        /// </summary>
        public int Row { get; private set; }

        /// <summary>
        /// Index of the first widget occupied <b>column</b>. 
        /// </summary>
        public int Column { get; private set; }

        /// <summary>
        /// Index of the last widget occupied <b>row</b>. 
        /// </summary>
        public int LastRow
        {
            get
            {
                // Inclusive last index: a widget at row 2 with height 3 covers rows 2, 3 and 4.
                return Row + Height - 1;
            }
        }

        /// <summary>
        /// Index of the last widget occupied <b>column</b>. 
        /// </summary>
        public int LastColumn
        {
            get
            {
                // Inclusive last index: a widget at column 1 with width 2 covers columns 1 and 2.
                return Column + Width - 1;
            }
        }

        /// <summary>
        /// Minimum <b>Width</b> size in <b>Cells</b> a Widget can have.
        /// </summary>
        public int MinWidth { get; private set; }

        /// <summary>
        /// Minimum <b>Height</b> size in <b>Cells</b> a Widget can have.
        /// </summary>
        public int MinHeight { get; private set; }

        /// <summary>
        /// Maximum <b>Width</b> size in <b>Cells</b> a Widget can have.
        /// </summary>
        public int MaxWidth { get; private set; }

        /// <summary>
        /// Maximum <b>Height</b> size in <b>Cells</b> a Widget can have.
        /// </summary>
        public int MaxHeight { get; private set; }

        /// <summary>
        /// Current <b>Width</b> size in <b>Cells</b> of the Widget.
        /// </summary>
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // Clamped to the current limits, so SetMinSize and SetMaxSize must run before
                // Width is assigned or the value is forced into a 0..0 range.
                _width = Utility.ClampValue(value, MinWidth, MaxWidth);
            }
        }

        /// <summary>
        /// Current <b>Height</b> size in <b>Cells</b> of the Widget.
        /// </summary>
        public int Height
        {
            get
            {
                return _height;
            }
            set
            {
                // Clamped like Width, so the limits must be set before Height is assigned.
                _height = Utility.ClampValue(value, MinHeight, MaxHeight);
            }
        }

        /// <summary>
        /// Linkage <b>input</b> point. <br/>
        /// </summary>
        public WdgLinePointData InLinePoint
        {
            get
            {
                // Vertical middle of the widget: row 2 with height 3 gives 3.5.
                float Row = this.Row + _height / 2.0f;
                // Column just right of the last occupied column, where an incoming link attaches.
                float Column = this.Column + this.Width;
                return new WdgLinePointData(Row, Column);
            }
        }

        /// <summary>
        /// Linkage <b>output</b> point.
        /// </summary>
        public WdgLinePointData OutLinePoint
        {
            get
            {
                float Row = this.Row + _height / 2.0f;
                // Column just left of the first occupied column, where an outgoing link leaves.
                float Column = this.Column - 1;
                return new WdgLinePointData(Row, Column);
            }
        }

        /// <summary>
        /// Define a datacontext for the item.
        /// </summary>
        public object ContentDataContext { get; set; }

        /// <summary>
        /// Contains the data object.
        /// </summary>
        public IItemDataWithSequence ContentDataObject { get; set; }

        /// <summary>
        /// The function for creating a view UserControl.
        /// </summary>
        public Func<ItemData, UserControl> CreateViewUserControl { get; set; }

        /// <summary>
        /// The function for creating an edit UserControl.
        /// </summary>
        public Func<ItemData, UserControl> CreateEditUserControl { get; set; }

        /// <summary>
        /// Enables or Disables the item. Changes the style of the items if disabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Constructor for the Widget. <br/>
        /// The Id can be anything the developer wants, but if used in Link mode the Id must be unique.
        /// </summary>
        /// <param name="id">Widget unique id.</param>
        /// <param name="width">Size in cells of the Widget.</param>
        /// <param name="height">Size in cells of the Widget.</param>
        /// <param name="row">The row index of the cell, -1 by default.</param>
        /// <param name="column">The column index of the cell, -1 by default.</param>
        public ItemData(int id, string name, string nameResourceKey, string description, int width, int height, int row = -1, int column = -1)
        {
            Id = id;
            Name = name;
            NameResourceKey = nameResourceKey;
            Description = description;
            Row = row;
            Column = column;
            // The constructor writes the fields directly, skipping the clamp, because the limits
            // are still zero at this point.
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Set the widget <b>size</b> limits.
        /// </summary>
        /// <param name="minWidth">The minimum width in cells the widget can be resized.</param>
        /// <param name="minHeight">The minimum height in cells the widget can be resized.</param>
        public void SetMinSize(int minWidth, int minHeight)
        {
            // Existing Width and Height are not re-clamped; the new limits only apply to later
            // assignments.
            MinWidth = minWidth;
            MinHeight = minHeight;
        }

        /// <summary>
        /// Set the widget <b>size</b> limits.
        /// </summary>
        /// <param name="maxWidth">The maximum width in cells the widget can be resized.</param>
        /// <param name="maxHeight">The maximum height in cells the widget can be resized.</param>
        public void SetMaxSize(int maxWidth, int maxHeight)
        {
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
        }

        /// <summary>
        /// Returns a string representation of the widget data.
        /// </summary>
        public override string ToString()
        {
            return string.Format("WdgInstanceData: Id={0} Name='{1}' Size={2}x{3} Position={4},{5}", Id, Name, Width, Height, Row, Column);
        }

        /// <summary>
        /// Returns true, if both objects are the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ItemData)
            {
                ItemData other = (ItemData)obj;
                // Equality uses only Id and position, so a resized widget still equals its former
                // self.
                return Id == other.Id
                    && Row == other.Row
                    && Column == other.Column;
            }
            return base.Equals(obj);
        }

        
        public override int GetHashCode()
        {
            // The hash covers only Id, Row and Column, the same properties that Equals compares.
            StringBuilder sb = new StringBuilder();
            Type type = GetType();
            PropertyInfo[] propInfos = type.GetProperties();
            int i = 0;
            foreach (PropertyInfo propInfo in propInfos)
            {
                string name = propInfo.Name;
                if (name != "Id" && name != "Row" && name != "Column")
                    continue;
                object value = propInfo.GetValue(this);
                string valueStr = value != null ? value.ToString() : string.Empty;
                if (i > 0)
                    sb.Append("_");
                sb.AppendFormat("{0}={1}", name, valueStr);
                i++;
            }
            return sb.ToString().GetHashCode();
        }

        /// <summary>
        /// Return a copy of the current object.
        /// </summary>
        public ItemData Clone()
        {
            // The copy gets the default position -1,-1, so it is unplaced until SetPosition is
            // called.
            return new ItemData(Id, Name, NameResourceKey, Description, Width, Height)
            {
                MinWidth = MinWidth,
                MaxWidth = MaxWidth,
                MinHeight = MinHeight,
                MaxHeight = MaxHeight,
                ContentDataContext = ContentDataContext,
                ContentDataObject = ContentDataObject,
                CreateViewUserControl = CreateViewUserControl,
                CreateEditUserControl = CreateEditUserControl
            };
        }

        /// <summary>
        /// Set the widget position on the grid.
        /// </summary>
        /// <param name="row">The row position.</param>
        /// <param name="column">The column position.</param>
        public void SetPosition(int row, int column)
        {
            Row = row;
            Column = column;
        }


        /// <summary>
        /// Calls the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
