using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Container : BaseEntity
    {
        private decimal _height;
        private string _inboundSealIdentifier;
        private decimal _internalHeight;
        private decimal _internalLength;
        private decimal _internalWidth;
        private bool _isClosed;
        private bool _isEmpty;
        private decimal _length;
        private string _outboundSealIdentifier;
        private string _serialNumber;
        private int? _supplierId;
        private decimal _width;

        public Container()
        {
            ProductTransactionContainers = new ObservableCollection<ProductTransactionContainer>();
        }

        public decimal Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value, nameof(Height)); }
        }

        public string InboundSealIdentifier
        {
            get { return _inboundSealIdentifier; }
            set { SetProperty(ref _inboundSealIdentifier, value, nameof(InboundSealIdentifier)); }
        }

        public decimal InternalHeight
        {
            get { return _internalHeight; }
            set { SetProperty(ref _internalHeight, value, nameof(InternalHeight)); }
        }

        public decimal InternalLength
        {
            get { return _internalLength; }
            set { SetProperty(ref _internalLength, value, nameof(InternalLength)); }
        }

        public decimal InternalWidth
        {
            get { return _internalWidth; }
            set { SetProperty(ref _internalWidth, value, nameof(InternalWidth)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { SetProperty(ref _isEmpty, value, nameof(IsEmpty)); }
        }

        public decimal Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value, nameof(Length)); }
        }

        public string OutboundSealIdentifier
        {
            get { return _outboundSealIdentifier; }
            set { SetProperty(ref _outboundSealIdentifier, value, nameof(OutboundSealIdentifier)); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value, nameof(SerialNumber)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public decimal Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value, nameof(Width)); }
        }

        public virtual ObservableCollection<ProductTransactionContainer> ProductTransactionContainers { get; set; }
    }
}
