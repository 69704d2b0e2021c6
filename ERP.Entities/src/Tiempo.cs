/*
 * Holds one row of a date-keyed record in memory: a non-nullable DateTime, PK_Fecha, followed by a
 * long run of nullable DateTime and nullable int values, each paired with a string, then an int
 * empresaID and an empresa reference. Each property in the Properties region writes its backing
 * field and then calls OnPropertyChanged, inherited from BindableBase, with its own name. The
 * class computes nothing: no value is derived from PK_Fecha or from any other field, so whoever
 * fills an instance must supply every value and keep them consistent. Only the empresa getter does
 * more than return a field. It asks ShoudLoadNavigationProperty whether to fetch through the
 * LazyLoader delegate given to the second constructor.
 */
using Fennetix.Common.Core;
using ERP.Entities.Extensions;
using System;
using System.Text.Json.Serialization;

namespace ERP.Entities
{
    /// <summary>
    /// Derives from BindableBase for OnPropertyChanged, which every setter in the Properties region
    /// calls. The class adds no validation of its own, so any value is accepted as given, including
    /// null for the nullable and string properties.
    /// </summary>
    public class Tiempo: BindableBase
    { 
    
    
    
        /// <summary>
        /// Leaves LazyLoader null and every field at its language default: PK_Fecha at
        /// default(DateTime), empresaID at 0, and all nullable and string fields at null. An
        /// instance built this way holds no delegate for the empresa getter to pass to
        /// LazyLoader.Load.
        /// </summary>
        public Tiempo()
        {
        }
        /// <summary>
        /// Chains to the parameterless constructor first, then keeps the delegate. The empresa
        /// getter later hands it to LazyLoader.Load together with this instance, a ref to _empresa
        /// and the name "empresa".
        /// </summary>
        public Tiempo(Action<object, string> lazyLoader) : this()
        {
    	    // Stored without a null check, so a null argument leaves the instance in the same
    	    // state as the parameterless constructor.
    	    LazyLoader = lazyLoader;
        }
    	/// <summary>
    	/// Private with a private setter, so only this class reads or replaces it, and outside code
    	/// can supply it only through the second constructor.
    	/// </summary>
    	private Action<object, string> LazyLoader { get; set; }
    
        #region Properties
        /// <summary>
        /// Non-nullable, so it is never null and reads as default(DateTime) until assigned; none of
        /// the other values in this class are computed from it.
        /// </summary>
        private DateTime _PK_Fecha;
        
        /// <summary>
        /// The only non-nullable DateTime on the entity. The setter stores any value, including
        /// default(DateTime), and then calls OnPropertyChanged with the literal "PK_Fecha". That
        /// literal has to stay identical to the property name, because the name is the only thing
        /// passed to the base class.
        /// </summary>
        public DateTime PK_Fecha 
        { 
            // PK_Fecha
            get
            {
                return _PK_Fecha;
            }
            set
            {
                // Storing before notifying matters: a handler that reads PK_Fecha while
                // OnPropertyChanged runs sees the new value, not the old one. Every setter in this
                // region keeps the same order.
                _PK_Fecha = value;
                OnPropertyChanged("PK_Fecha");
            }
        }
        
        /// <summary>
        /// Text partner of PK_Fecha. Nothing here builds it from the date, so it stays null until a
        /// caller sets it and can disagree with PK_Fecha.
        /// </summary>
        private string _Fecha_Nombre;
        
        public string Fecha_Nombre 
        { 
            get
            {
                return _Fecha_Nombre;
            }
            set
            {
                // There is no comparison with the current value, so assigning the same string
                // again still reaches OnPropertyChanged with "Fecha_Nombre".
                _Fecha_Nombre = value;
                OnPropertyChanged("Fecha_Nombre");
            }
        }
        
        /// <summary>
        /// First of the nullable DateTime values; null means not set. A caller can clear it back to
        /// null, which still notifies. For example, on a fresh instance, setting Año to null stores
        /// null over null and calls OnPropertyChanged("Año") once.
        /// </summary>
        private DateTime? _Año;
        
        public DateTime? Año 
        { 
            get
            {
                return _Año;
            }
            set
            {
                _Año = value;
                // The literal carries the ñ of the property name. A notification name that differs
                // even by an accent or a letter no longer matches the property it reports.
                OnPropertyChanged("Año");
            }
        }
        
        /// <summary>
        /// Partner text for Año, notified under its own name "Año_Nombre". Setting Año and
        /// Año_Nombre together therefore produces two separate notifications, one per assignment,
        /// in the order the caller assigns them.
        /// </summary>
        private string _Año_Nombre;
        
        public string Año_Nombre 
        { 
            get
            {
                return _Año_Nombre;
            }
            set
            {
                _Año_Nombre = value;
                OnPropertyChanged("Año_Nombre");
            }
        }
        
        /// <summary>
        /// Semestre, Trimestre, Cuatrimestre, Mes, Diez_Días and Semana repeat the Año pattern: a
        /// nullable DateTime with a string partner. Each is set on its own, and nothing checks that
        /// they fall in the same year as Año or relate to PK_Fecha.
        /// </summary>
        private DateTime? _Semestre;
        
        public DateTime? Semestre 
        { 
            get
            {
                return _Semestre;
            }
            set
            {
                _Semestre = value;
                OnPropertyChanged("Semestre");
            }
        }
        
