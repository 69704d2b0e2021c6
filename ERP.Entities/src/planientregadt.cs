/*
 * Holds one planientregadt row, linked to a planientrega through planientregaID, with scalar
 * setters that store the value and raise OnPropertyChanged by name. It has one flujodocs
 * collection and six single references. The parameterless constructor gives flujodocs an empty
 * HashSet, and every read passes it to LazyLoader.Load. Each reference getter sends
 * ShoudLoadNavigationProperty the cached entity's key together with a foreign key of this row: the
 * two ciudad fields use codigo with ciudaddestinoID and ciudadorigenID, fideprograma uses id with
 * the nullable fideprogramaID, and documento, empresa and planientrega use id with integer keys.
 */
using System;
using Fennetix.Common.Core;
using ERP.Entities.Extensions;

namespace ERP.Entities
{
    /// <summary>
    /// Change notification comes from BindableBase; setters do not compare values before raising
    /// it.
    /// </summary>
    public class planientregadt : BindableBase
    {
        private int _id;
        /// <summary>
        /// The planientrega getter compares this with _planientrega's id on each read.
        /// </summary>
        private int _planientregaID;
        /// <summary>
        /// Stored as given; the class does not keep orden unique or contiguous among rows that
        /// share a planientregaID.
        /// </summary>
        private int _orden;
        /// <summary>
        /// Integer key that the documento getter checks against _documento's id.
        /// </summary>
        private int _documentID;
        /// <summary>
        /// Nullable, so it stays null until set.
        /// </summary>
        private System.DateTime? _fechaentrega;
        /// <summary>
        /// vrtotaldoc and pesodoc are plain stored values; nothing here derives them from
        /// documento.
        /// </summary>
        private decimal _vrtotaldoc;
        private decimal _pesodoc;
        private string _observac;
        private int _empresaID;
        /// <summary>
        /// serviciotransporte and tipoempaque are plain integers with no range check in this class.
        /// </summary>
        private int _serviciotransporte;
        private int _tipoempaque;
        /// <summary>
        /// The class keeps four separate decimal weights, and none is computed from another here,
        /// so each changes only when assigned.
        /// </summary>
        private decimal _pesorealkg;
        private decimal _pesovolumenkg;
        private decimal _pesovolumenmensajeriakg;
        private decimal _pesovolumenpaqueteokg;
        /// <summary>
        /// ciudadorigenID and ciudaddestinoID each drive their own ciudad navigation, compared with
        /// that ciudad's codigo.
        /// </summary>
        private string _ciudadorigenID;
        private string _ciudaddestinoID;
        /// <summary>
        /// nombredestinatario, dirdestinatario and teldestinatario are free strings with no format
        /// check.
        /// </summary>
        private string _nombredestinatario;
        private string _dirdestinatario;
        private string _teldestinatario;
        private decimal _valordeclarado;
        /// <summary>
        /// A string that no navigation reads; its content is not parsed here.
        /// </summary>
        private string _itartidscontiene;
        private decimal _cantidad;
        private int _conteoitems;
        /// <summary>
        /// Nullable key; when it is null and nothing is cached, both arguments of the fideprograma
        /// check are null.
        /// </summary>
        private int? _fideprogramaID;

        /// <summary>
        /// The parameterless constructor gives this field an empty HashSet.
        /// </summary>
        private System.Collections.Generic.ICollection<flujodoc> _flujodocs;
        /// <summary>
        /// Two ciudad references in separate fields, each tied to its own string key.
        /// </summary>
        private ciudad _ciudaddestino;
        private ciudad _ciudadorigen;
        private documento _documento;
        private empresa _empresa;
        private fideprograma _fideprograma;
        private planientrega _planientrega;

        /// <summary>
        /// Runs this() first, so flujodocs is already set before the loader is stored.
        /// </summary>
        public planientregadt(System.Action<object, string> lazyLoader)
            : this()
        {
            this.LazyLoader = lazyLoader;
        }

        private System.Action<object, string> LazyLoader { get; set; }

        public int id
        {
            get => _id;
            set
            {
                _id = value;
                this.OnPropertyChanged("id");
            }
        }

        public int planientregaID
        {
            get => _planientregaID;
            set
            {
                _planientregaID = value;
                this.OnPropertyChanged("planientregaID");
            }
        }

        public int orden
        {
            get => _orden;
            set
            {
                _orden = value;
                this.OnPropertyChanged("orden");
            }
        }

        public int documentID
        {
            get => _documentID;
            set
            {
                _documentID = value;
                this.OnPropertyChanged("documentID");
            }
        }

        public System.DateTime? fechaentrega
        {
            get => _fechaentrega;
            set
            {
                _fechaentrega = value;
                this.OnPropertyChanged("fechaentrega");
            }
        }

        public decimal vrtotaldoc
        {
            get => _vrtotaldoc;
            set
            {
                _vrtotaldoc = value;
                this.OnPropertyChanged("vrtotaldoc");
            }
        }

        public decimal pesodoc
        {
            get => _pesodoc;
            set
            {
                _pesodoc = value;
                this.OnPropertyChanged("pesodoc");
            }
        }

        public string observac
        {
            get => _observac;
            set
            {
                _observac = value;
                this.OnPropertyChanged("observac");
            }
        }

        public int empresaID
        {
            get => _empresaID;
            set
            {
                _empresaID = value;
                this.OnPropertyChanged("empresaID");
            }
        }

        public int serviciotransporte
        {
            get => _serviciotransporte;
            set
            {
                _serviciotransporte = value;
                this.OnPropertyChanged("serviciotransporte");
            }
        }

        public int tipoempaque
        {
            get => _tipoempaque;
            set
            {
                _tipoempaque = value;
                this.OnPropertyChanged("tipoempaque");
            }
        }

