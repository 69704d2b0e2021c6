/*
 * Holds the schema upgrades for a SQLite database as string constants, ScriptV2 through ScriptV53,
 * each a batch of semicolon-separated statements. The scripts build on one another and must run in
 * ascending version order. Several later rebuilds copy rows by position with INSERT ... SELECT *,
 * which works only if every column added by an earlier ALTER TABLE ... ADD already sits where the
 * new definition expects it. Three changes recur: appending a column, creating a table, and
 * rebuilding a table by rename, create, copy and drop. Some tables are instead dropped and
 * recreated with no copy, so they start empty.
 */
namespace ERP.DAL.Mobile
{
    /// <summary>
    /// Only public const strings, so the class holds no state and needs no instance. In C#, a const
    /// value is embedded into every assembly that references it when that assembly is compiled.
    /// Changing a script's text therefore reaches callers in other assemblies only after they are
    /// rebuilt. Inside each string, statements run top to bottom, and later statements often depend
    /// on earlier ones. An example is a copy that reads a tmp_ table made by a rename a few lines
    /// above.
    /// </summary>
    public sealed class UpdateScripts
    {
        /// <summary>
        /// SQLite always appends an added column after all existing ones. It accepts NOT NULL on an
        /// added column only when a non-NULL default is given, so DEFAULT 0 both satisfies that
        /// rule and fills every existing condipago row with 0. Any later rebuild of condipago that
        /// copied with a positional SELECT * would have to declare acumuladtofin as its last
        /// column.
        /// </summary>
        public const string ScriptV2 =
           @"ALTER TABLE [condipago] ADD COLUMN [acumuladtofin] bit DEFAULT 0 NOT NULL";

        /// <summary>
        /// Rebuilds saldoscxc by renaming the old table first, which frees the name for the CREATE.
        /// The INSERT then copies every row and the DROP removes the renamed original. SELECT *
        /// maps columns by position, so tmp_saldoscxc must have exactly these 19 columns in this
        /// order, from id to areadatosID. Old rows with NULL fechadoc, vrtotal, vrsubtotal or vriva
        /// fail the new NOT NULL rules, and duplicate ids fail the primary key. Version 32 later
        /// drops this table and recreates it empty with wider text columns.
        /// </summary>
        public const string ScriptV3 =
        @"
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

        /// <summary>
        /// Renames, recreates and drops inventdimcombinacion with no INSERT between, so the old
        /// rows are discarded and the new table starts empty. The UNIQUE constraint rejects a
        /// second row with the same (inventdimID, articuloID, empresaID) triple. For example, (5,
        /// 'A1', 0) can be stored once. A row with the same inventdimID and articuloID under
        /// empresaID 1 is still accepted. empresaID defaults to 0 when an insert omits it. Versions
        /// 38 and 44 rebuild this table again and copy its rows positionally into the same
        /// five-column order.
        /// </summary>
        public const string ScriptV4 =
        @"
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

        /// <summary>
        /// Two appends. itart.inventdimID has no default and allows NULL, so every existing item
        /// row gets NULL. categoriaproyecto.tipo is NOT NULL and therefore needs its default, where
        /// the doubled parentheses simply evaluate to 0. Because the column is appended,
        /// inventdimID lands after the columns itart already had. The itart rebuilds in versions
        /// 38, 42, 44, 48 and 53 declare it right after empresaID, and their positional copies
        /// depend on that position.
        /// </summary>
        public const string ScriptV5 =
        @"ALTER TABLE itart add inventdimID int;
                                       ALTER TABLE categoriaproyecto add [tipo] int NOT NULL DEFAULT ((0));";


        /// <summary>
        /// bodega gains a nullable inventalmacenID that is NULL for existing rows. inventalmacen is
        /// then dropped and recreated with no copy. DROP TABLE without IF EXISTS requires the table
        /// to exist, otherwise execution stops with an error at that statement. The new table
        /// allows a given codigo only once per empresaID value, so 'B01' may appear once under
        /// empresaID 0 and once under empresaID 1. inventsitioID, codigo, nombre and tipoalmacen
        /// have no defaults, so every insert must supply them.
        /// </summary>
        public const string ScriptV6 =
        @"ALTER TABLE bodega add inventalmacenID int NULL;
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

