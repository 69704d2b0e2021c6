/*
 * Maps the tercero entity onto the SQL Server table dbo.tercero for Entity Framework Core. It sets
 * each property's column name, store type, nullability and length, and marks which columns the
 * database produces. It also sets up the row-version concurrency token, the foreign-key
 * relationships with their delete behaviour, and two unique indexes. Everything runs in one
 * Configure call on a single builder, and the partial hook runs last, after all of this code's
 * settings are in place.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public partial class terceroMap: IEntityTypeConfiguration<tercero>
    {
        /// <summary>
        /// EF Core calls this with the builder for tercero while it builds the model. The order is
        /// table and key, then columns, then relationships, then indexes, and the partial hook
        /// comes last, so any setting the hook makes on the same property or relationship is
        /// applied after the ones here.
        /// </summary>
        public void Configure(EntityTypeBuilder<tercero> builder)
        {
            // Queries, inserts and migrations all target the tercero table in the dbo schema
            // rather than the context's default schema.
            builder.ToTable("tercero", "dbo");
            // IsClustered is a SQL Server extension; it names the key constraint PK_tercero and
            // makes the string id the clustered key.
            builder.HasKey(x => x.id).HasName("PK_tercero").IsClustered(true);

            // ValueGeneratedNever means EF expects no generated key, so every new tercero must
            // have its id set before it is added. Two tracked entities with the same id conflict
            // in the change tracker before any SQL runs.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20).ValueGeneratedNever();
            // idpadre has the same nvarchar(20) type as id because it holds another row's key for
            // the relationship configured near the end of this method; null means no parent.
            builder.Property(x => x.idpadre).HasColumnName(@"idpadre").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.claseid).HasColumnName(@"claseid").HasColumnType("nvarchar(2)").IsRequired(false).HasMaxLength(2);
            // Because it is ValueGeneratedOnAddOrUpdate, EF leaves claseter out of INSERT and
            // UPDATE statements and reads the database's value back after SaveChanges, so values
            // assigned in code are not stored. It is varchar with IsUnicode(false), unlike the
            // nvarchar columns around it.
            builder.Property(x => x.claseter).HasColumnName(@"claseter").HasColumnType("varchar(40)").IsRequired().IsUnicode(false).HasMaxLength(40).ValueGeneratedOnAddOrUpdate();
            // Required bit columns like this one must always carry a value; a null here fails the
            // NOT NULL constraint.
            builder.Property(x => x.inactivo).HasColumnName(@"inactivo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.digver).HasColumnName(@"digver").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.perjuridic).HasColumnName(@"perjuridic").HasColumnType("bit").IsRequired();
            builder.Property(x => x.nombrec).HasColumnName(@"nombrec").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            // nombrecompleto is read back from the database after every insert and update, like
            // claseter, but it is optional, so it can come back null.
            builder.Property(x => x.nombrecompleto).HasColumnName(@"nombrecompleto").HasColumnType("nvarchar(563)").IsRequired(false).HasMaxLength(563).ValueGeneratedOnAddOrUpdate();
            // nombre is the one required name column. HasMaxLength feeds metadata and migrations,
            // and EF does not shorten longer strings before sending them.
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(500)").IsRequired().HasMaxLength(500);
            builder.Property(x => x.nombre2).HasColumnName(@"nombre2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.apellido1).HasColumnName(@"apellido1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.apellido2).HasColumnName(@"apellido2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.direccion).HasColumnName(@"direccion").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.direccion2).HasColumnName(@"direccion2").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.barrioID).HasColumnName(@"barrioID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.ciudadID).HasColumnName(@"ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.telefono).HasColumnName(@"telefono").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.telefono2).HasColumnName(@"telefono2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.movil).HasColumnName(@"movil").HasColumnType("nvarchar(90)").IsRequired(false).HasMaxLength(90);
            builder.Property(x => x.email).HasColumnName(@"email").HasColumnType("nvarchar(90)").IsRequired(false).HasMaxLength(90);
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.encargado).HasColumnName(@"encargado").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            // ntext has no length, so HasMaxLength is not set for observa.
            builder.Property(x => x.observa).HasColumnName(@"observa").HasColumnType("ntext").IsRequired(false);
            // Each es* flag is its own required bit column, so one row can hold any mix of these
            // roles at once, and adding a role means adding a column and a property.
            builder.Property(x => x.escliente).HasColumnName(@"escliente").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esproveedor).HasColumnName(@"esproveedor").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esvendedor).HasColumnName(@"esvendedor").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esasociado).HasColumnName(@"esasociado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esempleado).HasColumnName(@"esempleado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esbanco).HasColumnName(@"esbanco").HasColumnType("bit").IsRequired();
            builder.Property(x => x.espcliente).HasColumnName(@"espcliente").HasColumnType("bit").IsRequired();
            builder.Property(x => x.escobrador).HasColumnName(@"escobrador").HasColumnType("bit").IsRequired();
            builder.Property(x => x.escomision).HasColumnName(@"escomision").HasColumnType("bit").IsRequired();
            builder.Property(x => x.essalud).HasColumnName(@"essalud").HasColumnType("bit").IsRequired();
            builder.Property(x => x.espension).HasColumnName(@"espension").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esriesgo).HasColumnName(@"esriesgo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.escaja).HasColumnName(@"escaja").HasColumnType("bit").IsRequired();
            builder.Property(x => x.escesantia).HasColumnName(@"escesantia").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esasegura).HasColumnName(@"esasegura").HasColumnType("bit").IsRequired();
            builder.Property(x => x.espatronal).HasColumnName(@"espatronal").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esuniofi).HasColumnName(@"esuniofi").HasColumnType("bit").IsRequired();
            builder.Property(x => x.estranspor).HasColumnName(@"estranspor").HasColumnType("bit").IsRequired();
            builder.Property(x => x.exasociado).HasColumnName(@"exasociado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esbenefi).HasColumnName(@"esbenefi").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esingotter).HasColumnName(@"esingotter").HasColumnType("bit").IsRequired();
            builder.Property(x => x.essucursal).HasColumnName(@"essucursal").HasColumnType("bit").IsRequired();
            // These three retention flags are independent bits, and nothing in this mapping ties
            // them to retefteventaID or reteftecompraID.
            builder.Property(x => x.retefte).HasColumnName(@"retefte").HasColumnType("bit").IsRequired();
            builder.Property(x => x.autorete).HasColumnName(@"autorete").HasColumnType("bit").IsRequired();
            builder.Property(x => x.retetodo).HasColumnName(@"retetodo").HasColumnType("bit").IsRequired();
            // Single-character code columns such as regimen are nullable, so an unset code is
            // stored as NULL.
            builder.Property(x => x.regimen).HasColumnName(@"regimen").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.grancontr).HasColumnName(@"grancontr").HasColumnType("bit").IsRequired();
            builder.Property(x => x.noiva).HasColumnName(@"noiva").HasColumnType("bit").IsRequired();
            builder.Property(x => x.taricaID).HasColumnName(@"taricaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.entidadestatal).HasColumnName(@"entidadestatal").HasColumnType("bit").IsRequired();
            builder.Property(x => x.codcgn).HasColumnName(@"codcgn").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            // nacio and fechar use the date type, so only the date part is kept; fcreo and fupdate
            // below use datetime and keep the time as well.
            builder.Property(x => x.nacio).HasColumnName(@"nacio").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            // No value generation is set for fcreo or fupdate, so EF writes whatever the
            // application assigns, including null.
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            // IsRowVersion makes versionfila a concurrency token that the database generates. EF
            // reads it back after each save and adds it to the WHERE clause of every UPDATE and
            // DELETE, so if another writer changed the row since it was read, zero rows match and
            // SaveChanges throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().IsRowVersion().HasMaxLength(8);
            builder.Property(x => x.fechar).HasColumnName(@"fechar").HasColumnType("date").IsRequired(false);
            builder.Property(x => x.sexo).HasColumnName(@"sexo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.sitioweb).HasColumnName(@"sitioweb").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            builder.Property(x => x.esempresa).HasColumnName(@"esempresa").HasColumnType("bit").IsRequired();
            builder.Property(x => x.codtarjeta).HasColumnName(@"codtarjeta").HasColumnType("nvarchar(13)").IsRequired(false).HasMaxLength(13);
            builder.Property(x => x.condipagoID).HasColumnName(@"condipagoID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.esparafiscal).HasColumnName(@"esparafiscal").HasColumnType("bit").IsRequired();
            builder.Property(x => x.supervisorID).HasColumnName(@"supervisorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.nodatacred).HasColumnName(@"nodatacred").HasColumnType("bit").IsRequired();
            builder.Property(x => x.repvendID).HasColumnName(@"repvendID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.esrepvend).HasColumnName(@"esrepvend").HasColumnType("bit").IsRequired();
            builder.Property(x => x.eschequeador).HasColumnName(@"eschequeador").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esseparador).HasColumnName(@"esseparador").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esvehiculo).HasColumnName(@"esvehiculo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.eschequeadorund).HasColumnName(@"eschequeadorund").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esseparadorund).HasColumnName(@"esseparadorund").HasColumnType("bit").IsRequired();
            builder.Property(x => x.essupervisor).HasColumnName(@"essupervisor").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esauxsurtidor).HasColumnName(@"esauxsurtidor").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esauxmovmto).HasColumnName(@"esauxmovmto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esauxrecibo).HasColumnName(@"esauxrecibo").HasColumnType("bit").IsRequired();
            // decimal(5,2) holds at most three digits before the point and two after, so values
            // run from -999.99 to 999.99; for example 1.25 is stored as is, while 1000 does not
            // fit.
            builder.Property(x => x.factorprecio).HasColumnName(@"factorprecio").HasColumnType("decimal(5,2)").IsRequired();
            builder.Property(x => x.geocoordenadas).HasColumnName(@"geocoordenadas").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.mentrega).HasColumnName(@"mentrega").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.actieconID).HasColumnName(@"actieconID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.escontacto).HasColumnName(@"escontacto").HasColumnType("bit").IsRequired();
            builder.Property(x => x.int_torr_bloq).HasColumnName(@"int_torr_bloq").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.casa_apart).HasColumnName(@"casa_apart").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.edificio_conjunto).HasColumnName(@"edificio_conjunto").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.comollegar).HasColumnName(@"comollegar").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.comollegar2).HasColumnName(@"comollegar2").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.actiecon).HasColumnName(@"actiecon").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.bancofID).HasColumnName(@"bancofID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // Unlike the other one-character codes, tipoctabanco is required, so a tercero with no
            // bank account still needs a value here before it is saved.
            builder.Property(x => x.tipoctabanco).HasColumnName(@"tipoctabanco").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            builder.Property(x => x.ctabancaria).HasColumnName(@"ctabancaria").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            // empresaID is a required int and the foreign key of the empresa relationship, so
            // every tercero must reference an existing empresa row.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // No value generation is set for idx, so EF sends whatever the entity holds. The
            // unique index IX_tercero_idx then rejects a second row with the same value, including
            // two new rows left at the default.
            builder.Property(x => x.idx).HasColumnName(@"idx").HasColumnType("bigint").IsRequired();
            // tercerobaseID is a nullable bigint, so the tercerobase relationship below is
            // optional.
            builder.Property(x => x.tercerobaseID).HasColumnName(@"tercerobaseID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.postcode).HasColumnName(@"postcode").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            // datosextra is nvarchar(max), so unlike most text columns here it has no length
            // limit.
            builder.Property(x => x.datosextra).HasColumnName(@"datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.esvendedorexterno).HasColumnName(@"esvendedorexterno").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esarrendatario).HasColumnName(@"esarrendatario").HasColumnType("bit").IsRequired();
            builder.Property(x => x.esaccionista).HasColumnName(@"esaccionista").HasColumnType("bit").IsRequired();
            // usafacturaelectronica and tiponotificacionfacturaelectronica are separate required
            // columns, so the smallint always holds a value even when the bit is off.
            builder.Property(x => x.usafacturaelectronica).HasColumnName(@"usafacturaelectronica").HasColumnType("bit").IsRequired();
            builder.Property(x => x.tiponotificacionfacturaelectronica).HasColumnName(@"tiponotificacionfacturaelectronica").HasColumnType("smallint").IsRequired();
            builder.Property(x => x.esproveedortecnologico).HasColumnName(@"esproveedortecnologico").HasColumnType("bit").IsRequired();
            builder.Property(x => x.regimensimpletributacion).HasColumnName(@"regimensimpletributacion").HasColumnType("bit").IsRequired();
            // fechacreacion is required and not generated, so the application must set it. SQL
            // Server datetime starts in the year 1753, so an unset .NET DateTime default is
            // outside its range and the save fails.
            builder.Property(x => x.fechacreacion).HasColumnName(@"fechacreacion").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.sumaricobaseretfte).HasColumnName(@"sumaricobaseretfte").HasColumnType("bit").IsRequired();
            // proveecondipagoID is a separate nvarchar(4) code from condipagoID, and each has its
            // own relationship below.
            builder.Property(x => x.proveecondipagoID).HasColumnName(@"proveecondipagoID").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            // The sales and purchase retention codes are independent nvarchar(3) keys, and each
            // gets its own foreign key below.
            builder.Property(x => x.retefteventaID).HasColumnName(@"retefteventaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.reteftecompraID).HasColumnName(@"reteftecompraID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);

            // Foreign keys
            builder.HasOne(a => a.actiecon_actieconID).WithMany(b => b.terceros).HasForeignKey(c => c.actieconID).HasConstraintName("FK_tercero_actiecon").OnDelete(DeleteBehavior.ClientSetNull);
            // ClientSetNull sets the foreign keys of tracked dependents to null when their
            // principal is deleted in the same context. The database constraint has no cascade, so
            // rows that are not loaded still block the delete.
            builder.HasOne(a => a.bancof).WithMany(b => b.terceros_bancofID).HasForeignKey(c => c.bancofID).HasConstraintName("FK_tercero_bancof").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.barrio).WithMany(b => b.terceros).HasForeignKey(c => c.barrioID).HasConstraintName("FK_tercero_barrio").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ciudad).WithMany(b => b.terceros).HasForeignKey(c => c.ciudadID).HasConstraintName("FK_tercero_ciudad").OnDelete(DeleteBehavior.ClientSetNull);
            // condipagoID and proveecondipagoID each get their own relationship and their own
            // inverse collection, terceros_condipagoID and terceros_proveecondipagoID, which keeps
            // the two foreign keys from merging into one relationship.
            builder.HasOne(a => a.condipago_condipagoID).WithMany(b => b.terceros_condipagoID).HasForeignKey(c => c.condipagoID).HasConstraintName("FK_tercero_clientecondipago").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.terceros).HasForeignKey(c => c.empresaID).HasConstraintName("FK_tercero_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.proveecondipago).WithMany(b => b.terceros_proveecondipagoID).HasForeignKey(c => c.proveecondipagoID).HasConstraintName("FK_tercero_proveecondipago").OnDelete(DeleteBehavior.ClientSetNull);
            // repvendID has the same nvarchar(20) type as id, and the inverse collection
            // terceros_repvendID lists the rows that point here.
            builder.HasOne(a => a.repvend).WithMany(b => b.terceros_repvendID).HasForeignKey(c => c.repvendID).HasConstraintName("FK_tercero_tercerorepvend").OnDelete(DeleteBehavior.ClientSetNull);
            // The purchase and sales retention relationships use separate inverse collections, so
            // one principal row can be referenced through either foreign key independently.
            builder.HasOne(a => a.reteftecompra).WithMany(b => b.terceros_reteftecompraID).HasForeignKey(c => c.reteftecompraID).HasConstraintName("FK_tercero_reteftecompraID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.retefteventa).WithMany(b => b.terceros_retefteventaID).HasForeignKey(c => c.retefteventaID).HasConstraintName("FK_tercero_retefteventaID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tarica).WithMany(b => b.terceros).HasForeignKey(c => c.taricaID).HasConstraintName("FK_tercero_tarica").OnDelete(DeleteBehavior.ClientSetNull);
            // supervisorID matches id's type and length, and the inverse collection
            // terceros_supervisorID gathers the rows whose supervisorID points at a given row.
            builder.HasOne(a => a.tercero_supervisorID).WithMany(b => b.terceros_supervisorID).HasForeignKey(c => c.supervisorID).HasConstraintName("FK_tercero_tercero_Supervisor").OnDelete(DeleteBehavior.ClientSetNull);
            // tercerobaseID is the only bigint foreign key here; because it is nullable, clearing
            // the link leaves the tercero row in place.
            builder.HasOne(a => a.tercerobase).WithMany(b => b.terceros).HasForeignKey(c => c.tercerobaseID).HasConstraintName("FK_tercero_tercerobase").OnDelete(DeleteBehavior.ClientSetNull);
            // terceropadre and tercerohijos form a parent-child relationship through idpadre. With
            // ClientSetNull, deleting a tracked parent nulls the idpadre of its tracked children.
            builder.HasOne(a => a.terceropadre).WithMany(b => b.tercerohijos).HasForeignKey(c => c.idpadre).HasConstraintName("FK_tercero_tercero").OnDelete(DeleteBehavior.ClientSetNull);

            // Indexes
            builder.HasIndex(x => x.codtarjeta).HasDatabaseName(@"IX_tecero_codtarjeta").IsUnique();
            // idx has a unique index under its own name, so duplicate values are rejected by the
            // database at save time, not by EF beforehand.
            builder.HasIndex(x => x.idx).HasDatabaseName(@"IX_tercero_idx").IsUnique();
            // The hook runs after every setting above, so a partial implementation can add to this
            // mapping or change it on the same builder; with no implementation, the call does
            // nothing.
            InitializePartial(builder);
        }
        /// <summary>
        /// Because it is a partial method returning void, an implementation is optional and the
        /// call above still compiles without one.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<tercero> builder);
    }
}