        public decimal pesorealkg
        {
            get => _pesorealkg;
            set
            {
                _pesorealkg = value;
                this.OnPropertyChanged("pesorealkg");
            }
        }

        public decimal pesovolumenkg
        {
            get => _pesovolumenkg;
            set
            {
                _pesovolumenkg = value;
                this.OnPropertyChanged("pesovolumenkg");
            }
        }

        public decimal pesovolumenmensajeriakg
        {
            get => _pesovolumenmensajeriakg;
            set
            {
                _pesovolumenmensajeriakg = value;
                this.OnPropertyChanged("pesovolumenmensajeriakg");
            }
        }

        public decimal pesovolumenpaqueteokg
        {
            get => _pesovolumenpaqueteokg;
            set
            {
                _pesovolumenpaqueteokg = value;
                this.OnPropertyChanged("pesovolumenpaqueteokg");
            }
        }

        public string ciudadorigenID
        {
            get => _ciudadorigenID;
            set
            {
                _ciudadorigenID = value;
                this.OnPropertyChanged("ciudadorigenID");
            }
        }

        public string ciudaddestinoID
        {
            get => _ciudaddestinoID;
            set
            {
                _ciudaddestinoID = value;
                this.OnPropertyChanged("ciudaddestinoID");
            }
        }

        public string nombredestinatario
        {
            get => _nombredestinatario;
            set
            {
                _nombredestinatario = value;
                this.OnPropertyChanged("nombredestinatario");
            }
        }

        public string dirdestinatario
        {
            get => _dirdestinatario;
            set
            {
                _dirdestinatario = value;
                this.OnPropertyChanged("dirdestinatario");
            }
        }

        public string teldestinatario
        {
            get => _teldestinatario;
            set
            {
                _teldestinatario = value;
                this.OnPropertyChanged("teldestinatario");
            }
        }

        public decimal valordeclarado
        {
            get => _valordeclarado;
            set
            {
                _valordeclarado = value;
                this.OnPropertyChanged("valordeclarado");
            }
        }

        public string itartidscontiene
        {
            get => _itartidscontiene;
            set
            {
                _itartidscontiene = value;
                this.OnPropertyChanged("itartidscontiene");
            }
        }

        public decimal cantidad
        {
            get => _cantidad;
            set
            {
                _cantidad = value;
                this.OnPropertyChanged("cantidad");
            }
        }

        public int conteoitems
        {
            get => _conteoitems;
            set
            {
                _conteoitems = value;
                this.OnPropertyChanged("conteoitems");
            }
        }

        public int? fideprogramaID
        {
            get => _fideprogramaID;
            set
            {
                _fideprogramaID = value;
                this.OnPropertyChanged("fideprogramaID");
            }
        }

        public virtual System.Collections.Generic.ICollection<flujodoc> flujodocs
        {
            // Loads without a check: every read passes the field by reference to LazyLoader.Load.
            get => LazyLoader.Load(this, ref _flujodocs);
            set => _flujodocs = value;
        }

        public virtual ciudad ciudaddestino
        {
            get
            {
                // Sends _ciudaddestino?.codigo, which is null when nothing is cached, together
                // with ciudaddestinoID; a true result refills _ciudaddestino by reference.
                if (this.ShoudLoadNavigationProperty(_ciudaddestino?.codigo, this.ciudaddestinoID))
                {
                    return LazyLoader.Load(this, ref _ciudaddestino);
                }
                return _ciudaddestino;
            }
            set => _ciudaddestino = value;
        }

        public virtual ciudad ciudadorigen
        {
            get
            {
                // Runs the same check against ciudadorigenID, independently of ciudaddestino, so
                // changing one key does not affect the other reference's check.
                if (this.ShoudLoadNavigationProperty(_ciudadorigen?.codigo, this.ciudadorigenID))
                {
                    return LazyLoader.Load(this, ref _ciudadorigen);
                }
                return _ciudadorigen;
            }
            set => _ciudadorigen = value;
        }

        public virtual documento documento
        {
            get
            {
                // Integer check of _documento?.id against documentID.
                if (this.ShoudLoadNavigationProperty(_documento?.id, this.documentID))
                {
                    return LazyLoader.Load(this, ref _documento);
                }
                return _documento;
            }
            set => _documento = value;
        }

        public virtual empresa empresa
        {
            get
            {
                if (this.ShoudLoadNavigationProperty(_empresa?.id, this.empresaID))
                {
                    return LazyLoader.Load(this, ref _empresa);
                }
                return _empresa;
            }
            set => _empresa = value;
        }

        public virtual fideprograma fideprograma
        {
            get
            {
                // Both arguments can be null here: _fideprograma?.id when nothing is cached, and
                // fideprogramaID when it is unset.
                if (this.ShoudLoadNavigationProperty(_fideprograma?.id, this.fideprogramaID))
                {
                    return LazyLoader.Load(this, ref _fideprograma);
                }
                return _fideprograma;
            }
            set => _fideprograma = value;
        }

        public virtual planientrega planientrega
        {
            get
            {
                // Compares _planientrega?.id with planientregaID; a true result reloads
                // _planientrega through LazyLoader.Load.
                if (this.ShoudLoadNavigationProperty(_planientrega?.id, this.planientregaID))
                {
                    return LazyLoader.Load(this, ref _planientrega);
                }
                return _planientrega;
            }
            // Assigning planientrega neither updates planientregaID nor adds this row to that
            // object's planientregadts collection.
            set => _planientrega = value;
        }

        public planientregadt()
        {
            // Goes through the setter, so no notification fires and no loader is called.
            this.flujodocs = new System.Collections.Generic.HashSet<flujodoc>();
        }
    }
}