        /// <summary>
        /// Rebuilds tercero and then cliente, each in its own rename, create, copy and drop
        /// sequence. Both copies are positional. tmp_tercero must have exactly the 44 declared
        /// columns ending geocoordenadas, retetodo, and tmp_cliente the 9 ending cambiaprecio.
        /// retetodo's DEFAULT 0 does not affect copied rows, because the SELECT supplies a value
        /// for every column. The default applies only to later inserts that omit it. Versions 15
        /// and 20 append pdtoccial to cliente and esvendedorexterno to tercero. Version 41 expects
        /// cliente to have 10 columns in that order.
        /// </summary>
        public const string ScriptV7 =
        @"ALTER TABLE tercero RENAME TO tmp_tercero;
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

        /// <summary>
        /// Drops gsitpedidoservicio and recreates it with no copy, so all existing rows are lost.
        /// The DROP requires the table to exist. Most columns are nullable or defaulted:
        /// estadolocal to 'N', registrado and the three amounts to 0. trabajadorID,
        /// pedidoservicioID, orden and tipotransaccion are NOT NULL without defaults, so inserts
        /// must provide them. Version 44 copies this table positionally into a 23-column definition
        /// that changes only the width of articuloID. Any column added here in between would break
        /// that copy.
        /// </summary>
        public const string ScriptV8 =
        @"DROP TABLE gsitpedidoservicio;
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

        /// <summary>
        /// CREATE TABLE without IF NOT EXISTS fails if seguimientoruta already exists, so this
        /// script can succeed only once per database. observacion, terceroID, vendedorID,
        /// fechahora, empresaID and extraruta are NOT NULL with no default, so every insert must
        /// supply them. tipo and numero use the same declared widths, 4 and 10, as the document
        /// type and number columns elsewhere in this schema.
        /// </summary>
        public const string ScriptV9 =
        @"CREATE TABLE [seguimientoruta] (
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

