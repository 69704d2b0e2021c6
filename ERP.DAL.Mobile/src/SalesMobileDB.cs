/*
 * Keeps the SQLite schema of the on-device sales database current. The static CreateMobileDB entry
 * point can wipe an existing database, builds a missing one from an embedded script, can upgrade
 * it, and then lets sqlite-net map the entity classes. The upgrade reads the highest SchemaVersion
 * from __VERSION and runs every numbered step whose guard exceeds it, in ascending order, on one
 * connection inside one transaction. It then records CURRENT_VERSION as a new row. Steps either
 * append columns with ALTER TABLE or rebuild a table by rename, create, copy and drop, since
 * SQLite's ALTER TABLE cannot change an existing column's type or constraints. The entity pass
 * runs last on the shared Connection, outside that transaction.
 */
using ERP.Entities.Mobile;
using Fennetix.Common.Core;
using System.Linq;

namespace ERP.DAL.Mobile
{
    /// <summary>
    /// Owns the on-device sales schema. A new database is built from the bundled script. An older
    /// one is brought forward by the numbered steps in Update. After either path, Create2 runs the
    /// entity-based table creation.
    /// </summary>
    public class SalesMobileDB : SQLiteDatabase
    {
        /// <summary>
        /// Schema version this code brings a database up to. Update stops early when the newest
        /// recorded version equals it, and writes it as the new version row. A new upgrade step
        /// needs this raised to match its guard, e.g. a step guarded by "&lt; 54" needs 54 here.
        /// Otherwise that step runs on every database but is never recorded as applied.
        /// </summary>
        public override int CURRENT_VERSION => 53;

