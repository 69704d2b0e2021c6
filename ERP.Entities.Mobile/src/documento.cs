/*
 * Models a document header row for SQLite that doubles as a bindable object: most stored
 * properties are backed by a private field and call BindableBase.OnPropertyChanged with their own
 * name when set. Amounts, tax and retention values, warehouse, cost centre and rate codes,
 * creation and change fields and dates become columns. Rate objects, the document type and the
 * item collections are marked Ignore, so a row read from the table leaves them null or empty until
 * other code fills them. The id is assigned by SQLite through AutoIncrement.
 */
using Fennetix.Common.Core;
using System;
using System.Collections.Generic;


namespace ERP.Entities.Mobile
{
    public class documento : BindableBase
    {
        /// <summary>
        /// Every assignment to id, whatever its source, raises a change notification, including
        /// assignments that repeat the current value.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int id { 
            get { return m_id;}
            set { m_id = value; OnPropertyChanged("id"); }
        }
        int m_id;

        /// <summary>
        /// tipo and numero are NOT NULL, so an insert with either left null fails the constraint;
        /// SQLite itself does not enforce the declared lengths of 4 and 10.
        /// </summary>
        [SQLite.MaxLength(4)]
        [SQLite.NotNull]
        public string tipo { 
            get { return m_tipo;}
            set { m_tipo = value; OnPropertyChanged("tipo"); }
        }
        string m_tipo;

        [SQLite.MaxLength(10)]
        [SQLite.NotNull]
        public string numero { 
            get { return m_numero;}
            set { m_numero = value; OnPropertyChanged("numero"); }
        }
        string m_numero;

        [SQLite.NotNull]
        public DateTime fecha { 
            get { return m_fecha;}
            // fecha notifies only on a real change: setting the same date twice raises one
            // notification, whereas most setters here notify on every assignment.
            set{ if (m_fecha != value){m_fecha = value; OnPropertyChanged("fecha");}}
        } 
        DateTime m_fecha;

        /// <summary>
        /// anulado and revisado start false on a new object and are stored as NOT NULL columns.
        /// </summary>
        [SQLite.NotNull]
        public bool anulado { 
            get { return m_anulado;}
            set { m_anulado = value; OnPropertyChanged("anulado"); }
        }
        bool m_anulado;

        [SQLite.NotNull]
        public bool revisado { 
            get { return m_revisado;}
            set { m_revisado = value; OnPropertyChanged("revisado"); }
        }
        bool m_revisado;

        [SQLite.MaxLength(4000)]
        public string observac { 
            get { return m_observac;}
            // observac, numexterno and observac2 compare with != before notifying, which for
            // strings is a value comparison: replacing "A" with another "A" raises nothing, but
            // changing null to an empty string does notify.
            set{ if(m_observac != value){m_observac = value; OnPropertyChanged("observac");}}
        }
        string m_observac;

        [SQLite.MaxLength(12)]
        public string numexterno { 
            get { return m_numexterno;}
            set { if (m_numexterno != value) { m_numexterno = value; OnPropertyChanged("numexterno"); }}
        }
        string m_numexterno;

        [SQLite.MaxLength(20)]
        public string vendedorID { 
            get { return m_vendedorID;}
            set { m_vendedorID = value; OnPropertyChanged("vendedorID"); }
        }
        string m_vendedorID;

        [SQLite.MaxLength(20)]
        public string cobradorID { 
            get { return m_cobradorID;}
            set { m_cobradorID = value; OnPropertyChanged("cobradorID"); }
        }
        string m_cobradorID;

        [SQLite.MaxLength(20)]
        public string terceroID1 { 
            get { return m_terceroID1;}
            set { m_terceroID1 = value; OnPropertyChanged("terceroID1"); }
        }
        string m_terceroID1;

        /// <summary>
        /// The decimal amounts from here down are value types, so a new document starts with each
        /// at 0 and the NOT NULL columns receive 0 rather than null.
        /// </summary>
        [SQLite.NotNull]
        public decimal vrsubtotal { 
            get { return m_vrsubtotal;}
            set { m_vrsubtotal = value; OnPropertyChanged("vrsubtotal"); }
        }
        decimal m_vrsubtotal;