        /// <summary>
        /// codbar is created with an int id. In SQLite only a column declared exactly INTEGER as
        /// the single primary key becomes an alias for the rowid, so this id is an ordinary column.
        /// The two indexes are not unique, so one barcode may be stored for several articles here.
        /// Version 31 drops the table, which also drops both indexes. It then recreates
        /// IX_codbar_articuloID under the same name and replaces IX_codbar_codbarra with a unique
        /// constraint.
        /// </summary>
        public const string ScriptV10 =
        @"CREATE TABLE [codbar](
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
        /// <summary>
        /// Appends ref1, ref2 and ref3 to itcontab in that order, each nullable, so existing rows
        /// get NULL. The order matters. Version 42 declares itcontab_no_fk and itcontab with these
        /// three columns right after numdocr, followed by base and base2 from version 16. Both of
        /// its copies are SELECT * by position.
        /// </summary>
        public const string ScriptV11 =
        @"ALTER TABLE itcontab ADD [ref1] nvarchar(80) NULL;
                                        ALTER TABLE itcontab ADD [ref2] nvarchar(80) NULL;
                                        ALTER TABLE itcontab ADD [ref3] nvarchar(80) NULL;";
        /// <summary>
        /// grupoter is keyed by its text codigo, so inserting a duplicate codigo fails.
        /// itfpago.voucher is appended as nullable. Its place after empresaID is where version 42
        /// declares it in itfpago_no_fk and itfpago. Transacbancariacliente (version 19) and the
        /// two version-30 columns follow it, and the positional copies there rely on this sequence.
        /// </summary>
        public const string ScriptV12 =
        @"CREATE TABLE [grupoter] (
                                          [codigo] nvarchar(8) NOT NULL
                                        , [nombre] nvarchar(50) NOT NULL
                                        , CONSTRAINT [PK_grupoter] PRIMARY KEY ([codigo])
                                        );
                                        ALTER TABLE itfpago ADD [voucher] nvarchar(50) NULL;";
        /// <summary>
        /// Creates a tag table and a link table from articles to tags. Neither table has a foreign
        /// key, and nothing makes (articuloID, arttagID) unique. The same article-tag pair can
        /// therefore be stored twice under different ids, and a link can name a tag id that has no
        /// arttag row. Versions 38 and 44 rebuild articuloarttag with a wider articuloID and copy
        /// it positionally in this four-column order.
        /// </summary>
        public const string ScriptV13 =
        @"CREATE TABLE [arttag]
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
        /// <summary>
        /// Both new rutavendet columns are nullable and start NULL for existing rows. Version 33
        /// drops rutavendet and recreates it empty, keeping tipoprogramacion but not fecha. Version
        /// 34 then drops rutavendet again and does not recreate it.
        /// </summary>
        public const string ScriptV14 =
        @"ALTER TABLE [rutavendet] ADD [fecha] datetime NULL;
                                        ALTER TABLE [rutavendet] ADD [tipoprogramacion] nvarchar(1) NULL;";
        /// <summary>
        /// pdtoccial is NOT NULL and so needs its default, which fills every existing cliente row
        /// with 0. Appended after cambiaprecio, it becomes cliente's tenth column. That matches
        /// version 41's cliente definition, whose positional copy requires tmp_cliente to end with
        /// cambiaprecio, pdtoccial.
        /// </summary>
        public const string ScriptV15 =
        @"ALTER TABLE [cliente] ADD [pdtoccial] numeric(8,2) DEFAULT 0 NOT NULL;
                                        ";
        /// <summary>
        /// base is NOT NULL and so carries DEFAULT 0, which fills existing rows. base2 is nullable
        /// with no default and starts NULL. After version 11 these appends make itcontab end ref1,
        /// ref2, ref3, base, base2, giving the 22 columns version 42 copies positionally. Version
        /// 42 redeclares base as NOT NULL without a default. Its copy still succeeds because every
        /// copied row already holds a value.
        /// </summary>
        public const string ScriptV16 =
        @"ALTER TABLE [itcontab] ADD [base] numeric(15,2) DEFAULT 0 NOT NULL;
                                        ALTER TABLE [itcontab] ADD [base2] numeric(15,2) NULL;";

        /// <summary>
        /// articulobase is renamed, recreated and the old copy dropped with no INSERT, so the table
        /// starts empty. tipoproducto defaults to 1 and relacioninstanciatipo to 0 when an insert
        /// omits them. nombrebusqueda is NOT NULL without a default. listprecio then gains
        /// esprebase, filled with 0 for existing rows. Version 41's listprecio declares it fourth,
        /// after codigo, nombre and inactivo, and copies by position, so it expects this append as
        /// the fourth column.
        /// </summary>
        public const string ScriptV17 =
        @"ALTER TABLE [articulobase] RENAME TO tmp_articulobase;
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
        /// <summary>
        /// Existing condicionpromo rows get 0. Version 34 drops condicionpromo and recreates it
        /// empty, declaring dtocomovalor inline after bonificarespeciecomodto. So this appended
        /// column exists only until that version runs.
        /// </summary>
        public const string ScriptV18 =
        @"ALTER TABLE [condicionpromo] ADD [dtocomovalor] bit NOT NULL DEFAULT 0;";
        /// <summary>
        /// Both additions are NOT NULL and so carry DEFAULT 0, filling existing rows. In itfpago,
        /// transacbancariacliente follows voucher from version 12, and version 30 later appends two
        /// more columns after it. Version 42 declares itfpago's last four columns in that same
        /// order for its positional copy.
        /// </summary>
        public const string ScriptV19 =
        @"ALTER TABLE [fpago] ADD [tipo] INT NOT NULL DEFAULT 0;
                                        ALTER TABLE [itfpago] ADD [transacbancariacliente] bit NOT NULL DEFAULT 0;";
        /// <summary>
        /// Appended after retetodo, this becomes tercero's 45th column, and every existing tercero
        /// row gets 0. Any later positional rebuild of tercero would need to declare it last.
        /// </summary>
        public const string ScriptV20 =
        @"ALTER TABLE [tercero] ADD [esvendedorexterno] bit NOT NULL DEFAULT 0;";

