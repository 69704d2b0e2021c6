/*
 * Links two integer ids, itcontaborigenID and itcontabafectadoID, under the document named by
 * documentID, as a bindable row whose setters write a field and then raise a change notification.
 * Only the document is reachable as a navigation, loaded through the delegate when
 * ShoudLoadNavigationProperty returns true.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    [DebuggerDisplay("id: {id}")]
    public class itcontabrela : BindableBase
    {
        private Int32 _id;
        private Int32 _documentID;
        /// <summary>
        /// Both ends of the link are non-nullable ints with no navigation property here, so they
        /// default to 0 and resolving them to rows is left to callers.
        /// </summary>
        private Int32 _itcontaborigenID;
        private Int32 _itcontabafectadoID;
    
    
        private documento _documento;
        public itcontabrela(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }
        public Int32 id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
        public Int32 documentID
        {
            get { return _documentID; }
            set
            {
                _documentID = value;
                OnPropertyChanged("documentID");
            }
        }
        public Int32 itcontaborigenID
        {
            get { return _itcontaborigenID; }
            set
            {
                _itcontaborigenID = value;
                OnPropertyChanged("itcontaborigenID");
            }
        }
        public Int32 itcontabafectadoID
        {
            get { return _itcontabafectadoID; }
            set
            {
                _itcontabafectadoID = value;
                OnPropertyChanged("itcontabafectadoID");
            }
        }
    
        public virtual documento documento
        {
            get { return base.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }

        public itcontabrela()
        {
        }
    }
}
