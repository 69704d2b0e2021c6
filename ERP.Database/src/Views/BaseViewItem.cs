/*
 * Abstract base for the view item types. It supplies the Id and IsSelected members they share,
 * raises PropertyChanged when the selection changes, and drops its event subscribers on disposal.
 * Derived classes override Id with their own backing field. Only IsSelected here notifies
 * listeners, and it does so on every set, even when the new value equals the old one.
 */
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ERP.Database.Views
{
    [Serializable]
    public abstract class BaseViewItem : IViewItem, INotifyPropertyChanged, IDisposable
    {
        #region Constructors

        public BaseViewItem()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The base Id and IsSelected carry BsonIgnore, so the MongoDB BSON serializer leaves them
        /// out of stored documents.
        /// </summary>
        [BsonIgnore]
        public virtual int Id { get; set; }
        
        [BsonIgnore]
        private bool _isSelected;
        [BsonIgnore]
        public virtual bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        #endregion

        #region Methods

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is passed;
        /// IsSelected passes nameof explicitly, so the raised name does not depend on where the
        /// call sits.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #region IDisposable

        private bool disposedValue = false;
        /// <summary>
        /// The body runs only once. On the first call with disposing true it sets PropertyChanged
        /// to null, so the item stops referencing its handlers. With disposing false only the flag
        /// is set. Every later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    PropertyChanged = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion

        #endregion
    }
}