        /// <summary>
        /// Existing documents get revisado = 0. Version 42 rebuilds documento and places revisado
        /// right after anulado. That rebuild copies documento by column name, so its declared order
        /// need not match the order produced here.
        /// </summary>
        public const string ScriptV21 =
        @"ALTER TABLE [documento] ADD [revisado] bit NOT NULL DEFAULT 0;";
        /// <summary>
        /// tipoit is NOT NULL and so needs its default, which sets every existing item row to 0.
        /// Appended after inventdimID from version 5, it takes the position that the itart rebuilds
        /// in versions 38, 42, 44 and 53 declare. Those rebuilds copy by position.
        /// </summary>
        public const string ScriptV22 =
        @"ALTER TABLE [itart] ADD [tipoit] int NOT NULL DEFAULT 0;";
        /// <summary>
        /// Existing tipodoc rows get 0. Version 41 declares fechadocserv as tipodoc's 49th and last
        /// column and copies tmp_tipodoc by position, so this column must still be the final one
        /// when version 41 runs.
        /// </summary>
        public const string ScriptV23 =
        @"ALTER TABLE [tipodoc] ADD [fechadocserv] bit NOT NULL DEFAULT 0;";
        /// <summary>
        /// Statements run in order because the UPDATE needs the new column. Every documento row is
        /// NULL right after the ADD, so the WHERE filter matches them all. The correlated subquery
        /// takes listprecioID from an itart row whose documentID equals that documento's id. A
        /// document with id 7 whose items carry '01' gets '01'. A document with no items keeps
        /// NULL, because an empty subquery yields NULL. itart.ordenpadre is then appended as
        /// nullable, after tipoit.
        /// </summary>
        public const string ScriptV24 =
        @"ALTER TABLE [documento] ADD [listprecioID] nvarchar(3) NULL;
                                        UPDATE documento SET listprecioID=(select listprecioID FROM itart WHERE documentID=documento.id limit 1) WHERE listprecioID IS NULL;
                                        ALTER TABLE [itart] ADD [ordenpadre] int NULL;";

        /// <summary>
        /// Existing articles get 0. Appended after articulobaseID, it matches the articulo
        /// definitions in versions 38, 43 and 44. Those declare facturarconpreciokit,
        /// entidadderivada and tareterentaID last, in the order of versions 25, 26 and 36, and copy
        /// by position.
        /// </summary>
        public const string ScriptV25 =
        @"ALTER TABLE [articulo] ADD [facturarconpreciokit] bit NOT NULL DEFAULT 0;";

        /// <summary>
        /// Both columns are NOT NULL with DEFAULT 0, so existing rows get 0. On articulo,
        /// entidadderivada follows facturarconpreciokit from version 25. On itart,
        /// articulobasevarianteID follows ordenpadre from version 24. Both are the positions the
        /// later positional rebuilds declare.
        /// </summary>
        public const string ScriptV26 =
        @"ALTER TABLE [articulo] ADD [entidadderivada] integer NOT NULL DEFAULT 0;
                                        ALTER TABLE [itart] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";
        /// <summary>
        /// Existing condicionpromo rows get 0. It follows dtocomovalor from version 18, the same
        /// order version 34 uses when it recreates condicionpromo with both columns inline.
        /// </summary>
        public const string ScriptV27 =
        @"ALTER TABLE [condicionpromo] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";
        /// <summary>
        /// datosextra is nullable and starts NULL for every existing tariva row. Version 52 later
        /// appends impuestoID to tariva after this column.
        /// </summary>
        public const string ScriptV28 =
        @"ALTER TABLE [tariva] ADD [datosextra] nvarchar(4000) NULL;";
        /// <summary>
        /// Existing rows get 0. This makes articulobasevarianteID artspromo's 12th column, after
        /// cantidad. That is where the artspromo definitions in versions 38, 41, 43 and 44 put it
        /// for their positional copies.
        /// </summary>
        public const string ScriptV29 =
        @"ALTER TABLE [artspromo] ADD [articulobasevarianteID] int NOT NULL DEFAULT 0;";