        /// <summary>
        /// Independent of Semestre: clearing Semestre to null leaves this string untouched, and the
        /// reverse holds too.
        /// </summary>
        private string _Semestre_Nombre;
        
        public string Semestre_Nombre 
        { 
            get
            {
                return _Semestre_Nombre;
            }
            set
            {
                _Semestre_Nombre = value;
                OnPropertyChanged("Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime, stored as given; like the others in this run it is not checked
        /// against Semestre or Año.
        /// </summary>
        private DateTime? _Trimestre;
        
        public DateTime? Trimestre 
        { 
            get
            {
                return _Trimestre;
            }
            set
            {
                _Trimestre = value;
                OnPropertyChanged("Trimestre");
            }
        }
        
        /// <summary>
        /// String partner of Trimestre; null until assigned, with no default text supplied by the
        /// class.
        /// </summary>
        private string _Trimestre_Nombre;
        
        public string Trimestre_Nombre 
        { 
            get
            {
                return _Trimestre_Nombre;
            }
            set
            {
                _Trimestre_Nombre = value;
                OnPropertyChanged("Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Same pattern again for Cuatrimestre; the setter accepts null and any DateTime.
        /// </summary>
        private DateTime? _Cuatrimestre;
        
        public DateTime? Cuatrimestre 
        { 
            get
            {
                return _Cuatrimestre;
            }
            set
            {
                _Cuatrimestre = value;
                OnPropertyChanged("Cuatrimestre");
            }
        }
        
        private string _Cuatrimestre_Nombre;
        
        public string Cuatrimestre_Nombre 
        { 
            get
            {
                return _Cuatrimestre_Nombre;
            }
            set
            {
                _Cuatrimestre_Nombre = value;
                OnPropertyChanged("Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime. Assigning a value here does not update Mes_Del_Año or any other int
        /// ordinal further down, which are separate fields.
        /// </summary>
        private DateTime? _Mes;
        
        public DateTime? Mes 
        { 
            get
            {
                return _Mes;
            }
            set
            {
                _Mes = value;
                OnPropertyChanged("Mes");
            }
        }
        
        /// <summary>
        /// Partner text for Mes, notified as "Mes_Nombre".
        /// </summary>
        private string _Mes_Nombre;
        
        public string Mes_Nombre 
        { 
            get
            {
                return _Mes_Nombre;
            }
            set
            {
                _Mes_Nombre = value;
                OnPropertyChanged("Mes_Nombre");
            }
        }
        
        /// <summary>
        /// The literal passed to OnPropertyChanged in this setter includes the accented í of
        /// "Días". The underscore-joined name is kept exactly as declared.
        /// </summary>
        private DateTime? _Diez_Días;
        
        public DateTime? Diez_Días 
        { 
            get
            {
                return _Diez_Días;
            }
            set
            {
                _Diez_Días = value;
                OnPropertyChanged("Diez_Días");
            }
        }
        
        /// <summary>
        /// Its notification name, "Diez_Días_Nombre", contains both underscores and the accent of
        /// the property name.
        /// </summary>
        private string _Diez_Días_Nombre;
        
        public string Diez_Días_Nombre 
        { 
            get
            {
                return _Diez_Días_Nombre;
            }
            set
            {
                _Diez_Días_Nombre = value;
                OnPropertyChanged("Diez_Días_Nombre");
            }
        }
        
        /// <summary>
        /// Last DateTime? of the calendar run before the values switch to ints.
        /// </summary>
        private DateTime? _Semana;
        
        public DateTime? Semana 
        { 
            get
            {
                return _Semana;
            }
            set
            {
                _Semana = value;
                OnPropertyChanged("Semana");
            }
        }
        
        /// <summary>
        /// Partner text for Semana; null until set.
        /// </summary>
        private string _Semana_Nombre;
        
        public string Semana_Nombre 
        { 
            get
            {
                return _Semana_Nombre;
            }
            set
            {
                _Semana_Nombre = value;
                OnPropertyChanged("Semana_Nombre");
            }
        }
        
        /// <summary>
        /// The values switch here from DateTime? to int?. These are plain numbers with no range
        /// check, so 0, negatives, or values past the length of any period are stored as given.
        /// Null remains the not-set marker.
        /// </summary>
        private int? _Día_Del_Año;
        
        public int? Día_Del_Año 
        { 
            get
            {
                return _Día_Del_Año;
            }
            set
            {
                _Día_Del_Año = value;
                // For example, setting Día_Del_Año to 366 stores 366 and notifies "Día_Del_Año".
                // Setting it to 400 does exactly the same, because nothing compares it with
                // PK_Fecha.
                OnPropertyChanged("Día_Del_Año");
            }
        }
        
        /// <summary>
        /// Text partner of Día_Del_Año; the class never formats the number into it, so the two can
        /// disagree.
        /// </summary>
        private string _Día_Del_Año_Nombre;
        
        public string Día_Del_Año_Nombre 
        { 
            get
            {
                return _Día_Del_Año_Nombre;
            }
            set
            {
                _Día_Del_Año_Nombre = value;
                OnPropertyChanged("Día_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Int ordinal within the semester, as named; stored unchecked like Día_Del_Año.
        /// </summary>
        private int? _Día_Del_Semestre;
        
        public int? Día_Del_Semestre 
        { 
            get
            {
                return _Día_Del_Semestre;
            }
            set
            {
                _Día_Del_Semestre = value;
                OnPropertyChanged("Día_Del_Semestre");
            }
        }
        
        private string _Día_Del_Semestre_Nombre;
        
        public string Día_Del_Semestre_Nombre 
        { 
            get
            {
                return _Día_Del_Semestre_Nombre;
            }
            set
            {
                _Día_Del_Semestre_Nombre = value;
                OnPropertyChanged("Día_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; no relation to Día_Del_Semestre or Día_Del_Año is enforced.
        /// </summary>
        private int? _Día_Del_Cuatrimestre;
        
        public int? Día_Del_Cuatrimestre 
        { 
            get
            {
                return _Día_Del_Cuatrimestre;
            }
            set
            {
                _Día_Del_Cuatrimestre = value;
                OnPropertyChanged("Día_Del_Cuatrimestre");
            }
        }
        
        private string _Día_Del_Cuatrimestre_Nombre;
        
        public string Día_Del_Cuatrimestre_Nombre 
        { 
            get
            {
                return _Día_Del_Cuatrimestre_Nombre;
            }
            set
            {
                _Día_Del_Cuatrimestre_Nombre = value;
                OnPropertyChanged("Día_Del_Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int set independently of Trimestre, the DateTime? field above.
        /// </summary>
        private int? _Día_Del_Trimestre;
        
        public int? Día_Del_Trimestre 
        { 
            get
            {
                return _Día_Del_Trimestre;
            }
            set
            {
                _Día_Del_Trimestre = value;
                OnPropertyChanged("Día_Del_Trimestre");
            }
        }
        
        private string _Día_Del_Trimestre_Nombre;
        
        public string Día_Del_Trimestre_Nombre 
        { 
            get
            {
                return _Día_Del_Trimestre_Nombre;
            }
            set
            {
                _Día_Del_Trimestre_Nombre = value;
                OnPropertyChanged("Día_Del_Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Example trace: assigning 31 stores 31 and raises "Día_Del_Mes". Assigning null
        /// afterwards stores null and raises the same name again.
        /// </summary>
        private int? _Día_Del_Mes;
        
        public int? Día_Del_Mes 
        { 
            get
            {
                return _Día_Del_Mes;
            }
            set
            {
                _Día_Del_Mes = value;
                OnPropertyChanged("Día_Del_Mes");
            }
        }
        
        private string _Día_Del_Mes_Nombre;
        
        public string Día_Del_Mes_Nombre 
        { 
            get
            {
                return _Día_Del_Mes_Nombre;
            }
            set
            {
                _Día_Del_Mes_Nombre = value;
                OnPropertyChanged("Día_Del_Mes_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int paired with Día_De_Diez_Días_Nombre; no bounds are applied.
        /// </summary>
        private int? _Día_De_Diez_Días;
        
        public int? Día_De_Diez_Días 
        { 
            get
            {
                return _Día_De_Diez_Días;
            }
            set
            {
                _Día_De_Diez_Días = value;
                OnPropertyChanged("Día_De_Diez_Días");
            }
        }
        
        private string _Día_De_Diez_Días_Nombre;
        
        public string Día_De_Diez_Días_Nombre 
        { 
            get
            {
                return _Día_De_Diez_Días_Nombre;
            }
            set
            {
                _Día_De_Diez_Días_Nombre = value;
                OnPropertyChanged("Día_De_Diez_Días_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; the class does not say whether counting starts at 0 or 1, and it accepts
        /// either.
        /// </summary>
        private int? _Día_De_La_Semana;
        
        public int? Día_De_La_Semana 
        { 
            get
            {
                return _Día_De_La_Semana;
            }
            set
            {
                _Día_De_La_Semana = value;
                OnPropertyChanged("Día_De_La_Semana");
            }
        }
        
        /// <summary>
        /// Text partner of Día_De_La_Semana; set separately and not derived from the number.
        /// </summary>
        private string _Día_De_La_Semana_Nombre;
        
        public string Día_De_La_Semana_Nombre 
        { 
            get
            {
                return _Día_De_La_Semana_Nombre;
            }
            set
            {
                _Día_De_La_Semana_Nombre = value;
                OnPropertyChanged("Día_De_La_Semana_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int stored as given; not tied to Semana, the DateTime? field of the same group.
        /// </summary>
        private int? _Semana_Del_Año;
        
        public int? Semana_Del_Año 
        { 
            get
            {
                return _Semana_Del_Año;
            }
            set
            {
                _Semana_Del_Año = value;
                OnPropertyChanged("Semana_Del_Año");
            }
        }
        
        private string _Semana_Del_Año_Nombre;
        
        public string Semana_Del_Año_Nombre 
        { 
            get
            {
                return _Semana_Del_Año_Nombre;
            }
            set
            {
                _Semana_Del_Año_Nombre = value;
                OnPropertyChanged("Semana_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int with no check against Diez_Días or Día_De_Diez_Días.
        /// </summary>
        private int? _Diez_Días_Del_Año;
        
        public int? Diez_Días_Del_Año 
        { 
            get
            {
                return _Diez_Días_Del_Año;
            }
            set
            {
                _Diez_Días_Del_Año = value;
                OnPropertyChanged("Diez_Días_Del_Año");
            }
        }
        
        private string _Diez_Días_Del_Año_Nombre;
        
        public string Diez_Días_Del_Año_Nombre 
        { 
            get
            {
                return _Diez_Días_Del_Año_Nombre;
            }
            set
            {
                _Diez_Días_Del_Año_Nombre = value;
                OnPropertyChanged("Diez_Días_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Another unchecked nullable int ordinal with its own _Nombre partner below.
        /// </summary>
        private int? _Diez_Días_Del_Semestre;
        
        public int? Diez_Días_Del_Semestre 
        { 
            get
            {
                return _Diez_Días_Del_Semestre;
            }
            set
            {
                _Diez_Días_Del_Semestre = value;
                OnPropertyChanged("Diez_Días_Del_Semestre");
            }
        }
        
        private string _Diez_Días_Del_Semestre_Nombre;
        
        public string Diez_Días_Del_Semestre_Nombre 
        { 
            get
            {
                return _Diez_Días_Del_Semestre_Nombre;
            }
            set
            {
                _Diez_Días_Del_Semestre_Nombre = value;
                OnPropertyChanged("Diez_Días_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Same shape as Diez_Días_Del_Semestre: nullable int plus text, each notified separately.
        /// </summary>
        private int? _Diez_Días_Del_Cuatrimestre;
        
        public int? Diez_Días_Del_Cuatrimestre 
        { 
            get
            {
                return _Diez_Días_Del_Cuatrimestre;
            }
            set
            {
                _Diez_Días_Del_Cuatrimestre = value;
                OnPropertyChanged("Diez_Días_Del_Cuatrimestre");
            }
        }
        
        private string _Diez_Días_Del_Cuatrimestre_Nombre;
        
        public string Diez_Días_Del_Cuatrimestre_Nombre 
        { 
            get
            {
                return _Diez_Días_Del_Cuatrimestre_Nombre;
            }
            set
            {
                _Diez_Días_Del_Cuatrimestre_Nombre = value;
                OnPropertyChanged("Diez_Días_Del_Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; the setter adds nothing beyond store and notify.
        /// </summary>
        private int? _Diez_Días_Del_Trimestre;
        
        public int? Diez_Días_Del_Trimestre 
        { 
            get
            {
                return _Diez_Días_Del_Trimestre;
            }
            set
            {
                _Diez_Días_Del_Trimestre = value;
                OnPropertyChanged("Diez_Días_Del_Trimestre");
            }
        }
        
        private string _Diez_Días_Del_Trimestre_Nombre;
        
        public string Diez_Días_Del_Trimestre_Nombre 
        { 
            get
            {
                return _Diez_Días_Del_Trimestre_Nombre;
            }
            set
            {
                _Diez_Días_Del_Trimestre_Nombre = value;
                OnPropertyChanged("Diez_Días_Del_Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; like the others, it is stored even when it disagrees with Día_Del_Mes.
        /// </summary>
        private int? _Diez_Días_Del_Mes;
        
        public int? Diez_Días_Del_Mes 
        { 
            get
            {
                return _Diez_Días_Del_Mes;
            }
            set
            {
                _Diez_Días_Del_Mes = value;
                OnPropertyChanged("Diez_Días_Del_Mes");
            }
        }
        
        private string _Diez_Días_Del_Mes_Nombre;
        
        public string Diez_Días_Del_Mes_Nombre 
        { 
            get
            {
                return _Diez_Días_Del_Mes_Nombre;
            }
            set
            {
                _Diez_Días_Del_Mes_Nombre = value;
                OnPropertyChanged("Diez_Días_Del_Mes_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int. For example, setting 13 stores 13 and raises "Mes_Del_Año", since no range
        /// is enforced.
        /// </summary>
        private int? _Mes_Del_Año;
        
        public int? Mes_Del_Año 
        { 
            get
            {
                return _Mes_Del_Año;
            }
            set
            {
                _Mes_Del_Año = value;
                OnPropertyChanged("Mes_Del_Año");
            }
        }
        
        private string _Mes_Del_Año_Nombre;
        
        public string Mes_Del_Año_Nombre 
        { 
            get
            {
                return _Mes_Del_Año_Nombre;
            }
            set
            {
                _Mes_Del_Año_Nombre = value;
                OnPropertyChanged("Mes_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; no relation to Mes_Del_Año is checked.
        /// </summary>
        private int? _Mes_Del_Semestre;
        
        public int? Mes_Del_Semestre 
        { 
            get
            {
                return _Mes_Del_Semestre;
            }
            set
            {
                _Mes_Del_Semestre = value;
                OnPropertyChanged("Mes_Del_Semestre");
            }
        }
        
        private string _Mes_Del_Semestre_Nombre;
        
        public string Mes_Del_Semestre_Nombre 
        { 
            get
            {
                return _Mes_Del_Semestre_Nombre;
            }
            set
            {
                _Mes_Del_Semestre_Nombre = value;
                OnPropertyChanged("Mes_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int paired with Mes_Del_Cuatrimestre_Nombre.
        /// </summary>
        private int? _Mes_Del_Cuatrimestre;
        
        public int? Mes_Del_Cuatrimestre 
        { 
            get
            {
                return _Mes_Del_Cuatrimestre;
            }
            set
            {
                _Mes_Del_Cuatrimestre = value;
                OnPropertyChanged("Mes_Del_Cuatrimestre");
            }
        }
        
        private string _Mes_Del_Cuatrimestre_Nombre;
        
        public string Mes_Del_Cuatrimestre_Nombre 
        { 
            get
            {
                return _Mes_Del_Cuatrimestre_Nombre;
            }
            set
            {
                _Mes_Del_Cuatrimestre_Nombre = value;
                OnPropertyChanged("Mes_Del_Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; stored and notified like every property in the region.
        /// </summary>
        private int? _Mes_Del_Trimestre;
        
        public int? Mes_Del_Trimestre 
        { 
            get
            {
                return _Mes_Del_Trimestre;
            }
            set
            {
                _Mes_Del_Trimestre = value;
                OnPropertyChanged("Mes_Del_Trimestre");
            }
        }
        
        private string _Mes_Del_Trimestre_Nombre;
        
        public string Mes_Del_Trimestre_Nombre 
        { 
            get
            {
                return _Mes_Del_Trimestre_Nombre;
            }
            set
            {
                _Mes_Del_Trimestre_Nombre = value;
                OnPropertyChanged("Mes_Del_Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; kept separate from the DateTime? Trimestre above, and neither updates the
        /// other.
        /// </summary>
        private int? _Trimestre_Del_Año;
        
        public int? Trimestre_Del_Año 
        { 
            get
            {
                return _Trimestre_Del_Año;
            }
            set
            {
                _Trimestre_Del_Año = value;
                OnPropertyChanged("Trimestre_Del_Año");
            }
        }
        
        private string _Trimestre_Del_Año_Nombre;
        
        public string Trimestre_Del_Año_Nombre 
        { 
            get
            {
                return _Trimestre_Del_Año_Nombre;
            }
            set
            {
                _Trimestre_Del_Año_Nombre = value;
                OnPropertyChanged("Trimestre_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int with a string partner; no bounds.
        /// </summary>
        private int? _Trimestre_Del_Semestre;
        
        public int? Trimestre_Del_Semestre 
        { 
            get
            {
                return _Trimestre_Del_Semestre;
            }
            set
            {
                _Trimestre_Del_Semestre = value;
                OnPropertyChanged("Trimestre_Del_Semestre");
            }
        }
        
        private string _Trimestre_Del_Semestre_Nombre;
        
        public string Trimestre_Del_Semestre_Nombre 
        { 
            get
            {
                return _Trimestre_Del_Semestre_Nombre;
            }
            set
            {
                _Trimestre_Del_Semestre_Nombre = value;
                OnPropertyChanged("Trimestre_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; not derived from Cuatrimestre or Mes_Del_Año.
        /// </summary>
        private int? _Cuatrimestre_Del_Año;
        
        public int? Cuatrimestre_Del_Año 
        { 
            get
            {
                return _Cuatrimestre_Del_Año;
            }
            set
            {
                _Cuatrimestre_Del_Año = value;
                OnPropertyChanged("Cuatrimestre_Del_Año");
            }
        }
        
        private string _Cuatrimestre_Del_Año_Nombre;
        
        public string Cuatrimestre_Del_Año_Nombre 
        { 
            get
            {
                return _Cuatrimestre_Del_Año_Nombre;
            }
            set
            {
                _Cuatrimestre_Del_Año_Nombre = value;
                OnPropertyChanged("Cuatrimestre_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Last int ordinal of the calendar section; after its _Nombre partner the fiscal section
        /// begins.
        /// </summary>
        private int? _Semestre_Del_Año;
        
        public int? Semestre_Del_Año 
        { 
            get
            {
                return _Semestre_Del_Año;
            }
            set
            {
                _Semestre_Del_Año = value;
                OnPropertyChanged("Semestre_Del_Año");
            }
        }
        
        private string _Semestre_Del_Año_Nombre;
        
        public string Semestre_Del_Año_Nombre 
        { 
            get
            {
                return _Semestre_Del_Año_Nombre;
            }
            set
            {
                _Semestre_Del_Año_Nombre = value;
                OnPropertyChanged("Semestre_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// The fiscal section starts here and has the same shape as the calendar one: DateTime?
        /// values from Año_Fiscal through Día_Fiscal, then int? ordinals, each with a _Nombre
        /// string. Nothing ties these to the calendar fields or to PK_Fecha, so a caller can fill
        /// one section and leave the other null.
        /// </summary>
        private DateTime? _Año_Fiscal;
        
        public DateTime? Año_Fiscal 
        { 
            get
            {
                return _Año_Fiscal;
            }
            set
            {
                _Año_Fiscal = value;
                // The literal keeps the ñ and the underscore of the property name, as in the
                // calendar setters.
                OnPropertyChanged("Año_Fiscal");
            }
        }
        
        private string _Año_Fiscal_Nombre;
        
        public string Año_Fiscal_Nombre 
        { 
            get
            {
                return _Año_Fiscal_Nombre;
            }
            set
            {
                _Año_Fiscal_Nombre = value;
                OnPropertyChanged("Año_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime; independent of Semestre and Año_Fiscal.
        /// </summary>
        private DateTime? _Semestre_Fiscal;
        
        public DateTime? Semestre_Fiscal 
        { 
            get
            {
                return _Semestre_Fiscal;
            }
            set
            {
                _Semestre_Fiscal = value;
                OnPropertyChanged("Semestre_Fiscal");
            }
        }
        
        private string _Semestre_Fiscal_Nombre;
        
        public string Semestre_Fiscal_Nombre 
        { 
            get
            {
                return _Semestre_Fiscal_Nombre;
            }
            set
            {
                _Semestre_Fiscal_Nombre = value;
                OnPropertyChanged("Semestre_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime with the usual store-then-notify setter.
        /// </summary>
        private DateTime? _Trimestre_Fiscal;
        
        public DateTime? Trimestre_Fiscal 
        { 
            get
            {
                return _Trimestre_Fiscal;
            }
            set
            {
                _Trimestre_Fiscal = value;
                OnPropertyChanged("Trimestre_Fiscal");
            }
        }
        
        private string _Trimestre_Fiscal_Nombre;
        
        public string Trimestre_Fiscal_Nombre 
        { 
            get
            {
                return _Trimestre_Fiscal_Nombre;
            }
            set
            {
                _Trimestre_Fiscal_Nombre = value;
                OnPropertyChanged("Trimestre_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime paired with Cuatrimestre_Fiscal_Nombre.
        /// </summary>
        private DateTime? _Cuatrimestre_Fiscal;
        
        public DateTime? Cuatrimestre_Fiscal 
        { 
            get
            {
                return _Cuatrimestre_Fiscal;
            }
            set
            {
                _Cuatrimestre_Fiscal = value;
                OnPropertyChanged("Cuatrimestre_Fiscal");
            }
        }
        
        private string _Cuatrimestre_Fiscal_Nombre;
        
        public string Cuatrimestre_Fiscal_Nombre 
        { 
            get
            {
                return _Cuatrimestre_Fiscal_Nombre;
            }
            set
            {
                _Cuatrimestre_Fiscal_Nombre = value;
                OnPropertyChanged("Cuatrimestre_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime; assigning it does not change Mes_Fiscal_Del_Año or any other fiscal
        /// ordinal.
        /// </summary>
        private DateTime? _Mes_Fiscal;
        
        public DateTime? Mes_Fiscal 
        { 
            get
            {
                return _Mes_Fiscal;
            }
            set
            {
                _Mes_Fiscal = value;
                OnPropertyChanged("Mes_Fiscal");
            }
        }
        
        private string _Mes_Fiscal_Nombre;
        
        public string Mes_Fiscal_Nombre 
        { 
            get
            {
                return _Mes_Fiscal_Nombre;
            }
            set
            {
                _Mes_Fiscal_Nombre = value;
                OnPropertyChanged("Mes_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable DateTime; set independently of Semana.
        /// </summary>
        private DateTime? _Semana_Fiscal;
        
        public DateTime? Semana_Fiscal 
        { 
            get
            {
                return _Semana_Fiscal;
            }
            set
            {
                _Semana_Fiscal = value;
                OnPropertyChanged("Semana_Fiscal");
            }
        }
        
        private string _Semana_Fiscal_Nombre;
        
        public string Semana_Fiscal_Nombre 
        { 
            get
            {
                return _Semana_Fiscal_Nombre;
            }
            set
            {
                _Semana_Fiscal_Nombre = value;
                OnPropertyChanged("Semana_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Unlike the calendar section, which has no DateTime "Día" field, the fiscal section
        /// includes one here. Like the rest, it is a nullable DateTime set independently of
        /// PK_Fecha.
        /// </summary>
        private DateTime? _Día_Fiscal;
        
        public DateTime? Día_Fiscal 
        { 
            get
            {
                return _Día_Fiscal;
            }
            set
            {
                _Día_Fiscal = value;
                OnPropertyChanged("Día_Fiscal");
            }
        }
        
        /// <summary>
        /// Partner text for Día_Fiscal; null until assigned.
        /// </summary>
        private string _Día_Fiscal_Nombre;
        
        public string Día_Fiscal_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Nombre;
            }
            set
            {
                _Día_Fiscal_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Nombre");
            }
        }
        
        /// <summary>
        /// Fiscal int ordinals begin here; as in the calendar section they accept any int or null,
        /// with no range check.
        /// </summary>
        private int? _Día_Fiscal_Del_Año;
        
        public int? Día_Fiscal_Del_Año 
        { 
            get
            {
                return _Día_Fiscal_Del_Año;
            }
            set
            {
                _Día_Fiscal_Del_Año = value;
                OnPropertyChanged("Día_Fiscal_Del_Año");
            }
        }
        
        private string _Día_Fiscal_Del_Año_Nombre;
        
        public string Día_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Día_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; no relation to Día_Fiscal_Del_Año is enforced.
        /// </summary>
        private int? _Día_Fiscal_Del_Semestre;
        
        public int? Día_Fiscal_Del_Semestre 
        { 
            get
            {
                return _Día_Fiscal_Del_Semestre;
            }
            set
            {
                _Día_Fiscal_Del_Semestre = value;
                OnPropertyChanged("Día_Fiscal_Del_Semestre");
            }
        }
        
        private string _Día_Fiscal_Del_Semestre_Nombre;
        
        public string Día_Fiscal_Del_Semestre_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Del_Semestre_Nombre;
            }
            set
            {
                _Día_Fiscal_Del_Semestre_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int with its _Nombre partner; stored as given.
        /// </summary>
        private int? _Día_Fiscal_Del_Cuatrimestre;
        
        public int? Día_Fiscal_Del_Cuatrimestre 
        { 
            get
            {
                return _Día_Fiscal_Del_Cuatrimestre;
            }
            set
            {
                _Día_Fiscal_Del_Cuatrimestre = value;
                OnPropertyChanged("Día_Fiscal_Del_Cuatrimestre");
            }
        }
        
        private string _Día_Fiscal_Del_Cuatrimestre_Nombre;
        
        public string Día_Fiscal_Del_Cuatrimestre_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Del_Cuatrimestre_Nombre;
            }
            set
            {
                _Día_Fiscal_Del_Cuatrimestre_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Del_Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; the setter only stores and notifies.
        /// </summary>
        private int? _Día_Fiscal_Del_Trimestre;
        
        public int? Día_Fiscal_Del_Trimestre 
        { 
            get
            {
                return _Día_Fiscal_Del_Trimestre;
            }
            set
            {
                _Día_Fiscal_Del_Trimestre = value;
                OnPropertyChanged("Día_Fiscal_Del_Trimestre");
            }
        }
        
        private string _Día_Fiscal_Del_Trimestre_Nombre;
        
        public string Día_Fiscal_Del_Trimestre_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Del_Trimestre_Nombre;
            }
            set
            {
                _Día_Fiscal_Del_Trimestre_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Del_Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; it can differ from Día_Del_Mes, since nothing links the two sections.
        /// </summary>
        private int? _Día_Fiscal_Del_Mes;
        
        public int? Día_Fiscal_Del_Mes 
        { 
            get
            {
                return _Día_Fiscal_Del_Mes;
            }
            set
            {
                _Día_Fiscal_Del_Mes = value;
                OnPropertyChanged("Día_Fiscal_Del_Mes");
            }
        }
        
        private string _Día_Fiscal_Del_Mes_Nombre;
        
        public string Día_Fiscal_Del_Mes_Nombre 
        { 
            get
            {
                return _Día_Fiscal_Del_Mes_Nombre;
            }
            set
            {
                _Día_Fiscal_Del_Mes_Nombre = value;
                OnPropertyChanged("Día_Fiscal_Del_Mes_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; the class fixes no counting base for the fiscal week day either.
        /// </summary>
        private int? _Día_Fiscal_De_La_Semana;
        
        public int? Día_Fiscal_De_La_Semana 
        { 
            get
            {
                return _Día_Fiscal_De_La_Semana;
            }
            set
            {
                _Día_Fiscal_De_La_Semana = value;
                OnPropertyChanged("Día_Fiscal_De_La_Semana");
            }
        }
        
        private string _Día_Fiscal_De_La_Semana_Nombre;
        
        public string Día_Fiscal_De_La_Semana_Nombre 
        { 
            get
            {
                return _Día_Fiscal_De_La_Semana_Nombre;
            }
            set
            {
                _Día_Fiscal_De_La_Semana_Nombre = value;
                OnPropertyChanged("Día_Fiscal_De_La_Semana_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int, not derived from Semana_Fiscal.
        /// </summary>
        private int? _Semana_Fiscal_Del_Año;
        
        public int? Semana_Fiscal_Del_Año 
        { 
            get
            {
                return _Semana_Fiscal_Del_Año;
            }
            set
            {
                _Semana_Fiscal_Del_Año = value;
                OnPropertyChanged("Semana_Fiscal_Del_Año");
            }
        }
        
        private string _Semana_Fiscal_Del_Año_Nombre;
        
        public string Semana_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Semana_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Semana_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Semana_Fiscal_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; for example 0 or 13 are stored just like 1 through 12.
        /// </summary>
        private int? _Mes_Fiscal_Del_Año;
        
        public int? Mes_Fiscal_Del_Año 
        { 
            get
            {
                return _Mes_Fiscal_Del_Año;
            }
            set
            {
                _Mes_Fiscal_Del_Año = value;
                OnPropertyChanged("Mes_Fiscal_Del_Año");
            }
        }
        
        private string _Mes_Fiscal_Del_Año_Nombre;
        
        public string Mes_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Mes_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int paired with Mes_Fiscal_Del_Semestre_Nombre.
        /// </summary>
        private int? _Mes_Fiscal_Del_Semestre;
        
        public int? Mes_Fiscal_Del_Semestre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Semestre;
            }
            set
            {
                _Mes_Fiscal_Del_Semestre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Semestre");
            }
        }
        
        private string _Mes_Fiscal_Del_Semestre_Nombre;
        
        public string Mes_Fiscal_Del_Semestre_Nombre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Semestre_Nombre;
            }
            set
            {
                _Mes_Fiscal_Del_Semestre_Nombre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; no check against Mes_Fiscal_Del_Año.
        /// </summary>
        private int? _Mes_Fiscal_Del_Cuatrimestre;
        
        public int? Mes_Fiscal_Del_Cuatrimestre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Cuatrimestre;
            }
            set
            {
                _Mes_Fiscal_Del_Cuatrimestre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Cuatrimestre");
            }
        }
        
        private string _Mes_Fiscal_Del_Cuatrimestre_Nombre;
        
        public string Mes_Fiscal_Del_Cuatrimestre_Nombre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Cuatrimestre_Nombre;
            }
            set
            {
                _Mes_Fiscal_Del_Cuatrimestre_Nombre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Cuatrimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int with the standard setter.
        /// </summary>
        private int? _Mes_Fiscal_Del_Trimestre;
        
        public int? Mes_Fiscal_Del_Trimestre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Trimestre;
            }
            set
            {
                _Mes_Fiscal_Del_Trimestre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Trimestre");
            }
        }
        
        private string _Mes_Fiscal_Del_Trimestre_Nombre;
        
        public string Mes_Fiscal_Del_Trimestre_Nombre 
        { 
            get
            {
                return _Mes_Fiscal_Del_Trimestre_Nombre;
            }
            set
            {
                _Mes_Fiscal_Del_Trimestre_Nombre = value;
                OnPropertyChanged("Mes_Fiscal_Del_Trimestre_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; independent of Cuatrimestre_Fiscal.
        /// </summary>
        private int? _Cuatrimestre_Fiscal_Del_Año;
        
        public int? Cuatrimestre_Fiscal_Del_Año 
        { 
            get
            {
                return _Cuatrimestre_Fiscal_Del_Año;
            }
            set
            {
                _Cuatrimestre_Fiscal_Del_Año = value;
                OnPropertyChanged("Cuatrimestre_Fiscal_Del_Año");
            }
        }
        
        private string _Cuatrimestre_Fiscal_Del_Año_Nombre;
        
        public string Cuatrimestre_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Cuatrimestre_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Cuatrimestre_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Cuatrimestre_Fiscal_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int; not tied to Trimestre_Fiscal or Trimestre_Del_Año.
        /// </summary>
        private int? _Trimestre_Fiscal_Del_Año;
        
        public int? Trimestre_Fiscal_Del_Año 
        { 
            get
            {
                return _Trimestre_Fiscal_Del_Año;
            }
            set
            {
                _Trimestre_Fiscal_Del_Año = value;
                OnPropertyChanged("Trimestre_Fiscal_Del_Año");
            }
        }
        
        private string _Trimestre_Fiscal_Del_Año_Nombre;
        
        public string Trimestre_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Trimestre_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Trimestre_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Trimestre_Fiscal_Del_Año_Nombre");
            }
        }
        
        /// <summary>
        /// Nullable int with a text partner; no bounds.
        /// </summary>
        private int? _Trimestre_Fiscal_Del_Semestre;
        
        public int? Trimestre_Fiscal_Del_Semestre 
        { 
            get
            {
                return _Trimestre_Fiscal_Del_Semestre;
            }
            set
            {
                _Trimestre_Fiscal_Del_Semestre = value;
                OnPropertyChanged("Trimestre_Fiscal_Del_Semestre");
            }
        }
        
        private string _Trimestre_Fiscal_Del_Semestre_Nombre;
        
        public string Trimestre_Fiscal_Del_Semestre_Nombre 
        { 
            get
            {
                return _Trimestre_Fiscal_Del_Semestre_Nombre;
            }
            set
            {
                _Trimestre_Fiscal_Del_Semestre_Nombre = value;
                OnPropertyChanged("Trimestre_Fiscal_Del_Semestre_Nombre");
            }
        }
        
        /// <summary>
        /// Last fiscal ordinal; its _Nombre partner closes the fiscal section.
        /// </summary>
        private int? _Semestre_Fiscal_Del_Año;
        
        public int? Semestre_Fiscal_Del_Año 
        { 
            get
            {
                return _Semestre_Fiscal_Del_Año;
            }
            set
            {
                _Semestre_Fiscal_Del_Año = value;
                OnPropertyChanged("Semestre_Fiscal_Del_Año");
            }
        }
        
        private string _Semestre_Fiscal_Del_Año_Nombre;
        
        public string Semestre_Fiscal_Del_Año_Nombre 
        { 
            get
            {
                return _Semestre_Fiscal_Del_Año_Nombre;
            }
            set
            {
                _Semestre_Fiscal_Del_Año_Nombre = value;
                OnPropertyChanged("Semestre_Fiscal_Del_Año_Nombre");
            }
        }
        /// <summary>
        /// Plain int rather than nullable, so it reads 0 instead of null until assigned.
        /// </summary>
        private int _empresaID;
        
        /// <summary>
        /// Besides notifying "empresaID" like the other setters, this value is one of the inputs to
        /// ShoudLoadNavigationProperty, through the x =&gt; x.empresaID selector in the empresa
        /// getter. Assigning empresa does not update it.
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
        #endregion
        #region Navigation Properties
        
        /// <summary>
        /// Holds the navigation reference. The getter may pass it by ref to LazyLoader.Load, which
        /// can then assign it directly, so reading empresa can change this field.
        /// </summary>
        private empresa _empresa;
        
        /// <summary>
        /// Declared virtual, so a derived type can override both accessors. It sits outside the
        /// Properties region and does not follow its notify-on-set pattern.
        /// </summary>
        public virtual empresa empresa 
        { 
            get
            {
                // ShoudLoadNavigationProperty receives the current _empresa, a selector reading id
                // from an empresa, and a selector reading empresaID from this instance. When it
                // returns true, the getter returns the result of LazyLoader.Load, called with this
                // instance, _empresa by ref and the name "empresa". Otherwise it returns _empresa
                // unchanged. The delegate used is whatever the constructor stored, null for the
                // parameterless one.
                return this.ShoudLoadNavigationProperty(_empresa, (x)=> x.id, (x)=> x.empresaID) ?
                    LazyLoader.Load(this, ref _empresa, "empresa") :
                    _empresa;
            }
            set
            {
                // Stores the reference only: empresaID keeps its old value and OnPropertyChanged
                // is not called, unlike the setters in the Properties region.
                _empresa = value;
            }
        }
        #endregion
    }
}
