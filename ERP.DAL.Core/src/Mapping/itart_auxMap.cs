/*
 * Maps the itart_aux entity onto the dbo.itart_aux SQL Server table for Entity Framework Core: its
 * key, the SQL type, length and nullability of each column, the relationships to parent entities
 * and one named index. EF Core calls Configure once for the entity when it builds the model; the
 * resulting metadata drives queries, SaveChanges and any migrations generated from the model.
 * Nothing here runs per row or keeps state after configuration.
 */
namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using Microsoft.EntityFrameworkCore.Infrastructure;


    public class itart_auxMap : IEntityTypeConfiguration<itart_aux>
    {
        /// <summary>
        /// Each chained call below adds metadata to the entity type, so the statements can be
        /// reordered freely; only the calls inside one chain depend on the builder type the
        /// previous call returns.
        /// </summary>
        public void Configure(EntityTypeBuilder<itart_aux> builder) 
        {
			// HasKey returns a key builder, so HasName and IsClustered apply to the primary key
			// constraint rather than the table. The constraint is named PK_items_aux, not after
			// the table, and migrations create it with that name.
			builder.ToTable("itart_aux", "dbo")
		        .HasKey(x => x.id)
				.HasName("PK_items_aux").IsClustered();
            // Identity seed 1, increment 1: the first inserted row gets 1, the next 2, and so on.
            // ValueGeneratedOnAdd makes EF Core omit a default id on insert and read the generated
            // value back into the entity.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);
            // Required foreign key to documento_aux (configured further down) and the column
            // covered by the IX_itart_aux_documentID index.
            builder.Property(x => x.documentID)
                .HasColumnName(@"documentID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.orden)
                .HasColumnName(@"orden")
                .HasColumnType("int")
                .IsRequired();
            // Nullable string foreign key to articulo. HasMaxLength repeats the 35 from the column
            // type so the model metadata and the column agree.
            builder.Property(x => x.articuloID)
                .HasColumnName(@"articuloID")
                .HasColumnType("nvarchar(35)")
                .IsRequired(false)
                .HasMaxLength(35);
            builder.Property(x => x.detalle)
                .HasColumnName(@"detalle")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);
            builder.Property(x => x.presentacion)
                .HasColumnName(@"presentacion")
                .HasColumnType("nvarchar(60)")
                .IsRequired(false)
                .HasMaxLength(60);
            // numeric(15,4) allows up to 11 digits before the decimal point and 4 after.
            builder.Property(x => x.cantidadpres)
                .HasColumnName(@"cantidadpres")
                .HasColumnType("numeric(15,4)")
                .IsRequired();
            builder.Property(x => x.factorpres)
                .HasColumnName(@"factorpres")
                .HasColumnType("int")
                .IsRequired();
            // Unlike its neighbours, this column is store-generated on both insert and update. EF
            // Core leaves it out of INSERT and UPDATE statements and reloads it after saving, so a
            // value assigned in code is not written to the database.
            builder.Property(x => x.cantidad)
                .HasColumnName(@"cantidad")
                .HasColumnType("numeric(15,4)")
                .IsRequired(false)
                .ValueGeneratedOnAddOrUpdate();
            // Weight is stored with three decimals, so up to 12 integer digits.
            builder.Property(x => x.peso)
                .HasColumnName(@"peso")
                .HasColumnType("numeric(15,3)")
                .IsRequired();
            // The monetary columns from here through vriva use numeric(15,2): two decimals and up
            // to 13 integer digits.
            builder.Property(x => x.vrcosto)
                .HasColumnName(@"vrcosto")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vrprecio)
                .HasColumnName(@"vrprecio")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vrunit)
                .HasColumnName(@"vrunit")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vrtotal)
                .HasColumnName(@"vrtotal")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vrcostototal)
                .HasColumnName(@"vrcostototal")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vriva)
                .HasColumnName(@"vriva")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            // numeric(8,2) caps the value at 999999.99, six integer digits. The same type is used
            // for the pdto percentage columns below.
            builder.Property(x => x.piva)
                .HasColumnName(@"piva")
                .HasColumnType("numeric(8,2)")
                .IsRequired();
            // vrico and vricouni keep four decimals, while the other value columns keep two.
            builder.Property(x => x.vrico)
                .HasColumnName(@"vrico")
                .HasColumnType("numeric(15,4)")
                .IsRequired();
            builder.Property(x => x.vricouni)
                .HasColumnName(@"vricouni")
                .HasColumnType("numeric(15,4)")
                .IsRequired();
            builder.Property(x => x.vrreteiva)
                .HasColumnName(@"vrreteiva")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.vrdto)
                .HasColumnName(@"vrdto")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.pdto)
                .HasColumnName(@"pdto")
                .HasColumnType("numeric(8,2)")
                .IsRequired();
            builder.Property(x => x.pdto1)
                .HasColumnName(@"pdto1")
                .HasColumnType("numeric(8,2)")
                .IsRequired();
            builder.Property(x => x.pdto2)
                .HasColumnName(@"pdto2")
                .HasColumnType("numeric(8,2)")
                .IsRequired();
            builder.Property(x => x.pdto3)
                .HasColumnName(@"pdto3")
                .HasColumnType("numeric(8,2)")
                .IsRequired();
            // pdtoe is the only one of the pdto columns that may be null.
            builder.Property(x => x.pdtoe)
                .HasColumnName(@"pdtoe")
                .HasColumnType("numeric(8,2)")
                .IsRequired(false);
            // Nullable foreign key to tercero, wired to that navigation further down.
            builder.Property(x => x.terceroID1)
                .HasColumnName(@"terceroID1")
                .HasColumnType("nvarchar(20)")
                .IsRequired(false)
                .HasMaxLength(20);
            builder.Property(x => x.ccostoID)
                .HasColumnName(@"ccostoID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            builder.Property(x => x.tarivaID)
                .HasColumnName(@"tarivaID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            builder.Property(x => x.bodegaID)
                .HasColumnName(@"bodegaID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            builder.Property(x => x.vrvalor1)
                .HasColumnName(@"vrvalor1")
                .HasColumnType("numeric(15,2)")
                .IsRequired(false);
            builder.Property(x => x.vrvalor2)
                .HasColumnName(@"vrvalor2")
                .HasColumnType("numeric(15,2)")
                .IsRequired(false);
            builder.Property(x => x.ref1)
                .HasColumnName(@"ref1")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);
            builder.Property(x => x.ref2)
                .HasColumnName(@"ref2")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);
            builder.Property(x => x.ref3)
                .HasColumnName(@"ref3")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);
            // IsRowVersion makes this a concurrency token that the database generates. On update
            // or delete, EF Core adds the original value to the WHERE clause. If another writer
            // changed the row first, no row matches and SaveChanges throws
            // DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila)
                .HasColumnName(@"versionfila")
                .HasColumnType("timestamp(8)")
                .IsRequired()
                .HasMaxLength(8)
                .IsFixedLength()
                .IsRowVersion();
            // bit with IsRequired(false) gives a nullable boolean, so null is distinct from false.
            // The same holds for cruzado, especial and noaplicarpromos.
            builder.Property(x => x.otroscostos)
                .HasColumnName(@"otroscostos")
                .HasColumnType("bit")
                .IsRequired(false);
            builder.Property(x => x.listprecioID)
                .HasColumnName(@"listprecioID")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);
            builder.Property(x => x.cantidadsugerida)
                .HasColumnName(@"cantidadsugerida")
                .HasColumnType("numeric(15,4)")
                .IsRequired(false);
            // Nullable foreign key to cuenta. The navigation name differs from the column name,
            // and the link is made in the relationship block further down.
            builder.Property(x => x.ctasalidaID)
                .HasColumnName(@"ctasalidaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired(false)
                .HasMaxLength(15);
            builder.Property(x => x.cantcruza)
                .HasColumnName(@"cantcruza")
                .HasColumnType("numeric(15,4)")
                .IsRequired(false);
            builder.Property(x => x.cruzado)
                .HasColumnName(@"cruzado")
                .HasColumnType("bit")
                .IsRequired(false);
            builder.Property(x => x.especial)
                .HasColumnName(@"especial")
                .HasColumnType("bit")
                .IsRequired(false);
            builder.Property(x => x.promosaplicadas)
                .HasColumnName(@"promosaplicadas")
                .HasColumnType("nvarchar(100)")
                .IsRequired(false)
                .HasMaxLength(100);
            builder.Property(x => x.noaplicarpromos)
                .HasColumnName(@"noaplicarpromos")
                .HasColumnType("bit")
                .IsRequired(false);
            // areadatosID and empresaID are required int foreign keys, so every row must point to
            // an existing areadatos and empresa.
            builder.Property(x => x.areadatosID)
                .HasColumnName(@"areadatosID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.inventdimID)
                .HasColumnName(@"inventdimID")
                .HasColumnType("bigint")
                .IsRequired(false);
            // Required bigint foreign key backing the articulobase navigation.
            builder.Property(x => x.articulobasevarianteID)
                .HasColumnName(@"articulobasevarianteID")
                .HasColumnType("bigint")
                .IsRequired();
            // nvarchar(max) has no length cap, and no HasMaxLength is set.
            builder.Property(x => x.datosextra)
                .HasColumnName(@"datosextra")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);
			// Each relationship block links a navigation on itart_aux to a collection on the
			// parent and names the database constraint. ClientSetNull creates the constraint
			// without cascading. EF Core nulls the key only on dependents it is tracking, and the
			// database refuses to delete a parent that untracked rows still reference. Constraint
			// names mix the items_aux and itart_aux prefixes as written.
			builder
			    .HasOne(a => a.areadatos)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.areadatosID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_itart_aux_areadatos");
			// Optional relationship, because articuloID is nullable; rows without an article are
			// allowed.
			builder
			    .HasOne(a => a.articulo)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.articuloID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_articulo");
			// The navigation is articulobase, but the key column is articulobasevarianteID.
			builder
			    .HasOne(a => a.articulobase)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.articulobasevarianteID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_itart_aux_articulobasevariante");
			builder
			    .HasOne(a => a.bodega)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.bodegaID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_bodega");
			builder
			    .HasOne(a => a.ccosto)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.ccostoID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_ccosto");
			builder
			    .HasOne(a => a.cuenta)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.ctasalidaID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_cuenta_ctasalida");
			// The document relationship is required because documentID is a non-nullable int. Its
			// foreign key is also the indexed column below.
			builder
			    .HasOne(a => a.documento_aux)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.documentID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_document");
			builder
			    .HasOne(a => a.empresa)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.empresaID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_itart_aux_empresa");
			builder
			    .HasOne(a => a.listprecio)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.listprecioID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_listprecio");
			builder
			    .HasOne(a => a.tariva)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.tarivaID)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_tariva");
			// The tercero navigation uses the column named terceroID1.
			builder
			    .HasOne(a => a.tercero)
			    .WithMany(b => b.itart_aux)
			    .HasForeignKey(c => c.terceroID1)
			    .OnDelete(DeleteBehavior.ClientSetNull)
			    .HasConstraintName("FK_items_aux_tercero");
			// Non-unique index, since IsUnique is not called, so many items can share one
			// document. It supports loading a document's items by documentID and gives the index a
			// fixed name instead of a convention-generated one.
			builder
			    .HasIndex(x => x.documentID)
			    .HasName("IX_itart_aux_documentID");
		}

    }
}
