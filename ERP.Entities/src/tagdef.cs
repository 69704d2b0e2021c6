/*
 * Holds a named tag for an empresa, with a principal flag and an optional update time. Setters
 * raise OnPropertyChanged with the property name. The empresa getter returns its cached field
 * unless ShoudLoadNavigationProperty, given that field's id and empresaID, calls for
 * LazyLoader.Load.
 */
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using System;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class tagdef : BindableBase
    {
        private int _id;
        private int _empresaID;
        private string _nombre;
        /// <summary>
        /// Nullable and never set by this class; it keeps whatever value the caller or loader
        /// assigns.
        /// </summary>
        private DateTime? _fupdate;
        /// <summary>
        /// Plain bool, false until set; the class sets no limit on how many tags of an empresa have
        /// it true.
        /// </summary>
        private bool _principal;
        private empresa _empresa;
        public tagdef(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        public int empresaID
        {
            get { return _empresaID; }
            set { _empresaID = value; OnPropertyChanged("empresaID"); }
        }

        public string nombre
        {
            get { return _nombre; }
            set { _nombre = value; OnPropertyChanged("nombre"); }
        }

        public DateTime? fupdate
        {
            get { return _fupdate; }
            set { _fupdate = value; OnPropertyChanged("fupdate"); }
        }

        public bool principal
        {
            get { return _principal; }
            set { _principal = value; OnPropertyChanged("principal"); }
        }


        public virtual empresa empresa
        {
            get
            {
                if (ShoudLoadNavigationProperty(_empresa?.id, empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set { _empresa = value; }
        }

        public tagdef()
        {
        }

    }
}