        [SQLite.NotNull]
        public decimal vrtotal { 
            get { return m_vrtotal;}
            set { m_vrtotal = value; OnPropertyChanged("vrtotal"); }
        }
        decimal m_vrtotal;

        [SQLite.NotNull]
        public decimal vrtotalextranjero { 
            get { return m_vrtotalextranjero;}
            set { m_vrtotalextranjero = value; OnPropertyChanged("vrtotalextranjero"); }
        }

        decimal m_vrtotalextranjero;

        [SQLite.NotNull]
        public decimal vriva { 
            get { return m_vriva;}
            set { m_vriva = value; OnPropertyChanged("vriva"); }
        }
        decimal m_vriva;

        [SQLite.NotNull]
        public decimal vrretef { 
            get { return m_vrretef;}
            set { m_vrretef = value; OnPropertyChanged("vrretef"); }
        }
        decimal m_vrretef;

        [SQLite.NotNull]
        public decimal vrretei { 
            get { return m_vrretei;}
            set { m_vrretei = value; OnPropertyChanged("vrretei"); }
        }
        decimal m_vrretei;

        [SQLite.NotNull]
        public decimal vrreteic { 
            get { return m_vrreteic;}
            set { m_vrreteic = value; OnPropertyChanged("vrreteic"); }
        }
        decimal m_vrreteic;

        [SQLite.NotNull]
        public decimal vrretecree { 
            get { return m_vrretecree;}
            set { m_vrretecree = value; OnPropertyChanged("vrretecree"); }
        }
        decimal m_vrretecree;

        [SQLite.NotNull]
        public decimal vripocon { 
            get { return m_vripocon;}
            set { m_vripocon = value; OnPropertyChanged("vripocon"); }
        }
        decimal m_vripocon;

        [SQLite.NotNull]
        public decimal pretefte { 
            get { return m_pretefte;}
            set { m_pretefte = value; OnPropertyChanged("pretefte"); }
        }
        decimal m_pretefte;

        [SQLite.NotNull]
        public decimal preteiva { 
            get { return m_preteiva;}
            set { m_preteiva = value; OnPropertyChanged("preteiva"); }
        }
        decimal m_preteiva;

        [SQLite.NotNull]
        public decimal preteica { 
            get { return m_preteica;}
            set { m_preteica = value; OnPropertyChanged("preteica"); }
        }
        decimal m_preteica;

        [SQLite.NotNull]
        public decimal vrexcento { 
            get { return m_vrexcento;}
            set { m_vrexcento = value; OnPropertyChanged("vrexcento"); }
        }
        decimal m_vrexcento;

        [SQLite.NotNull]
        public decimal vrgravado { 
            get { return m_vrgravado;}
            set { m_vrgravado = value; OnPropertyChanged("vrgravado"); }
        }
        decimal m_vrgravado;

        [SQLite.NotNull]
        public decimal vrdto { 
            get { return m_vrdto;}
            set { m_vrdto = value; OnPropertyChanged("vrdto"); }
        }
        decimal m_vrdto;

        [SQLite.NotNull]
        public decimal vrdtoglobal { 
            get { return m_vrdtoglobal;}
            set { m_vrdtoglobal = value; OnPropertyChanged("vrdtoglobal"); }
        }
        decimal m_vrdtoglobal;

        [SQLite.NotNull]
        public decimal vrbomberil { 
            get { return m_vrbomberil;}
            set { m_vrbomberil = value; OnPropertyChanged("vrbomberil"); }
        }
        decimal m_vrbomberil;

        public int? docrela1ID { 
            get { return m_docrela1ID;}
            set { m_docrela1ID = value; OnPropertyChanged("docrela1ID"); }
        }
        int? m_docrela1ID;

        /// <summary>
        /// These text fields are limited to 25 declared characters and, like the nullable
        /// timestamps beside them, accept null.
        /// </summary>
        [SQLite.MaxLength(25)]
        public string logusucreo { 
            get { return m_logusucreo;}
            set { m_logusucreo = value; OnPropertyChanged("logusucreo"); }
        }
        string m_logusucreo;

        public DateTime? logfecreo { 
            get { return m_logfecreo;}
            set { m_logfecreo = value; OnPropertyChanged("logfecreo"); }
        }
        DateTime? m_logfecreo;

        [SQLite.MaxLength(25)]
        public string logpcname { 
            get { return m_logpcname;}
            set { m_logpcname = value; OnPropertyChanged("logpcname"); }
        }
        string m_logpcname;

