/*
 * Holds one audit record as a bindable entity, and each scalar property writes its field and then
 * raises OnPropertyChanged with its own name. The record keeps the table name, key values, old and
 * new values as strings, along with a user, an operation and a timestamp. It also has three
 * optional identifier fields of different types: idi as int, idb as long and idsk as string. Its
 * only navigation property, empresa, loads through LazyLoader.Load using the held company's id and
 * empresaID.
 */
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    using System;
    
    public class logaudit : Fennetix.Common.Core.BindableBase
    {
        /// <summary>
        /// The key is a 64-bit long rather than an int.
        /// </summary>
        private long _id;
        private int _empresaID;
        private System.DateTime _datetime;
        private string _tablename;
        /// <summary>
        /// keyvalues, oldvalues and newvalues are plain strings; any structure inside them is set
        /// by whatever writes the record, not by this class.
        /// </summary>
        private string _keyvalues;
        private string _oldvalues;
        private string _newvalues;
        private string _username;
        private string _operation;
        private Nullable<int> _idi;
        private Nullable<long> _idb;
        private string _idsk;

        private empresa _empresa;
    
        /// <summary>
        /// Constructor para las entidades que soportan carga diferida
        /// </summary>
        /// <param name="lazyLoader"></param>
        public logaudit(Action<object, string> lazyLoader) : this()
        {
            // Set after this() runs. Instances created with the parameterless constructor leave it
            // null.
            LazyLoader = lazyLoader;
        }

        /// <summary>
        /// Delegado para cargar las propiedades diferidas.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public long id { get => _id;
            set {
                _id = value;
                OnPropertyChanged(nameof(id));
            } 
        }

        public int empresaID { get => _empresaID;
            set {
                _empresaID = value;
                OnPropertyChanged(nameof(empresaID));
            } 
        }

        /// <summary>
        /// Non-nullable, so a record that was never assigned a time holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public System.DateTime datetime { get => _datetime;
            set {
                _datetime = value;
                OnPropertyChanged(nameof(datetime));
            } 
        }

        public string tablename { get => _tablename;
            set {
                _tablename = value;
                OnPropertyChanged(nameof(tablename));
            } 
        }

        public string keyvalues { get => _keyvalues;
            set {
                _keyvalues = value;
                OnPropertyChanged(nameof(keyvalues));
            } 
        }

        public string oldvalues { get => _oldvalues;
            set {
                _oldvalues = value;
                OnPropertyChanged(nameof(oldvalues));
            } 
        }

        public string newvalues { get => _newvalues;
            set {
                _newvalues = value;
                OnPropertyChanged(nameof(newvalues));
            } 
        }

        public string username { get => _username;
            set {
                _username = value;
                OnPropertyChanged(nameof(username));
            } 
        }

        public string operation { get => _operation;
            set {
                _operation = value;
                OnPropertyChanged(nameof(operation));
            } 
        }

        /// <summary>
        /// idi, idb and idsk all start as null: the first two are nullable value types and the
        /// third is a string.
        /// </summary>
        public Nullable<int> idi { get => _idi;
            set {
                _idi = value;
                OnPropertyChanged(nameof(idi));
            } 
        }

        public Nullable<long> idb { get => _idb;
            set {
                _idb = value;
                OnPropertyChanged(nameof(idb));
            } 
        }

        public string idsk { get => _idsk;
            set {
                _idsk = value;
                OnPropertyChanged(nameof(idsk));
            } 
        }

        /// <summary>
        /// Passes three things to Load: the field by reference, the held company's id (null when
        /// none is held) and empresaID. The setter only replaces the field and raises no
        /// notification.
        /// </summary>
        public virtual empresa empresa { get => LazyLoader.Load(this, ref _empresa, _empresa?.id, empresaID); set => _empresa = value; }

        /// <summary>
        /// There are no collections to prepare, so this constructor is empty, yet the lazy-loading
        /// constructor still chains to it.
        /// </summary>
        public logaudit()
        {
        }

    }

}
