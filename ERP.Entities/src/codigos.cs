/*
 * Holds one wide code record for a company. It carries strings for ano, codigo, nombre and many
 * classification fields, a nullable document date, two nullable decimals, a bool esdeuda, fifteen
 * generic string slots c1 to c15, and an empresa navigation resolved on demand. Each scalar setter
 * writes its field and then calls OnPropertyChanged with only the property's name, with no
 * equality check, so every assignment produces a notification even when the value is unchanged.
 * The only navigation is empresa, whose getter checks the cached company's id against empresaID.
 * There are no collections, so the parameterless constructor is empty.
 */
using System;

using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    public class codigos : BindableBase  
    {
        private int _id;
        private string _ano;
        private string _codigo;
        private string _nombre;
        private string _inggas;
        private string _recurso;
        private string _tipart;
        private string _tipoinve;
        private string _tipodocp;
        private string _numdoc;
        private DateTime? _fechadoc;
        private string _codfut;
        private string _codfutsd;
        private string _codfutrv;
        private string _codfutcp;
        private string _fuente;
        private string _codcgr;
        private string _finalida;
        private string _recursoesp;
        private decimal? _desesppr;
        private decimal? _desespvr;
        private bool _esdeuda;
        private string _tipodeuda;
        private string _opedeuda;
        private string _c1;
        private string _c2;
        private string _c3;
        private string _c4;
        private string _c5;
        private string _c6;
        private string _c7;
        private string _c8;
        private string _c9;
        private string _c10;
        private string _c11;
        private string _c12;
        private string _c13;
        private string _c14;
        private string _c15;
        private string _proyecto;
        private string _ccosto;
        private string _sccosto;
        private int _empresaID;
        private empresa _empresa;
    
        /// <summary>
        /// Runs the empty parameterless constructor first and then stores the delegate used by the
        /// empresa getter.
        /// </summary>
        public codigos(Action<object, string> lazyLoader)
            : this()
        {
            LazyLoader = lazyLoader;
        }
    
        /// <summary>
        /// Used only by the empresa getter. It is null when the parameterless constructor is used.
        /// </summary>
        private Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }
    
        /// <summary>
        /// Kept as a string, so any comparison or sort on it is textual. For example, "10" orders
        /// before "9".
        /// </summary>
        public string ano
        {
            get
            {
                return _ano;
            }
            set
            {
                _ano = value;
                OnPropertyChanged("ano");
            }
        }
    
        /// <summary>
        /// No uniqueness or format rule is enforced here, so duplicates, empty strings and nulls
        /// are stored as given.
        /// </summary>
        public string codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
                OnPropertyChanged("codigo");
            }
        }
    
        public string nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
                OnPropertyChanged("nombre");
            }
        }
    
        /// <summary>
        /// Like the other string fields here, the setter places no limit on length or content.
        /// </summary>
        public string inggas
        {
            get
            {
                return _inggas;
            }
            set
            {
                _inggas = value;
                OnPropertyChanged("inggas");
            }
        }
    
        public string recurso
        {
            get
            {
                return _recurso;
            }
            set
            {
                _recurso = value;
                OnPropertyChanged("recurso");
            }
        }
    
        public string tipart
        {
            get
            {
                return _tipart;
            }
            set
            {
                _tipart = value;
                OnPropertyChanged("tipart");
            }
        }
    
        public string tipoinve
        {
            get
            {
                return _tipoinve;
            }
            set
            {
                _tipoinve = value;
                OnPropertyChanged("tipoinve");
            }
        }
    
        public string tipodocp
        {
            get
            {
                return _tipodocp;
            }
            set
            {
                _tipodocp = value;
                OnPropertyChanged("tipodocp");
            }
        }
    
        public string numdoc
        {
            get
            {
                return _numdoc;
            }
            set
            {
                _numdoc = value;
                OnPropertyChanged("numdoc");
            }
        }
    
        /// <summary>
        /// Nullable, so a record can have no document date. Null is stored and notified like any
        /// other value.
        /// </summary>
        public DateTime? fechadoc
        {
            get
            {
                return _fechadoc;
            }
            set
            {
                _fechadoc = value;
                OnPropertyChanged("fechadoc");
            }
        }
    
        /// <summary>
        /// The four codfut fields are independent strings. Setting one neither reads nor changes
        /// the others.
        /// </summary>
        public string codfut
        {
            get
            {
                return _codfut;
            }
            set
            {
                _codfut = value;
                OnPropertyChanged("codfut");
            }
        }
    
        public string codfutsd
        {
            get
            {
                return _codfutsd;
            }
            set
            {
                _codfutsd = value;
                OnPropertyChanged("codfutsd");
            }
        }
    
        public string codfutrv
        {
            get
            {
                return _codfutrv;
            }
            set
            {
                _codfutrv = value;
                OnPropertyChanged("codfutrv");
            }
        }
    
        public string codfutcp
        {
            get
            {
                return _codfutcp;
            }
            set
            {
                _codfutcp = value;
                OnPropertyChanged("codfutcp");
            }
        }
    
        /// <summary>
        /// Stored and notified like the neighbouring strings, with no link to another entity in
        /// this class.
        /// </summary>
        public string fuente
        {
            get
            {
                return _fuente;
            }
            set
            {
                _fuente = value;
                OnPropertyChanged("fuente");
            }
        }
    
        public string codcgr
        {
            get
            {
                return _codcgr;
            }
            set
            {
                _codcgr = value;
                OnPropertyChanged("codcgr");
            }
        }
    
        public string finalida
        {
            get
            {
                return _finalida;
            }
            set
            {
                _finalida = value;
                OnPropertyChanged("finalida");
            }
        }
    
        public string recursoesp
        {
            get
            {
                return _recursoesp;
            }
            set
            {
                _recursoesp = value;
                OnPropertyChanged("recursoesp");
            }
        }
    
        /// <summary>
        /// desesppr and desespvr are nullable decimals, so null and zero stay distinct. A null
        /// value stays null rather than being treated as 0.
        /// </summary>
        public decimal? desesppr
        {
            get
            {
                return _desesppr;
            }
            set
            {
                _desesppr = value;
                OnPropertyChanged("desesppr");
            }
        }
    
        public decimal? desespvr
        {
            get
            {
                return _desespvr;
            }
            set
            {
                _desespvr = value;
                OnPropertyChanged("desespvr");
            }
        }
    
        /// <summary>
        /// Defaults to false on a new instance. tipodeuda and opedeuda below are separate strings
        /// that are neither cleared nor checked when this changes.
        /// </summary>
        public bool esdeuda
        {
            get
            {
                return _esdeuda;
            }
            set
            {
                _esdeuda = value;
                OnPropertyChanged("esdeuda");
            }
        }
    
        /// <summary>
        /// Stored independently of esdeuda. Setting a value here while esdeuda is false is
        /// accepted.
        /// </summary>
        public string tipodeuda
        {
            get
            {
                return _tipodeuda;
            }
            set
            {
                _tipodeuda = value;
                OnPropertyChanged("tipodeuda");
            }
        }
    
        public string opedeuda
        {
            get
            {
                return _opedeuda;
            }
            set
            {
                _opedeuda = value;
                OnPropertyChanged("opedeuda");
            }
        }
    
        /// <summary>
        /// c1 through c15 are fifteen parallel string slots with identical behaviour. Each has its
        /// own backing field and its own notification name, so renaming one means changing its
        /// OnPropertyChanged literal too.
        /// </summary>
        public string c1
        {
            get
            {
                return _c1;
            }
            set
            {
                _c1 = value;
                OnPropertyChanged("c1");
            }
        }
    
        public string c2
        {
            get
            {
                return _c2;
            }
            set
            {
                _c2 = value;
                OnPropertyChanged("c2");
            }
        }
    
        public string c3
        {
            get
            {
                return _c3;
            }
            set
            {
                _c3 = value;
                OnPropertyChanged("c3");
            }
        }
    
        public string c4
        {
            get
            {
                return _c4;
            }
            set
            {
                _c4 = value;
                OnPropertyChanged("c4");
            }
        }
    
        public string c5
        {
            get
            {
                return _c5;
            }
            set
            {
                _c5 = value;
                OnPropertyChanged("c5");
            }
        }
    
        public string c6
        {
            get
            {
                return _c6;
            }
            set
            {
                _c6 = value;
                OnPropertyChanged("c6");
            }
        }
    
        public string c7
        {
            get
            {
                return _c7;
            }
            set
            {
                _c7 = value;
                OnPropertyChanged("c7");
            }
        }
    
        public string c8
        {
            get
            {
                return _c8;
            }
            set
            {
                _c8 = value;
                OnPropertyChanged("c8");
            }
        }
    
        public string c9
        {
            get
            {
                return _c9;
            }
            set
            {
                _c9 = value;
                OnPropertyChanged("c9");
            }
        }
    
        /// <summary>
        /// From c10 on the names have two digits. The notification strings still match each
        /// property name exactly, for example "c10".
        /// </summary>
        public string c10
        {
            get
            {
                return _c10;
            }
            set
            {
                _c10 = value;
                OnPropertyChanged("c10");
            }
        }
    
        public string c11
        {
            get
            {
                return _c11;
            }
            set
            {
                _c11 = value;
                OnPropertyChanged("c11");
            }
        }
    
        public string c12
        {
            get
            {
                return _c12;
            }
            set
            {
                _c12 = value;
                OnPropertyChanged("c12");
            }
        }
    
        public string c13
        {
            get
            {
                return _c13;
            }
            set
            {
                _c13 = value;
                OnPropertyChanged("c13");
            }
        }
    
        public string c14
        {
            get
            {
                return _c14;
            }
            set
            {
                _c14 = value;
                OnPropertyChanged("c14");
            }
        }
    
        public string c15
        {
            get
            {
                return _c15;
            }
            set
            {
                _c15 = value;
                OnPropertyChanged("c15");
            }
        }
    
        /// <summary>
        /// proyecto, ccosto and sccosto are plain strings stored as given. This class does not
        /// resolve them to any related object.
        /// </summary>
        public string proyecto
        {
            get
            {
                return _proyecto;
            }
            set
            {
                _proyecto = value;
                OnPropertyChanged("proyecto");
            }
        }
    
        public string ccosto
        {
            get
            {
                return _ccosto;
            }
            set
            {
                _ccosto = value;
                OnPropertyChanged("ccosto");
            }
        }
    
        public string sccosto
        {
            get
            {
                return _sccosto;
            }
            set
            {
                _sccosto = value;
                OnPropertyChanged("sccosto");
            }
        }
    
        /// <summary>
        /// Non-nullable foreign key. On a new instance it is 0, and the empresa getter still passes
        /// that 0 to its check alongside the cached company's id.
        /// </summary>
        public int empresaID
        {
            get
            {
                return _empresaID;
            }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        public virtual empresa empresa
        {
            // Passes the cached company's id, or null when nothing is cached, together with
            // empresaID. When the check is true the getter goes through LazyLoader.Load with the
            // field by ref; otherwise it returns the cached field. Example: a fresh instance with
            // no company cached passes null and 0.
            get { return ShoudLoadNavigationProperty(_empresa?.id, empresaID) ? LazyLoader.Load(this, ref _empresa) : _empresa; }
            set { _empresa = value; }
        }

        /// <summary>
        /// Leaves every field at its default: strings null, decimals and the date null, esdeuda
        /// false, ids 0 and LazyLoader null.
        /// </summary>
        public codigos()
        {
        }
    }
}
