/*
 * Maps one party record keyed by a string id of up to 20 characters. The record holds names,
 * addresses, phones, required role flags such as escliente and esproveedor, and tax-related flags
 * and codes. Several code columns are sized like other tables' keys, for example taricaID like
 * tarica.codigo and idpadre like id itself. ciudad, tergrupos and condipago_condipagoID are marked
 * Ignore, so sqlite-net neither stores nor loads them, and other code must fill them after a row
 * is read.
 */
using SQLite;
using System;
using System.Collections.Generic;

namespace ERP.Entities.Mobile
{
    public class tercero
    {
        private string m_id;
        /// <summary>
        /// Caller-supplied text key with no generation, so inserting a second row with the same id
        /// fails unless the insert replaces the first.
        /// </summary>
        [PrimaryKey, MaxLength(20)]
        public string id { get => m_id; set => m_id = value; }

        /// <summary>
        /// Same 20-character size as id. No foreign key is declared, so SQLite does not check that
        /// the value names an existing row.
        /// </summary>
        private string m_idpadre;
        [MaxLength(20)]
        public string idpadre { get => m_idpadre; set => m_idpadre = value; }

        private string m_claseid;
        [MaxLength(1)]
        public string claseid { get => m_claseid; set => m_claseid = value; }
        /// <summary>
        /// Required bool columns are stored by sqlite-net as the integers 0 or 1.
        /// </summary>
        private bool m_inactivo;
        [NotNull]
        public bool inactivo { get => m_inactivo; set => m_inactivo = value; }

        private string m_digver;
        [MaxLength(1)]
        public string digver { get => m_digver; set => m_digver = value; }
        private bool m_perjuridic;
        [NotNull]
        public bool perjuridic { get => m_perjuridic; set => m_perjuridic = value; }

        private string m_nombrec;
        [MaxLength(100)]
        public string nombrec { get => m_nombrec; set => m_nombrec = value; }

        private string m_nombrecompleto;
        /// <summary>
        /// A named, non-unique index on the full name supports lookups by it, and duplicate names
        /// are allowed.
        /// </summary>
        [MaxLength(143),Indexed(Name="IX_nombrecompleto_tercero",Order =0,Unique =false)]
        public string nombrecompleto { get => m_nombrecompleto; set => m_nombrecompleto = value; }
        /// <summary>
        /// The only name column marked NotNull. nombrec, nombrecompleto, nombre2 and both apellidos
        /// may be null.
        /// </summary>
        private string m_nombre;
        [MaxLength(80), NotNull]
        public string nombre { get => m_nombre; set => m_nombre = value; }

        private string m_nombre2;
        [MaxLength(20)]
        public string nombre2 { get => m_nombre2; set => m_nombre2 = value; }

        private string m_apellido1;
        [MaxLength(20)]
        public string apellido1 { get => m_apellido1; set => m_apellido1 = value; }

        private string m_apellido2;
        [MaxLength(20)]
        public string apellido2 { get => m_apellido2; set => m_apellido2 = value; }

        private string m_direccion;
        [MaxLength(250)]
        public string direccion { get => m_direccion; set => m_direccion = value; }
        private string m_direccion2;
        [MaxLength(250)]
        public string direccion2 { get => m_direccion2; set => m_direccion2 = value; }

        private string m_barrioID;
        [MaxLength(8)]
        public string barrioID { get => m_barrioID; set => m_barrioID = value; }
        private string m_ciudadID;
        [MaxLength(8)]
        public string ciudadID { get => m_ciudadID; set => m_ciudadID = value; }

        private string m_telefono;
        [MaxLength(22)]
        public string telefono { get => m_telefono; set => m_telefono = value; }
        private string m_telefono2;
        [MaxLength(22)]
        public string telefono2 { get => m_telefono2; set => m_telefono2 = value; }

        private string m_movil;
        [MaxLength(22)]
        public string movil { get => m_movil; set => m_movil = value; }

        private string m_email;
        [MaxLength(50)]
        public string email { get => m_email; set => m_email = value; }

        private string m_codigo;
        [MaxLength(15)]
        public string codigo { get => m_codigo; set => m_codigo = value; }

        private string m_encargado;
        [MaxLength(30)]
        public string encargado { get => m_encargado; set => m_encargado = value; }
        /// <summary>
        /// A MaxLength of Int32.MaxValue declares a size with no practical limit, and SQLite does
        /// not enforce declared text lengths in any case.
        /// </summary>
        private string m_observa;
        [MaxLength(Int32.MaxValue)]
        public string observa { get => m_observa; set => m_observa = value; }

