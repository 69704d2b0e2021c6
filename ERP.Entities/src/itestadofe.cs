/*
 * Records a timestamped status code (estadofe) with an observation for a document and, optionally,
 * a docnomicontrato row, as a bindable entity. Setters write the field and then raise a change
 * notification under the property name. The two navigation getters call the loader delegate only
 * when ShoudLoadNavigationProperty, given the cached id and the foreign key, returns true;
 * otherwise they return the cached field.
 */
using ERP.Entities.Extensions;
using System;
using System.Diagnostics;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    [DebuggerDisplay("id: {id}")]
    public class itestadofe : BindableBase
    {
        private Int32 _id;
        private Int32 _documentID;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _fechahora;
        /// <summary>
        /// Stored as a 16-bit integer code; this class gives the values no names and no range
        /// check.
        /// </summary>
        private Int16 _estadofe;
        private String _observac;
        /// <summary>
        /// Nullable because the docnomicontrato link is optional; when null, the docnomicontrato
        /// load check receives a null foreign key.
        /// </summary>
        private Nullable<Int32> _docnomicontratoID;
    
        private docnomicontrato _docnomicontrato;
        private documento _documento;
        public itestadofe(Action<object, string> lazyLoader)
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
        public DateTime fechahora
        {
            get { return _fechahora; }
            set
            {
                _fechahora = value;
                OnPropertyChanged("fechahora");
            }
        }
        public Int16 estadofe
        {
            get { return _estadofe; }
            set
            {
                _estadofe = value;
                OnPropertyChanged("estadofe");
            }
        }
        public String observac
        {
            get { return _observac; }
            set
            {
                _observac = value;
                OnPropertyChanged("observac");
            }
        }
        public Nullable<Int32> docnomicontratoID
        {
            get { return _docnomicontratoID; }
            set
            {
                _docnomicontratoID = value;
                OnPropertyChanged("docnomicontratoID");
            }
        }
    
        public virtual docnomicontrato docnomicontrato
        {
            get { return base.ShoudLoadNavigationProperty(_docnomicontrato?.id, docnomicontratoID) ? LazyLoader.Load(this, ref _docnomicontrato) : _docnomicontrato; }
            set { _docnomicontrato = value; }
        }
        public virtual documento documento
        {
            get { return base.ShoudLoadNavigationProperty(_documento?.id, documentID) ? LazyLoader.Load(this, ref _documento) : _documento; }
            set { _documento = value; }
        }

        public itestadofe()
        {
        }

        /// <summary>
        /// Auto-property with no change notification, so bindings are not told when it changes; the
        /// name starts with a capital O, unlike originalID on itcontab.
        /// </summary>
        public Int32 OriginalID { get; set; }
    }
}