        /// <summary>
        /// Only forwards path to the base constructor. The schema work happens later, when
        /// CreateMobileDB calls IsCreated, Create, Update and Create2 on the new instance in that
        /// order. Constructing SalesMobileDB directly without that method leaves those stages to
        /// the caller.
        /// </summary>
        public SalesMobileDB(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Builds the schema in one go from the embedded SQL resource, on its own connection. It
        /// does not write a version row itself, so the resource is expected to leave the database
        /// at CURRENT_VERSION.
        /// </summary>
        public override void Create()
        {
            // Receives the entire embedded script as one string. Create checks nothing about the
            // existing database itself. CreateMobileDB calls it only after IsCreated reports
            // false, so keeping it away from a database that already has these tables is the
            // caller's job.
            string sqlstr;

            // The resource name must match the embedded resource path inside the assembly that
            // contains SalesMobileDB, because that type is passed to locate it.
            sqlstr = ResourceHelper.GetDocumentAsString("ERP.DAL.Mobile.Resources.salesmobile.sql", typeof(SalesMobileDB));
            
            // Create opens its own connection instead of using the shared Connection, and the
            // using block disposes it as soon as the script has run. Unlike Update, this method
            // makes no BeginTransaction call, and it neither reads nor writes __VERSION.
            using (var cnn = CreateConnection())
            {
                // The script holds many statements, so it goes through the multi-statement runner
                // rather than a single command.
                ExecuteMultiStatementCreationScript(sqlstr, cnn);
            }
        }

        /// <summary>
        /// Upgrades an existing database from its recorded schema version to CURRENT_VERSION. The
        /// steps are cumulative and run in ascending order. A database at version 40 runs steps 41
        /// through 53 and skips everything below. Each step assumes the table shapes left by all
        /// earlier steps, so steps must never be reordered or edited once shipped; changes go in a
        /// new, higher step.
        /// </summary>
        public override void Update()
        {
            // The newest row wins, because every upgrade inserts a new __VERSION row instead of
            // updating one. With no row at all, FirstOrDefault yields null and the next line
            // dereferences it, so a version row must already exist.
            var versionUpdating = this.Connection.Table<__VERSION>().OrderByDescending(v => v.SchemaVersion).FirstOrDefault();

            // Nothing to do when already current. A recorded version above CURRENT_VERSION does
            // not return here. It skips every step, and a row with the lower CURRENT_VERSION is
            // then inserted.
            if (versionUpdating.SchemaVersion == CURRENT_VERSION)
                return;

            // All schema changes and the new version row go through this connection, separate from
            // the Connection used to read the version above.
            using (var cnn = CreateConnection())
            {
                // Every step below and the version insert share one transaction. The version row
                // is committed only together with the schema changes it describes.
                cnn.BeginTransaction();

                // Steps from here on are independent guards, not an else-if chain. Every step
                // above the stored version runs, each seeing the result of the previous ones.
                if (versionUpdating.SchemaVersion < 2)
                {
                    // condipago gains acumuladtofin here. A database recorded at version 1 starts
                    // its upgrade with this statement and then passes every later guard up to <
                    // 53. SQLite treats ADD and ADD COLUMN alike, so the mixed spellings in later
                    // steps make no difference to the result.
                    var sqlstr = @"ALTER TABLE [condipago] ADD COLUMN [acumuladtofin] bit DEFAULT 0 NOT NULL";
                    // Even a single statement goes to the multi-statement runner together with
                    // cnn. Every step does the same, so all of them run on the connection whose
                    // transaction was opened above. Handing a step a different connection would
                    // take its changes outside that transaction.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // Example for a database recorded at version 2: the previous guard fails because 2
                // < 2 is false, this one holds because 2 < 3, and every guard after it holds as
                // well. The rebuild of saldoscxc below is therefore its first change.
                if (versionUpdating.SchemaVersion < 3)
                {
                    // Rebuild pattern used throughout: rename the old table, create the new shape
                    // under the original name, copy rows, drop the renamed copy. "SELECT *" copies
                    // by column position. The old and new tables must therefore have the same
                    // columns in the same order.
                    var sqlstr = @"
                                       ALTER TABLE saldoscxc RENAME TO tmp_saldoscxc;
                                       CREATE TABLE [saldoscxc] (
                                                                  [id] INTEGER NOT NULL
                                                                , [tipo] nvarchar(4) NULL
                                                                , [numero] nvarchar(10) NULL
                                                                , [docrelaID] int NULL
                                                                , [fechadoc] datetime NOT NULL
                                                                , [fechaven] datetime NULL
                                                                , [cuentaID] nvarchar(15) NULL
                                                                , [terceroID] nvarchar(12) NULL
                                                                , [cuota] nvarchar(4) NULL
                                                                , [saldo] numeric(15,2) NULL
                                                                , [plazo] int NULL
                                                                , [vrtotal] numeric(15,2) NOT NULL
                                                                , [vrsubtotal] numeric(15,2) NOT NULL
                                                                , [vriva] numeric(15,2) NOT NULL
                                                                , [numexterno] nvarchar(12) NULL
                                                                , [mora] int NULL
                                                                , [vendedorID] nvarchar(12) NULL
                                                                , [sucursalID] nvarchar(12) NULL
                                                                , [areadatosID] int DEFAULT 0 NOT NULL
                                                                , CONSTRAINT [PK_saldoscxc] PRIMARY KEY ([id])
                                                                ); 
                                        INSERT INTO [saldoscxc] SELECT * FROM tmp_saldoscxc; 
                                        DROP TABLE tmp_saldoscxc;
                                          ";
                          // After this step saldoscxc has nineteen columns, ending with
                          // areadatosID. Step 32 later drops and redeclares the table with the
                          // same nineteen names in the same order, so only the declared widths
                          // differ between the two definitions.
                          ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // The unique triple declared here is repeated in the inventdimcombinacion
                // definitions of steps 38 and 44. Rows stored after this step were already checked
                // against it on insert, so those later SELECT * copies meet no duplicate
                // inventdimID, articuloID and empresaID combination.
                if (versionUpdating.SchemaVersion < 4)
                {
                    // Recreates inventdimcombinacion with a unique key over inventdimID,
                    // articuloID and empresaID. No rows are copied from the renamed table before
                    // it is dropped, so the table starts empty after this step.
                    var sqlstr = @"
                                        ALTER TABLE inventdimcombinacion RENAME TO tmp_inventdimcombinacion;
                                        CREATE TABLE [inventdimcombinacion]
                                        (
	                                        [id] INTEGER NOT NULL  ,
	                                        [empresaID] int NOT NULL  DEFAULT ((0)), 
	                                        [articuloID] NVARCHAR(15) NOT NULL,
	                                        [inventdimID] integer NOT NULL,
                                            [articulobasevarianteID] integer NOT NULL, 
                                            CONSTRAINT [PK_inventdimcombinacion] PRIMARY KEY ([id]), 
	                                        UNIQUE  ([inventdimID],[articuloID],[empresaID])
                                        );
                                        DROP TABLE tmp_inventdimcombinacion;
                                          ";
                    // The renamed table is dropped at once, so no tmp_inventdimcombinacion is left
                    // behind. Steps 38 and 44 can therefore reuse that temporary name for their
                    // own renames without an already-exists error.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 5)
                {
                    // New columns from ALTER TABLE ADD are appended at the end of the table. Later
                    // rebuilds that copy with "SELECT *" depend on that position.
                    var sqlstr = @"ALTER TABLE itart add inventdimID int;
                                       ALTER TABLE categoriaproyecto add [tipo] int NOT NULL DEFAULT ((0));";
                    // itart.inventdimID is nullable with no default, so existing item lines hold
                    // NULL in it. categoriaproyecto.tipo is NOT NULL, and its default 0 fills
                    // existing rows. Every later itart rebuild declares inventdimID right after
                    // empresaID, the position this ALTER gives it, which keeps their positional
                    // copies aligned.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // bodega.inventalmacenID is added nullable, so existing warehouses point at no
                // inventalmacen row after this step. inventalmacen is then dropped without IF
                // EXISTS, so this step needs that table to be present; SQLite rejects DROP TABLE
                // on a missing table.
                if (versionUpdating.SchemaVersion < 6)
                {
                    // inventalmacen is dropped and recreated, not renamed, so its existing rows
                    // are not kept.
                    var sqlstr = @"ALTER TABLE bodega add inventalmacenID int NULL;
                                       DROP TABLE [inventalmacen];
                                       CREATE TABLE [inventalmacen]
                                       (
	                                    [id] INTEGER NOT NULL ,
	                                    [empresaID] int not null  DEFAULT (0), 
	                                    [codigo] nvarchar(10) not null, 
	                                    [nombre] nvarchar (60) not null,
	                                    [tipoalmacen] int not null,
	                                    [inventsitioID] INTEGER NOT NULL,
                                        CONSTRAINT [PK_inventalmacen] PRIMARY KEY ([id]), 
	                                        UNIQUE ([codigo],[empresaID])
                                       );                                       
                                       ";
                    // The new inventalmacen has UNIQUE(codigo, empresaID), so the same codigo may
                    // repeat only under different empresaID values, and a second insert with an
                    // existing pair fails. Its id is declared INTEGER, which in SQLite makes a
                    // single-column primary key an alias for the rowid.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // tercero ends with retetodo after this rebuild. Step 20 later appends
                // esvendedorexterno after it, and no later step rebuilds tercero, so those two
                // stay the final columns as far as these steps go.
                if (versionUpdating.SchemaVersion < 7)
                {
                    // tercero and cliente are rebuilt with the same copy-by-position rule. Each
                    // new definition must list exactly the old columns in the old order, or the
                    // INSERT fails or shifts values into the wrong columns.
                    var sqlstr = @"ALTER TABLE tercero RENAME TO tmp_tercero;
CREATE TABLE [tercero] (
  [id] nvarchar(20) NOT NULL
, [idpadre] nvarchar(20) NULL
, [claseid] nvarchar(1) NULL
, [inactivo] bit NOT NULL
, [digver] nvarchar(1) NULL
, [perjuridic] bit NOT NULL
, [nombrec] nvarchar(100) NULL
, [nombrecompleto] nvarchar(143) NULL
, [nombre] nvarchar(80) NOT NULL
, [nombre2] nvarchar(20) NULL
, [apellido1] nvarchar(20) NULL
, [apellido2] nvarchar(20) NULL
, [direccion] nvarchar(60) NULL
, [direccion2] nvarchar(60) NULL
, [barrioID] nvarchar(8) NULL
, [ciudadID] nvarchar(8) NULL
, [telefono] nvarchar(22) NULL
, [telefono2] nvarchar(22) NULL
, [movil] nvarchar(22) NULL
, [email] nvarchar(50) NULL
, [codigo] nvarchar(15) NULL
, [encargado] nvarchar(30) NULL
, [observa] ntext NULL
, [escliente] bit NOT NULL
, [esproveedor] bit NOT NULL
, [esvendedor] bit NOT NULL
, [esempleado] bit NOT NULL
, [espcliente] bit NOT NULL
, [escobrador] bit NOT NULL
, [esbanco] bit NOT NULL
, [estranspor] bit NOT NULL
, [essucursal] bit NOT NULL
, [retefte] bit NOT NULL
, [regimen] nvarchar(1) NULL
, [grancontr] bit NOT NULL
, [noiva] bit NOT NULL
, [taricaID] nvarchar(3) NULL
, [nacio] datetime NULL
, [sitioweb] nvarchar(100) NULL
, [condipagoID] nvarchar(4) NULL
, [fcreo] datetime NULL
, [factorprecio] numeric(5,2) NOT NULL
, [geocoordenadas] nvarchar(50) NULL
, [retetodo] bit DEFAULT 0 NOT NULL
, CONSTRAINT [PK_tercero] PRIMARY KEY ([id])
);
INSERT INTO [tercero] SELECT * FROM tmp_tercero; 
DROP TABLE tmp_tercero;

ALTER TABLE cliente RENAME TO tmp_cliente;
CREATE TABLE [cliente] (
    [id] nvarchar(20) NOT NULL
, [zonaID] nvarchar(3) NULL
, [listprecioID] nvarchar(3) NULL
, [plazo] int NOT NULL
, [cupo] numeric(15,2) NOT NULL
, [califica] nvarchar(1) NULL
, [ultventa] datetime NULL
, [cupo2] int NOT NULL
, [cambiaprecio] bit NOT NULL
, CONSTRAINT [PK_cliente] PRIMARY KEY ([id])
);
INSERT INTO cliente SELECT * FROM tmp_cliente;
DROP TABLE tmp_cliente;";
                    // cliente comes out with nine columns. Step 15 appends pdtoccial as the tenth.
                    // Step 41's rebuild lists the same ten in that order, with only listprecioID
                    // widened, so its positional copy lines up.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // gsitpedidoservicio is dropped without IF EXISTS, so this step requires the table
                // to exist; otherwise the DROP raises an SQLite error.
                if (versionUpdating.SchemaVersion < 8)
                {
                    // gsitpedidoservicio is dropped outright and recreated empty.
                    var sqlstr = @"DROP TABLE gsitpedidoservicio;
                                        CREATE TABLE [gsitpedidoservicio]
                                        (
                                            [id] INTEGER NOT NULL,
                                            [empresaID] INT  DEFAULT 0 NOT NULL,
                                            [pedidoservicioID] integer NOT NULL, 
                                            [orden] INT NOT NULL, 
                                            [tipotransaccion] INT NOT NULL, 
                                            [objetoservicioID] integer  NULL, 
                                            [tareaservicioID] integer  NULL, 
                                            [categoriaproyectoID] integer NULL, 
	                                        [idexterno] integer NULL,
                                            [descripcion] NVARCHAR(1000) NULL, 
                                            [cantidad] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
	                                        [cantestimada] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
                                            [vrtotal] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
                                            [fechahorainicio] DATETIME NULL, 
                                            [fechahorafinal] DATETIME NULL, 
                                            [articuloID] NVARCHAR(15) NULL, 
                                            [horaempezardespues] DATETIME NULL, 
                                            [horaterminaantes] DATETIME NULL, 
                                            [trabajadorID] NVARCHAR(20) NOT NULL, 
                                            [inventdimID] integer NULL, 
                                            [relacionobjetoservicioID] integer NULL,
	                                        [estadolocal] nchar(1) DEFAULT 'N' NOT NULL,
	                                        [registrado] bit NOT NULL DEFAULT 0,
                                            CONSTRAINT [PK_gsitpedidoservicio] PRIMARY KEY  ([id])
                                        );";
                    // In the new definition estadolocal defaults to 'N' and registrado to 0, so
                    // inserts that omit them get those values. trabajadorID, pedidoservicioID,
                    // orden and tipotransaccion are NOT NULL without defaults and must be
                    // supplied. Step 44 later rebuilds this table with the same columns, widening
                    // only articuloID, and copies its rows.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 9)
                {
                    // A plain CREATE TABLE without IF NOT EXISTS fails when the table already
                    // exists, which is why a creating step must sit behind the guard of the
                    // version that first introduced the table. observacion and extraruta are NOT
                    // NULL with no default, so every insert has to supply them.
                    var sqlstr = @"CREATE TABLE [seguimientoruta] (
	                                        [id] INTEGER NOT NULL
	                                        ,[fechahora] datetime NOT NULL
	                                        ,[geocoordenada] nvarchar(50) NULL
	                                        ,[terceroID] nvarchar(20) NOT NULL
	                                        ,[vendedorID] nvarchar(20) NOT NULL
	                                        ,[observacion] nvarchar(1000) NOT NULL
	                                        ,[tipo] nvarchar(4) NULL
	                                        ,[numero] nvarchar(10) NULL
	                                        ,[empresaID] int NOT NULL
	                                        ,[geocoordenadarv] nvarchar(50) NULL
	                                        ,[origen] nvarchar(20) NULL
	                                        ,[extraruta] bit NOT NULL
                                        , CONSTRAINT [PK_seguimientoruta] PRIMARY KEY ([id])
                                        );";
                    // No later step touches seguimientoruta, and Create2 makes no CreateTable call
                    // for it, so on an upgraded database this definition is its final shape.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 10)
                {
                    // Adds barcode lookup. The two indexes serve lookups by article and by
                    // barcode.
                    var sqlstr = @"CREATE TABLE [codbar](
	                                        [id] int NOT NULL,
	                                        [presentacionID] int NULL,
	                                        [articuloID] nvarchar(15) NOT NULL,
	                                        [codbarra] nvarchar(22) NOT NULL,
	                                        [cantidad] numeric(15, 4) NOT NULL,
	                                        [empresaID] int NOT NULL,
                                         CONSTRAINT [PK_codbar] PRIMARY KEY ([id])
                                        );
                                        CREATE INDEX [IX_codbar_articuloID] ON [codbar] ([articuloID] ASC);
                                        CREATE INDEX [IX_codbar_codbarra] ON [codbar] ([codbarra] ASC);";
                    // This first codbar declares id as int, which SQLite does not treat as a rowid
                    // alias. Step 31 drops the table again and recreates it with INTEGER ids and a
                    // unique codbarra, so barcodes stored under this shape do not survive that
                    // step.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 11)
                {
                    // ref1, ref2 and ref3 are appended to itcontab in that order, each nullable,
                    // so existing entries get NULL. Step 42 declares them in the same place, right
                    // before base and base2 from step 16, and its positional copy of itcontab
                    // depends on that order.
                    var sqlstr = @"ALTER TABLE itcontab ADD [ref1] nvarchar(80) NULL;
                                        ALTER TABLE itcontab ADD [ref2] nvarchar(80) NULL;
                                        ALTER TABLE itcontab ADD [ref3] nvarchar(80) NULL;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 12)
                {
                    // grupoter is keyed by an nvarchar(8) codigo, the same width as the grupoterID
                    // columns in the condicionpromo definitions of steps 34, 38 and 44.
                    // itfpago.voucher is nullable, so existing payment lines get NULL, and step 42
                    // keeps it right after empresaID.
                    var sqlstr = @"CREATE TABLE [grupoter] (
                                          [codigo] nvarchar(8) NOT NULL
                                        , [nombre] nvarchar(50) NOT NULL
                                        , CONSTRAINT [PK_grupoter] PRIMARY KEY ([codigo])
                                        );
                                        ALTER TABLE itfpago ADD [voucher] nvarchar(50) NULL;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 13)
                {
                    // Both tables use int ids, which SQLite does not treat as rowid aliases.
                    // articuloarttag pairs an articuloID with an arttagID but declares no foreign
                    // key and no unique constraint, so the same pair can be stored more than once.
                    // Steps 38 and 44 later widen its articuloID.
                    var sqlstr = @"CREATE TABLE [arttag]
                                        (
	                                        [id] int NOT NULL, 
                                            [empresaID] int NOT NULL, 
                                            [nombre] nvarchar(50) NOT NULL, 
                                            CONSTRAINT [PK_arttag] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [articuloarttag]
                                        (
	                                        [id] int NOT NULL, 
	                                        [empresaID] int NOT NULL, 
                                            [articuloID] nvarchar(15) NOT NULL, 
                                            [arttagID] int NOT NULL, 
                                            CONSTRAINT [PK_articuloarttag] PRIMARY KEY ([id])
                                        );";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 14)
                {
                    // Columns added here are later lost when step 33 drops and recreates
                    // rutavendet. tipoprogramacion is redeclared there.
                    var sqlstr = @"ALTER TABLE [rutavendet] ADD [fecha] datetime NULL;
                                        ALTER TABLE [rutavendet] ADD [tipoprogramacion] nvarchar(1) NULL;";
                    // Both columns are nullable, so existing route rows need no default.
                    // tipoprogramacion keeps its nvarchar(1) type when step 33 redeclares it.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 15)
                {
                    // pdtoccial becomes cliente's tenth column, and DEFAULT 0 fills existing
                    // customers. Its numeric(8,2) is a declared type only: SQLite applies numeric
                    // affinity and enforces neither precision nor scale.
                    var sqlstr = @"ALTER TABLE [cliente] ADD [pdtoccial] numeric(8,2) DEFAULT 0 NOT NULL;
                                        ";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 16)
                {
                    // base is NOT NULL, so SQLite requires the default 0 to fill existing rows.
                    // base2 is nullable and needs none.
                    var sqlstr = @"ALTER TABLE [itcontab] ADD [base] numeric(15,2) DEFAULT 0 NOT NULL;
                                        ALTER TABLE [itcontab] ADD [base2] numeric(15,2) NULL;";
                    // itcontab now ends with ref1, ref2, ref3, base and base2. Step 42 rebuilds it
                    // in this same order, and step 45 then appends itcrelaordenfvid after base2.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // articulobase.codigo is nvarchar(20) in this shape. Step 44 widens it to 35 and
                // carries rows over by copy, so articulobase rows are discarded at this step but
                // kept at that one.
                if (versionUpdating.SchemaVersion < 17)
                {
                    // articulobase is recreated with a new shape. The renamed copy is dropped
                    // without copying rows, so the table starts empty.
                    var sqlstr = @"ALTER TABLE [articulobase] RENAME TO tmp_articulobase;
                                        CREATE TABLE [articulobase]
                                        (
	                                        [id] INTEGER NOT NULL, 
	                                        [empresaID] INT NOT NULL DEFAULT 0, 
                                            [articulobasepadreID] integer NULL, 
                                            [codigo] NVARCHAR(20) NULL, 
                                            [relacioninstanciatipo] INT NOT NULL  DEFAULT 0, 
                                            [tipoproducto] INT NOT NULL  DEFAULT 1, 
                                            [nombrebusqueda] NVARCHAR(60) NOT NULL, 
                                            CONSTRAINT [PK_articulobase] PRIMARY KEY ([id])
	                                        );
                                        DROP TABLE tmp_articulobase;
                                        ALTER TABLE [listprecio] ADD [esprebase] bit NOT NULL DEFAULT 0;";
                    // listprecio.esprebase is appended after inactivo with DEFAULT 0. Step 41's
                    // listprecio definition keeps it as the fourth and last column, which its
                    // SELECT * copy relies on.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // dtocomovalor first appears here as an appended column. Its position moves later:
                // steps 34 and 38 declare it right after bonificarespeciecomodto, and step 44
                // declares it after descuentoabsoluto.
                if (versionUpdating.SchemaVersion < 18)
                {
                    var sqlstr = @"ALTER TABLE [condicionpromo] ADD [dtocomovalor] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 19)
                {
                    // fpago.tipo and itfpago.transacbancariacliente are both NOT NULL with default
                    // 0, so existing rows read 0. Step 42 redeclares transacbancariacliente in the
                    // same position, after voucher, in both itfpago_no_fk and the recreated
                    // itfpago.
                    var sqlstr = @"ALTER TABLE [fpago] ADD [tipo] INT NOT NULL DEFAULT 0;
                                        ALTER TABLE [itfpago] ADD [transacbancariacliente] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 20)
                {
                    // esvendedorexterno is appended after retetodo as a NOT NULL bit, and its
                    // default 0 fills every existing tercero row.
                    var sqlstr = @"ALTER TABLE [tercero] ADD [esvendedorexterno] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 21)
                {
                    // Existing documents get revisado 0 from this default. Step 42 redeclares
                    // revisado as bit NOT NULL without a default, as it does estadolocal. From
                    // then on an insert into documento has to supply both, while rows copied there
                    // keep their values.
                    var sqlstr = @"ALTER TABLE [documento] ADD [revisado] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 22)
                {
                    // tipoit is appended after inventdimID. The itart definitions in steps 38, 42,
                    // 44, 48 and 53 keep it at that spot, followed by ordenpadre,
                    // articulobasevarianteID, vrdtoglobal and tareterentaID, which is what lets
                    // their copies line up.
                    var sqlstr = @"ALTER TABLE [itart] ADD [tipoit] int NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 23)
                {
                    // Step 41's tipodoc rebuild lists fechadocserv as the last of its forty-nine
                    // columns, the same place this ALTER gives it, so its positional copy matches.
                    var sqlstr = @"ALTER TABLE [tipodoc] ADD [fechadocserv] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 24)
                {
                    // Backfills the new documento.listprecioID from one of the document's itart
                    // rows. There is no ORDER BY, so any matching row may supply it. Documents
                    // with no itart rows keep NULL.
                    var sqlstr = @"ALTER TABLE [documento] ADD [listprecioID] nvarchar(3) NULL;
                                        UPDATE documento SET listprecioID=(select listprecioID FROM itart WHERE documentID=documento.id limit 1) WHERE listprecioID IS NULL;
                                        ALTER TABLE [itart] ADD [ordenpadre] int NULL;";
                    // The UPDATE's WHERE listprecioID IS NULL matches every documento row at this
                    // point, because the column was created by the statement just before it.
                    // Example: a document whose item lines all carry '01' gets '01'. The new
                    // column is nvarchar(3), the width itart.listprecioID had then; step 42 widens
                    // both to nvarchar(6). ordenpadre is appended nullable after tipoit.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 25)
                {
                    // facturarconpreciokit is NOT NULL with default 0, so every existing article
                    // reads 0. The articulo definitions in steps 38, 43 and 44 keep it right after
                    // articulobaseID.
                    var sqlstr = @"ALTER TABLE [articulo] ADD [facturarconpreciokit] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 26)
                {
                    // NOT NULL columns added to populated tables need the DEFAULT, which SQLite
                    // uses to fill existing rows.
                    var sqlstr = @"ALTER TABLE [articulo] ADD [entidadderivada] integer NOT NULL DEFAULT 0;
                                        ALTER TABLE [itart] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";
                    // articulobasevarianteID lands in itart after ordenpadre. Later itart
                    // definitions follow it with vrdtoglobal from step 35 and tareterentaID from
                    // step 36. entidadderivada likewise sits after facturarconpreciokit in later
                    // articulo definitions.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 27)
                {
                    // articulobasevarianteID is appended after dtocomovalor, and steps 34 and 38
                    // keep the pair in that order. Step 44 moves both to the end, after
                    // descuentoabsoluto.
                    var sqlstr = @"ALTER TABLE [condicionpromo] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 28)
                {
                    // datosextra is nullable, so existing tax rates get NULL. tariva is not
                    // rebuilt in these steps; step 52 appends impuestoID after datosextra.
                    var sqlstr = @"ALTER TABLE [tariva] ADD [datosextra] nvarchar(4000) NULL;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 29)
                {
                    // articulobasevarianteID becomes artspromo's last column. Steps 38, 41, 43 and
                    // 44 each end their artspromo definition with it, which keeps their SELECT *
                    // copies aligned.
                    var sqlstr = @"ALTER TABLE [artspromo] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 30)
                {
                    // Both columns are nullable and become itfpago's last two, in this order. Step
                    // 42 keeps that order in itfpago_no_fk and in the recreated itfpago.
                    var sqlstr = @"ALTER TABLE [itfpago] ADD [fechatransacbancaria] datetime NULL;
                                        ALTER TABLE [itfpago] ADD [bancotransacbancariaID] nvarchar(20) NULL;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 31)
                {
                    // codbar is recreated with a unique constraint on codbarra. It is dropped, not
                    // renamed, so existing barcodes are not carried over. The article index is
                    // recreated because dropping the table removes its indexes.
                    var sqlstr = @"DROP TABLE [codbar];
                                        CREATE TABLE codbar(
	                                        [id] INTEGER NOT NULL,
	                                        [presentacionID] integer NULL,
	                                        [articuloID] nvarchar(15) NOT NULL,
	                                        [codbarra] nvarchar(22) NOT NULL,
	                                        [cantidad] numeric(15, 4) NOT NULL,
	                                        [empresaID] integer NOT NULL,
	                                        CONSTRAINT [PK_codbar] PRIMARY KEY ([id] ASC),
	                                        CONSTRAINT [IXU_codbar_codbarra] UNIQUE([codbarra])
	                                    );
	                                    CREATE INDEX [IX_codbar_articuloID] ON [codbar] ([articuloID] ASC);";
                    // codbar now declares id as INTEGER, a rowid alias, plus a unique codbarra, so
                    // a later insert of a barcode already present fails. Steps 38 and 44 copy
                    // codbar with SELECT * into definitions carrying the same UNIQUE, and rows
                    // stored under it satisfy it there too.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 32)
                {
                    // saldoscxc is dropped and recreated with wider identifier columns. Its rows
                    // are not copied.
                    var sqlstr = @"DROP TABLE [saldoscxc];
                                        CREATE TABLE [saldoscxc] (
                                          [id] INTEGER NOT NULL
                                          ,[tipo] nvarchar(4) NULL
                                          ,[numero] nvarchar(10) NULL
                                          ,[docrelaID] int NULL
                                          ,[fechadoc] datetime NOT NULL
                                          ,[fechaven] datetime NULL
                                          ,[cuentaID] nvarchar(15) NULL
                                          ,[terceroID] nvarchar(20) NULL
                                          ,[cuota] nvarchar(4) NULL
                                          ,[saldo] numeric(15,2) NULL
                                          ,[plazo] int NULL
                                          ,[vrtotal] numeric(15,2) NOT NULL
                                          ,[vrsubtotal] numeric(15,2) NOT NULL
                                          ,[vriva] numeric(15,2) NOT NULL
                                          ,[numexterno] nvarchar(20) NULL
                                          ,[mora] int NULL
                                          ,[vendedorID] nvarchar(20) NULL
                                          ,[sucursalID] nvarchar(20) NULL
                                          ,[areadatosID] int DEFAULT 0 NOT NULL
                                          ,CONSTRAINT [PK_saldoscxc] PRIMARY KEY ([id])
                                        );";
                    // Compared with step 3, terceroID, numexterno, vendedorID and sucursalID go
                    // from 12 to 20 characters. Names, order and constraints are otherwise
                    // unchanged.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 33)
                {
                    // Recreates rutavendet without the fecha column added in step 14.
                    var sqlstr = @"DROP TABLE [rutavendet];
                                        CREATE TABLE [rutavendet] (
                                            [id] int NOT NULL
                                        , [rutavenID] int NOT NULL
                                        , [clienteID] nvarchar(20) NOT NULL
                                        , [orden] int NOT NULL
                                        , [frecuencia] nvarchar(15) NOT NULL
                                        , [diasemana] smallint NOT NULL
                                        , [semana] smallint NULL
                                        , [tipoprogramacion] nvarchar(1) NULL
                                        , CONSTRAINT [PK_rutavendet] PRIMARY KEY ([id])
                                        );";
                    // The recreated rutavendet declares id as int rather than INTEGER. Step 34
                    // drops it again without recreating it, so a database passing both steps in
                    // one Update ends with no rutavendet table from these steps.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // None of the four DROP TABLE statements uses IF EXISTS, so this step needs
                // rutaven, rutavendet, rutavenprogramacion and condicionpromo to be present when
                // it runs.
                if (versionUpdating.SchemaVersion < 34)
                {
                    // Drops the route tables and condicionpromo, then recreates condicionpromo
                    // with the columns added by steps 18 and 27 declared inline.
                    // rutavenprogramaciondia replaces the dropped route tables in this schema. No
                    // rows survive for these tables.
                    var sqlstr = @"DROP TABLE [rutaven];
                                        DROP TABLE [rutavendet];
                                        DROP TABLE [rutavenprogramacion];
                                        DROP TABLE [condicionpromo];
                                        CREATE TABLE [condicionpromo] (
                                              [id] int NOT NULL
                                            , [promocionID] int NOT NULL
                                            , [empleados] bit NOT NULL
                                            , [tarjetahabientes] bit NOT NULL
                                            , [cumpleanoscli] bit NOT NULL
                                            , [clienteID] nvarchar(20) NULL
                                            , [vendedorID] nvarchar(20) NULL
                                            , [grupoterID] nvarchar(8) NULL
                                            , [fpagoID] nvarchar(3) NULL
                                            , [tipodocID] nvarchar(4) NULL
                                            , [vrveneficio] numeric(15,2) NOT NULL
                                            , [tipodocgrupoID] nvarchar(6) NULL
                                            , [excluir] bit NOT NULL
                                            , [ciudadID] nvarchar(8) NULL
                                            , [soloartspromo] bit NOT NULL
                                            , [montomayoi] bit NOT NULL
                                            , [montocant] numeric(15,2) NOT NULL
                                            , [montovalor] numeric(15,2) NOT NULL
                                            , [articuloID] nvarchar(15) NULL
                                            , [exigirtodos] bit NOT NULL
                                            , [limitecada] int NOT NULL
                                            , [orden] int NOT NULL
                                            , [limitecadainf] int NOT NULL
                                            , [paraembalaje] bit NOT NULL
                                            , [antiguedadcli] int NOT NULL
                                            , [dptoID] nvarchar(5) NULL
                                            , [bonificarespeciecomodto] bit NOT NULL
                                            , [dtocomovalor] bit NOT NULL DEFAULT 0
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , CONSTRAINT [PK_condicionpromo] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [rutavenprogramaciondia](
	                                        [id] INTEGER NOT NULL
	                                        ,[rutavenprogramacionID] int NOT NULL
	                                        ,[rutavendetID]          int NOT NULL
	                                        ,[rutavenID]             int NOT NULL
	                                        ,[nomRuta]               nvarchar(200)
	                                        ,[vendedorID]            nvarchar(20)    
	                                        ,[nomVendedor]           nvarchar(200)    
	                                        ,[clienteID]             nvarchar(20)    
	                                        ,[nomCliente]            nvarchar(200)    
	                                        ,[direccion]             nvarchar(120)    
	                                        ,[telefono]              nvarchar(50)    
	                                        ,[ubicacionDireccion]    nvarchar(80)    
	                                        ,[fechaInicio]           datetime            
	                                        ,[fechaFin]              datetime            
	                                        ,[ordenVisita]            int                
	                                        ,[geocoordenadas]      nvarchar(100)
	                                        ,CONSTRAINT [PK_rutaprogramaciondia] PRIMARY KEY ([id])
                                        );";
                    // condicionpromo comes out empty with twenty-nine columns.
                    // rutavenprogramaciondia keeps only id and its three reference ids NOT NULL,
                    // and its descriptive columns are nullable. Its key constraint is named
                    // PK_rutaprogramaciondia; SQLite accepts this because constraint names need
                    // not follow the table name.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 35)
                {
                    // documento.vrdtoglobal is NOT NULL with default 0. On itart it is nullable,
                    // so existing item rows hold NULL there.
                    var sqlstr = @"ALTER TABLE [documento] ADD [vrdtoglobal] numeric(15,2) DEFAULT 0 NOT NULL;
                                        ALTER TABLE [itart] ADD [vrdtoglobal] numeric(15,2) NULL;";
                    // vrdtoglobal is appended to both tables. Step 42's documento places it after
                    // listprecioID, and later itart definitions place it after
                    // articulobasevarianteID, the positions these ALTERs give it.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 36)
                {
                    // itimptorete references documento by documentoID. Any later rebuild of
                    // documento has to deal with this table, as step 42 does.
                    var sqlstr = @"
                                        CREATE TABLE [itimptorete]
                                        (
	                                        [id] INTEGER NOT NULL, 
                                            [empresaID] int NOT NULL DEFAULT 0, 
                                            [documentoID] int NOT NULL,
                                            [orden] int NOT NULL,
                                            [tareteID] NVARCHAR(3) NOT NULL, 
                                            [vrimpuesto] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [vrbaseimponible] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [porcevalor] NUMERIC(15, 2) NOT NULL DEFAULT (0), 
                                            [itartID] int NULL, 
                                            [itcontabID] int NULL, 
                                            CONSTRAINT [PK_itimptorete] PRIMARY KEY ([id]), 
                                            FOREIGN KEY ([documentoID]) REFERENCES [documento]([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        ALTER TABLE articulo ADD tareterentaID nvarchar(3) NULL;
                                        ALTER TABLE itart ADD [tareterentaID] NVARCHAR(3) NULL;
                                        ";
                    // articulo.tareterentaID and itart.tareterentaID are appended nullable. They
                    // remain the last columns of both tables until step 48 adds tipodevolventa to
                    // itart and step 52 adds columns to both.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 37)
                {
                    // bonificararticulousado is appended after articulobasevarianteID with DEFAULT
                    // 0. Step 38 keeps it last but declares it without a default. Step 44 declares
                    // DEFAULT 0 again and moves it before descuentoabsoluto.
                    var sqlstr = @"ALTER TABLE [condicionpromo] ADD [bonificararticulousado] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // saldosart is keyed on two columns, articuloID and bodegaID. The key names
                // articuloid in lower case, which SQLite resolves to articuloID because
                // identifiers are case-insensitive. Rows in tmp_saldosart sharing that pair would
                // make the copy fail.
                if (versionUpdating.SchemaVersion < 38)
                {
                    // Widens every articuloID-style column to nvarchar(25) and articulo.codigo to
                    // 25. All tables are renamed first. All new tables are created before any
                    // copy, and the temporaries are dropped last. The column order in each new
                    // definition must match the renamed table exactly, because rows are copied
                    // with "SELECT *". SQLite does not enforce nvarchar lengths, so this changes
                    // the declared schema rather than rejecting longer values.
                    var sqlstr = @"
                                        ALTER TABLE seguimientoimagen RENAME TO tmp_seguimientoimagen;
                                        ALTER TABLE saldosart RENAME TO tmp_saldosart;
                                        ALTER TABLE presentacion RENAME TO tmp_presentacion;
                                        ALTER TABLE precio RENAME TO tmp_precio;
                                        ALTER TABLE itart RENAME TO tmp_itart;
                                        ALTER TABLE condicionpromo RENAME TO tmp_condicionpromo;
                                        ALTER TABLE artspromo RENAME TO tmp_artspromo;
                                        ALTER TABLE artkit RENAME TO tmp_artkit;
                                        ALTER TABLE codbar RENAME TO tmp_codbar;
                                        ALTER TABLE articuloarttag RENAME TO tmp_articuloarttag;
                                        ALTER TABLE gsobjetoservicio RENAME TO tmp_gsobjetoservicio;
                                        ALTER TABLE inventdimcombinacion RENAME TO tmp_inventdimcombinacion;
                                        ALTER TABLE inventsum RENAME TO tmp_inventsum;
                                        ALTER TABLE articulo RENAME TO tmp_articulo;
                                        CREATE TABLE [seguimientoimagen] (
                                          [id] int NOT NULL
                                        , [articuloID] nvarchar(25) NOT NULL
                                        , [fechahora] datetime NULL
                                        , [sincronizada] bit NOT NULL
                                        , CONSTRAINT [PK_seguimientoimagen] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [saldosart] (
                                          [action] nvarchar(10) NOT NULL
                                        , [id] int NOT NULL
                                        , [articuloID] nvarchar(25) NOT NULL
                                        , [cantidad] numeric(15,4) NULL
                                        , [bodegaID] nvarchar(6) NOT NULL
                                        , [fupdate] datetime NULL
                                        , [articuloID1] nvarchar(25) NULL
                                        , [bodegaID1] nvarchar(6) NULL
                                        , CONSTRAINT [PK_saldosart] PRIMARY KEY ([articuloid],[bodegaID])
                                        );
                                        CREATE TABLE [presentacion] (
                                          [id] int NOT NULL
                                        , [articuloID] nvarchar(25) NOT NULL
                                        , [nombrepres] nvarchar(60) NOT NULL
                                        , [factor] int NOT NULL
                                        , [esembalaje] bit NOT NULL
                                        , [predet] bit NOT NULL
                                        , CONSTRAINT [PK_presentacion] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [precio] (
                                          [id] int NOT NULL
                                        , [articuloID] nvarchar(25) NOT NULL
                                        , [presentacionid] int NULL
                                        , [listprecioID] nvarchar(3) NULL
                                        , [cantidad] numeric(15,2) NOT NULL
                                        , [valor] numeric(15,2) NOT NULL
                                        , [espos] bit NOT NULL
                                        , [valormiva] numeric(15,2) DEFAULT 0 NOT NULL
                                        , CONSTRAINT [PK_precio] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [itart] (
                                          [id] INTEGER NOT NULL
                                        , [documentID] int NOT NULL
                                        , [orden] int NOT NULL
                                        , [articuloID] nvarchar(25) NULL
                                        , [detalle] nvarchar(80) NULL
                                        , [presentacion] nvarchar(60) NULL
                                        , [factorpres] int NOT NULL
                                        , [cantidadpres] numeric(15,4) NOT NULL
                                        , [peso] numeric(8,3) NOT NULL
                                        , [vrcosto] numeric(15,2) NOT NULL
                                        , [vrprecio] numeric(15,2) NOT NULL
                                        , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
                                        , [vrunitextranjero] numeric(12,5) NULL
                                        , [vrtotal] numeric(15,2) NOT NULL
                                        , [vrcostototal] numeric(15,2) NOT NULL
                                        , [vrtotalextranjero] numeric(12,5) NULL
                                        , [vriva] numeric(15,2) NOT NULL
                                        , [piva] numeric(8,2) NOT NULL
                                        , [vrico] numeric(15,4) NOT NULL
                                        , [vricouni] numeric(15,4) NOT NULL
                                        , [vrreteiva] numeric(15,2) NOT NULL
                                        , [vrdto] numeric(15,2) NOT NULL
                                        , [pdto] numeric(8,2) NOT NULL
                                        , [pdto1] numeric(8,2) NOT NULL
                                        , [pdto2] numeric(8,2) NOT NULL
                                        , [pdto3] numeric(8,2) NOT NULL
                                        , [pdtoe] numeric(8,2) NULL
                                        , [terceroID1] nvarchar(20) NULL
                                        , [ccostoID] nvarchar(6) NULL
                                        , [tarivaID] nvarchar(3) NULL
                                        , [bodegaID] nvarchar(6) NULL
                                        , [vrvalor1] numeric(15,2) NULL
                                        , [vrvalor2] numeric(15,2) NULL
                                        , [vrvalor3] numeric(15,2) NULL
                                        , [ref1] nvarchar(80) NULL
                                        , [ref2] nvarchar(80) NULL
                                        , [ref3] nvarchar(80) NULL
                                        , [listprecioID] nvarchar(3) NULL
                                        , [cantidadsugerida] numeric(15,4) NULL
                                        , [especial] bit NULL
                                        , [promosaplicadas] nvarchar(100) NULL
                                        , [noaplicarpromos] bit NULL
                                        , [areadatosID] int DEFAULT 0 NOT NULL
                                        , [empresaID] int DEFAULT 0 NOT NULL
                                        , [inventdimID] int
                                        , [tipoit] int DEFAULT 0 NOT NULL
                                        , [ordenpadre]  int NULL
                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                        , [vrdtoglobal] numeric(15,2) NULL
                                        , [tareterentaID] nvarchar(3) NULL
                                        , CONSTRAINT [PK_itart] PRIMARY KEY ([id])
                                        , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        CREATE TABLE [condicionpromo] (
                                          [id] int NOT NULL
                                        , [promocionID] int NOT NULL
                                        , [empleados] bit NOT NULL
                                        , [tarjetahabientes] bit NOT NULL
                                        , [cumpleanoscli] bit NOT NULL
                                        , [clienteID] nvarchar(20) NULL
                                        , [vendedorID] nvarchar(20) NULL
                                        , [grupoterID] nvarchar(8) NULL
                                        , [fpagoID] nvarchar(3) NULL
                                        , [tipodocID] nvarchar(4) NULL
                                        , [vrveneficio] numeric(15,2) NOT NULL
                                        , [tipodocgrupoID] nvarchar(6) NULL
                                        , [excluir] bit NOT NULL
                                        , [ciudadID] nvarchar(8) NULL
                                        , [soloartspromo] bit NOT NULL
                                        , [montomayoi] bit NOT NULL
                                        , [montocant] numeric(15,2) NOT NULL
                                        , [montovalor] numeric(15,2) NOT NULL
                                        , [articuloID] nvarchar(25) NULL
                                        , [exigirtodos] bit NOT NULL
                                        , [limitecada] int NOT NULL
                                        , [orden] int NOT NULL
                                        , [limitecadainf] int NOT NULL
                                        , [paraembalaje] bit NOT NULL
                                        , [antiguedadcli] int NOT NULL
                                        , [dptoID] nvarchar(5) NULL
                                        , [bonificarespeciecomodto] bit NOT NULL
                                        , [dtocomovalor] bit NOT NULL DEFAULT 0
                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                        , [bonificararticulousado] bit NOT NULL
                                        , CONSTRAINT [PK_condicionpromo] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [artspromo] (
                                          [id] int NOT NULL
                                        , [promocionID] int NOT NULL
                                        , [articuloID] nvarchar(25) NULL
                                        , [grupoID] nvarchar(8) NULL
                                        , [lineaID] nvarchar(3) NULL
                                        , [listprecioID] nvarchar(3) NULL
                                        , [proveedorID] nvarchar(20) NULL
                                        , [marcaID] nvarchar(8) NULL
                                        , [bodegaID] nvarchar(6) NULL
                                        , [excluir] bit NOT NULL
                                        , [cantidad] numeric(15,4) NOT NULL
                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                        , CONSTRAINT [PK_artspromo] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [artkit] (
                                          [id] int NOT NULL
                                        , [kitID] nvarchar(15) NOT NULL
                                        , [articuloID] nvarchar(25) NOT NULL
                                        , [cantidad] numeric(15,4) NOT NULL
                                        , [descripcion] nvarchar(4000) NULL
                                        , [presentacionID] int NULL
                                        , CONSTRAINT [PK_artkit] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE codbar(
	                                        [id] INTEGER NOT NULL,
	                                        [presentacionID] integer NULL,
	                                        [articuloID] nvarchar(25) NOT NULL,
	                                        [codbarra] nvarchar(22) NOT NULL,
	                                        [cantidad] numeric(15, 4) NOT NULL,
	                                        [empresaID] integer NOT NULL,
	                                        CONSTRAINT [PK_codbar] PRIMARY KEY ([id] ASC),
	                                        CONSTRAINT [IXU_codbar_codbarra] UNIQUE([codbarra])
	                                        );
                                        CREATE TABLE [articuloarttag]
                                        (
	                                        [id] int NOT NULL, 
	                                        [empresaID] int NOT NULL, 
                                            [articuloID] nvarchar(25) NOT NULL, 
                                            [arttagID] int NOT NULL, 
                                            CONSTRAINT [PK_articuloarttag] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [gsobjetoservicio](
	                                        [id] INTEGER NOT NULL,
	                                        [empresaID] int NOT NULL DEFAULT 0,
	                                        [codigo] nvarchar(20) NOT NULL,
	                                        [descripcion] nvarchar(60) NOT NULL,
	                                        [grupoobjetoservicioID] integer NOT NULL,
	                                        [articuloID] nvarchar(25) NULL,
	                                        [fechacreacion] datetime NOT NULL,
	                                        CONSTRAINT [PK_gsobjetoservicio] PRIMARY KEY ([id])
                                         );
                                        CREATE TABLE [inventdimcombinacion]
                                        (
	                                        [id] INTEGER NOT NULL  ,
	                                        [empresaID] int NOT NULL  DEFAULT ((0)), 
	                                        [articuloID] nvarchar(25) NOT NULL,
	                                        [inventdimID] integer NOT NULL,
                                            [articulobasevarianteID] integer NOT NULL, 
                                            CONSTRAINT [PK_inventdimcombinacion] PRIMARY KEY ([id]), 
	                                        UNIQUE  ([inventdimID],[articuloID],[empresaID])
                                        );

                                        CREATE TABLE [inventsum]
                                        (
	                                        [Id] INTEGER NOT NULL,
	                                        [empresaID] integer not null  Default (0),
	                                        [inventdimID] integer not null,
	                                        [cantdisponible] NUMERIC(15, 4) not null Default(0),
	                                        [articuloID] nvarchar(25) not null,
                                            CONSTRAINT [PK_inventsum] PRIMARY KEY ([id]),
	                                        UNIQUE ([empresaID],[inventdimID],[articuloID])
                                            );
                                        CREATE TABLE [articulo] (
                                              [codigo] nvarchar(25) NOT NULL
                                            , [tipo] nvarchar(1) NOT NULL
                                            , [codigo2] nvarchar(22) NULL
                                            , [refprovee] nvarchar(15) NULL
                                            , [inactivo] bit NOT NULL
                                            , [detalle] nvarchar(300) NOT NULL
                                            , [nombrepres] nvarchar(60) NULL
                                            , [lineaID] nvarchar(3) NULL
                                            , [marcaID] nvarchar(8) NULL
                                            , [ccostoID] nvarchar(6) NULL
                                            , [tarivaID] nvarchar(3) NULL
                                            , [grupoID] nvarchar(8) NULL
                                            , [impoconsumo] numeric(15,2) NOT NULL
                                            , [anexo] nvarchar(4000) NULL
                                            , [peso] numeric(15,3) NOT NULL
                                            , [color] nvarchar(15) NULL
                                            , [cantpeso] bit NOT NULL
                                            , [factorpeso] numeric(15,4) NOT NULL
                                            , [articulobaseID] integer NULL
                                            , [facturarconpreciokit] bit NOT NULL DEFAULT 0
                                            , [entidadderivada] integer NOT NULL DEFAULT 0
                                            , [tareterentaID] nvarchar(3) NULL
                                            , CONSTRAINT [PK_articulo] PRIMARY KEY ([codigo])
                                        );
                                        INSERT INTO articulo SELECT * FROM tmp_articulo;
                                        INSERT INTO seguimientoimagen SELECT * FROM tmp_seguimientoimagen;
                                        INSERT INTO saldosart SELECT * FROM tmp_saldosart;
                                        INSERT INTO presentacion SELECT * FROM tmp_presentacion;
                                        INSERT INTO precio SELECT * FROM tmp_precio;
                                        INSERT INTO itart SELECT * FROM tmp_itart;
                                        INSERT INTO condicionpromo SELECT * FROM tmp_condicionpromo;
                                        INSERT INTO artspromo SELECT * FROM tmp_artspromo;
                                        INSERT INTO artkit SELECT * FROM tmp_artkit;
                                        INSERT INTO codbar SELECT * FROM tmp_codbar;
                                        INSERT INTO articuloarttag SELECT * FROM tmp_articuloarttag;
                                        INSERT INTO gsobjetoservicio SELECT * FROM tmp_gsobjetoservicio;
                                        INSERT INTO inventdimcombinacion SELECT * FROM tmp_inventdimcombinacion;
                                        INSERT INTO inventsum SELECT * FROM tmp_inventsum;
                                        DROP TABLE tmp_articulo;
                                        DROP TABLE tmp_seguimientoimagen;
                                        DROP TABLE tmp_saldosart;
                                        DROP TABLE tmp_presentacion;
                                        DROP TABLE tmp_precio;
                                        DROP TABLE tmp_itart;
                                        DROP TABLE tmp_condicionpromo;
                                        DROP TABLE tmp_artspromo;
                                        DROP TABLE tmp_artkit;
                                        DROP TABLE tmp_codbar;
                                        DROP TABLE tmp_articuloarttag;
                                        DROP TABLE tmp_gsobjetoservicio;
                                        DROP TABLE tmp_inventdimcombinacion;
                                        DROP TABLE tmp_inventsum;";
                    // itart copies by position because tmp_itart ends with inventdimID (step 5),
                    // tipoit (22), ordenpadre (24), articulobasevarianteID (26), vrdtoglobal (35)
                    // and tareterentaID (36), exactly as declared above. condicionpromo likewise
                    // ends with dtocomovalor, articulobasevarianteID and bonificararticulousado,
                    // the order steps 34 and 37 left. The recreated itart declares a foreign key
                    // to documento.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 39)
                {
                    // descuentoabsoluto is appended last, after bonificararticulousado. Step 44
                    // keeps the two in that order but places them before dtocomovalor and
                    // articulobasevarianteID. That is why step 44 names condicionpromo's columns
                    // instead of using SELECT *.
                    var sqlstr = @"ALTER TABLE [condicionpromo] ADD [descuentoabsoluto] bit NOT NULL DEFAULT 0;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // alertresponse is nullable text, and iscediproblems is NOT NULL with default 0,
                // so existing documents read 0. Step 42's documento keeps both as its last two
                // columns, in this order.
                if (versionUpdating.SchemaVersion < 40)
                {
                    // tarete is rebuilt after two documento columns are added. The new tarete must
                    // keep the old column order for the positional copy.
                    var sqlstr = @"
                                        ALTER TABLE [documento] ADD [alertresponse] text NULL;
                                        ALTER TABLE [documento] ADD [iscediproblems] bit NOT NULL DEFAULT 0;
                                        ALTER TABLE tarete RENAME TO tmp_tarete;
                                        CREATE TABLE [tarete] (
                                            [codigo] nvarchar(3) NOT NULL
                                        , [nombre] nvarchar(60) NOT NULL
                                        , [porcentaje] numeric(5,3) NOT NULL
                                        , [baseminima] numeric(15,2) NOT NULL
                                        , [tiporetencion] int NOT NULL
                                        , [claseimpuesto] int NULL
                                        , [cuentaID] nvarchar(15) NULL
                                        , CONSTRAINT [PK_tarete] PRIMARY KEY ([codigo])
                                        );
                                        INSERT INTO tarete SELECT * FROM tmp_tarete;
                                        DROP TABLE tmp_tarete;";
                    // tarete keeps seven columns with codigo as key, and step 52 appends
                    // impuestoID as the eighth. The foreign keys from documento to tarete(codigo)
                    // are declared by step 42, after this rebuild.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 41)
                {
                    // Widens listprecioID to nvarchar(6) across tipodoc, precio, listprecio,
                    // cliente and artspromo so the same price-list code fits everywhere. The order
                    // of the INSERT lines does not matter because no foreign keys link these
                    // tables.
                    var sqlstr = @"
                                        ALTER TABLE tipodoc RENAME TO tmp_tipodoc;
                                        ALTER TABLE precio RENAME TO tmp_precio;
                                        ALTER TABLE cliente RENAME TO tmp_cliente;
                                        ALTER TABLE artspromo RENAME TO tmp_artspromo;
                                        ALTER TABLE listprecio RENAME TO tmp_listprecio;
                                        CREATE TABLE [tipodoc] (
                                            [codigo] nvarchar(4) NOT NULL
                                            , [nombre] nvarchar(50) NOT NULL
                                            , [consec] numeric(10,0) NOT NULL
                                            , [inactivo] bit NOT NULL
                                            , [consecman] bit NOT NULL
                                            , [clasedoc] nvarchar(2) NOT NULL
                                            , [modo] nvarchar(1) NULL
                                            , [noimpdoc] bit NOT NULL
                                            , [encabe1] nvarchar(4000) NULL
                                            , [encabe2] nvarchar(40) NULL
                                            , [encabe3] nvarchar(50) NULL
                                            , [encabe4] nvarchar(50) NULL
                                            , [bodegaitem] bit NOT NULL
                                            , [fpagoID] nvarchar(3) NULL
                                            , [bodegaID] nvarchar(6) NULL
                                            , [ccostoID] nvarchar(6) NULL
                                            , [forfpago] bit NOT NULL
                                            , [forbodega] bit NOT NULL
                                            , [forvende] bit NOT NULL
                                            , [noiva] bit NOT NULL
                                            , [inveperio] bit NOT NULL
                                            , [vendedorID] nvarchar(20) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [maneserv] bit NOT NULL
                                            , [preconiva] bit NOT NULL
                                            , [retiva] bit NOT NULL
                                            , [listpreciofij] bit NOT NULL
                                            , [maxitems] int NULL
                                            , [terceroID] nvarchar(20) NULL
                                            , [resoldian] nvarchar(15) NULL
                                            , [fechresol] datetime NULL
                                            , [resoldesde] nvarchar(12) NULL
                                            , [resolhasta] nvarchar(12) NULL
                                            , [prefijoresol] nvarchar(4) NULL
                                            , [tareteID] nvarchar(3) NULL
                                            , [lretefte] bit NOT NULL
                                            , [lreteiva] bit NOT NULL
                                            , [lreteica] bit NOT NULL
                                            , [piepagina] nvarchar(4000) NULL
                                            , [tareteIvaID] nvarchar(3) NULL
                                            , [utilizaref1] bit NULL
                                            , [utilizaref2] bit NULL
                                            , [utilizaref3] bit NULL
                                            , [nomref1] nvarchar(30) NULL
                                            , [nomref2] nvarchar(30) NULL
                                            , [nomref3] nvarchar(30) NULL
                                            , [areadatosID] int DEFAULT 0 NOT NULL
                                            , [aplicatasacambio] bit DEFAULT 0 NOT NULL
                                            , [fechadocserv] bit DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_tipodoc] PRIMARY KEY ([codigo])
                                        );
                                        CREATE TABLE [precio] (
                                              [id] int NOT NULL
                                            , [articuloID] nvarchar(25) NOT NULL
                                            , [presentacionid] int NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [cantidad] numeric(15,2) NOT NULL
                                            , [valor] numeric(15,2) NOT NULL
                                            , [espos] bit NOT NULL
                                            , [valormiva] numeric(15,2) DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_precio] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [listprecio] (
                                              [codigo] nvarchar(6) NOT NULL
                                            , [nombre] nvarchar(80) NOT NULL
                                            , [inactivo] bit NOT NULL
                                            , [esprebase] bit NOT NULL DEFAULT 0
                                            , CONSTRAINT [PK_listprecio] PRIMARY KEY ([codigo])
                                        );
                                        CREATE TABLE [cliente] (
                                              [id] nvarchar(20) NOT NULL
                                            , [zonaID] nvarchar(3) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [plazo] int NOT NULL
                                            , [cupo] numeric(15,2) NOT NULL
                                            , [califica] nvarchar(1) NULL
                                            , [ultventa] datetime NULL
                                            , [cupo2] int NOT NULL
                                            , [cambiaprecio] bit NOT NULL
                                            , [pdtoccial] numeric(8,2) DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_cliente] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [artspromo] (
                                              [id] int NOT NULL
                                            , [promocionID] int NOT NULL
                                            , [articuloID] nvarchar(25) NULL
                                            , [grupoID] nvarchar(8) NULL
                                            , [lineaID] nvarchar(3) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [proveedorID] nvarchar(20) NULL
                                            , [marcaID] nvarchar(8) NULL
                                            , [bodegaID] nvarchar(6) NULL
                                            , [excluir] bit NOT NULL
                                            , [cantidad] numeric(15,4) NOT NULL
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , CONSTRAINT [PK_artspromo] PRIMARY KEY ([id])
                                        );
                                        INSERT INTO listprecio SELECT * FROM tmp_listprecio;
                                        INSERT INTO artspromo SELECT * FROM tmp_artspromo;
                                        INSERT INTO tipodoc SELECT * FROM tmp_tipodoc;
                                        INSERT INTO precio SELECT * FROM tmp_precio;
                                        INSERT INTO cliente SELECT * FROM tmp_cliente;
                                        DROP TABLE tmp_tipodoc;
                                        DROP TABLE tmp_precio;
                                        DROP TABLE tmp_listprecio;
                                        DROP TABLE tmp_cliente;
                                        DROP TABLE tmp_artspromo;";
                    // Of the listprecioID holders, itart and documento are not rebuilt here; step
                    // 42 widens both to nvarchar(6). tipodoc's definition spans forty-nine columns
                    // ending with aplicatasacambio and fechadocserv. Step 47 then appends
                    // eselectronica and resolclaveelectro as the fiftieth and fifty-first.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // Example: an itart row with documentID 7 is copied into itart_no_fk and survives
                // the drop of itart and the rebuild of documento. It is then copied back into the
                // new itart once documento row 7 is in place again. The new documento also
                // declares UNIQUE(tipo, numero) and foreign keys to tarete and tarica, and this
                // step widens listprecioID in documento and itart to nvarchar(6), matching step
                // 41.
                if (versionUpdating.SchemaVersion < 42)
                {
                    // Rebuilds documento while keeping the rows of its four child tables. Children
                    // are first copied into *_no_fk tables that have no foreign key, and the
                    // originals are dropped. Then documento is renamed, recreated, refilled and
                    // the old copy dropped. No table holding a foreign key to documento exists
                    // during that rename and drop. Only after that are the children recreated with
                    // their foreign keys and refilled. Reordering these blocks would leave child
                    // tables pointing at the renamed or dropped documento.
                    var sqlstr = @"
                                        CREATE TABLE itfpago_no_fk (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [num] nvarchar(4) NOT NULL
	                                        , [vrfpago] numeric(15,2) NOT NULL
	                                        , [vrfpagoex] numeric(12,5) NULL
	                                        , [fechaven] datetime NULL
	                                        , [fpagoID] nvarchar(3) NOT NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [terceroID] nvarchar(20) NULL
	                                        , [plazo] int NOT NULL
	                                        , [pdtocond] numeric(8,2) NOT NULL
	                                        , [vrdtocond] numeric(15,2) NOT NULL
	                                        , [chequeID] uniqueidentifier NULL
	                                        , [condipagoID] nvarchar(4) NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [voucher]   nvarchar(50) NULL
	                                        , [transacbancariacliente] bit NOT NULL DEFAULT 0
	                                        , [fechatransacbancaria] datetime NULL
	                                        , [bancotransacbancariaID] nvarchar(20) NULL
                                        );
                                        CREATE TABLE itcontab_no_fk (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [cuentaID] nvarchar(15) NOT NULL
	                                        , [debito] numeric(15,2) NOT NULL
	                                        , [credito] numeric(15,2) NOT NULL
	                                        , [valorex] numeric(12,5) NULL
	                                        , [terceroID] nvarchar(20) NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [docrelaID] int NULL
	                                        , [cuotadocr] nvarchar(4) NULL
	                                        , [detalle] nvarchar(300) NULL
	                                        , [auto] bit NOT NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [tdr] nvarchar(4) NULL
	                                        , [numdocr] nvarchar(10) NULL
	                                        , [ref1] nvarchar(80) NULL
	                                        , [ref2] nvarchar(80) NULL
	                                        , [ref3] nvarchar(80) NULL
	                                        , [base] numeric(15,2) NOT NULL
	                                        , [base2] numeric(15,2) NULL
                                        );
                                        CREATE TABLE itart_no_fk (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [articuloID] nvarchar(25) NULL
	                                        , [detalle] nvarchar(80) NULL
	                                        , [presentacion] nvarchar(60) NULL
	                                        , [factorpres] int NOT NULL
	                                        , [cantidadpres] numeric(15,4) NOT NULL
	                                        , [peso] numeric(8,3) NOT NULL
	                                        , [vrcosto] numeric(15,2) NOT NULL
	                                        , [vrprecio] numeric(15,2) NOT NULL
	                                        , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
	                                        , [vrunitextranjero] numeric(12,5) NULL
	                                        , [vrtotal] numeric(15,2) NOT NULL
	                                        , [vrcostototal] numeric(15,2) NOT NULL
	                                        , [vrtotalextranjero] numeric(12,5) NULL
	                                        , [vriva] numeric(15,2) NOT NULL
	                                        , [piva] numeric(8,2) NOT NULL
	                                        , [vrico] numeric(15,4) NOT NULL
	                                        , [vricouni] numeric(15,4) NOT NULL
	                                        , [vrreteiva] numeric(15,2) NOT NULL
	                                        , [vrdto] numeric(15,2) NOT NULL
	                                        , [pdto] numeric(8,2) NOT NULL
	                                        , [pdto1] numeric(8,2) NOT NULL
	                                        , [pdto2] numeric(8,2) NOT NULL
	                                        , [pdto3] numeric(8,2) NOT NULL
	                                        , [pdtoe] numeric(8,2) NULL
	                                        , [terceroID1] nvarchar(20) NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [tarivaID] nvarchar(3) NULL
	                                        , [bodegaID] nvarchar(6) NULL
	                                        , [vrvalor1] numeric(15,2) NULL
	                                        , [vrvalor2] numeric(15,2) NULL
	                                        , [vrvalor3] numeric(15,2) NULL
	                                        , [ref1] nvarchar(80) NULL
	                                        , [ref2] nvarchar(80) NULL
	                                        , [ref3] nvarchar(80) NULL
	                                        , [listprecioID] nvarchar(6) NULL
	                                        , [cantidadsugerida] numeric(15,4) NULL
	                                        , [especial] bit NULL
	                                        , [promosaplicadas] nvarchar(100) NULL
	                                        , [noaplicarpromos] bit NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [inventdimID] int
	                                        , [tipoit] int DEFAULT 0 NOT NULL
	                                        , [ordenpadre]  int NULL
	                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
	                                        , [vrdtoglobal] numeric(15,2) NULL
	                                        , [tareterentaID] nvarchar(3) NULL
                                        );
                                        CREATE TABLE itimptorete_no_fk
                                        (
	                                        [id] INTEGER NOT NULL, 
                                            [empresaID] int NOT NULL DEFAULT 0, 
                                            [documentoID] int NOT NULL,
                                            [orden] int NOT NULL,
                                            [tareteID] NVARCHAR(3) NOT NULL, 
                                            [vrimpuesto] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [vrbaseimponible] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [porcevalor] NUMERIC(15, 2) NOT NULL DEFAULT (0), 
                                            [itartID] int NULL, 
                                            [itcontabID] int NULL
                                        );

                                        INSERT INTO itfpago_no_fk SELECT * FROM itfpago;
                                        INSERT INTO itcontab_no_fk SELECT * FROM itcontab;
                                        INSERT INTO itart_no_fk SELECT * FROM itart;
                                        INSERT INTO itimptorete_no_fk SELECT * FROM itimptorete;

                                        DROP TABLE itfpago;
                                        DROP TABLE itcontab;
                                        DROP TABLE itart;
                                        DROP TABLE itimptorete;

                                        ALTER TABLE documento RENAME TO tmp_documento;

                                        CREATE TABLE [documento] (
	                                          [id] INTEGER NOT NULL
	                                        , [tipo] nvarchar(4) NOT NULL
	                                        , [numero] nvarchar(10) NOT NULL
	                                        , [fecha] datetime NOT NULL
	                                        , [anulado] bit NOT NULL
	                                        , [observac] nvarchar(4000) NULL
	                                        , [numexterno] nvarchar(20) NULL
	                                        , [vendedorID] nvarchar(20) NULL
	                                        , [cobradorID] nvarchar(20) NULL
	                                        , [terceroID1] nvarchar(20) NULL
	                                        , [vrsubtotal] numeric(15,2) NOT NULL
	                                        , [vrtotal] numeric(15,2) NOT NULL
	                                        , [vrtotalextranjero] numeric(12,5) NOT NULL
	                                        , [vriva] numeric(15,2) NOT NULL
	                                        , [vrretef] numeric(15,2) NOT NULL
	                                        , [vrretei] numeric(15,2) NOT NULL
	                                        , [vrreteic] numeric(15,2) NOT NULL
	                                        , [vrretecree] numeric(12,2) NOT NULL
	                                        , [vripocon] numeric(15,2) NOT NULL
	                                        , [pretefte] numeric(15,2) NOT NULL
	                                        , [preteiva] numeric(15,2) NOT NULL
	                                        , [preteica] numeric(15,2) NOT NULL
	                                        , [vrexcento] numeric(15,2) NOT NULL
	                                        , [vrgravado] numeric(15,2) NOT NULL
	                                        , [vrdto] numeric(15,2) NOT NULL
	                                        , [vrbomberil] numeric(15,2) NOT NULL
	                                        , [docrela1ID] int NULL
	                                        , [logusucreo] nvarchar(25) NULL
	                                        , [logfecreo] datetime NULL
	                                        , [logpcname] nvarchar(25) NULL
	                                        , [logusumodi] nvarchar(25) NULL
	                                        , [logfemodi] datetime NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [bodegaID] nvarchar(6) NULL
	                                        , [bodega2ID] nvarchar(6) NULL
	                                        , [taricaID] nvarchar(3) NULL
	                                        , [tareteID] nvarchar(3) NULL
	                                        , [tarete_ivaID] nvarchar(3) NULL
	                                        , [taretecreeID] nvarchar(3) NULL
	                                        , [fecharecibe] datetime NULL
	                                        , [fechaentrega] datetime NULL
	                                        , [fechaconfirma] datetime NULL
	                                        , [observac2] nvarchar(1000) NULL
	                                        , [logfecreopkt] datetime NULL
	                                        , [fecha1] datetime NULL
	                                        , [fecha2] datetime NULL
	                                        , [msjreqaprobcomer] nvarchar(250) NULL
	                                        , [numimpre] int DEFAULT 0 NOT NULL
	                                        , [geocoordenadas] nvarchar(50) NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [estadolocal] nchar(1) NOT NULL
	                                        , [revisado] bit NOT NULL
	                                        , [listprecioID] nvarchar(6) NULL
	                                        , [vrdtoglobal] numeric(15,2) DEFAULT 0 NOT NULL
	                                        , [alertresponse] text NULL
	                                        , [iscediproblems] bit NOT NULL DEFAULT 0
	                                        , CONSTRAINT [PK_documento] PRIMARY KEY ([id])
	                                        , UNIQUE ([tipo],[numero])
	                                        , FOREIGN KEY ([tareteID]) REFERENCES [tarete] ([codigo]) ON DELETE NO ACTION ON UPDATE NO ACTION
	                                        , FOREIGN KEY ([taretecreeID]) REFERENCES [tarete] ([codigo]) ON DELETE NO ACTION ON UPDATE NO ACTION
	                                        , FOREIGN KEY ([tarete_ivaID]) REFERENCES [tarete] ([codigo]) ON DELETE NO ACTION ON UPDATE NO ACTION
	                                        , FOREIGN KEY ([taricaID]) REFERENCES [tarica] ([codigo]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );

                                        INSERT INTO documento SELECT * FROM tmp_documento;

                                        DROP TABLE tmp_documento;

                                        CREATE TABLE itfpago (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [num] nvarchar(4) NOT NULL
	                                        , [vrfpago] numeric(15,2) NOT NULL
	                                        , [vrfpagoex] numeric(12,5) NULL
	                                        , [fechaven] datetime NULL
	                                        , [fpagoID] nvarchar(3) NOT NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [terceroID] nvarchar(20) NULL
	                                        , [plazo] int NOT NULL
	                                        , [pdtocond] numeric(8,2) NOT NULL
	                                        , [vrdtocond] numeric(15,2) NOT NULL
	                                        , [chequeID] uniqueidentifier NULL
	                                        , [condipagoID] nvarchar(4) NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [voucher]   nvarchar(50) NULL
	                                        , [transacbancariacliente] bit NOT NULL DEFAULT 0
	                                        , [fechatransacbancaria] datetime NULL
	                                        , [bancotransacbancariaID] nvarchar(20) NULL
	                                        , CONSTRAINT [PK_itfpago] PRIMARY KEY ([id])
	                                        , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        CREATE TABLE itcontab (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [cuentaID] nvarchar(15) NOT NULL
	                                        , [debito] numeric(15,2) NOT NULL
	                                        , [credito] numeric(15,2) NOT NULL
	                                        , [valorex] numeric(12,5) NULL
	                                        , [terceroID] nvarchar(20) NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [docrelaID] int NULL
	                                        , [cuotadocr] nvarchar(4) NULL
	                                        , [detalle] nvarchar(300) NULL
	                                        , [auto] bit NOT NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [tdr] nvarchar(4) NULL
	                                        , [numdocr] nvarchar(10) NULL
	                                        , [ref1] nvarchar(80) NULL
	                                        , [ref2] nvarchar(80) NULL
	                                        , [ref3] nvarchar(80) NULL
	                                        , [base] numeric(15,2) NOT NULL
	                                        , [base2] numeric(15,2) NULL
	                                        , CONSTRAINT [PK_itcontab] PRIMARY KEY ([id])
	                                        , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        CREATE TABLE itart (
	                                          [id] INTEGER NOT NULL
	                                        , [documentID] int NOT NULL
	                                        , [orden] int NOT NULL
	                                        , [articuloID] nvarchar(25) NULL
	                                        , [detalle] nvarchar(80) NULL
	                                        , [presentacion] nvarchar(60) NULL
	                                        , [factorpres] int NOT NULL
	                                        , [cantidadpres] numeric(15,4) NOT NULL
	                                        , [peso] numeric(8,3) NOT NULL
	                                        , [vrcosto] numeric(15,2) NOT NULL
	                                        , [vrprecio] numeric(15,2) NOT NULL
	                                        , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
	                                        , [vrunitextranjero] numeric(12,5) NULL
	                                        , [vrtotal] numeric(15,2) NOT NULL
	                                        , [vrcostototal] numeric(15,2) NOT NULL
	                                        , [vrtotalextranjero] numeric(12,5) NULL
	                                        , [vriva] numeric(15,2) NOT NULL
	                                        , [piva] numeric(8,2) NOT NULL
	                                        , [vrico] numeric(15,4) NOT NULL
	                                        , [vricouni] numeric(15,4) NOT NULL
	                                        , [vrreteiva] numeric(15,2) NOT NULL
	                                        , [vrdto] numeric(15,2) NOT NULL
	                                        , [pdto] numeric(8,2) NOT NULL
	                                        , [pdto1] numeric(8,2) NOT NULL
	                                        , [pdto2] numeric(8,2) NOT NULL
	                                        , [pdto3] numeric(8,2) NOT NULL
	                                        , [pdtoe] numeric(8,2) NULL
	                                        , [terceroID1] nvarchar(20) NULL
	                                        , [ccostoID] nvarchar(6) NULL
	                                        , [tarivaID] nvarchar(3) NULL
	                                        , [bodegaID] nvarchar(6) NULL
	                                        , [vrvalor1] numeric(15,2) NULL
	                                        , [vrvalor2] numeric(15,2) NULL
	                                        , [vrvalor3] numeric(15,2) NULL
	                                        , [ref1] nvarchar(80) NULL
	                                        , [ref2] nvarchar(80) NULL
	                                        , [ref3] nvarchar(80) NULL
	                                        , [listprecioID] nvarchar(6) NULL
	                                        , [cantidadsugerida] numeric(15,4) NULL
	                                        , [especial] bit NULL
	                                        , [promosaplicadas] nvarchar(100) NULL
	                                        , [noaplicarpromos] bit NULL
	                                        , [areadatosID] int DEFAULT 0 NOT NULL
	                                        , [empresaID] int DEFAULT 0 NOT NULL
	                                        , [inventdimID] int
	                                        , [tipoit] int DEFAULT 0 NOT NULL
	                                        , [ordenpadre]  int NULL
	                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
	                                        , [vrdtoglobal] numeric(15,2) NULL
	                                        , [tareterentaID] nvarchar(3) NULL
	                                        , CONSTRAINT [PK_itart] PRIMARY KEY ([id])
	                                        , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        CREATE TABLE itimptorete
                                        (
	                                        [id] INTEGER NOT NULL, 
                                            [empresaID] int NOT NULL DEFAULT 0, 
                                            [documentoID] int NOT NULL,
                                            [orden] int NOT NULL,
                                            [tareteID] NVARCHAR(3) NOT NULL, 
                                            [vrimpuesto] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [vrbaseimponible] NUMERIC(15, 2) NOT NULL DEFAULT 0, 
                                            [porcevalor] NUMERIC(15, 2) NOT NULL DEFAULT (0), 
                                            [itartID] int NULL, 
                                            [itcontabID] int NULL, 
                                            CONSTRAINT [PK_itimptorete] PRIMARY KEY ([id]), 
                                            FOREIGN KEY ([documentoID]) REFERENCES [documento]([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );

                                        INSERT INTO itfpago SELECT * FROM itfpago_no_fk;
                                        INSERT INTO itcontab SELECT * FROM itcontab_no_fk;
                                        INSERT INTO itart SELECT * FROM itart_no_fk;
                                        INSERT INTO itimptorete SELECT * FROM itimptorete_no_fk;

                                        DROP TABLE itfpago_no_fk;
                                        DROP TABLE itcontab_no_fk;
                                        DROP TABLE itart_no_fk;
                                        DROP TABLE itimptorete_no_fk;";
                    // The *_no_fk tables declare no primary key, so they take the rows exactly as
                    // read; the recreated children declare their primary keys on id again. Two
                    // documents sharing tipo and numero make the INSERT from tmp_documento fail
                    // under UNIQUE(tipo, numero). Whether the REFERENCES clauses are checked
                    // depends on the connection's foreign_keys setting, which SQLite leaves off by
                    // default.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 43)
                {
                    // Widens lineaID to nvarchar(7) in linea, artspromo and articulo. Each table
                    // is rebuilt and copied on its own, since none depends on another.
                    var sqlstr = @"
                                            ALTER TABLE linea RENAME TO tmp_linea;
                                            CREATE TABLE [linea] (
                                                         [codigo] nvarchar(7) NOT NULL
                                                        ,[nombre] nvarchar(50) NOT NULL
                                                        ,CONSTRAINT [PK_linea] PRIMARY KEY ([codigo])
                                                        );

                                            INSERT INTO linea SELECT * FROM tmp_linea;
                                            DROP TABLE tmp_linea;
                                        
                                            ALTER TABLE artspromo RENAME TO tmp_artspromo;
                                            CREATE TABLE [artspromo] (
                                                         [id] int NOT NULL
                                                        ,[promocionID] int NOT NULL
                                                        ,[articuloID] nvarchar(25) NULL
                                                        ,[grupoID] nvarchar(8) NULL
                                                        ,[lineaID] nvarchar(7) NULL
                                                        ,[listprecioID] nvarchar(6) NULL
                                                        ,[proveedorID] nvarchar(20) NULL
                                                        ,[marcaID] nvarchar(8) NULL
                                                        ,[bodegaID] nvarchar(6) NULL
                                                        ,[excluir] bit NOT NULL
                                                        ,[cantidad] numeric(15,4) NOT NULL
                                                        ,[articulobasevarianteID] int NOT NULL DEFAULT 0
                                                        ,CONSTRAINT [PK_artspromo] PRIMARY KEY ([id])
                                                        );

                                            INSERT INTO artspromo SELECT * FROM tmp_artspromo;
                                            DROP TABLE tmp_artspromo;

                                            ALTER TABLE articulo RENAME TO tmp_articulo;
                                           CREATE TABLE [articulo] (
                                                        [codigo] nvarchar(25) NOT NULL
                                                       ,[tipo] nvarchar(1) NOT NULL
                                                       ,[codigo2] nvarchar(22) NULL
                                                       ,[refprovee] nvarchar(15) NULL
                                                       ,[inactivo] bit NOT NULL
                                                       ,[detalle] nvarchar(300) NOT NULL
                                                       ,[nombrepres] nvarchar(60) NULL
                                                       ,[lineaID] nvarchar(7) NULL
                                                       ,[marcaID] nvarchar(8) NULL
                                                       ,[ccostoID] nvarchar(6) NULL
                                                       ,[tarivaID] nvarchar(3) NULL
                                                       ,[grupoID] nvarchar(8) NULL
                                                       ,[impoconsumo] numeric(15,2) NOT NULL
                                                       ,[anexo] nvarchar(4000) NULL
                                                       ,[peso] numeric(15,3) NOT NULL
                                                       ,[color] nvarchar(15) NULL
                                                       ,[cantpeso] bit NOT NULL
                                                       ,[factorpeso] numeric(15,4) NOT NULL
                                                       ,[articulobaseID] integer NULL
                                                       ,[facturarconpreciokit] bit NOT NULL DEFAULT 0
                                                       ,[entidadderivada] integer NOT NULL DEFAULT 0
                                                       ,[tareterentaID] nvarchar(3) NULL
                                                       ,CONSTRAINT [PK_articulo] PRIMARY KEY ([codigo])
                                                        );

                                            INSERT INTO articulo SELECT * FROM tmp_articulo;
                                            DROP TABLE tmp_articulo;";
                    // linea.codigo and both lineaID columns are now nvarchar(7). artspromo changes
                    // only in lineaID compared with step 41, and articulo only in lineaID compared
                    // with step 38. Step 44 rebuilds articulo and artspromo again and keeps
                    // nvarchar(7).
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // Compared with step 38, this rebuild adds articulorelacion, gsitpedidoservicio
                // and articulobase to the list. Renaming an absent table is an error, so the step
                // needs all three to exist. articulobase.codigo goes from 20 to 35 characters, and
                // gsitpedidoservicio rows are carried over, unlike its drop in step 8.
                if (versionUpdating.SchemaVersion < 44)
                {
                    // Widens article codes to nvarchar(35) in every table that stores one, using
                    // the same rename-all, create-all, copy-all, drop-all order as step 38. Any
                    // table added here must appear in all four lists. Dropping its temporary
                    // without copying would lose its rows.
                    var sqlstr = @"
                                        ALTER TABLE articulo RENAME TO tmp_articulo;
                                        ALTER TABLE seguimientoimagen RENAME TO tmp_seguimientoimagen;
                                        ALTER TABLE saldosart RENAME TO tmp_saldosart;
                                        ALTER TABLE presentacion RENAME TO tmp_presentacion;
                                        ALTER TABLE precio RENAME TO tmp_precio;
                                        ALTER TABLE itart RENAME TO tmp_itart;
                                        ALTER TABLE condicionpromo RENAME TO tmp_condicionpromo;
                                        ALTER TABLE artspromo RENAME TO tmp_artspromo;
                                        ALTER TABLE artkit RENAME TO tmp_artkit;
                                        ALTER TABLE articulorelacion RENAME TO tmp_articulorelacion;
                                        ALTER TABLE codbar RENAME TO tmp_codbar;
                                        ALTER TABLE articuloarttag RENAME TO tmp_articuloarttag;
                                        ALTER TABLE gsobjetoservicio RENAME TO tmp_gsobjetoservicio;
                                        ALTER TABLE inventdimcombinacion RENAME TO tmp_inventdimcombinacion;
                                        ALTER TABLE inventsum RENAME TO tmp_inventsum;
                                        ALTER TABLE gsitpedidoservicio RENAME TO tmp_gsitpedidoservicio;
                                        ALTER TABLE articulobase RENAME TO tmp_articulobase;

                                        CREATE TABLE [articulo] (
                                              [codigo] nvarchar(35) NOT NULL
                                            , [tipo] nvarchar(1) NOT NULL
                                            , [codigo2] nvarchar(22) NULL
                                            , [refprovee] nvarchar(15) NULL
                                            , [inactivo] bit NOT NULL
                                            , [detalle] nvarchar(300) NOT NULL
                                            , [nombrepres] nvarchar(60) NULL
                                            , [lineaID] nvarchar(7) NULL
                                            , [marcaID] nvarchar(8) NULL
                                            , [ccostoID] nvarchar(6) NULL
                                            , [tarivaID] nvarchar(3) NULL
                                            , [grupoID] nvarchar(8) NULL
                                            , [impoconsumo] numeric(15,2) NOT NULL
                                            , [anexo] nvarchar(4000) NULL
                                            , [peso] numeric(15,3) NOT NULL
                                            , [color] nvarchar(15) NULL
                                            , [cantpeso] bit NOT NULL
                                            , [factorpeso] numeric(15,4) NOT NULL
                                            , [articulobaseID] integer NULL
                                            , [facturarconpreciokit] bit NOT NULL DEFAULT 0
                                            , [entidadderivada] integer NOT NULL DEFAULT 0
                                            , [tareterentaID] nvarchar(3) NULL
                                            , CONSTRAINT [PK_articulo] PRIMARY KEY ([codigo])
                                        );
                                        CREATE TABLE [seguimientoimagen] (
                                              [id] int NOT NULL
                                            , [articuloID] nvarchar(35) NOT NULL
                                            , [fechahora] datetime NULL
                                            , [sincronizada] bit NOT NULL
                                            , CONSTRAINT [PK_seguimientoimagen] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [saldosart] (
                                              [action] nvarchar(10) NOT NULL
                                            , [id] int NOT NULL
                                            , [articuloID] nvarchar(35) NOT NULL
                                            , [cantidad] numeric(15,4) NULL
                                            , [bodegaID] nvarchar(6) NOT NULL
                                            , [fupdate] datetime NULL
                                            , [articuloID1] nvarchar(35) NULL
                                            , [bodegaID1] nvarchar(6) NULL
                                            , CONSTRAINT [PK_saldosart] PRIMARY KEY ([articuloid],[bodegaID])
                                        );
                                        CREATE TABLE [presentacion] (
                                              [id] int NOT NULL
                                            , [articuloID] nvarchar(35) NOT NULL
                                            , [nombrepres] nvarchar(60) NOT NULL
                                            , [factor] int NOT NULL
                                            , [esembalaje] bit NOT NULL
                                            , [predet] bit NOT NULL
                                            , CONSTRAINT [PK_presentacion] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [precio] (
                                              [id] int NOT NULL
                                            , [articuloID] nvarchar(35) NOT NULL
                                            , [presentacionid] int NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [cantidad] numeric(15,2) NOT NULL
                                            , [valor] numeric(15,2) NOT NULL
                                            , [espos] bit NOT NULL
                                            , [valormiva] numeric(15,2) DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_precio] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [itart] (
                                              [id] INTEGER NOT NULL
                                            , [documentID] int NOT NULL
                                            , [orden] int NOT NULL
                                            , [articuloID] nvarchar(35) NULL
                                            , [detalle] nvarchar(80) NULL
                                            , [presentacion] nvarchar(60) NULL
                                            , [factorpres] int NOT NULL
                                            , [cantidadpres] numeric(15,4) NOT NULL
                                            , [peso] numeric(8,3) NOT NULL
                                            , [vrcosto] numeric(15,2) NOT NULL
                                            , [vrprecio] numeric(15,2) NOT NULL
                                            , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
                                            , [vrunitextranjero] numeric(12,5) NULL
                                            , [vrtotal] numeric(15,2) NOT NULL
                                            , [vrcostototal] numeric(15,2) NOT NULL
                                            , [vrtotalextranjero] numeric(12,5) NULL
                                            , [vriva] numeric(15,2) NOT NULL
                                            , [piva] numeric(8,2) NOT NULL
                                            , [vrico] numeric(15,4) NOT NULL
                                            , [vricouni] numeric(15,4) NOT NULL
                                            , [vrreteiva] numeric(15,2) NOT NULL
                                            , [vrdto] numeric(15,2) NOT NULL
                                            , [pdto] numeric(8,2) NOT NULL
                                            , [pdto1] numeric(8,2) NOT NULL
                                            , [pdto2] numeric(8,2) NOT NULL
                                            , [pdto3] numeric(8,2) NOT NULL
                                            , [pdtoe] numeric(8,2) NULL
                                            , [terceroID1] nvarchar(20) NULL
                                            , [ccostoID] nvarchar(6) NULL
                                            , [tarivaID] nvarchar(3) NULL
                                            , [bodegaID] nvarchar(6) NULL
                                            , [vrvalor1] numeric(15,2) NULL
                                            , [vrvalor2] numeric(15,2) NULL
                                            , [vrvalor3] numeric(15,2) NULL
                                            , [ref1] nvarchar(80) NULL
                                            , [ref2] nvarchar(80) NULL
                                            , [ref3] nvarchar(80) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [cantidadsugerida] numeric(15,4) NULL
                                            , [especial] bit NULL
                                            , [promosaplicadas] nvarchar(100) NULL
                                            , [noaplicarpromos] bit NULL
                                            , [areadatosID] int DEFAULT 0 NOT NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , [inventdimID] int
                                            , [tipoit] int DEFAULT 0 NOT NULL
                                            , [ordenpadre]  int NULL
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , [vrdtoglobal] numeric(15,2) NULL
                                            , [tareterentaID] nvarchar(3) NULL
                                            , CONSTRAINT [PK_itart] PRIMARY KEY ([id])
                                            , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );
                                        CREATE TABLE [condicionpromo] (
                                              [id] int NOT NULL
                                            , [promocionID] int NOT NULL
                                            , [empleados] bit NOT NULL
                                            , [tarjetahabientes] bit NOT NULL
                                            , [cumpleanoscli] bit NOT NULL
                                            , [clienteID] nvarchar(20) NULL
                                            , [vendedorID] nvarchar(20) NULL
                                            , [grupoterID] nvarchar(8) NULL
                                            , [fpagoID] nvarchar(3) NULL
                                            , [tipodocID] nvarchar(4) NULL
                                            , [vrveneficio] numeric(15,2) NOT NULL
                                            , [tipodocgrupoID] nvarchar(6) NULL
                                            , [excluir] bit NOT NULL
                                            , [ciudadID] nvarchar(8) NULL
                                            , [soloartspromo] bit NOT NULL
                                            , [montomayoi] bit NOT NULL
                                            , [montocant] numeric(15,2) NOT NULL
                                            , [montovalor] numeric(15,2) NOT NULL
                                            , [articuloID] nvarchar(35) NULL
                                            , [exigirtodos] bit NOT NULL
                                            , [limitecada] int NOT NULL
                                            , [orden] int NOT NULL
                                            , [limitecadainf] int NOT NULL
                                            , [paraembalaje] bit NOT NULL
                                            , [antiguedadcli] int NOT NULL
                                            , [dptoID] nvarchar(5) NULL
                                            , [bonificarespeciecomodto] bit NOT NULL
                                            , [bonificararticulousado] bit NOT NULL DEFAULT 0
                                            , [descuentoabsoluto] bit NOT NULL DEFAULT 0
                                            , [dtocomovalor] bit NOT NULL DEFAULT 0
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , CONSTRAINT [PK_condicionpromo] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [artspromo] (
                                              [id] int NOT NULL
                                            , [promocionID] int NOT NULL
                                            , [articuloID] nvarchar(35) NULL
                                            , [grupoID] nvarchar(8) NULL
                                            , [lineaID] nvarchar(7) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [proveedorID] nvarchar(20) NULL
                                            , [marcaID] nvarchar(8) NULL
                                            , [bodegaID] nvarchar(6) NULL
                                            , [excluir] bit NOT NULL
                                            , [cantidad] numeric(15,4) NOT NULL
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , CONSTRAINT [PK_artspromo] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [artkit] (
                                              [id] int NOT NULL
                                            , [kitID] nvarchar(15) NOT NULL
                                            , [articuloID] nvarchar(35) NOT NULL
                                            , [cantidad] numeric(15,4) NOT NULL
                                            , [descripcion] nvarchar(4000) NULL
                                            , [presentacionID] int NULL
                                            , CONSTRAINT [PK_artkit] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [articulorelacion] (
	                                        [id] INTEGER NOT NULL, 
                                            [empresaID]	INT DEFAULT 0 NOT NULL,
                                            [articulo1ID] nvarchar(35) NOT NULL,
	                                        [articulotiporelacionID] int NOT NULL,
                                            [articulo2ID] nvarchar(35) NOT NULL, 
                                            CONSTRAINT [PK_articulorelacion] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE codbar(
	                                        [id] INTEGER NOT NULL,
	                                        [presentacionID] integer NULL,
	                                        [articuloID] nvarchar(35) NOT NULL,
	                                        [codbarra] nvarchar(22) NOT NULL,
	                                        [cantidad] numeric(15, 4) NOT NULL,
	                                        [empresaID] integer NOT NULL,
	                                        CONSTRAINT [PK_codbar] PRIMARY KEY ([id] ASC),
	                                        CONSTRAINT [IXU_codbar_codbarra] UNIQUE([codbarra])
                                        );
                                        CREATE TABLE [articuloarttag]
                                        (
	                                        [id] int NOT NULL, 
	                                        [empresaID] int NOT NULL, 
                                            [articuloID] nvarchar(35) NOT NULL, 
                                            [arttagID] int NOT NULL, 
                                            CONSTRAINT [PK_articuloarttag] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [gsobjetoservicio](
	                                        [id] INTEGER NOT NULL,
	                                        [empresaID] int NOT NULL DEFAULT 0,
	                                        [codigo] nvarchar(20) NOT NULL,
	                                        [descripcion] nvarchar(60) NOT NULL,
	                                        [grupoobjetoservicioID] integer NOT NULL,
	                                        [articuloID] nvarchar(35) NULL,
	                                        [fechacreacion] datetime NOT NULL,
	                                        CONSTRAINT [PK_gsobjetoservicio] PRIMARY KEY ([id])
                                        );
                                        CREATE TABLE [inventdimcombinacion]
                                        (
	                                        [id] INTEGER NOT NULL  ,
	                                        [empresaID] int NOT NULL  DEFAULT ((0)), 
	                                        [articuloID] nvarchar(35) NOT NULL,
	                                        [inventdimID] integer NOT NULL,
                                            [articulobasevarianteID] integer NOT NULL, 
                                            CONSTRAINT [PK_inventdimcombinacion] PRIMARY KEY ([id]), 
	                                        UNIQUE  ([inventdimID],[articuloID],[empresaID])
                                        );
                                        CREATE TABLE [inventsum]
                                        (
	                                        [Id] INTEGER NOT NULL,
	                                        [empresaID] integer not null  Default (0),
	                                        [inventdimID] integer not null,
	                                        [cantdisponible] NUMERIC(15, 4) not null Default(0),
	                                        [articuloID] nvarchar(35) not null,
                                            CONSTRAINT [PK_inventsum] PRIMARY KEY ([id]),
	                                        UNIQUE ([empresaID],[inventdimID],[articuloID])
                                        );
                                        CREATE TABLE [gsitpedidoservicio]
                                        (
                                             [id] INTEGER NOT NULL,
                                            [empresaID] INT  DEFAULT 0 NOT NULL,
                                            [pedidoservicioID] integer NOT NULL, 
                                            [orden] INT NOT NULL, 
                                            [tipotransaccion] INT NOT NULL, 
                                            [objetoservicioID] integer  NULL, 
                                            [tareaservicioID] integer  NULL, 
                                            [categoriaproyectoID] integer NULL, 
	                                        [idexterno] integer NULL,
                                            [descripcion] NVARCHAR(1000) NULL, 
                                            [cantidad] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
	                                        [cantestimada] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
                                            [vrtotal] NUMERIC(15, 4)  DEFAULT 0 NOT NULL, 
                                            [fechahorainicio] DATETIME NULL, 
                                            [fechahorafinal] DATETIME NULL, 
                                            [articuloID] nvarchar(35) NULL, 
                                            [horaempezardespues] DATETIME NULL, 
                                            [horaterminaantes] DATETIME NULL, 
                                            [trabajadorID] NVARCHAR(20) NOT NULL, 
                                            [inventdimID] integer NULL, 
                                            [relacionobjetoservicioID] integer NULL,
	                                        [estadolocal] nchar(1) DEFAULT 'N' NOT NULL,
	                                        [registrado] bit NOT NULL DEFAULT 0,
                                            CONSTRAINT [PK_gsitpedidoservicio] PRIMARY KEY  ([id])
                                        );
                                        CREATE TABLE [articulobase]
                                        (
	                                        [id] INTEGER NOT NULL, 
	                                        [empresaID] INT NOT NULL DEFAULT 0, 
                                            [articulobasepadreID] integer NULL, 
                                            [codigo] NVARCHAR(35) NULL, 
                                            [relacioninstanciatipo] INT NOT NULL  DEFAULT 0, 
                                            [tipoproducto] INT NOT NULL  DEFAULT 1, 
                                            [nombrebusqueda] NVARCHAR(60) NOT NULL, 
                                            CONSTRAINT [PK_articulobase] PRIMARY KEY ([id])
	                                        );

                                        INSERT INTO articulo SELECT * FROM tmp_articulo;
                                        INSERT INTO seguimientoimagen SELECT * FROM tmp_seguimientoimagen;
                                        INSERT INTO saldosart SELECT * FROM tmp_saldosart;
                                        INSERT INTO presentacion SELECT * FROM tmp_presentacion;
                                        INSERT INTO precio SELECT * FROM tmp_precio;
                                        INSERT INTO itart SELECT * FROM tmp_itart;
                                        INSERT INTO condicionpromo (id, promocionID, empleados, tarjetahabientes, cumpleanoscli, clienteID, vendedorID, grupoterID, fpagoID, tipodocID, vrveneficio, tipodocgrupoID, excluir, ciudadID, soloartspromo, montomayoi, montocant, montovalor, articuloID, exigirtodos, limitecada, orden, limitecadainf, paraembalaje, antiguedadcli, dptoID, bonificarespeciecomodto, bonificararticulousado, descuentoabsoluto, dtocomovalor, articulobasevarianteID)
                                        SELECT id, promocionID, empleados, tarjetahabientes, cumpleanoscli, clienteID, vendedorID, grupoterID, fpagoID, tipodocID, vrveneficio, tipodocgrupoID, excluir, ciudadID, soloartspromo, montomayoi, montocant, montovalor, articuloID, exigirtodos, limitecada, orden, limitecadainf, paraembalaje, antiguedadcli, dptoID, bonificarespeciecomodto, bonificararticulousado, descuentoabsoluto, dtocomovalor, articulobasevarianteID FROM tmp_condicionpromo;
                                        INSERT INTO artspromo SELECT * FROM tmp_artspromo;
                                        INSERT INTO artkit SELECT * FROM tmp_artkit;
                                        INSERT INTO articulorelacion SELECT * FROM tmp_articulorelacion;
                                        INSERT INTO codbar SELECT * FROM tmp_codbar;
                                        INSERT INTO articuloarttag SELECT * FROM tmp_articuloarttag;
                                        INSERT INTO gsobjetoservicio SELECT * FROM tmp_gsobjetoservicio;
                                        INSERT INTO inventdimcombinacion SELECT * FROM tmp_inventdimcombinacion;
                                        INSERT INTO inventsum SELECT * FROM tmp_inventsum;
                                        INSERT INTO gsitpedidoservicio SELECT * FROM tmp_gsitpedidoservicio;
                                        INSERT INTO articulobase SELECT * FROM tmp_articulobase;

                                        DROP TABLE tmp_articulo;
                                        DROP TABLE tmp_seguimientoimagen;
                                        DROP TABLE tmp_saldosart;
                                        DROP TABLE tmp_presentacion;
                                        DROP TABLE tmp_precio;
                                        DROP TABLE tmp_itart;
                                        DROP TABLE tmp_condicionpromo;
                                        DROP TABLE tmp_artspromo;
                                        DROP TABLE tmp_artkit;
                                        DROP TABLE tmp_articulorelacion;
                                        DROP TABLE tmp_codbar;
                                        DROP TABLE tmp_articuloarttag;
                                        DROP TABLE tmp_gsobjetoservicio;
                                        DROP TABLE tmp_inventdimcombinacion;
                                        DROP TABLE tmp_inventsum;
                                        DROP TABLE tmp_gsitpedidoservicio;
                                        DROP TABLE tmp_articulobase;
                                        ";
                    // condicionpromo is copied by name. Its old order, from steps 34, 37, 38 and
                    // 39, ends with dtocomovalor, articulobasevarianteID, bonificararticulousado,
                    // descuentoabsoluto; the new one ends with bonificararticulousado,
                    // descuentoabsoluto, dtocomovalor, articulobasevarianteID. A positional copy
                    // would write each row's dtocomovalor into bonificararticulousado and its
                    // articulobasevarianteID into descuentoabsoluto. Naming all thirty-one columns
                    // on both sides maps each value to its own column.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 45)
                {
                    // itcrelaordenfvid is nullable with no default, so existing entries get NULL,
                    // and it becomes the last itcontab column, after base2.
                    var sqlstr = @"ALTER TABLE [itcontab] ADD [itcrelaordenfvid] INTEGER NULL;";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 46)
                {
                    // Stores file references tied to a document by type and number (reladoctipo,
                    // reladocnumero), not by documento.id.
                    var sqlstr = @"CREATE TABLE refarchivo
                                        (
	                                        [id] INTEGER NOT NULL,
                                            [idremoto] INTEGER NULL,
	                                        [tamano] INTEGER NOT NULL,
	                                        [categoria] TEXT NOT NULL,
	                                        [nombre] TEXT NOT NULL,
	                                        [tipo] NVARCHAR(5) NOT NULL,
	                                        [uri] TEXT NOT NULL,
	                                        [uriesabsoluto] BIT NOT NULL DEFAULT 0,
	                                        [reladoctipo] NVARCHAR(4) NOT NULL,
	                                        [reladocnumero] NVARCHAR(10) NOT NULL,
	                                        [estado] INTEGER NOT NULL,
                                            [operacion] INTEGER NOT NULL DEFAULT 0,
                                            [miniatura] TEXT NOT NULL,
	                                        CONSTRAINT [PK_refarchivo] PRIMARY KEY ([id])
                                        );";
                    // No foreign key ties refarchivo to documento, so deleting a document leaves
                    // its refarchivo rows in place. categoria, nombre, uri and miniatura are NOT
                    // NULL text with no default, so every insert has to supply them. uriesabsoluto
                    // and operacion default to 0.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 47)
                {
                    // Records per-document emission state keyed by document type and number.
                    // tipodoc gets the flag and key columns used for electronic documents.
                    var sqlstr = @"CREATE TABLE emisiondocumentodian
                                        (
	                                        [id] INTEGER NOT NULL,
	                                        [doctipo] NVARCHAR(4) NOT NULL,
	                                        [docnumero] NVARCHAR(10) NOT NULL,
	                                        [estado] INTEGER NOT NULL DEFAULT 0,
	                                        [respuestaservidor] TEXT NULL,
	                                        CONSTRAINT [PK_emisiondocumentodian] PRIMARY KEY ([id])
                                        );
                                        ALTER TABLE [tipodoc] ADD COLUMN [eselectronica] bit DEFAULT 0 NOT NULL;
                                        ALTER TABLE [tipodoc] ADD COLUMN [resolclaveelectro] nvarchar(100) NULL;";
                    // emisiondocumentodian declares no unique key on doctipo and docnumero, so one
                    // document can have several rows, and estado defaults to 0. tipodoc's two new
                    // columns become its fiftieth and fifty-first: eselectronica is NOT NULL with
                    // default 0, and resolclaveelectro is nullable.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // itart has fifty columns before this step and fifty-one after. Apart from the
                // added tipodevolventa, only detalle changes, widening from nvarchar(80) to
                // nvarchar(300).
                if (versionUpdating.SchemaVersion < 48)
                {
                    // Adds tipodevolventa as the last itart column. The copy names its columns
                    // explicitly, because the old table has one column fewer and "SELECT *" would
                    // not match. Existing rows get NULL in tipodevolventa. detalle is also widened
                    // to nvarchar(300).
                    var sqlstr = @"
                                        ALTER TABLE itart RENAME TO tmp_itart;
                                          
                                        CREATE TABLE [itart] (
                                            [id] INTEGER NOT NULL
                                            , [documentID] int NOT NULL
                                            , [orden] int NOT NULL
                                            , [articuloID] nvarchar(35) NULL
                                            , [detalle] nvarchar(300) NULL
                                            , [presentacion] nvarchar(60) NULL
                                            , [factorpres] int NOT NULL
                                            , [cantidadpres] numeric(15,4) NOT NULL
                                            , [peso] numeric(8,3) NOT NULL
                                            , [vrcosto] numeric(15,2) NOT NULL
                                            , [vrprecio] numeric(15,2) NOT NULL
                                            , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
                                            , [vrunitextranjero] numeric(12,5) NULL
                                            , [vrtotal] numeric(15,2) NOT NULL
                                            , [vrcostototal] numeric(15,2) NOT NULL
                                            , [vrtotalextranjero] numeric(12,5) NULL
                                            , [vriva] numeric(15,2) NOT NULL
                                            , [piva] numeric(8,2) NOT NULL
                                            , [vrico] numeric(15,4) NOT NULL
                                            , [vricouni] numeric(15,4) NOT NULL
                                            , [vrreteiva] numeric(15,2) NOT NULL
                                            , [vrdto] numeric(15,2) NOT NULL
                                            , [pdto] numeric(8,2) NOT NULL
                                            , [pdto1] numeric(8,2) NOT NULL
                                            , [pdto2] numeric(8,2) NOT NULL
                                            , [pdto3] numeric(8,2) NOT NULL
                                            , [pdtoe] numeric(8,2) NULL
                                            , [terceroID1] nvarchar(20) NULL
                                            , [ccostoID] nvarchar(6) NULL
                                            , [tarivaID] nvarchar(3) NULL
                                            , [bodegaID] nvarchar(6) NULL
                                            , [vrvalor1] numeric(15,2) NULL
                                            , [vrvalor2] numeric(15,2) NULL
                                            , [vrvalor3] numeric(15,2) NULL
                                            , [ref1] nvarchar(80) NULL
                                            , [ref2] nvarchar(80) NULL
                                            , [ref3] nvarchar(80) NULL
                                            , [listprecioID] nvarchar(6) NULL
                                            , [cantidadsugerida] numeric(15,4) NULL
                                            , [especial] bit NULL
                                            , [promosaplicadas] nvarchar(100) NULL
                                            , [noaplicarpromos] bit NULL
                                            , [areadatosID] int DEFAULT 0 NOT NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , [inventdimID] int
                                            , [tipoit] int DEFAULT 0 NOT NULL
                                            , [ordenpadre]  int NULL
                                            , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                            , [vrdtoglobal] numeric(15,2) NULL
                                            , [tareterentaID] nvarchar(3) NULL
                                            , [tipodevolventa] int NULL
                                            , CONSTRAINT [PK_itart] PRIMARY KEY ([id])
                                            , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );

                                        INSERT INTO itart
                                        (
	                                        id
	                                        ,documentID
	                                        ,orden
	                                        ,articuloID
	                                        ,detalle
	                                        ,presentacion
	                                        ,factorpres
	                                        ,cantidadpres
	                                        ,peso
	                                        ,vrcosto
	                                        ,vrprecio
	                                        ,vrunit
	                                        ,vrunitextranjero
	                                        ,vrtotal
	                                        ,vrcostototal
	                                        ,vrtotalextranjero
	                                        ,vriva
	                                        ,piva
	                                        ,vrico
	                                        ,vricouni
	                                        ,vrreteiva
	                                        ,vrdto
	                                        ,pdto
	                                        ,pdto1
	                                        ,pdto2
	                                        ,pdto3
	                                        ,pdtoe
	                                        ,terceroID1
	                                        ,ccostoID
	                                        ,tarivaID
	                                        ,bodegaID
	                                        ,vrvalor1
	                                        ,vrvalor2
	                                        ,vrvalor3
	                                        ,ref1
	                                        ,ref2
	                                        ,ref3
	                                        ,listprecioID
	                                        ,cantidadsugerida
	                                        ,especial
	                                        ,promosaplicadas
	                                        ,noaplicarpromos
	                                        ,areadatosID
	                                        ,empresaID
	                                        ,inventdimID
	                                        ,tipoit
	                                        ,ordenpadre
	                                        ,articulobasevarianteID
	                                        ,vrdtoglobal
	                                        ,tareterentaID
                                        )

	                                    SELECT
		                                    id
		                                    ,documentID
		                                    ,orden
		                                    ,articuloID
		                                    ,detalle
		                                    ,presentacion
		                                    ,factorpres
		                                    ,cantidadpres
		                                    ,peso
		                                    ,vrcosto
		                                    ,vrprecio
		                                    ,vrunit
		                                    ,vrunitextranjero
		                                    ,vrtotal
		                                    ,vrcostototal
		                                    ,vrtotalextranjero
		                                    ,vriva
		                                    ,piva
		                                    ,vrico
		                                    ,vricouni
		                                    ,vrreteiva
		                                    ,vrdto
		                                    ,pdto
		                                    ,pdto1
		                                    ,pdto2
		                                    ,pdto3
		                                    ,pdtoe
		                                    ,terceroID1
		                                    ,ccostoID
		                                    ,tarivaID
		                                    ,bodegaID
		                                    ,vrvalor1
		                                    ,vrvalor2
		                                    ,vrvalor3
		                                    ,ref1
		                                    ,ref2
		                                    ,ref3
		                                    ,listprecioID
		                                    ,cantidadsugerida
		                                    ,especial
		                                    ,promosaplicadas
		                                    ,noaplicarpromos
		                                    ,areadatosID
		                                    ,empresaID
		                                    ,inventdimID
		                                    ,tipoit
		                                    ,ordenpadre
		                                    ,articulobasevarianteID
		                                    ,vrdtoglobal
		                                    ,tareterentaID
	                                    FROM tmp_itart;

                                        DROP TABLE tmp_itart;";
                    // The fifty names in the INSERT list and the SELECT list must match one for
                    // one and in the same order, since each selected value goes to the column at
                    // the same place in the INSERT list. Columns appended to itart after
                    // tipodevolventa, as step 52 does, change what step 53's positional copy must
                    // expect.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 49)
                {
                    // devolcausal has int ids and no unique constraint on codigo. Create2 also
                    // calls CreateTable<devolcausal>, which finds this table and only adds columns
                    // the entity maps beyond these four.
                    var sqlstr = @"CREATE TABLE [devolcausal] (
                                              [id] int NOT NULL
                                            , [codigo] nvarchar(50) NOT NULL
                                            , [nombre] nvarchar(200) NOT NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_devolcausal] PRIMARY KEY ([id])
                                        );";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 50)
                {
                    // logo is nullable text, and empresaID has no unique constraint, so several
                    // logo rows can exist for one empresaID. Create2's CreateTable<logoempresa>
                    // then adds any mapped columns beyond these three.
                    var sqlstr = @"CREATE TABLE [logoempresa] (
                                            [id] int NOT NULL
                                            , [logo] text NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_logoempresa] PRIMARY KEY ([id])
                                        );";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 51)
                {
                    // separacionmercancia uses the same five columns and defaults as
                    // emisiondocumentodian from step 47. Create2 makes no CreateTable call for it,
                    // so this definition is its shape on upgraded databases.
                    var sqlstr = @"CREATE TABLE separacionmercancia
                                        (
	                                        [id] INTEGER NOT NULL,
	                                        [doctipo] NVARCHAR(4) NOT NULL,
	                                        [docnumero] NVARCHAR(10) NOT NULL,
	                                        [estado] INTEGER NOT NULL DEFAULT 0,
	                                        [respuestaservidor] TEXT NULL,
	                                        CONSTRAINT [PK_separacionmercancia] PRIMARY KEY ([id])
                                        );";
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // Every ALTER in this step appends. articulo gets grupoimptoID, vrunitibua and
                // grupoctasID in that order, itart gets vribuaicui then grupoimptoID, and
                // documento gets vribuaicui as its last column.
                if (versionUpdating.SchemaVersion < 52)
                {
                    // Creates the tax tables and links existing tables to them through nullable
                    // impuestoID and grupoimptoID columns. The NOT NULL monetary columns added to
                    // articulo, itart and documento carry a default 0, so existing rows get 0.
                    var sqlstr = @"CREATE TABLE [imptoimpuesto] (
	                                        [id] INT NOT NULL, 
                                            [empresaID] INT NOT NULL DEFAULT 0, 
                                            [codigo] NVARCHAR(20) NOT NULL, 
                                            [nombre] NVARCHAR(200) NOT NULL, 
                                            [impuestobaseID] INT NULL, 
                                            [claseimpuesto] INT NULL,
                                            CONSTRAINT [PK_imptoimpuesto] PRIMARY KEY ([id])
                                        );

                                        CREATE TABLE [grupoimpto]
                                        (
	                                        [Id]		INT			NOT NULL, 
                                            [nombre]	NVARCHAR(300)	NOT NULL,
	                                        CONSTRAINT [PK_grupoimpto] PRIMARY KEY ([Id] ASC)
                                        );

                                        CREATE TABLE [grupoimptodetalle]
                                        (
	                                        [Id]				INT NOT NULL,
	                                        [grupoimptoID]		INT NOT NULL,
	                                        [imptoimpuestoID]	INT NOT NULL,
	                                        CONSTRAINT [PK_grupoimptodetalle] PRIMARY KEY ([Id] ASC)
                                        );

                                        CREATE TABLE [itartimpto]
                                        (
	                                        [Id]				INTEGER NOT NULL,
	                                        [documentID]		INT NOT NULL,
	                                        [itartID]			INT NOT NULL,
	                                        [imptoimpuestoID]	INT NOT NULL,
	                                        [tasa]				NUMERIC(5,3) DEFAULT ((0)) NOT NULL,
	                                        [vrbase]			NUMERIC(15, 2) DEFAULT ((0)) NOT NULL,
	                                        [imptoundvalor]		NUMERIC(15, 2) DEFAULT ((0)) NOT NULL,
	                                        [imptoundcantidad]	NUMERIC(15, 2) DEFAULT ((0)) NOT NULL,
	                                        [vrimpuesto]		NUMERIC(15,2) DEFAULT ((0)) NOT NULL,
	                                        CONSTRAINT [PK_itartimpto] PRIMARY KEY ([Id] ASC),
                                            FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );

                                        CREATE TABLE [imptovalorimpuesto]
                                        (
	                                        [id] INT NOT NULL, 
                                            [empresaID] INT NOT NULL DEFAULT 0, 
                                            [impuestoID] INT NOT NULL, 
                                            [fechadesde] DATE NOT NULL, 
                                            [fechahasta] DATE NOT NULL, 
	                                        [limiteminimo] numeric(12,2) NOT NULL DEFAULT ((0)),
	                                        [limitesuperior] numeric(12,2) NOT NULL DEFAULT ((0)),
                                            [valor] NUMERIC(12, 2) NOT NULL DEFAULT ((0)),
                                            CONSTRAINT [PK_imptovalorimpuesto] PRIMARY KEY ([id]) 
                                        );

                                        CREATE TABLE [grupoctas]
                                        (
	                                        [id] NVARCHAR (6) NOT NULL, 
                                            [nombre] NVARCHAR (50) NOT NULL,
	                                        [clase]  CHAR (1) DEFAULT ('M') NOT NULL,
                                            CONSTRAINT [PK_grupoctas] PRIMARY KEY ([id]) 
                                        );
                                        
                                        ALTER TABLE tarete ADD COLUMN impuestoID INT NULL;

                                        ALTER TABLE tarica ADD COLUMN impuestoID INT NULL;

                                        ALTER TABLE tariva ADD COLUMN impuestoID INT NULL;

                                        ALTER TABLE articulo ADD COLUMN grupoimptoID INT NULL;

                                        ALTER TABLE articulo ADD COLUMN vrunitibua NUMERIC(17, 4) DEFAULT 0 NOT NULL;

                                        ALTER TABLE articulo ADD COLUMN grupoctasID NVARCHAR (6) NULL;

                                        ALTER TABLE itart ADD COLUMN vribuaicui NUMERIC(15, 2) DEFAULT 0 NOT NULL;

                                        ALTER TABLE itart ADD COLUMN grupoimptoID INT NULL;

                                        ALTER TABLE documento ADD COLUMN vribuaicui NUMERIC(15, 2) DEFAULT 0 NOT NULL;";
                    // itartimpto is the only table created here with a foreign key, to
                    // documento(id); its itartID references nothing. tarete, tarica and tariva
                    // each get impuestoID as their last column. The six tables created here also
                    // get CreateTable calls in Create2, which can then only add columns to them.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                if (versionUpdating.SchemaVersion < 53)
                {
                    // Rebuilds itart so promosaplicadas becomes text. The positional "SELECT *"
                    // works only because the columns match one for one. Step 48 left
                    // tipodevolventa last, and step 52 then appended vribuaicui and grupoimptoID
                    // in that order. The new definition ends with tipodevolventa, vribuaicui,
                    // grupoimptoID in the same sequence.
                    var sqlstr = @"ALTER TABLE itart RENAME TO itart_old;

                                        CREATE TABLE [itart] (
                                          [id] INTEGER NOT NULL
                                        , [documentID] int NOT NULL
                                        , [orden] int NOT NULL
                                        , [articuloID] nvarchar(35) NULL
                                        , [detalle] nvarchar(300) NULL
                                        , [presentacion] nvarchar(60) NULL
                                        , [factorpres] int NOT NULL
                                        , [cantidadpres] numeric(15,4) NOT NULL
                                        , [peso] numeric(8,3) NOT NULL
                                        , [vrcosto] numeric(15,2) NOT NULL
                                        , [vrprecio] numeric(15,2) NOT NULL
                                        , [vrunit] numeric(15,2) DEFAULT 0 NOT NULL
                                        , [vrunitextranjero] numeric(12,5) NULL
                                        , [vrtotal] numeric(15,2) NOT NULL
                                        , [vrcostototal] numeric(15,2) NOT NULL
                                        , [vrtotalextranjero] numeric(12,5) NULL
                                        , [vriva] numeric(15,2) NOT NULL
                                        , [piva] numeric(8,2) NOT NULL
                                        , [vrico] numeric(15,4) NOT NULL
                                        , [vricouni] numeric(15,4) NOT NULL
                                        , [vrreteiva] numeric(15,2) NOT NULL
                                        , [vrdto] numeric(15,2) NOT NULL
                                        , [pdto] numeric(8,2) NOT NULL
                                        , [pdto1] numeric(8,2) NOT NULL
                                        , [pdto2] numeric(8,2) NOT NULL
                                        , [pdto3] numeric(8,2) NOT NULL
                                        , [pdtoe] numeric(8,2) NULL
                                        , [terceroID1] nvarchar(20) NULL
                                        , [ccostoID] nvarchar(6) NULL
                                        , [tarivaID] nvarchar(3) NULL
                                        , [bodegaID] nvarchar(6) NULL
                                        , [vrvalor1] numeric(15,2) NULL
                                        , [vrvalor2] numeric(15,2) NULL
                                        , [vrvalor3] numeric(15,2) NULL
                                        , [ref1] nvarchar(80) NULL
                                        , [ref2] nvarchar(80) NULL
                                        , [ref3] nvarchar(80) NULL
                                        , [listprecioID] nvarchar(6) NULL
                                        , [cantidadsugerida] numeric(15,4) NULL
                                        , [especial] bit NULL
                                        , [promosaplicadas] text NULL
                                        , [noaplicarpromos] bit NULL
                                        , [areadatosID] int DEFAULT 0 NOT NULL
                                        , [empresaID] int DEFAULT 0 NOT NULL
                                        , [inventdimID] int
                                        , [tipoit] int DEFAULT 0 NOT NULL
                                        , [ordenpadre]  int NULL
                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
                                        , [vrdtoglobal] numeric(15,2) NULL
                                        , [tareterentaID] nvarchar(3) NULL
                                        , [tipodevolventa] int NULL
                                        , [vribuaicui] NUMERIC (15, 2) DEFAULT ((0)) NOT NULL
                                        , [grupoimptoID] INT null
                                        , CONSTRAINT [PK_itart] PRIMARY KEY ([id])
                                        , FOREIGN KEY ([documentID]) REFERENCES [documento] ([id]) ON DELETE NO ACTION ON UPDATE NO ACTION
                                        );

                                        INSERT INTO itart
                                        SELECT * FROM itart_old;

                                        DROP TABLE itart_old;";
                    // promosaplicadas changes only its declared type, from nvarchar(100) to text.
                    // SQLite enforces neither, so stored values are copied unchanged. No step here
                    // declares a foreign key to itart, since itimptorete and itartimpto hold
                    // itartID as a plain int. Renaming itart and dropping itart_old therefore
                    // leave no reference pointing at the old table.
                    ExecuteMultiStatementCreationScript(sqlstr, cnn);
                }

                // One version row is inserted per successful upgrade, with local time. The read at
                // the top of Update picks the highest SchemaVersion, so older rows do no harm.
                var updatedVersion = new __VERSION { SchemaVersion = CURRENT_VERSION, DateUpdated = System.DateTime.Now };
                // Insert runs on cnn, inside the transaction that holds the schema changes, so the
                // row and the steps commit together. Example: a database at version 40 ends with
                // rows for 40 and 53. The next Update reads 53, which equals CURRENT_VERSION, and
                // returns before opening a connection.
                cnn.Insert(updatedVersion);   
                // Commit is reached only when every step above ran without throwing, so the new
                // version row is never committed without its schema changes.
                cnn.Commit();
            }
        }

        /// <summary>
        /// Runs sqlite-net CreateTable for each mapped entity after the script or upgrade path.
        /// sqlite-net creates a missing table and adds columns present on the class but missing
        /// from the table. It does not drop or retype existing columns, so the upgrade steps remain
        /// responsible for those changes.
        /// </summary>
        void Create2()
        {
            // Create2 works on the shared Connection, not on one from CreateConnection, and opens
            // no transaction, so each CreateTable call takes effect by itself. An exception
            // part-way leaves the tables handled before it in place. It runs after Update has
            // already disposed its own connection.
            var cnn = Connection;
            // The version table comes first so it exists even if a later entity fails to map.
            cnn.CreateTable<__VERSION>();
            // Each call below deals only with its own entity's table. Their order therefore
            // decides only which tables were already handled if one call throws.
            cnn.CreateTable<articulo>();
            cnn.CreateTable<articulotiporelacion>();
            cnn.CreateTable<articulorelacion>();
            cnn.CreateTable<artkit>();
            cnn.CreateTable<artspromo>();
            cnn.CreateTable<barrio>();
            cnn.CreateTable<bodega>();
            cnn.CreateTable<ccosto>();
            cnn.CreateTable<cheque>();
            cnn.CreateTable<ciudad>();
            cnn.CreateTable<cliente>();
            cnn.CreateTable<concepto>();
            cnn.CreateTable<condicionpromo>();
            cnn.CreateTable<condipago>();
            // documento's scripted shape ends with vribuaicui from step 52, so any column this
            // call adds for documento lands after it.
            cnn.CreateTable<documento>();
            cnn.CreateTable<dpto>();
            cnn.CreateTable<empresa>();
            cnn.CreateTable<estadisticas1>();
            cnn.CreateTable<estadisticas2>();
            cnn.CreateTable<fpago>();
            cnn.CreateTable<grupo>();
            cnn.CreateTable<grupopromo>();
            // Any column this call adds to itart lands after grupoimptoID. A later rebuild that
            // copies itart with SELECT * has to declare such a column in that same place, as step
            // 53 does for the columns that steps 48 and 52 appended.
            cnn.CreateTable<itart>();
            cnn.CreateTable<itcontab>();
            cnn.CreateTable<itfpago>();
            cnn.CreateTable<itimptorete>();
            cnn.CreateTable<linea>();
            cnn.CreateTable<listprecio>();
            cnn.CreateTable<marca>();
            cnn.CreateTable<paramconfig>();
            cnn.CreateTable<pda>();
            cnn.CreateTable<precio>();
            cnn.CreateTable<presentacion>();
            cnn.CreateTable<promocion>();
            // On upgraded databases step 34 creates rutavenprogramaciondia. With updateSchema
            // false on a database recorded below 34, Update does not run, and this call creates
            // the table from the entity mapping instead of the scripted definition.
            cnn.CreateTable<rutavenprogramaciondia>();
            cnn.CreateTable<saldosart>();
            cnn.CreateTable<saldoscxc>();
            cnn.CreateTable<seguimientoimagen>();
            cnn.CreateTable<tarbomb>();
            cnn.CreateTable<tarete>();
            cnn.CreateTable<tarica>();
            cnn.CreateTable<tariva>();
            cnn.CreateTable<tercero>();
            cnn.CreateTable<tergrupo>();
            cnn.CreateTable<tipodoc>();
            cnn.CreateTable<versiontabla>();
            cnn.CreateTable<zona>();
            // devolcausal through grupoctas match tables introduced by steps 49, 50 and 52. On a
            // database left below those versions with updateSchema false, these calls create them
            // from the entity classes, so their column types follow the class mapping rather than
            // the step definitions.
            cnn.CreateTable<devolcausal>();
            cnn.CreateTable<logoempresa>();
            cnn.CreateTable<imptoimpuesto>();
            cnn.CreateTable<imptovalorimpuesto>();
            cnn.CreateTable<grupoimpto>();
            cnn.CreateTable<grupoimptodetalle>();
            cnn.CreateTable<itartimpto>();
            cnn.CreateTable<grupoctas>();
        }

        /// <summary>
        /// Opens or prepares a database at path. The order matters. Tables are optionally wiped
        /// first, the script runs only on a database that reports not created, the upgrade is
        /// optional, and entity table creation always runs last. With updateSchema false, an
        /// existing older database keeps its old version, and only Create2 adds missing tables and
        /// columns.
        /// </summary>
        public static SalesMobileDB CreateMobileDB(string path, bool updateSchema = false, bool deleteIfExists = false)
        {
            // The instance is built before any check, so IsCreated, RemoveAllTables, Create,
            // Update and Create2 all run against the path given here, each reaching the database
            // through this object.
            var db = new SalesMobileDB(path);
            // Wiping applies only to a database that already exists, so a missing file goes
            // straight to Create.
            if (deleteIfExists && db.IsCreated())
            {
                // Example: CreateMobileDB(path, true, true) on a database at version 40 removes
                // its tables and rebuilds from the script. Update then finds CURRENT_VERSION and
                // returns, and Create2 runs. The version-40 data is discarded rather than
                // upgraded.
                db.RemoveAllTables();
            }
            // Checked again after the wipe, so a database whose tables were just removed is
            // rebuilt from the script.
            if (!db.IsCreated())
            {
                // Example: a path with no database and both flags false runs Create, skips Update
                // and then runs Create2. The result is the scripted tables plus any tables or
                // columns that only the entity classes define.
                db.Create();
            }
            // When Create just ran, Update is expected to find CURRENT_VERSION already recorded
            // and return at once.
            if (updateSchema)
            {
                // Example: an existing database at version 40 with updateSchema true and
                // deleteIfExists false skips both blocks above. It runs steps 41 to 53 in one
                // transaction, records 53, and then goes on to Create2.
                db.Update();
            }
            // Runs on every call, including right after Create or Update, so tables known only to
            // the entity classes are present in every case.
            db.Create2();
            // Nothing in this method disposes db, so the returned instance and its connection are
            // the caller's to manage.
            return db;
        }
    }
}