        /// <summary>
        /// Both columns are nullable and start NULL. They become itfpago's 20th and 21st columns,
        /// after transacbancariacliente from version 19. That completes the 21-column layout
        /// version 42 copies into itfpago_no_fk and back.
        /// </summary>
        public const string ScriptV30 =
        @"ALTER TABLE [itfpago] ADD [fechatransacbancaria] datetime NULL;
                                        ALTER TABLE [itfpago] ADD [bancotransacbancariaID] nvarchar(20) NULL;";

        /// <summary>
        /// Drops codbar and recreates it with no copy, so the barcode rows are lost. Dropping the
        /// table also drops both version-10 indexes, which frees the name IX_codbar_articuloID for
        /// the CREATE INDEX at the end. IXU_codbar_codbarra now rejects a second row with the same
        /// codbarra, even for a different article. With id declared INTEGER as the single primary
        /// key, SQLite treats it as an alias for the rowid, which the int id of version 10 was not.
        /// </summary>
        public const string ScriptV31 =
        @"DROP TABLE [codbar];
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

        /// <summary>
        /// Drops saldoscxc and recreates it with no copy, so the rows carried over in version 3 are
        /// discarded. The DROP requires the table to exist. Compared with version 3, terceroID,
        /// numexterno, vendedorID and sucursalID are declared 20 characters wide instead of 12. The
        /// column order and NOT NULL rules otherwise stay the same.
        /// </summary>
        public const string ScriptV32 =
        @"DROP TABLE [saldoscxc];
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

        /// <summary>
        /// Drops rutavendet and recreates it empty. Compared with version 14's additions, fecha is
        /// gone and tipoprogramacion remains nullable. semana is nullable while diasemana is NOT
        /// NULL, and orden and frecuencia have no defaults, so inserts must supply them. id is
        /// declared int, so it is an ordinary column rather than a rowid alias. Version 34 drops
        /// this table again.
        /// </summary>
        public const string ScriptV33 =
        @"DROP TABLE [rutavendet];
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
        /// <summary>
        /// Each of the four DROP TABLE statements requires its table to exist, or execution stops
        /// at that statement. Of these, only condicionpromo is recreated, empty, with 29 columns
        /// ending dtocomovalor, articulobasevarianteID. Version 37 then appends
        /// bonificararticulousado as the 30th, which is why version 38 copies condicionpromo by
        /// name. rutavenprogramaciondia is new. Apart from its id and the three reference ids, its
        /// columns have no NOT NULL, so a row may carry only those four values.
        /// </summary>
        public const string ScriptV34 =
        @"DROP TABLE [rutaven];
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

        /// <summary>
        /// documento.vrdtoglobal is NOT NULL and so defaults existing rows to 0. itart.vrdtoglobal
        /// is nullable with no default, so existing item rows get NULL. On itart it follows
        /// articulobasevarianteID from version 26. Version 42 copies documento by name but itart by
        /// position, so only the itart order has to match its rebuild.
        /// </summary>
        public const string ScriptV35 =
        @"ALTER TABLE [documento] ADD [vrdtoglobal] numeric(15,2) DEFAULT 0 NOT NULL;
                                        ALTER TABLE [itart] ADD [vrdtoglobal] numeric(15,2) NULL;";

        /// <summary>
        /// itimptorete's documentoID references documento. SQLite checks that reference only on
        /// connections with foreign-key enforcement switched on. Once the table exists, rebuilding
        /// documento by rename would redirect this reference to the renamed copy, which is why
        /// version 42 drops and recreates itimptorete around its documento rebuild. articulo and
        /// itart each gain a nullable tareterentaID as their last column. Versions 38 and 44
        /// declare it last in both tables for their positional copies.
        /// </summary>
        public const string ScriptV36 =
        @"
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
        /// <summary>
        /// bonificararticulousado is added as the last column here. The version-38 rebuild declares
        /// it right after bonificarespeciecomodto, before dtocomovalor and articulobasevarianteID.
        /// The copy in version 38 selects the old columns by name, so each value keeps its column.
        /// </summary>
        public const string ScriptV37 =
        @"ALTER TABLE [condicionpromo] ADD [bonificararticulousado] bit NOT NULL DEFAULT 0;";

