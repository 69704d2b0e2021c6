/*
 * Defines the fixed set of license environments as code/name pairs and registers them in one
 * shared collection that rejects a repeated code and can be searched by code. CodNom holds a
 * required code and name plus an optional group and subgroup. CodNomCollec is a list of CodNom
 * whose own Add checks for a repeated code and whose string indexer finds an entry by code. The
 * static constructor fills the collection the first time any AmbienteLicencia member is used.
 */
namespace ERP.Constants
{
    public sealed class AmbienteLicencia
    {
        /// <summary>
        /// One list shared by all callers, so an entry added through Coleccion anywhere in the
        /// program stays for the life of the process.
        /// </summary>
        private static CodNomCollec _col = new CodNomCollec();
        private static CodNom _noDefinido = new CodNom("nodefinido", "No definido");
        private static CodNom _produccion = new CodNom("produccion", "Producción");
        private static CodNom _pruebas = new CodNom("pruebas", "Pruebas");
        private static CodNom _stage = new CodNom("stage", "Pre-producción");
        private static CodNom _desarrollo = new CodNom("desarrollo", "Desarrollo");
        /// <summary>
        /// Static field initializers run before this body, so every field is already set when it is
        /// added. The Add order fixes the list order: NoDefinido, Desarrollo, Pruebas, Stage,
        /// Produccion, which is not the field order. Adding two entries with the same code would
        /// throw here and make every member of the class fail with TypeInitializationException.
        /// </summary>
        static AmbienteLicencia()
        {
            AmbienteLicencia.Coleccion.Add(AmbienteLicencia.NoDefinido);
            AmbienteLicencia.Coleccion.Add(AmbienteLicencia.Desarrollo);
            AmbienteLicencia.Coleccion.Add(AmbienteLicencia.Pruebas);
            AmbienteLicencia.Coleccion.Add(AmbienteLicencia.Stage);
            AmbienteLicencia.Coleccion.Add(AmbienteLicencia.Produccion);
        }

        public static CodNomCollec Coleccion
        {
            get
            {
                return AmbienteLicencia._col;
            }
        }

        public static CodNom NoDefinido
        {
            get
            {
                return AmbienteLicencia._noDefinido;
            }
        }

        public static CodNom Produccion
        {
            get
            {
                return AmbienteLicencia._produccion;
            }
        }

        public static CodNom Pruebas
        {
            get
            {
                return AmbienteLicencia._pruebas;
            }
        }

        public static CodNom Stage
        {
            get
            {
                return AmbienteLicencia._stage;
            }
        }


        public static CodNom Desarrollo
        {
            get
            {
                return AmbienteLicencia._desarrollo;
            }
        }
    }


    public class CodNom
    {
        private string _codigo;
        private string _nombre;
        private string _grupo;
        private string _subgrupo;

        public const string CodigoStr = "Codigo";
        public const string NombreStr = "Nombre";

        /// <summary>
        /// Leaves all four fields null, and the setters do no checks, so Codigo can end up null.
        /// </summary>
        public CodNom()
        {

        }

        /// <summary>
        /// Only codigo and nombre are required. grupo and subgrupo may stay null, as they do for
        /// every AmbienteLicencia entry.
        /// </summary>
        public CodNom(string codigo, string nombre, string grupo = null, string subgrupo = null)
        {
            if (codigo == null)
                throw new ArgumentNullException("codigo");
            if (nombre == null)
                throw new ArgumentNullException("nombre");

            _codigo = codigo;
            _nombre = nombre;
            _grupo = grupo;
            _subgrupo = subgrupo;
        }

        public string Codigo
        {
            get
            {
                return _codigo;
            }
            set
            {
                _codigo = value;
            }
        }

        public string Nombre
        {
            get
            {
                return _nombre;
            }
            set
            {
                _nombre = value;
            }
        }

        public string Grupo
        {
            get
            {
                return _grupo;
            }
            set
            {
                _grupo = value;
            }
        }

        public string Subgrupo
        {
            get
            {
                return _subgrupo;
            }
            set
            {
                _subgrupo = value;
            }
        }
    }

    public class CodNomCollec : System.Collections.Generic.List<CodNom>
    {
        /// <summary>
        /// The new keyword hides List.Add rather than overriding it. The check runs only when the
        /// call goes through a CodNomCollec reference. Insert, AddRange, or Add through a
        /// List&lt;CodNom&gt; or IList reference skip it. The comparison is case-sensitive, so
        /// "stage" and "Stage" count as different codes.
        /// </summary>
        public new void Add(CodNom item)
        {
            if (this.Any(cv => cv.Codigo == item.Codigo))
                throw new ArgumentException("Ya existe un objeto ClaveValor con la misma clave en esta colección", "item");

            base.Add(item);
        }

        /// <summary>
        /// Scans the list in order and returns the first match, or null when no code matches. For
        /// example, Coleccion["stage"] returns the Pre-producción entry, while Coleccion["Stage"]
        /// returns null.
        /// </summary>
        public CodNom this[string Cod]
        {
            get
            {
                return this.FirstOrDefault(cn => cn.Codigo == Cod);
            }
        }
    }

    public class CryptographyKeys
    {
        public const string GlobalPasswordEncryptionKey = "<ENCRYPTION_KEY>";
    }
}
