/*
 * Declares plain data classes that sqlite-net maps to tables in a local SQLite database. Each
 * class becomes a table named after the class. Each public property with a getter and setter
 * becomes a column of the same name, stored in a private field with no added logic. The property
 * attributes shape the schema the library creates: PrimaryKey picks the key, NotNull and MaxLength
 * set column constraints, Unique attributes that share a Name form one composite unique index, and
 * Ignore keeps a property out of the table. The classes never call each other; they only hold ID
 * values such as inventsitioID or ciudadID, and the schema declares no foreign keys between them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Entities.Mobile
{
    /// <summary>
    /// Row of the inventalmacen table, keyed by a 64-bit id. The pair of codigo and empresaID must
    /// be unique, so one codigo can repeat only under different empresaID values.
    /// </summary>
    public  class inventalmacen
    {

        /// <summary>
        /// Backing fields hold exactly what the matching properties set and return; sqlite-net
        /// reads and writes the properties, not these fields.
        /// </summary>
        private System.Int64 m_id;
        private System.Int32 m_empresaID;
        private System.String m_codigo;
        private System.String m_nombre;
        private System.Int32 m_tipoalmacen;
        private System.Int64 m_inventsitioID;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        /// <summary>
        /// PrimaryKey has no AutoIncrement here, so sqlite-net writes whatever id holds. The caller
        /// must assign an id before inserting, because two new objects left at the default 0 would
        /// collide on the key.
        /// </summary>
        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// Both Unique attributes named sqlite_autoindex_inventalmacen_1 form one unique index.
        /// Order puts codigo (0) first and empresaID (1) second, so inserting codigo "A1" twice
        /// with empresaID 3 fails, while "A1" with empresaID 3 and with empresaID 4 can coexist.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventalmacen_1", Order = 1)]
        [SQLite.NotNull]
        public System.Int32 empresaID
        {
            get => m_empresaID;
            set => m_empresaID = value;
        }

        /// <summary>
        /// MaxLength(10) only sets the declared column type to varchar(10). SQLite does not enforce
        /// declared lengths, so a longer codigo is stored unchanged unless other code checks it.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventalmacen_1", Order = 0)]
        [SQLite.MaxLength(10)]
        [SQLite.NotNull]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        /// <summary>
        /// A null nombre makes the insert or update fail with a NOT NULL constraint error instead
        /// of storing an empty value.
        /// </summary>
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        /// <summary>
        /// tipoalmacen is a plain Int32, so it always has a value; NotNull only adds the constraint
        /// to the table definition.
        /// </summary>
        [SQLite.NotNull]
        public System.Int32 tipoalmacen
        {
            get => m_tipoalmacen;
            set => m_tipoalmacen = value;
        }

        /// <summary>
        /// No NotNull attribute, so the column itself accepts NULL. Rows written through this class
        /// still always carry a number, because the property is a non-nullable Int64 that defaults
        /// to 0.
        /// </summary>
        public System.Int64 inventsitioID
        {
            get => m_inventsitioID;
            set => m_inventsitioID = value;
        }

        /// <summary>
        /// Ignore keeps sg_cambio out of the table, so the value exists only on the object in
        /// memory and is lost when a row is read back from SQLite.
        /// </summary>
        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        /// <summary>
        /// Ignored as well; sg_accion is never stored and comes back null on every object loaded
        /// from the database.
        /// </summary>
        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of the inventdim table: a codigo under an empresaID plus a set of optional references
    /// (inventalmacenID, configuracionID, estiloID, tamanoID, colorID, inventsitioID), each of
    /// which may be left unset.
    /// </summary>
    public  class inventdim
    {

        private System.Int64 m_id;
        private System.Int32 m_empresaID;
        private System.String m_codigo;
        private System.Nullable<System.Int64> m_inventalmacenID;
        private System.Nullable<System.Int64> m_configuracionID;
        private System.Nullable<System.Int64> m_estiloID;
        private System.Nullable<System.Int64> m_tamanoID;
        private System.Nullable<System.Int64> m_colorID;
        private System.Nullable<System.Int64> m_inventsitioID;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        /// <summary>
        /// Like the other Int64 keys in this file, id is not auto-incremented, so it must be set
        /// before insert.
        /// </summary>
        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// empresaID and codigo share the unique index sqlite_autoindex_inventdim_1 with codigo
        /// first, so a codigo may appear once per empresaID.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventdim_1", Order = 1)]
        [SQLite.NotNull]
        public System.Int32 empresaID
        {
            get => m_empresaID;
            set => m_empresaID = value;
        }

        /// <summary>
        /// Declared as varchar(20), twice the width of the codigo columns in inventalmacen and
        /// inventsitio; as elsewhere, the length is not enforced by SQLite.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventdim_1", Order = 0)]
        [SQLite.MaxLength(20)]
        [SQLite.NotNull]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        /// <summary>
        /// Each Nullable&lt;Int64&gt; reference below is written as SQL NULL when unset and reads
        /// back as null, so callers must check HasValue before using the value.
        /// </summary>
        public System.Nullable<System.Int64> inventalmacenID
        {
            get => m_inventalmacenID;
            set => m_inventalmacenID = value;
        }

        public System.Nullable<System.Int64> configuracionID
        {
            get => m_configuracionID;
            set => m_configuracionID = value;
        }

        public System.Nullable<System.Int64> estiloID
        {
            get => m_estiloID;
            set => m_estiloID = value;
        }

        public System.Nullable<System.Int64> tamanoID
        {
            get => m_tamanoID;
            set => m_tamanoID = value;
        }

        public System.Nullable<System.Int64> colorID
        {
            get => m_colorID;
            set => m_colorID = value;
        }

        public System.Nullable<System.Int64> inventsitioID
        {
            get => m_inventsitioID;
            set => m_inventsitioID = value;
        }

        /// <summary>
        /// Not persisted; kept only on the in-memory object, like the same pair of properties on
        /// the other entity classes.
        /// </summary>
        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of inventdimcombinacion, which ties an articuloID string and an inventdimID to an
    /// articulobasevarianteID. Two separate unique indexes apply to this table.
    /// </summary>
    public  class inventdimcombinacion
    {

        private System.Int64 m_id;
        private System.Int32 m_empresaID;
        private System.String m_articuloID;
        private System.Int64 m_inventdimID;
        private System.Int64 m_articulobasevarianteID;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// empresaID, articuloID and inventdimID all carry the name
        /// sqlite_autoindex_inventdimcombinacion_1, so together they form one composite unique
        /// index. The same three values cannot appear on two rows.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventdimcombinacion_1", Order = 1)]
        [SQLite.NotNull]
        public System.Int32 empresaID
        {
            get => m_empresaID;
            set => m_empresaID = value;
        }

        /// <summary>
        /// articuloID is a string of up to 35 characters and is NotNull, so every combination row
        /// needs an article code.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventdimcombinacion_1", Order = 1)]
        [SQLite.MaxLength(35)]
        [SQLite.NotNull]
        public System.String articuloID
        {
            get => m_articuloID;
            set => m_articuloID = value;
        }

        [SQLite.Unique(Name = "sqlite_autoindex_inventdimcombinacion_1", Order = 0)]
        [SQLite.NotNull]
        public System.Int64 inventdimID
        {
            get => m_inventdimID;
            set => m_inventdimID = value;
        }

        /// <summary>
        /// articulobasevarianteID is alone in sqlite_autoindex_inventdimcombinacion_2, so each
        /// value may appear on at most one row of the whole table, whatever the empresaID.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventdimcombinacion_2", Order = 0)]
        [SQLite.NotNull]
        public System.Int64 articulobasevarianteID
        {
            get => m_articulobasevarianteID;
            set => m_articulobasevarianteID = value;
        }

        /// <summary>
        /// sg_cambio and sg_accion are ignored, so they never reach the table.
        /// </summary>
        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of inventsitio. It has the same codigo/empresaID uniqueness rule as inventalmacen, and
    /// its id is the same type as inventalmacen.inventsitioID and inventdim.inventsitioID.
    /// </summary>
    public  class inventsitio
    {

        private System.Int64 m_id;
        private System.Int32 m_empresaID;
        private System.String m_codigo;
        private System.String m_nombre;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_id;
            set => m_id = value;
        }

        [SQLite.Unique(Name = "sqlite_autoindex_inventsitio_1", Order = 1)]
        [SQLite.NotNull]
        public System.Int32 empresaID
        {
            get => m_empresaID;
            set => m_empresaID = value;
        }

        /// <summary>
        /// codigo leads the composite unique index and is declared varchar(10); uniqueness is
        /// checked on the full stored text, since the length is not enforced.
        /// </summary>
        [SQLite.Unique(Name = "sqlite_autoindex_inventsitio_1", Order = 0)]
        [SQLite.MaxLength(10)]
        [SQLite.NotNull]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of inventsum. Unlike the other inventory classes, it declares no Unique index, so the
    /// schema allows several rows with the same empresaID, articuloID and inventdimID.
    /// </summary>
    public  class inventsum
    {

        private System.Int64 m_Id;
        private System.Int32 m_empresaID;
        private System.Decimal m_cantdisponible;
        private System.Nullable<System.Int64> m_inventdimID;
        private System.String m_articuloID;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        /// <summary>
        /// The property is id while its field is m_Id; sqlite-net uses only the property, so the
        /// column is named id.
        /// </summary>
        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_Id;
            set => m_Id = value;
        }

        [SQLite.NotNull]
        public System.Int32 empresaID
        {
            get => m_empresaID;
            set => m_empresaID = value;
        }

        /// <summary>
        /// sqlite-net stores Decimal values in a floating-point column, so cantdisponible is read
        /// back as a converted double. A quantity with more significant digits than a double holds
        /// can come back slightly different.
        /// </summary>
        [SQLite.NotNull]
        public System.Decimal cantdisponible
        {
            get => m_cantdisponible;
            set => m_cantdisponible = value;
        }

        /// <summary>
        /// The C# type allows null, but the column is NOT NULL. Leaving inventdimID null makes the
        /// insert or update fail, so a value must always be assigned before saving.
        /// </summary>
        [SQLite.NotNull]
        public System.Nullable<System.Int64> inventdimID
        {
            get => m_inventdimID;
            set => m_inventdimID = value;
        }

        /// <summary>
        /// articuloID has no MaxLength here, so sqlite-net declares it with its default string
        /// column size rather than the 35 used in inventdimcombinacion.
        /// </summary>
        [SQLite.NotNull]
        public System.String articuloID
        {
            get => m_articuloID;
            set => m_articuloID = value;
        }

        /// <summary>
        /// Not stored; kept only on the object.
        /// </summary>
        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of barrio, keyed by a string codigo. Unlike the inventory tables, it has no empresaID
    /// column.
    /// </summary>
    public  class barrio
    {

        private System.String m_codigo;
        private System.Boolean m_inactivo;
        private System.String m_nombre;
        private System.String m_ciudadID;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        /// <summary>
        /// A string primary key has no automatic value, so codigo must be set before insert; a
        /// second row with the same codigo is rejected by the key constraint.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.MaxLength(8)]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        /// <summary>
        /// Booleans are stored by sqlite-net as integer 0 or 1 and converted back to bool on read.
        /// </summary>
        [SQLite.NotNull]
        public System.Boolean inactivo
        {
            get => m_inactivo;
            set => m_inactivo = value;
        }

        [SQLite.MaxLength(80)]
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        /// <summary>
        /// ciudadID has the same declared width (8) as ciudad.codigo and may be null, since it
        /// carries no NotNull attribute.
        /// </summary>
        [SQLite.MaxLength(8)]
        public System.String ciudadID
        {
            get => m_ciudadID;
            set => m_ciudadID = value;
        }

        /// <summary>
        /// Here sg_cambio is a String, while the inventory classes use Nullable&lt;Int64&gt;; code
        /// that handles both kinds of entity must treat the two types separately.
        /// </summary>
        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of ccosto, keyed by a codigo of up to 6 characters. ccostopadre has the same declared
    /// width and may be null.
    /// </summary>
    public  class ccosto
    {

        private System.String m_codigo;
        private System.String m_nombre;
        private System.String m_ccostopadre;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(6)]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        [SQLite.MaxLength(40)]
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        /// <summary>
        /// ccostopadre can name another codigo in the same table. Nothing in the schema checks that
        /// such a row exists, and a null value is allowed.
        /// </summary>
        [SQLite.MaxLength(6)]
        public System.String ccostopadre
        {
            get => m_ccostopadre;
            set => m_ccostopadre = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of ciudad, keyed by codigo. It also holds dptoID and its own ciudadID column, both
    /// optional strings.
    /// </summary>
    public  class ciudad
    {

        private System.String m_codigo;
        private System.String m_nombre;
        private System.String m_dptoID;
        private System.Boolean m_inactiva;
        private System.String m_ciudadID;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(8)]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        [SQLite.MaxLength(50)]
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        [SQLite.MaxLength(5)]
        public System.String dptoID
        {
            get => m_dptoID;
            set => m_dptoID = value;
        }

        /// <summary>
        /// inactiva has no NotNull attribute, unlike barrio.inactivo. The column accepts NULL, but
        /// rows written through this class always store 0 or 1.
        /// </summary>
        public System.Boolean inactiva
        {
            get => m_inactiva;
            set => m_inactiva = value;
        }

        /// <summary>
        /// A ciudadID column inside ciudad, declared varchar(8) like codigo; it is independent of
        /// the primary key and may be null.
        /// </summary>
        [SQLite.MaxLength(8)]
        public System.String ciudadID
        {
            get => m_ciudadID;
            set => m_ciudadID = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of cliente, keyed by a string id of up to 20 characters; zonaID and listprecioID are
    /// optional codes.
    /// </summary>
    public  class cliente
    {

        private System.String m_id;
        private System.String m_zonaID;
        private System.String m_listprecioID;
        private System.Int32 m_plazo;
        private System.Decimal m_cupo;
        private System.String m_califica;
        private System.Nullable<System.DateTime> m_ultventa;
        private System.Int32 m_cupo2;
        private System.Boolean m_cambiaprecio;
        private System.Decimal m_pdtoccial;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(20)]
        public System.String id
        {
            get => m_id;
            set => m_id = value;
        }

        [SQLite.MaxLength(3)]
        public System.String zonaID
        {
            get => m_zonaID;
            set => m_zonaID = value;
        }

        [SQLite.MaxLength(6)]
        public System.String listprecioID
        {
            get => m_listprecioID;
            set => m_listprecioID = value;
        }

        /// <summary>
        /// plazo is an Int32 and cupo is a Decimal; both are NotNull and default to 0 on a new
        /// object, so an unset value is saved as 0 rather than rejected.
        /// </summary>
        [SQLite.NotNull]
        public System.Int32 plazo
        {
            get => m_plazo;
            set => m_plazo = value;
        }

        [SQLite.NotNull]
        public System.Decimal cupo
        {
            get => m_cupo;
            set => m_cupo = value;
        }

        /// <summary>
        /// califica is declared as one character; it is optional and, as with any MaxLength here,
        /// longer text is not blocked by SQLite.
        /// </summary>
        [SQLite.MaxLength(1)]
        public System.String califica
        {
            get => m_califica;
            set => m_califica = value;
        }

        /// <summary>
        /// ultventa is a nullable DateTime. How sqlite-net stores a set value, as ticks or as text,
        /// depends on the connection's storeDateTimeAsTicks option, so every reader must open the
        /// database with the same setting.
        /// </summary>
        public System.Nullable<System.DateTime> ultventa
        {
            get => m_ultventa;
            set => m_ultventa = value;
        }

        /// <summary>
        /// cupo2 is an Int32 while cupo is a Decimal, so values moved between the two lose any
        /// fractional part.
        /// </summary>
        [SQLite.NotNull]
        public System.Int32 cupo2
        {
            get => m_cupo2;
            set => m_cupo2 = value;
        }

        [SQLite.NotNull]
        public System.Boolean cambiaprecio
        {
            get => m_cambiaprecio;
            set => m_cambiaprecio = value;
        }

        /// <summary>
        /// pdtoccial is a Decimal, so it is subject to the same floating-point column storage as
        /// the other Decimal properties.
        /// </summary>
        [SQLite.NotNull]
        public System.Decimal pdtoccial
        {
            get => m_pdtoccial;
            set => m_pdtoccial = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of concepto, keyed by a three-character codigo. cuentaID, detalle and tipo are all
    /// required strings.
    /// </summary>
    public  class concepto
    {

        private System.String m_codigo;
        private System.String m_cuentaID;
        private System.String m_detalle;
        private System.String m_tipo;
        private System.Nullable<System.Decimal> m_valor;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(3)]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        [SQLite.MaxLength(15)]
        [SQLite.NotNull]
        public System.String cuentaID
        {
            get => m_cuentaID;
            set => m_cuentaID = value;
        }

        [SQLite.MaxLength(80)]
        [SQLite.NotNull]
        public System.String detalle
        {
            get => m_detalle;
            set => m_detalle = value;
        }

        /// <summary>
        /// tipo is a required single-character string; a null tipo makes the save fail.
        /// </summary>
        [SQLite.MaxLength(1)]
        [SQLite.NotNull]
        public System.String tipo
        {
            get => m_tipo;
            set => m_tipo = value;
        }

        /// <summary>
        /// valor is optional: null is stored as SQL NULL, while 0 is stored as a number, so the two
        /// stay distinguishable.
        /// </summary>
        public System.Nullable<System.Decimal> valor
        {
            get => m_valor;
            set => m_valor = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of condipago, keyed by a four-character codigo. It holds three plazo values, three
    /// dtofin values, diastolerancia and acumuladtofin, all NotNull, plus a required fpagoID.
    /// </summary>
    public  class condipago
    {

        private System.String m_codigo;
        private System.String m_nombre;
        private System.String m_fpagoID;
        private System.Int32 m_plazo;
        private System.Int32 m_plazo2;
        private System.Int32 m_plazo3;
        private System.Decimal m_dtofin;
        private System.Decimal m_dtofin2;
        private System.Decimal m_dtofin3;
        private System.Int32 m_diastolerancia;
        private System.Boolean m_acumuladtofin;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(4)]
        public System.String codigo
        {
            get => m_codigo;
            set => m_codigo = value;
        }

        [SQLite.MaxLength(80)]
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        [SQLite.MaxLength(3)]
        [SQLite.NotNull]
        public System.String fpagoID
        {
            get => m_fpagoID;
            set => m_fpagoID = value;
        }

        /// <summary>
        /// The plazo, plazo2 and plazo3 values are independent Int32 columns; an unset value is
        /// saved as 0, not as NULL.
        /// </summary>
        [SQLite.NotNull]
        public System.Int32 plazo
        {
            get => m_plazo;
            set => m_plazo = value;
        }

        [SQLite.NotNull]
        public System.Int32 plazo2
        {
            get => m_plazo2;
            set => m_plazo2 = value;
        }

        [SQLite.NotNull]
        public System.Int32 plazo3
        {
            get => m_plazo3;
            set => m_plazo3 = value;
        }

        /// <summary>
        /// dtofin, dtofin2 and dtofin3 are Decimal, so they are stored in floating-point columns
        /// like the other Decimals in this file.
        /// </summary>
        [SQLite.NotNull]
        public System.Decimal dtofin
        {
            get => m_dtofin;
            set => m_dtofin = value;
        }

        [SQLite.NotNull]
        public System.Decimal dtofin2
        {
            get => m_dtofin2;
            set => m_dtofin2 = value;
        }

        [SQLite.NotNull]
        public System.Decimal dtofin3
        {
            get => m_dtofin3;
            set => m_dtofin3 = value;
        }

        [SQLite.NotNull]
        public System.Int32 diastolerancia
        {
            get => m_diastolerancia;
            set => m_diastolerancia = value;
        }

        /// <summary>
        /// acumuladtofin is a Boolean stored as 0 or 1.
        /// </summary>
        [SQLite.NotNull]
        public System.Boolean acumuladtofin
        {
            get => m_acumuladtofin;
            set => m_acumuladtofin = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of empresa. It has an Int32 key, unlike the Int64 and string keys elsewhere, and carries
    /// company data and many Boolean and numeric settings. It has no sg_cambio or sg_accion
    /// properties.
    /// </summary>
    public  class empresa
    {

        private System.Int32 m_id;
        private System.Nullable<System.DateTime> m_fecha;
        private System.String m_nombrec;
        private System.String m_nombre;
        private System.String m_nit;
        private System.String m_digver;
        private System.String m_direccion;
        private System.String m_ciudadID;
        private System.String m_telefono1;
        private System.String m_telefono2;
        private System.String m_telmovil;
        private System.String m_replegal;
        private System.String m_ccreplegal;
        private System.String m_tipoempresa;
        private System.String m_regimen;
        private System.Boolean m_grancontr;
        private System.Boolean m_agenret;
        private System.Boolean m_autorete;
        private System.String m_taricaID;
        private System.Boolean m_reteica;
        private System.Boolean m_modpiva;
        private System.Boolean m_modpivav;
        private System.Boolean m_listpreciopos;
        private System.Boolean m_favnega;
        private System.Boolean m_favnegab;
        private System.Boolean m_favmprecos;
        private System.Boolean m_favmprecos2;
        private System.String m_tarete_ivaID;
        private System.Boolean m_modificarPrecioSugeridoFV;
        private System.Boolean m_modificarVrtotalFV;
        private System.Int32 m_NumDecimalesCant;
        private System.Boolean m_VerColumnDtoFP;
        private System.Decimal m_FactorRedondPrecio;
        private System.Decimal m_FactorRedondVrTotalFacturacion;
        private System.String m_FormatoTiquetePOS;
        private System.Boolean m_ImpVrDtoTotalPOS;
        private System.Boolean m_RedondearIva;
        private System.Boolean m_UtilizaPreciosPOS;
        private System.Int32 m_plazomaxcobrocgn;
        private System.Boolean m_recaudarfactuconmasmora;
        private System.Boolean m_perjuridica;
        private System.String m_autocreeID;
        private System.String m_ctadtofinancliID;
        private System.Int32 m_tipocalcdtofin;
        private System.String m_reteivadescontID;
        private System.String m_reteicadescontID;
        private System.String m_reteftedescontID;

        /// <summary>
        /// Int32 key with no AutoIncrement; the value must be set by the caller and has the same
        /// type as the empresaID columns of the inventory tables.
        /// </summary>
        [SQLite.PrimaryKey]
        public System.Int32 id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// fecha is optional; its stored form follows the connection's DateTime setting, as noted
        /// for cliente.ultventa.
        /// </summary>
        public System.Nullable<System.DateTime> fecha
        {
            get => m_fecha;
            set => m_fecha = value;
        }

        [SQLite.MaxLength(50)]
        public System.String nombrec
        {
            get => m_nombrec;
            set => m_nombrec = value;
        }

        [SQLite.MaxLength(50)]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        [SQLite.MaxLength(15)]
        public System.String nit
        {
            get => m_nit;
            set => m_nit = value;
        }

        [SQLite.MaxLength(1)]
        public System.String digver
        {
            get => m_digver;
            set => m_digver = value;
        }

        [SQLite.MaxLength(80)]
        public System.String direccion
        {
            get => m_direccion;
            set => m_direccion = value;
        }

        [SQLite.MaxLength(8)]
        public System.String ciudadID
        {
            get => m_ciudadID;
            set => m_ciudadID = value;
        }

        [SQLite.MaxLength(20)]
        public System.String telefono1
        {
            get => m_telefono1;
            set => m_telefono1 = value;
        }

        [SQLite.MaxLength(20)]
        public System.String telefono2
        {
            get => m_telefono2;
            set => m_telefono2 = value;
        }

        [SQLite.MaxLength(20)]
        public System.String telmovil
        {
            get => m_telmovil;
            set => m_telmovil = value;
        }

        [SQLite.MaxLength(50)]
        public System.String replegal
        {
            get => m_replegal;
            set => m_replegal = value;
        }

        [SQLite.MaxLength(20)]
        public System.String ccreplegal
        {
            get => m_ccreplegal;
            set => m_ccreplegal = value;
        }

        [SQLite.MaxLength(1)]
        public System.String tipoempresa
        {
            get => m_tipoempresa;
            set => m_tipoempresa = value;
        }

        /// <summary>
        /// regimen is the only string in this class marked NotNull, so an empresa object without a
        /// regimen cannot be saved.
        /// </summary>
        [SQLite.MaxLength(1)]
        [SQLite.NotNull]
        public System.String regimen
        {
            get => m_regimen;
            set => m_regimen = value;
        }

        /// <summary>
        /// Each NotNull Boolean from here on defaults to false on a new object and is saved as 0
        /// unless it is set.
        /// </summary>
        [SQLite.NotNull]
        public System.Boolean grancontr
        {
            get => m_grancontr;
            set => m_grancontr = value;
        }

        [SQLite.NotNull]
        public System.Boolean agenret
        {
            get => m_agenret;
            set => m_agenret = value;
        }

        [SQLite.NotNull]
        public System.Boolean autorete
        {
            get => m_autorete;
            set => m_autorete = value;
        }

        [SQLite.MaxLength(3)]
        public System.String taricaID
        {
            get => m_taricaID;
            set => m_taricaID = value;
        }

        [SQLite.NotNull]
        public System.Boolean reteica
        {
            get => m_reteica;
            set => m_reteica = value;
        }

        [SQLite.NotNull]
        public System.Boolean modpiva
        {
            get => m_modpiva;
            set => m_modpiva = value;
        }

        [SQLite.NotNull]
        public System.Boolean modpivav
        {
            get => m_modpivav;
            set => m_modpivav = value;
        }

        [SQLite.NotNull]
        public System.Boolean listpreciopos
        {
            get => m_listpreciopos;
            set => m_listpreciopos = value;
        }

        [SQLite.NotNull]
        public System.Boolean favnega
        {
            get => m_favnega;
            set => m_favnega = value;
        }

        [SQLite.NotNull]
        public System.Boolean favnegab
        {
            get => m_favnegab;
            set => m_favnegab = value;
        }

        [SQLite.NotNull]
        public System.Boolean favmprecos
        {
            get => m_favmprecos;
            set => m_favmprecos = value;
        }

        [SQLite.NotNull]
        public System.Boolean favmprecos2
        {
            get => m_favmprecos2;
            set => m_favmprecos2 = value;
        }

        [SQLite.MaxLength(3)]
        public System.String tarete_ivaID
        {
            get => m_tarete_ivaID;
            set => m_tarete_ivaID = value;
        }

        [SQLite.NotNull]
        public System.Boolean modificarPrecioSugeridoFV
        {
            get => m_modificarPrecioSugeridoFV;
            set => m_modificarPrecioSugeridoFV = value;
        }

        [SQLite.NotNull]
        public System.Boolean modificarVrtotalFV
        {
            get => m_modificarVrtotalFV;
            set => m_modificarVrtotalFV = value;
        }

        /// <summary>
        /// NumDecimalesCant is a plain Int32 setting; this class puts no range check on it.
        /// </summary>
        [SQLite.NotNull]
        public System.Int32 NumDecimalesCant
        {
            get => m_NumDecimalesCant;
            set => m_NumDecimalesCant = value;
        }

        [SQLite.NotNull]
        public System.Boolean VerColumnDtoFP
        {
            get => m_VerColumnDtoFP;
            set => m_VerColumnDtoFP = value;
        }

        /// <summary>
        /// FactorRedondPrecio and FactorRedondVrTotalFacturacion are Decimals held in
        /// floating-point columns, so very precise factors may come back rounded.
        /// </summary>
        [SQLite.NotNull]
        public System.Decimal FactorRedondPrecio
        {
            get => m_FactorRedondPrecio;
            set => m_FactorRedondPrecio = value;
        }

        [SQLite.NotNull]
        public System.Decimal FactorRedondVrTotalFacturacion
        {
            get => m_FactorRedondVrTotalFacturacion;
            set => m_FactorRedondVrTotalFacturacion = value;
        }

        [SQLite.MaxLength(1)]
        public System.String FormatoTiquetePOS
        {
            get => m_FormatoTiquetePOS;
            set => m_FormatoTiquetePOS = value;
        }

        [SQLite.NotNull]
        public System.Boolean ImpVrDtoTotalPOS
        {
            get => m_ImpVrDtoTotalPOS;
            set => m_ImpVrDtoTotalPOS = value;
        }

        [SQLite.NotNull]
        public System.Boolean RedondearIva
        {
            get => m_RedondearIva;
            set => m_RedondearIva = value;
        }

        [SQLite.NotNull]
        public System.Boolean UtilizaPreciosPOS
        {
            get => m_UtilizaPreciosPOS;
            set => m_UtilizaPreciosPOS = value;
        }

        [SQLite.NotNull]
        public System.Int32 plazomaxcobrocgn
        {
            get => m_plazomaxcobrocgn;
            set => m_plazomaxcobrocgn = value;
        }

        [SQLite.NotNull]
        public System.Boolean recaudarfactuconmasmora
        {
            get => m_recaudarfactuconmasmora;
            set => m_recaudarfactuconmasmora = value;
        }

        [SQLite.NotNull]
        public System.Boolean perjuridica
        {
            get => m_perjuridica;
            set => m_perjuridica = value;
        }

        [SQLite.MaxLength(3)]
        public System.String autocreeID
        {
            get => m_autocreeID;
            set => m_autocreeID = value;
        }

        [SQLite.MaxLength(15)]
        public System.String ctadtofinancliID
        {
            get => m_ctadtofinancliID;
            set => m_ctadtofinancliID = value;
        }

        [SQLite.NotNull]
        public System.Int32 tipocalcdtofin
        {
            get => m_tipocalcdtofin;
            set => m_tipocalcdtofin = value;
        }

        /// <summary>
        /// The three ...descontID strings are declared with width 3; like every MaxLength here, the
        /// limit is only declared, not enforced.
        /// </summary>
        [SQLite.MaxLength(3)]
        public System.String reteivadescontID
        {
            get => m_reteivadescontID;
            set => m_reteivadescontID = value;
        }

        [SQLite.MaxLength(3)]
        public System.String reteicadescontID
        {
            get => m_reteicadescontID;
            set => m_reteicadescontID = value;
        }

        [SQLite.MaxLength(3)]
        public System.String reteftedescontID
        {
            get => m_reteftedescontID;
            set => m_reteftedescontID = value;
        }

        /// <summary>
        /// The four object-typed properties are marked Ignore. sqlite-net cannot map a column of a
        /// class type, so without Ignore creating the table would fail. Nothing in this class keeps
        /// them in step with the tarete_ivaID, reteftedescontID, reteivadescontID and
        /// reteicadescontID strings.
        /// </summary>
        [SQLite.Ignore]
        public tarete tareteiva { get; set; }
        [SQLite.Ignore]
        public tarete reteftedescon { get; set; }
        [SQLite.Ignore]
        public tarete reteivadescon { get; set; }
        [SQLite.Ignore]
        public tarica reteicadescon { get; set; }
    }

    /// <summary>
    /// Key/value row of paramconfig: a string id of up to 100 characters mapped to an optional
    /// valor of up to 1000. It has no sg properties.
    /// </summary>
    public  class paramconfig
    {

        private System.String m_id;
        private System.String m_valor;

        /// <summary>
        /// id is the primary key, so each setting name appears at most once; saving a second row
        /// with the same id fails on insert.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.MaxLength(100)]
        public System.String id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// valor may be null, since it carries no NotNull attribute.
        /// </summary>
        [SQLite.MaxLength(1000)]
        public System.String valor
        {
            get => m_valor;
            set => m_valor = value;
        }
    }

    /// <summary>
    /// Row of grupoctas, keyed by a six-character id, with a required nombre and a required
    /// one-character clase.
    /// </summary>
    public  class grupoctas
    {

        private System.String m_id;
        private System.String m_nombre;
        private System.String m_clase;
        private System.String m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        [SQLite.MaxLength(6)]
        public System.String id
        {
            get => m_id;
            set => m_id = value;
        }

        [SQLite.MaxLength(50)]
        [SQLite.NotNull]
        public System.String nombre
        {
            get => m_nombre;
            set => m_nombre = value;
        }

        [SQLite.MaxLength(1)]
        [SQLite.NotNull]
        public System.String clase
        {
            get => m_clase;
            set => m_clase = value;
        }

        [SQLite.Ignore]
        public System.String sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }

    /// <summary>
    /// Row of dircontactbase. Entries can hang under a parent entry of the same table through
    /// dircontactbasepadreID, and each row records who created and last changed it and when.
    /// </summary>
    public  class dircontactbase
    {

        private System.Int64 m_id;
        private System.Nullable<System.Int64> m_dircontactbasepadreID;
        private System.String m_descripcion;
        private System.Boolean m_esdireccion;
        private System.DateTime m_fechacreacion;
        private System.String m_creadopor;
        private System.DateTime m_fechamodifica;
        private System.String m_modificadopor;
        private System.Nullable<System.Int64> m_sg_cambio;
        private System.String m_sg_accion;

        [SQLite.PrimaryKey]
        public System.Int64 id
        {
            get => m_id;
            set => m_id = value;
        }

        /// <summary>
        /// A null dircontactbasepadreID means the row has no parent. Otherwise the value holds
        /// another row's id, which the schema does not check.
        /// </summary>
        public System.Nullable<System.Int64> dircontactbasepadreID
        {
            get => m_dircontactbasepadreID;
            set => m_dircontactbasepadreID = value;
        }

        [SQLite.MaxLength(60)]
        public System.String descripcion
        {
            get => m_descripcion;
            set => m_descripcion = value;
        }

        /// <summary>
        /// esdireccion is a NotNull Boolean, saved as 0 or 1.
        /// </summary>
        [SQLite.NotNull]
        public System.Boolean esdireccion
        {
            get => m_esdireccion;
            set => m_esdireccion = value;
        }

        /// <summary>
        /// fechacreacion and fechamodifica are non-nullable DateTime values. If left unset they
        /// hold DateTime.MinValue, and that value is stored rather than rejected.
        /// </summary>
        [SQLite.NotNull]
        public System.DateTime fechacreacion
        {
            get => m_fechacreacion;
            set => m_fechacreacion = value;
        }

        /// <summary>
        /// creadopor and modificadopor are required strings of up to 25 characters; a null in
        /// either makes the save fail.
        /// </summary>
        [SQLite.MaxLength(25)]
        [SQLite.NotNull]
        public System.String creadopor
        {
            get => m_creadopor;
            set => m_creadopor = value;
        }

        [SQLite.NotNull]
        public System.DateTime fechamodifica
        {
            get => m_fechamodifica;
            set => m_fechamodifica = value;
        }

        [SQLite.MaxLength(25)]
        [SQLite.NotNull]
        public System.String modificadopor
        {
            get => m_modificadopor;
            set => m_modificadopor = value;
        }

        /// <summary>
        /// Not persisted, as in the other classes.
        /// </summary>
        [SQLite.Ignore]
        public System.Nullable<System.Int64> sg_cambio
        {
            get => m_sg_cambio;
            set => m_sg_cambio = value;
        }

        [SQLite.Ignore]
        public System.String sg_accion
        {
            get => m_sg_accion;
            set => m_sg_accion = value;
        }
    }
}