        /// <summary>
        /// Every table holding an article code is rebuilt, to widen articuloID to 25 characters.
        /// All 14 renames come first, then all creates, then all copies, then all drops. A create
        /// can therefore never collide with the old table's name. condicionpromo is copied by
        /// column name. Every other INSERT uses SELECT * by position, so every other tmp_ table must
        /// have exactly the column count and order declared for its new table. For example, itart
        /// must have its 52 columns ending in tareterentaID.
        /// saldosart keeps its composite key (articuloid, bodegaID), so any duplicate pair in the
        /// old data makes the copy fail.
        /// </summary>
        public const string ScriptV38 =
        @"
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
                                        , [bonificararticulousado] bit NOT NULL
                                        , [dtocomovalor] bit NOT NULL DEFAULT 0
                                        , [articulobasevarianteID] int NOT NULL DEFAULT 0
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
                                        INSERT INTO condicionpromo SELECT id, promocionID, empleados, tarjetahabientes, cumpleanoscli, clienteID, vendedorID, grupoterID, fpagoID, tipodocID, vrveneficio, tipodocgrupoID, excluir, ciudadID, soloartspromo, montomayoi, montocant, montovalor, articuloID, exigirtodos, limitecada, orden, limitecadainf, paraembalaje, antiguedadcli, dptoID, bonificarespeciecomodto, bonificararticulousado, dtocomovalor, articulobasevarianteID FROM tmp_condicionpromo;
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

        /// <summary>
        /// descuentoabsoluto is added as the last condicionpromo column. Version 44 declares it
        /// between bonificararticulousado and dtocomovalor and copies the columns by name.
        /// </summary>
        public const string ScriptV39 =
        @"ALTER TABLE [condicionpromo] ADD [descuentoabsoluto] bit NOT NULL DEFAULT 0;";

        /// <summary>
        /// The two documento columns are added first and become the last two columns. The
        /// version-42 documento rebuild declares them last, as alertresponse then iscediproblems,
        /// and copies them by name. tarete is rebuilt with the same rename, create, copy and
        /// drop pattern. The copy needs tmp_tarete to have these 7 columns in this order.
        /// </summary>
        public const string ScriptV40 =
        @"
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

        /// <summary>
        /// Rebuilds five tables to declare listprecioID as 6 characters, listprecio.codigo
        /// included. All renames run first, so each tmp_ name must be free; a tmp_tipodoc left
        /// behind would stop the first rename. All copies are positional. tmp_tipodoc needs exactly
        /// 49 columns ending aplicatasacambio, fechadocserv, tmp_precio 8, tmp_listprecio 4 ending
        /// esprebase, tmp_cliente 10 ending pdtoccial and tmp_artspromo 12 ending
        /// articulobasevarianteID. Copies run in a different order from the creates, which works
        /// because no foreign key links these five tables.
        /// </summary>
        public const string ScriptV41 =
        @"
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

        /// <summary>
        /// documento is rebuilt while four tables reference it by FOREIGN KEY. In SQLite, renaming
        /// a parent table also rewrites the child tables' foreign keys to point at the new name.
        /// Renaming documento to tmp_documento and then dropping tmp_documento would leave itfpago,
        /// itcontab, itart and itimptorete pointing at a table that no longer exists. So the steps
        /// run in this order. The child rows are copied into _no_fk tables without constraints, and
        /// the children are dropped. Then documento is rebuilt and copied. Then the children are
        /// recreated with foreign keys to the new documento, and their rows are copied back.
        /// Finally the _no_fk tables are dropped. documento is copied by column name. The other
        /// copies are positional SELECT *, so each _no_fk table must mirror its source's column
        /// order exactly.
        /// </summary>
        public const string ScriptV42 =
        @"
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
	                                        , [revisado] bit NOT NULL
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

