using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.Base
{
    /// <summary>
    /// Column definition for the export of a view list: a translated header, a selector run
    /// against the view item, a position and a visibility flag (the view counterpart of
    /// <see cref="DynaExportableField{Entity, EntityModel}"/>).
    /// </summary>
    public class BaseViewExportableField<ViewItem> : INotifyPropertyChangedExtension
        where ViewItem : class
    {
        private bool _isVisible;
        private Func<ViewItem, object> _compiledValue;

        public string Translated { get; set; }
        public Expression<Func<ViewItem, object>> Value { get; set; }

        public int Sequence { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                NotifyPropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// The name a user's saved choice is matched by: the selector's text, which stays the same
        /// while the header follows the culture.
        /// </summary>
        public string Name => _name ?? Value?.Body.ToString();
        private string _name;

        /// <summary>
        /// The position is the order given (or, as some screens name it, the sort index or the
        /// field group's sequence). A field starts ticked for export unless it is hidden, not
        /// exportable or not ticked by default; the user's saved choice then applies.
        /// </summary>
        public BaseViewExportableField(string label, Expression<Func<ViewItem, object>> expression, int order = 0, bool hidden = false, bool exportable = true, int? SortIndex = null, bool DefaultValue = true, int? FieldGroupSequence = null)
        {
            Translated = label;
            Value = expression;

            Sequence = SortIndex ?? FieldGroupSequence ?? order;
            IsVisible = !hidden && exportable && DefaultValue;
        }

        /// <summary>
        /// A column read through a property path of the item written as text (an entry of a
        /// dictionary column, for the fields a user adds), matched by the name given.
        /// </summary>
        public BaseViewExportableField(string label, string path, string name, int order = 0)
            : this(label, System.Linq.Dynamic.Core.DynamicExpressionParser.ParseLambda<ViewItem, object>(System.Linq.Dynamic.Core.ParsingConfig.Default, false, path), order)
        {
            _name = name;
        }

        /// <summary>
        /// The column's value for one item; a selector that fails on the item (a missing related
        /// row) gives an empty cell.
        /// </summary>
        public object GetValue(ViewItem item)
        {
            if (item == null || Value == null)
                return null;
            if (_compiledValue == null)
                _compiledValue = Value.Compile();
            try
            {
                return _compiledValue(item);
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
