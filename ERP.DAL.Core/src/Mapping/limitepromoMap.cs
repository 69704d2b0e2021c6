/*
 * Maps the limitepromo entity to dbo.limitepromo for Entity Framework Core. Besides the identity
 * key and quantity columns, it sets up audit fields, a row-version concurrency token, five foreign
 * keys and a unique index. The relationships through promocionID, vendedorID and articuloID are
 * optional because those columns allow NULL. Those through empresaID and articulobasevarianteID
 * are required. All five constraints are declared with NoAction, so deletes never cascade from the
 * referenced tables into this one.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class limitepromoMap : IEntityTypeConfiguration<limitepromo>
    {
        public void Configure(EntityTypeBuilder<limitepromo> builder) 
        {
            builder.ToTable("limitepromo", "dbo");

            // Primary Key
            builder.HasKey(x => x.id).HasName("PK_limitepromo")
                   .IsClustered();

            // Properties
            builder.Property(x => x.id)
                .IsRequired()
				.UseIdentityColumn()
				.HasColumnName(@"id")
				.HasColumnType("int");           

            builder.Property(x => x.promocionID)
                .IsRequired(false)
                .HasColumnName(@"promocionID")
                .HasColumnType("int");           

            builder.Property(x => x.vendedorID)
                .IsRequired(false)
                .HasColumnName(@"vendedorID")
                .HasColumnType("nvarchar(20)")
                .HasMaxLength(20);           

            // numeric(15,4) leaves 11 integer digits and 4 decimals, so 99999999999.9999 is the
            // largest storable cantidad; cantidadcumplida uses the same range.
            builder.Property(x => x.cantidad)
                .IsRequired()
                .HasColumnName(@"cantidad")
                .HasColumnType("numeric(15,4)");           

            builder.Property(x => x.cantidadcumplida)
                .IsRequired()
                .HasColumnName(@"cantidadcumplida")
                .HasColumnType("numeric(15,4)");           

            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName(@"empresaID")
                .HasColumnType("int");           

            builder.Property(x => x.activo)
                .IsRequired()
                .HasColumnName(@"activo")
                .HasColumnType("bit");           

            builder.Property(x => x.articuloID)
                .IsRequired(false)
                .HasColumnName(@"articuloID")
                .HasColumnType("nvarchar(35)")
                .HasMaxLength(35);           

            builder.Property(x => x.fechahora)
                .IsRequired()
                .HasColumnName(@"fechahora")
                .HasColumnType("datetime");           

            // As a row version, SQL Server writes this value on every insert and update, and EF
            // Core reads it back. EF Core adds it to the WHERE clause of updates and deletes, so
            // if another writer changed the row first, no row matches and SaveChanges throws
            // DbUpdateConcurrencyException. Code should not assign it.
            builder.Property(x => x.versionfila)
                .IsRequired()
                .HasColumnName(@"versionfila")
                .HasColumnType("timestamp(8)")
                .IsFixedLength(true)
                .HasMaxLength(8)
                .IsRowVersion();

            // Being required, articulobasevarianteID makes the articulobase relationship
            // mandatory: every row must point at an existing articulobase, and it is part of the
            // unique index.
            builder.Property(x => x.articulobasevarianteID)
                .IsRequired()
                .HasColumnName(@"articulobasevarianteID")
                .HasColumnType("bigint");           

            // The four audit columns are nullable and this mapping gives them no default or
            // generated value, so they hold whatever the saving code puts in them.
            builder.Property(x => x.creadopor)
                .IsRequired(false)
                .HasColumnName(@"creadopor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);           

            builder.Property(x => x.fcreo)
                .IsRequired(false)
                .HasColumnName(@"fcreo")
                .HasColumnType("datetime");           

            builder.Property(x => x.modifipor)
                .IsRequired(false)
                .HasColumnName(@"modifipor")
                .HasColumnType("nvarchar(25)")
                .HasMaxLength(25);           

            builder.Property(x => x.fupdate)
                .IsRequired(false)
                .HasColumnName(@"fupdate")
                .HasColumnType("datetime");           

            
            // Foreign keys
            builder.HasOne<articulo>(a => a.articulo)
				.WithMany(b => b.limitepromos)
				.HasForeignKey(c => c.articuloID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_limitepromo_articulo");
            // Each relationship pairs a reference navigation here with a limitepromos collection
            // on the principal entity. With NoAction the database constraint does no cascading, so
            // deleting a principal row that still has limitepromo rows referencing it in the
            // database is rejected.
            builder.HasOne<articulobase>(a => a.articulobase)
				.WithMany(b => b.limitepromos)
				.HasForeignKey(c => c.articulobasevarianteID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_limitepromo_articulobasevariante");
            builder.HasOne<empresa>(a => a.empresa)
				.WithMany(b => b.limitepromos)
				.HasForeignKey(c => c.empresaID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_limitepromo_empresa");
            builder.HasOne<promocion>(a => a.promocion)
				.WithMany(b => b.limitepromos)
				.HasForeignKey(c => c.promocionID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_limitepromo_promocion");
            // vendedorID is an nvarchar(20) key, so this link to tercero matches on a string value
            // rather than an integer.
            builder.HasOne<tercero>(a => a.tercero)
				.WithMany(b => b.limitepromos)
				.HasForeignKey(c => c.vendedorID)
				.OnDelete(DeleteBehavior.NoAction)
				.HasConstraintName("FK_limitepromo_tercero");

            // Only one row may exist per combination of promocionID, vendedorID, articuloID and
            // articulobasevarianteID. For example, after a row with 5, "V1", "A1", 10 is stored,
            // saving a second row with those same four values fails with a DbUpdateException from
            // the index violation.
            builder.HasIndex(x => new { x.promocionID, x.vendedorID, x.articuloID, x.articulobasevarianteID }, "IXU_limitepromo")
                   .IsUnique() ;

        }
    }
}