        [SQLite.MaxLength(25)]
        public string logusumodi { 
            get { return m_logusumodi;}
            set { m_logusumodi = value; OnPropertyChanged("logusumodi"); }
        }
        string m_logusumodi;

        public DateTime? logfemodi { 
            get { return m_logfemodi;}
            set { m_logfemodi = value; OnPropertyChanged("logfemodi"); }
        }
        DateTime? m_logfemodi;

        [SQLite.MaxLength(6)]
        public string ccostoID { 
            get { return m_ccostoID;}
            set { m_ccostoID = value; OnPropertyChanged("ccostoID"); }
        }
        string m_ccostoID;

        [SQLite.MaxLength(6)]
        public string bodegaID { 
            get { return m_bodegaID;}
            set { m_bodegaID = value; OnPropertyChanged("bodegaID"); }
        }
        string m_bodegaID;

        [SQLite.MaxLength(6)]
        public string bodega2ID { 
            get { return m_bodega2ID;}
            set { m_bodega2ID = value; OnPropertyChanged("bodega2ID"); }
        }
        string m_bodega2ID;

        [SQLite.MaxLength(3)]
        public string taricaID { 
            get { return m_taricaID;}
            set { m_taricaID = value; OnPropertyChanged("taricaID"); }
        }
        string m_taricaID;

        [SQLite.MaxLength(3)]
        public string tareteID { 
            get { return m_tareteID;}
            set { m_tareteID = value; OnPropertyChanged("tareteID"); }
        }
        string m_tareteID;

        [SQLite.MaxLength(3)]
        public string tarete_ivaID { 
            get { return m_tarete_ivaID;}
            set { m_tarete_ivaID = value; OnPropertyChanged("tarete_ivaID"); }
        }
        string m_tarete_ivaID;

        [SQLite.MaxLength(3)]
        public string taretecreeID { 
            get { return m_taretecreeID;}
            set { m_taretecreeID = value; OnPropertyChanged("taretecreeID"); }
        }
        string m_taretecreeID;

        /// <summary>
        /// The optional dates notify on every set, even when the value is unchanged; null is stored
        /// as SQL NULL.
        /// </summary>
        public DateTime? fecharecibe { 
            get { return m_fecharecibe;}
            set { m_fecharecibe = value; OnPropertyChanged("fecharecibe"); }
        }
        DateTime? m_fecharecibe;

        public DateTime? fechaentrega { 
            get { return m_fechaentrega;}
            set { m_fechaentrega = value; OnPropertyChanged("fechaentrega"); }
        }
        DateTime? m_fechaentrega;

        public DateTime? fechaconfirma { 
            get { return m_fechaconfirma;}
            set { m_fechaconfirma = value; OnPropertyChanged("fechaconfirma"); }
        }
        DateTime? m_fechaconfirma;

        [SQLite.MaxLength(1000)]
        public string observac2 { 
            get { return m_observac2;}
            set{ if (m_observac2 != value){m_observac2 = value; OnPropertyChanged("observac2");}}
        }
        string m_observac2;

        public DateTime? logfecreopkt { 
            get { return m_logfecreopkt;}
            set { m_logfecreopkt = value; OnPropertyChanged("logfecreopkt"); }
        }
        DateTime? m_logfecreopkt;

        public DateTime? fecha1 { 
            get { return m_fecha1;}
            // fecha1 uses Nullable Equals, which treats two nulls as equal, so setting null over
            // null or the same date again raises nothing; fecha2 below notifies on every set.
            set{if (!m_fecha1.Equals(value)){m_fecha1 = value; OnPropertyChanged("fecha1");}}
        }
        DateTime? m_fecha1;

        public DateTime? fecha2 { 
            get { return m_fecha2;}
            set { m_fecha2 = value; OnPropertyChanged("fecha2"); }
        }
        DateTime? m_fecha2;

        [SQLite.MaxLength(250)]
        public string msjreqaprobcomer { 
            get { return m_msjreqaprobcomer;}
            set { m_msjreqaprobcomer = value; OnPropertyChanged("msjreqaprobcomer"); }
        }
        string m_msjreqaprobcomer;

