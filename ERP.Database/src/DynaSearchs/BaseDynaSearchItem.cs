using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Base for every search-result row. It holds the key, a selection flag that raises
    /// PropertyChanged, and a Dispose that detaches listeners.
    /// </summary>
    public abstract class BaseDynaSearchItem : IDynaSearchItem, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        #region Properties

        public virtual int Id { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            // The setter raises PropertyChanged on every assignment, even when the value does not
            // change.
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        private bool _isSelected;

        #endregion

        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        public BaseDynaSearchItem()
        {
        }

        #endregion

        /// <summary>
        /// When no name is passed, CallerMemberName fills propertyName with the name of the calling
        /// member.
        /// </summary>
        public void NotifyPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this,
                new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable Support

        private bool disposedValue; // Per rilevare chiamate ridondanti

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // eliminare lo stato gestito (oggetti gestiti)

                    PropertyChanged = null;
                }

                disposedValue = true;
            }
        }

        // Questo codice viene aggiunto per implementare in modo corretto il criterio del disposable.
        public void Dispose()
        {
            // Non modificare questo codice. Inserire il codice di pulizia nell'override di Dispose(bool disposing) sopra.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
