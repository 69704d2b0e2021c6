/*
 * Holds the settings for one special datagrid header. It stores three commands (click, mouse
 * enter, mouse leave), an optional MaterialDesign icon kind, an image string, a foreground binding
 * and a flag for placement before the columns. Each setter stores its value and then raises
 * PropertyChanged with the property's name, so bound header templates update.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ERP.Core.Interfaces;
using ERP.Domain.Interfaces;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MaterialDesignThemes.Wpf;
using System.Xml.Serialization;

namespace ERP.Core.UserControls.Styles.Components
{
    /// <summary>
    /// Classe d'information et apparence des headers spéciaux dans la datagrid.
    /// </summary>
    public class Customization : INotifyPropertyChangedExtension
    {
        private DelegateCommand _click;

        private DelegateCommand _mouseEnter;

        private DelegateCommand _mouseLeave;

        /// <summary>
        /// Nullable, so a header can carry no icon kind at all; null is the default.
        /// </summary>
        private PackIconKind? _kind;

        private string _image;

        /// <summary>
        /// Holds a Binding object rather than a brush, so it only yields a colour once it is
        /// applied to a target property.
        /// </summary>
        private Binding _foreground;

        /// <summary>
        /// Defaults to false.
        /// </summary>
        private bool _isBeforeColumns;

        public Customization() : base()
        {

        }

        public DelegateCommand Click
        {
            get
            {
                return _click;
            }
            set
            {
                _click = value;
                // Raised on every assignment, even when the new value equals the old one, because
                // there is no equality check.
                NotifyPropertyChanged("Click");
            }
        }

        public DelegateCommand MouseEnter
        {
            get
            {
                return _mouseEnter;
            }
            set
            {
                _mouseEnter = value;
                NotifyPropertyChanged("MouseEnter");
            }
        }

        public DelegateCommand MouseLeave
        {
            get
            {
                return _mouseLeave;
            }
            set
            {
                _mouseLeave = value;
                NotifyPropertyChanged("MouseLeave");
            }
        }

        public PackIconKind? Kind
        {
            get
            {
                return _kind;
            }
            set
            {
                _kind = value;
                NotifyPropertyChanged("Kind");
            }
        }

        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
                NotifyPropertyChanged("Image");
            }
        }

        public Binding Foreground
        {
            get
            {
                return _foreground;
            }
            set
            {
                _foreground = value;
                NotifyPropertyChanged("Foreground");
            }
        }

        public bool IsBeforeColumns
        {
            get
            {
                return _isBeforeColumns;
            }
            set
            {
                _isBeforeColumns = value;
                NotifyPropertyChanged("IsBeforeColumns");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The setters above pass their names as literals, so renaming a property also needs its
        /// string changed.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