        /// <summary>
        /// Each role flag is a separate column, so one row can be client, supplier and employee at
        /// once.
        /// </summary>
        private bool m_escliente;
        [NotNull]
        public bool escliente { get => m_escliente; set => m_escliente = value; }
        private bool m_esproveedor;
        [NotNull]
        public bool esproveedor { get => m_esproveedor; set => m_esproveedor = value; }

        private bool m_esvendedor;
        [NotNull]
        public bool esvendedor { get => m_esvendedor; set => m_esvendedor = value; }

        private bool m_esvendedorexterno;
        [NotNull]
        public bool esvendedorexterno { get => m_esvendedorexterno; set => m_esvendedorexterno = value; }
        private bool m_esempleado;
        [NotNull]
        public bool esempleado { get => m_esempleado; set => m_esempleado = value; }

        private bool m_espcliente;
        [NotNull]
        public bool espcliente { get => m_espcliente; set => m_espcliente = value; }

        private bool m_escobrador;
        [NotNull]
        public bool escobrador { get => m_escobrador; set => m_escobrador = value; }
        private bool m_esbanco;
        [NotNull]
        public bool esbanco { get => m_esbanco; set => m_esbanco = value; }

        private bool m_estranspor;
        [NotNull]
        public bool estranspor { get => m_estranspor; set => m_estranspor = value; }
        private bool m_essucursal;
        [NotNull]
        public bool essucursal { get => m_essucursal; set => m_essucursal = value; }

        private bool m_retefte;
        [NotNull]
        public bool retefte { get => m_retefte; set => m_retefte = value; }

        private string m_regimen;
        [MaxLength(1)]
        public string regimen { get => m_regimen; set => m_regimen = value; }

        private bool m_grancontr;
        [NotNull]
        public bool grancontr { get => m_grancontr; set => m_grancontr = value; }
        private bool m_noiva;
        [NotNull]
        public bool noiva { get => m_noiva; set => m_noiva = value; }

        /// <summary>
        /// Three characters, matching the size of tarica.codigo.
        /// </summary>
        private string m_taricaID;
        [MaxLength(3)]
        public string taricaID { get => m_taricaID; set => m_taricaID = value; }
        /// <summary>
        /// nacio and fcreo are nullable DateTime columns, so an unknown date stays null rather than
        /// a default date.
        /// </summary>
        private DateTime? m_nacio;
        public  DateTime? nacio { get => m_nacio; set => m_nacio = value; }
        private string m_sitioweb;
        [MaxLength(100)]
        public string sitioweb { get => m_sitioweb; set => m_sitioweb = value; }

        /// <summary>
        /// Up to 4 characters. The matching object goes in condipago_condipagoID, which is not
        /// stored.
        /// </summary>
        private string m_condipagoID;
        [MaxLength(4)]
        public string condipagoID { get => m_condipagoID; set => m_condipagoID = value; }

        private DateTime? m_fcreo;
        public DateTime? fcreo { get => m_fcreo; set => m_fcreo = value; }

        /// <summary>
        /// Required decimal stored through sqlite-net's floating-point mapping. It is 0 when never
        /// set.
        /// </summary>
        private decimal m_factorprecio;
        [NotNull]
        public decimal factorprecio { get => m_factorprecio; set => m_factorprecio = value; }
        /// <summary>
        /// Free text of up to 50 characters. Nothing here parses or checks its format.
        /// </summary>
        private string m_geocoordenadas;
        [MaxLength(50)]
        public string geocoordenadas { get => m_geocoordenadas; set => m_geocoordenadas = value; }

        private bool m_retetodo;
        [NotNull]
        public bool retetodo { get => m_retetodo; set => m_retetodo = value; }


        /// <summary>
        /// Here sg_cambio is a string, unlike the numeric sg_cambio of several other entities.
        /// Neither sg_ property is stored.
        /// </summary>
        [Ignore]
        public string sg_cambio { get; set; }
        [Ignore]
        public string sg_accion { get; set; }
        /// <summary>
        /// Null after a plain query until other code assigns it.
        /// </summary>
        [Ignore]
        public ciudad ciudad {get;set;}

        /// <summary>
        /// Null after a query until other code assigns it. tergrupo.terceroID has the same
        /// 20-character size as id.
        /// </summary>
        [Ignore]
        public List<tergrupo> tergrupos { get; set; }

        [Ignore]
        public condipago condipago_condipagoID { get; set; }


    }
}
