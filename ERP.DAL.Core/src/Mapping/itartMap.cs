/*
 * Maps the itart entity onto the dbo.itart SQL Server table for Entity Framework Core. It sets
 * column names, store types, precision and nullability for each property, along with a clustered
 * identity key and a row-version concurrency token. It then wires sixteen foreign-key
 * relationships and nine named indexes. Configure runs in a fixed order (columns, then
 * relationships, then indexes) and ends by passing the same builder to InitializePartial, so
 * anything configured there sees the finished mapping and can change it. The class only describes
 * schema metadata; it reads and writes no rows itself.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

#nullable disable
namespace ERP.DAL.Core.Mapping
{
        public partial class itartMap : IEntityTypeConfiguration<itart>
    {
        /// <summary>
        /// EF Core calls this while building the model; every builder call here only records
        /// metadata used for queries, change tracking, saves and migrations.
        /// </summary>
        public void Configure(EntityTypeBuilder<itart> builder)
        {
                                    // Table & Column Mappings
                        builder.ToTable("itart" , "dbo");
                        // The key constraint is named PK_items although the table is itart;
                        // migrations and generated SQL use this name. IsClustered makes id the
                        // clustered index, so rows are stored in id order.
                        builder.HasKey(x => x.id).HasName("PK_items").IsClustered();
            // Identity with seed 1 and increment 1 means the database assigns 1, 2, 3 and so on at
            // insert. EF reads the new id back after SaveChanges, so the value set in code before
            // insert is not what gets stored.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            // Required key to the owning document; it backs the relationship configured further
            // down and has its own index for loading all lines of one document.
            builder.Property(x => x.documentID).HasColumnName(@"documentID").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName(@"orden").HasColumnType("int").IsRequired();
            // The width is stated twice, in the column type and in HasMaxLength, so a change to
            // one needs the same change to the other to keep migrations and parameter sizes
            // consistent.
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.detalle).HasColumnName(@"detalle").HasColumnType("nvarchar(300)").IsRequired(false).HasMaxLength(300);
            builder.Property(x => x.presentacion).HasColumnName(@"presentacion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            // numeric(15,4) holds up to 11 integer digits and 4 decimals, for example
            // 12345678901.2345; extra decimals are rounded by SQL Server on save.
            builder.Property(x => x.cantidadpres).HasColumnName(@"cantidadpres").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.factorpres).HasColumnName(@"factorpres").HasColumnType("int").IsRequired();
            // Marked as generated on both add and update, so EF does not write what the entity
            // holds here; after SaveChanges it reads back the value the database produced. It is
            // nullable, unlike cantidadpres above.
            builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("numeric(15,4)").IsRequired(false).ValueGeneratedOnAddOrUpdate();
            // Three decimals here, against two on the money columns that follow, so 1.2345 is
            // stored as 1.235.
            builder.Property(x => x.peso).HasColumnName(@"peso").HasColumnType("numeric(15,3)").IsRequired();
            builder.Property(x => x.vrcosto).HasColumnName(@"vrcosto").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrprecio).HasColumnName(@"vrprecio").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrunit).HasColumnName(@"vrunit").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrtotal).HasColumnName(@"vrtotal").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrcostototal).HasColumnName(@"vrcostototal").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vriva).HasColumnName(@"vriva").HasColumnType("numeric(15,2)").IsRequired();
            // numeric(8,2) allows at most 999999.99; percentage columns use this narrower type
            // than the money columns.
            builder.Property(x => x.piva).HasColumnName(@"piva").HasColumnType("numeric(8,2)").IsRequired();
            // These two keep 4 decimals, unlike the 2-decimal amounts around them, so per-unit
            // values such as 0.1234 survive without rounding.
            builder.Property(x => x.vrico).HasColumnName(@"vrico").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.vricouni).HasColumnName(@"vricouni").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.vrreteiva).HasColumnName(@"vrreteiva").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.vrdto).HasColumnName(@"vrdto").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pdto).HasColumnName(@"pdto").HasColumnType("numeric(8,2)").IsRequired();
            builder.Property(x => x.pdto1).HasColumnName(@"pdto1").HasColumnType("numeric(8,2)").IsRequired();
            builder.Property(x => x.pdto2).HasColumnName(@"pdto2").HasColumnType("numeric(8,2)").IsRequired();
            builder.Property(x => x.pdto3).HasColumnName(@"pdto3").HasColumnType("numeric(8,2)").IsRequired();
            // Unlike pdto1 to pdto3, this percentage is optional and may be stored as NULL.
            builder.Property(x => x.pdtoe).HasColumnName(@"pdtoe").HasColumnType("numeric(8,2)").IsRequired(false);
            builder.Property(x => x.terceroID1).HasColumnName(@"terceroID1").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.ccostoID).HasColumnName(@"ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.tarivaID).HasColumnName(@"tarivaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.bodegaID).HasColumnName(@"bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.vrvalor1).HasColumnName(@"vrvalor1").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vrvalor2).HasColumnName(@"vrvalor2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.ref1).HasColumnName(@"ref1").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref2).HasColumnName(@"ref2").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            builder.Property(x => x.ref3).HasColumnName(@"ref3").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
            // The row-version column changes automatically on every update in SQL Server. EF puts
            // the originally read 8-byte value in the WHERE clause of updates and deletes. If
            // another writer changed the row first, no row matches and SaveChanges throws
            // DbUpdateConcurrencyException instead of overwriting.
            builder.Property(x => x.versionfila).IsRequired().IsFixedLength().IsConcurrencyToken().IsRowVersion().HasColumnName(@"versionfila").HasColumnType("timestamp(8)").HasMaxLength(8);
            builder.Property(x => x.otroscostos).HasColumnName(@"otroscostos").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.listprecioID).HasColumnName(@"listprecioID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.cantidadsugerida).HasColumnName(@"cantidadsugerida").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.ctasalidaID).HasColumnName(@"ctasalidaID").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            builder.Property(x => x.cantcruza).HasColumnName(@"cantcruza").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.cruzado).HasColumnName(@"cruzado").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.especial).HasColumnName(@"especial").HasColumnType("bit").IsRequired(false);
            // nvarchar(max) has no length cap, and SQL Server cannot use such a column as an index
            // key.
            builder.Property(x => x.promosaplicadas).HasColumnName(@"promosaplicadas").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.noaplicarpromos).HasColumnName(@"noaplicarpromos").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.productoID).HasColumnName(@"productoID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.cajas).HasColumnName(@"cajas").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.undsueltas).HasColumnName(@"undsueltas").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.vrvalor3).HasColumnName(@"vrvalor3").HasColumnType("numeric(15,2)").IsRequired(false);
            // decimal(12,5) leaves only 7 integer digits, so the largest value is 9999999.99999;
            // larger amounts make SQL Server reject the save with an overflow error.
            builder.Property(x => x.vrunitextranjero).HasColumnName(@"vrunitextranjero").HasColumnType("decimal(12,5)").IsRequired(false);
            builder.Property(x => x.vrtotalextranjero).HasColumnName(@"vrtotalextranjero").HasColumnType("decimal(12,5)").IsRequired(false);
            // Required, so every line must point at an existing areadatos row through the
            // relationship below.
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired();
            builder.Property(x => x.itartrID).HasColumnName(@"itartrID").HasColumnType("int").IsRequired(false);
            // smallint limits the value to -32768 through 32767.
            builder.Property(x => x.costerror).HasColumnName(@"costerror").HasColumnType("smallint").IsRequired(false);
            builder.Property(x => x.sincfoxc).HasColumnName(@"sincfoxc").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.separado).HasColumnName(@"separado").HasColumnType("bit").IsRequired(false);
            // Required company key; every line belongs to one empresa row through
            // FK_itart_empresa.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.vrbono).HasColumnName(@"vrbono").HasColumnType("decimal(12,2)").IsRequired(false);
            builder.Property(x => x.vrdtofin).HasColumnName(@"vrdtofin").HasColumnType("numeric(12,2)").IsRequired(false);
            builder.Property(x => x.inventdimID).HasColumnName(@"inventdimID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.tipoimpexogena).HasColumnName(@"tipoimpexogena").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.cantidadoriginal).HasColumnName(@"cantidadoriginal").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.estado).HasColumnName(@"estado").HasColumnType("smallint").IsRequired();
            builder.Property(x => x.estadohistorico).HasColumnName(@"estadohistorico").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);
            builder.Property(x => x.limiteidaplicado).HasColumnName(@"limiteidaplicado").HasColumnType("int").IsRequired(false);
            // Required bigint key to the base article variant. It pairs with the relationship and
            // index on articulobasevarianteID below.
            builder.Property(x => x.articulobasevarianteID).HasColumnName(@"articulobasevarianteID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.estadoproceso).HasColumnName(@"estadoproceso").HasColumnType("smallint").IsRequired();
            builder.Property(x => x.datosextra).HasColumnName(@"datosextra").HasColumnType("nvarchar(max)").IsRequired(false);
            // tinyint stores only 0 through 255.
            builder.Property(x => x.tipoit).HasColumnName(@"tipoit").HasColumnType("tinyint").IsRequired();
            // SQL Server datetime accepts dates from year 1753 onward and rounds to about 3 ms, so
            // DateTime.MinValue cannot be saved.
            builder.Property(x => x.fechaestado).HasColumnName(@"fechaestado").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.despachodirecto).HasColumnName(@"despachodirecto").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.catalogoID).HasColumnName(@"catalogoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.cantidadrecibe).HasColumnName(@"cantidadrecibe").HasColumnType("numeric(15,4)").IsRequired(false);
            builder.Property(x => x.causalestadoID).HasColumnName(@"causalestadoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.causalcancelacion).HasColumnName(@"causalcancelacion").HasColumnType("smallint").IsRequired(false);
            builder.Property(x => x.ordenpadre).HasColumnName(@"ordenpadre").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.refprovee).HasColumnName(@"refprovee").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.fechamodificacion).HasColumnName(@"fechamodificacion").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.origenreajustecosto).HasColumnName(@"origenreajustecosto").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.vrdtoglobal).HasColumnName(@"vrdtoglobal").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.vringresoredepunto).HasColumnName(@"vringresoredepunto").HasColumnType("numeric(15,2)").IsRequired(false);
            // Required and indexed on its own, which supports filtering lines by this status
            // without scanning the table.
            builder.Property(x => x.estadofactuprog).HasColumnName(@"estadofactuprog").HasColumnType("smallint").IsRequired();
            builder.Property(x => x.tareterentaID).HasColumnName(@"tareterentaID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.tipodevolventa).HasColumnName(@"tipodevolventa").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.grupoimptoID).HasColumnName(@"grupoimptoID").HasColumnType("int").IsRequired(false);
            // Required with no generated value, so each insert writes whatever the entity holds
            // for it.
            builder.Property(x => x.vribuaicui).HasColumnName(@"vribuaicui").HasColumnType("numeric(15,2)").IsRequired();
      
                        // Relationship Mappings
                        builder.HasOne(a => a.areadatos).WithMany(b => b.itarts).HasForeignKey(c => c.areadatosID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_areadatos");
                        // ClientSetNull nulls catalogoID on tracked lines when their catalogo is
                        // deleted in the same context. The database constraint itself takes no
                        // delete action, so untracked lines block that delete.
                        builder.HasOne(a => a.artcatalogo).WithMany(b => b.itarts).HasForeignKey(c => c.catalogoID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_catalogo");
                        // The key is the nullable string articuloID, so the principal key it
                        // refers to must be of a matching string type.
                        builder.HasOne(a => a.articulo).WithMany(b => b.itarts).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_articulo");
                        // Because this key is required, deleting a tracked principal while tracked
                        // lines still point to it makes SaveChanges fail instead of nulling the
                        // key; the lines must be removed or repointed first. The same holds for
                        // documentID, areadatosID and empresaID.
                        builder.HasOne(a => a.articulobase).WithMany(b => b.itarts).HasForeignKey(c => c.articulobasevarianteID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_articulobasevariante");
                        builder.HasOne(a => a.bodega).WithMany(b => b.itarts).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_bodega");
                        builder.HasOne(a => a.ccosto).WithMany(b => b.itarts).HasForeignKey(c => c.ccostoID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_ccosto");
                        // The navigation is named cuenta but uses ctasalidaID as its key, not a
                        // property named after the navigation.
                        builder.HasOne(a => a.cuenta).WithMany(b => b.itarts).HasForeignKey(c => c.ctasalidaID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_cuenta_ctasalida");
                        builder.HasOne(a => a.devolcausal).WithMany(b => b.itarts).HasForeignKey(c => c.causalestadoID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_devolcausal");
                        // Required relationship to the document header; its collection side is
                        // itarts on documento.
                        builder.HasOne(a => a.documento).WithMany(b => b.itarts).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_document");
                        builder.HasOne(a => a.empresa).WithMany(b => b.itarts).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_empresa");
                        builder.HasOne(a => a.grupoimpto).WithMany(b => b.itarts).HasForeignKey(c => c.grupoimptoID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_grupoimpto");
                        builder.HasOne(a => a.listprecio).WithMany(b => b.itarts).HasForeignKey(c => c.listprecioID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_listprecio");
                        // The inverse collection on producto is itarts_productoID rather than
                        // itarts, so that collection lists lines by productoID, separate from the
                        // article link above.
                        builder.HasOne(a => a.producto).WithMany(b => b.itarts_productoID).HasForeignKey(c => c.productoID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_producto");
                        // The navigation tarete uses tareterentaID as its key, matching the
                        // constraint name FK_itart_tareterenta.
                        builder.HasOne(a => a.tarete).WithMany(b => b.itarts).HasForeignKey(c => c.tareterentaID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_itart_tareterenta");
                        builder.HasOne(a => a.tariva).WithMany(b => b.itarts).HasForeignKey(c => c.tarivaID).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_tariva");
                        // The tercero link uses terceroID1 as its foreign key.
                        builder.HasOne(a => a.tercero).WithMany(b => b.itarts).HasForeignKey(c => c.terceroID1).OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_items_tercero");
                        // Indexes
            builder.HasIndex(x => x.articuloID).HasDatabaseName(@"IX_articulo_doc");
            // Supports loading or joining lines by document, the most direct use of the documentID
            // key.
            builder.HasIndex(x => x.documentID).HasDatabaseName(@"IX_documentID_FK");
            // Indexes the required variant key used by the relationship above.
            builder.HasIndex(x => x.articulobasevarianteID).HasDatabaseName(@"IX_itart_articulobasevarianteID");
            // In a composite index, column order matters: it serves filters on estado alone or on
            // estado plus fechaestado, but not on fechaestado alone.
            builder.HasIndex(x => new { x.estado, x.fechaestado }).HasDatabaseName(@"IX_itart_estado");
            builder.HasIndex(x => x.estadofactuprog).HasDatabaseName(@"IX_itart_estadofactuprog");
            // Supports range queries over modification times, such as lines changed after a given
            // moment.
            builder.HasIndex(x => x.fechamodificacion).HasDatabaseName(@"IX_itart_fechamodificacion");
            builder.HasIndex(x => x.origenreajustecosto).HasDatabaseName(@"IX_itart_origenreajustecosto");
            builder.HasIndex(x => x.tarivaID).HasDatabaseName(@"IX_itart_tarivaID");
            // Index on the nullable itartrID column; NULL values are included in the index like
            // any other value.
            builder.HasIndex(x => x.itartrID).HasDatabaseName( @"IX_itartrID");
            
            // Runs after every mapping above, so any configuration it applies to the same
            // property, relationship or index replaces what was set here.
            this.InitializePartial(builder);
        }
        /// <summary>
        /// A partial method declared without a body; under C# rules the call above does nothing
        /// when no implementation of it exists.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<itart> builder);
    }
}
