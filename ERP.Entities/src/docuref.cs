/*
 * Holds one docuref row as a bindable object, whose scalar setters store the value and raise
 * OnPropertyChanged with the property name. It carries a table number in reftabla plus both a long
 * refid and a string refstrid, with nombre, tipo, url and orden stored as given. Its single
 * navigation, empresa, is resolved with the same ShoudLoadNavigationProperty and LazyLoader.Load
 * pattern used by the other entities.
 */
using System.Diagnostics.CodeAnalysis;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities
{
    public class docuref : BindableBase
    {
        /// <summary>
        /// There are no collections to prepare, so this constructor has nothing to set up.
        /// </summary>
        public docuref()
        {
        }

        /// <summary>
        /// Stores the delegate used by the empresa getter. The parameterless form leaves it null.
        /// </summary>
        public docuref(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        /// <summary>
        /// id is a long here, unlike the int id of documento_aux.
        /// </summary>
        private long _id;
        public long id {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private int _empresaID;
        public int empresaID {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private int _reftabla;
        public int reftabla {
            get { return _reftabla; }
            set
            {
                _reftabla = value;
                OnPropertyChanged("reftabla");
            }
        }

        /// <summary>
        /// refid and refstrid are both stored. Nothing in this class requires exactly one of them
        /// to be set.
        /// </summary>
        private long _refid;
        public long refid {
            get { return _refid; }
            set
            {
                _refid = value;
                OnPropertyChanged("refid");
            }
        }

        private string _refstrid;
        public string refstrid {
            get { return _refstrid; }
            set
            {
                _refstrid = value;
                OnPropertyChanged("refstrid");
            }
        }

        private string _nombre;
        public string nombre {
            get { return _nombre; }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }

        private string _tipo;
        public string tipo {
            get { return _tipo; }
            set
            {
                _tipo = value;
                OnPropertyChanged("tipo");
            }
        }

        private string _url;
        public string url {
            get { return _url; }
            set
            {
                _url = value;
                OnPropertyChanged("url");
            }
        }

        /// <summary>
        /// orden is stored as given. No sorting or uniqueness check happens in this class.
        /// </summary>
        private int _orden;
        public int orden {
            get { return _orden; }
            set
            {
                _orden = value;
                OnPropertyChanged("orden");
            }
        }

        private empresa _empresa;

        /// <summary>
        /// Compares the cached empresa's id with empresaID and calls Load only on a true result.
        /// Setting it leaves empresaID unchanged.
        /// </summary>
        public virtual empresa							empresa					{ get { return base.ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa, "empresa") : _empresa; } set { _empresa = value; } }
    }
}