                                        INSERT INTO documento SELECT id, tipo, numero, fecha, anulado, revisado, observac, numexterno, vendedorID, cobradorID, terceroID1,
                                            vrsubtotal, vrtotal, vrtotalextranjero, vriva, vrretef, vrretei, vrreteic, vrretecree, vripocon, pretefte, preteiva, preteica,
                                            vrexcento, vrgravado, vrdto, vrbomberil, docrela1ID, logusucreo, logfecreo, logpcname, logusumodi, logfemodi, ccostoID, bodegaID,
                                            bodega2ID, taricaID, tareteID, tarete_ivaID, taretecreeID, fecharecibe, fechaentrega, fechaconfirma, observac2, logfecreopkt,
                                            fecha1, fecha2, msjreqaprobcomer, numimpre, geocoordenadas, areadatosID, empresaID, estadolocal, listprecioID, vrdtoglobal,
                                            alertresponse, iscediproblems FROM tmp_documento;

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

        /// <summary>
        /// Widens linea.codigo to 7 characters and lineaID to 7 in artspromo and articulo. Each
        /// table finishes its own rename, create, copy and drop before the next begins, unlike the
        /// grouped steps of versions 38 and 44. That works because each tmp_ name is dropped before
        /// it could be reused. The copies are positional, so tmp_linea needs 2 columns,
        /// tmp_artspromo 12 ending articulobasevarianteID, and tmp_articulo 22 ending
        /// tareterentaID.
        /// </summary>
        public const string ScriptV43 =
        @"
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

        /// <summary>
        /// This widens every article code column to 35 characters, the same way as version 38. It
        /// adds articulorelacion, gsitpedidoservicio and articulobase to the list, 17 tables in
        /// all. Everything is renamed first, then created, copied, and finally dropped. The old
        /// condicionpromo order differs from the new definition, which lists
        /// bonificararticulousado, descuentoabsoluto, dtocomovalor, articulobasevarianteID, so that
        /// table is copied by column name. The other copies move values by position, not by name,
        /// so any change to those lists must be checked against the columns actually present.
        /// </summary>
        public const string ScriptV44 =
        @"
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
                                        INSERT INTO condicionpromo SELECT id, promocionID, empleados, tarjetahabientes, cumpleanoscli, clienteID, vendedorID, grupoterID, fpagoID, tipodocID, vrveneficio, tipodocgrupoID, excluir, ciudadID, soloartspromo, montomayoi, montocant, montovalor, articuloID, exigirtodos, limitecada, orden, limitecadainf, paraembalaje, antiguedadcli, dptoID, bonificarespeciecomodto, bonificararticulousado, descuentoabsoluto, dtocomovalor, articulobasevarianteID FROM tmp_condicionpromo;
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
        /// <summary>
        /// itcrelaordenfvid is nullable and starts NULL for existing itcontab rows. Appended after
        /// base2 from version 16, it becomes itcontab's 23rd column, so the 22-column layout
        /// version 42 built no longer matches a positional copy.
        /// </summary>
        public const string ScriptV45 =
        @"ALTER TABLE [itcontab] ADD [itcrelaordenfvid] INTEGER NULL;";

        /// <summary>
        /// Creates refarchivo. id is declared INTEGER as the single primary key, so SQLite makes it
        /// a rowid alias. idremoto is the only nullable column. uriesabsoluto and operacion default
        /// to 0, but tamano, categoria, nombre, tipo, uri, estado and miniatura must always be
        /// supplied. reladoctipo and reladocnumero have the same widths as documento's tipo and
        /// numero, which version 42 makes unique together. No foreign key ties them to documento.
        /// </summary>
        public const string ScriptV46 =
        @"CREATE TABLE refarchivo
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
        /// <summary>
        /// emisiondocumentodian holds one row per entry keyed by an INTEGER id. Nothing makes
        /// doctipo and docnumero unique, so several rows may name the same document, and estado
        /// defaults to 0. tipodoc then gains eselectronica, filled with 0 for existing rows, and a
        /// nullable resolclaveelectro. These become its 50th and 51st columns after fechadocserv.
        /// </summary>
        public const string ScriptV47 =
        @"CREATE TABLE emisiondocumentodian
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

