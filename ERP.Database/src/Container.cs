/*
 * Describes one container through its outer and inner sizes as non-nullable decimals, two seal
 * identifiers, a serial number and an optional supplier id. It also holds its transaction links in
 * an observable collection. Each scalar goes through BaseEntity's SetProperty. The collection is
 * created in the constructor, so it is not null on a new instance. The sizes, flags and seals are
 * independent fields with no checks between them.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A shipping container: sizes, serial number, seals and whether it is empty or closed.
    /// </summary>
    public class Container : BaseEntity
    {
        /// <summary>
        /// Outer sizes are Height, Length and Width, each 0 on a new instance and stored with no
        /// unit.
        /// </summary>
        private decimal _height;
        /// <summary>
        /// Inbound and outbound seal ids are plain strings that are null until set.
        /// </summary>
        private string _inboundSealIdentifier;
        /// <summary>
        /// Inner sizes are kept apart from the outer ones; nothing here requires an inner size to
        /// be smaller than the matching outer size.
        /// </summary>
        private decimal _internalHeight;
        private decimal _internalLength;
        private decimal _internalWidth;
        /// <summary>
        /// IsClosed and IsEmpty are independent flags, so any combination of the two, including
        /// closed and empty, can be stored.
        /// </summary>
        private bool _isClosed;
        private bool _isEmpty;
        private decimal _length;
        private string _outboundSealIdentifier;
        /// <summary>
        /// Serial number as text; nothing here validates its format or uniqueness.
        /// </summary>
        private string _serialNumber;
        /// <summary>
        /// Nullable supplier id with no navigation property.
        /// </summary>
        private int? _supplierId;
        private decimal _width;

        public Container()
        {
            // Created here so code can add transaction links to a new container without a null
            // check.
            ProductTransactionContainers = new ObservableCollection<ProductTransactionContainer>();
        }

        public decimal Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }

        public string InboundSealIdentifier
        {
            get { return _inboundSealIdentifier; }
            set { SetProperty(ref _inboundSealIdentifier, value); }
        }

        public decimal InternalHeight
        {
            get { return _internalHeight; }
            set { SetProperty(ref _internalHeight, value); }
        }

        public decimal InternalLength
        {
            get { return _internalLength; }
            set { SetProperty(ref _internalLength, value); }
        }

        public decimal InternalWidth
        {
            get { return _internalWidth; }
            set { SetProperty(ref _internalWidth, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public bool IsEmpty
        {
            get { return _isEmpty; }
            set { SetProperty(ref _isEmpty, value); }
        }

        public decimal Length
        {
            get { return _length; }
            set { SetProperty(ref _length, value); }
        }

        public string OutboundSealIdentifier
        {
            get { return _outboundSealIdentifier; }
            set { SetProperty(ref _outboundSealIdentifier, value); }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set { SetProperty(ref _serialNumber, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public decimal Width
        {
            get { return _width; }
            set { SetProperty(ref _width, value); }
        }

        public virtual ObservableCollection<ProductTransactionContainer> ProductTransactionContainers { get; set; }
    }
}