        [SQLite.NotNull]
        public int numimpre { 
            get { return m_numimpre;}
            set { m_numimpre = value; OnPropertyChanged("numimpre"); }
        }
        int m_numimpre;

        [SQLite.MaxLength(50)]
        public string geocoordenadas { 
            get { return m_geocoordenadas; }
            set { m_geocoordenadas = value; OnPropertyChanged("geocoordenadas"); }
        }
               string m_geocoordenadas;

        /// <summary>
        /// areadatosID and empresaID are NOT NULL ints; if never assigned they are stored as 0.
        /// </summary>
        [SQLite.NotNull]
        public int areadatosID { 
            get { return m_areadatosID;}
            set { m_areadatosID = value;OnPropertyChanged("areadatosID");}
        }
        int m_areadatosID;

        [SQLite.NotNull]
        public int empresaID { 
            get { return m_empresaID;}
            set { m_empresaID = value;OnPropertyChanged("empresaID");}
        }
        int m_empresaID;

        [SQLite.MaxLength(6)]
        public string listprecioID { 
            get { return m_listprecioID;}
            set { m_listprecioID = value;OnPropertyChanged("listprecioID");}
        }
        string m_listprecioID;

        /// <summary>
        /// vrimpbolsa has no NotNull attribute, yet as a decimal it cannot hold null and stores 0
        /// when unset.
        /// </summary>
        public decimal vrimpbolsa { 
            get { return m_vrimpbolsa;}
            set { m_vrimpbolsa = value; OnPropertyChanged("vrimpbolsa"); }
        }
        decimal m_vrimpbolsa;

        /// <summary>
        /// estadolocal must be assigned before insert, since a null value breaks its NOT NULL
        /// constraint; it declares a single character.
        /// </summary>
        [SQLite.NotNull, SQLite.MaxLength(1)]
        public string estadolocal { 
            get { return m_estadolocal;}
            set { m_estadolocal = value; OnPropertyChanged("estadolocal"); }
        }
        string m_estadolocal;

        [SQLite.NotNull]
        public decimal vribuaicui { 
            get { return m_vribuaicui;}
            set { m_vribuaicui = value;}
        }
        decimal m_vribuaicui;

        /// <summary>
        /// Nullable, so a document with no value stores SQL NULL here.
        /// </summary>
        public int? devolcausalID { 
            get { return m_devolcausalID;}
            set { m_devolcausalID = value;OnPropertyChanged("devolcausalID");}
        }
        int? m_devolcausalID;

        /// <summary>
        /// AlertResponse and IsCediProblems lack Ignore, so sqlite-net maps them as columns, but as
        /// auto-properties they do not go through OnPropertyChanged.
        /// </summary>
        public string AlertResponse {get;set;}

        public bool IsCediProblems { get; set; }

        /// <summary>
        /// In-memory flag only; any row freshly read from the table leaves it false.
        /// </summary>
        [SQLite.Ignore]
        public bool EsNuevoDoc { get; set; }

        /// <summary>
        /// The three tarete properties, tarica and tipodoc are neither loaded nor saved by the
        /// mapper, so they stay null until assigned.
        /// </summary>
        [SQLite.Ignore]
        public tarete tarete { get; set; }

        [SQLite.Ignore]
        public tarete tareteiva { get; set; }

        [SQLite.Ignore]
        public tarica tarica { get; set; }

        [SQLite.Ignore]
        public tarete taretecree { get; set; }

        [SQLite.Ignore]
        public tipodoc tipodoc { get; set; }

        /// <summary>
        /// Item collections start as empty HashSets, so a new document never has them null, and
        /// they are not persisted; membership follows each item type's Equals and GetHashCode, so
        /// adding an equal item twice keeps one.
        /// </summary>
        [SQLite.Ignore]
        public ICollection<itart> itarts { get; set; }= new HashSet<itart>();

        [SQLite.Ignore]
        public ICollection<itfpago> itfpagos { get; set; } = new HashSet<itfpago>();

        [SQLite.Ignore]
        public ICollection<itimptorete> itimptoretes { get; set; } = new HashSet<itimptorete>();

        [SQLite.Ignore]
        public ICollection<itcontab> itcontabs { get; set; } = new HashSet<itcontab>();

        [SQLite.Ignore]
        public ICollection<itartimpto> itartimptos { get; set; } = new HashSet<itartimpto>();
    }
}