        /// <summary>
        /// Rebuilds itart to declare detalle as 300 characters instead of 80 and to add
        /// tipodevolventa as the 53rd column. The copy names its 52 columns on both sides, so the
        /// physical order of tmp_itart no longer matters; only each named column has to exist.
        /// tipodevolventa is left out of the list and has no default, so every copied row gets NULL
        /// there. The new itart declares its own foreign key to documento. Renaming a child table
        /// does not change documento.
        /// </summary>
        public const string ScriptV48 =
        @"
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

        /// <summary>
        /// devolcausal's id is declared int, so it is an ordinary column and not a rowid alias.
        /// Nothing makes codigo unique, so the same code may appear more than once, within one
        /// empresaID or across several. empresaID defaults to 0 when omitted.
        /// </summary>
        public const string ScriptV49 =
        @"CREATE TABLE [devolcausal] (
                                              [id] int NOT NULL
                                            , [codigo] nvarchar(50) NOT NULL
                                            , [nombre] nvarchar(200) NOT NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_devolcausal] PRIMARY KEY ([id])
                                        );";

        /// <summary>
        /// logoempresa is keyed only by id. Nothing makes empresaID unique, so several logo rows
        /// can exist for one empresaID. logo is nullable text and empresaID defaults to 0.
        /// </summary>
        public const string ScriptV50 =
        @"CREATE TABLE [logoempresa] (
                                            [id] int NOT NULL
                                            , [logo] text NULL
                                            , [empresaID] int DEFAULT 0 NOT NULL
                                            , CONSTRAINT [PK_logoempresa] PRIMARY KEY ([id])
                                        );";

        /// <summary>
        /// separacionmercancia has the same column layout as emisiondocumentodian from version 47.
        /// It has an INTEGER id, a doctipo and docnumero pair that is not unique, estado defaulting
        /// to 0, and nullable respuestaservidor text.
        /// </summary>
        public const string ScriptV51 =
        @"CREATE TABLE separacionmercancia
                                        (
	                                        [id] INTEGER NOT NULL,
	                                        [doctipo] NVARCHAR(4) NOT NULL,
	                                        [docnumero] NVARCHAR(10) NOT NULL,
	                                        [estado] INTEGER NOT NULL DEFAULT 0,
	                                        [respuestaservidor] TEXT NULL,
	                                        CONSTRAINT [PK_separacionmercancia] PRIMARY KEY ([id])
                                        );";

        /// <summary>
        /// Creates six tables, then runs nine column additions. Only itartimpto declares a foreign
        /// key, from documentID to documento. The others link by plain integer columns. Each NOT
        /// NULL addition carries DEFAULT 0 as SQLite requires, which fills existing rows. On itart,
        /// vribuaicui and then grupoimptoID are appended after tipodevolventa from version 48.
        /// Version 53 copies itart by position and needs exactly that order. grupoctas.clase
        /// defaults to 'M'. imptovalorimpuesto does not check that fechadesde comes before
        /// fechahasta.
        /// </summary>
        public const string ScriptV52 =
        @"CREATE TABLE [imptoimpuesto] (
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
	                                        [Id]			INT				NOT NULL, 
                                            [nombre]		NVARCHAR(300)	NOT NULL,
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

        /// <summary>
        /// Renames itart to itart_old rather than tmp_itart, then copies positionally. That works
        /// because version 48's 53 columns plus version 52's two appends give exactly these 55
        /// columns in this order, ending tareterentaID, tipodevolventa, vribuaicui, grupoimptoID.
        /// An old row with vribuaicui 12.50 and grupoimptoID 3 keeps both values under the same
        /// names only because of that order. promosaplicadas changes from nvarchar(100) to text.
        /// The new table declares its own foreign key to documento, and itart_old is dropped at the
        /// end.
        /// </summary>
        public const string ScriptV53 =
        @"ALTER TABLE itart RENAME TO itart_old;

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
    }
}
