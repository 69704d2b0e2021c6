/*
 * Maps the bodega entity to the dbo.bodega SQL Server table for EF Core. It sets each property's
 * column type, length and nullability, adds a row-version concurrency column, and defines five
 * foreign keys. One of those keys points back at the same table, so bodegas form a parent–child
 * tree.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class bodegaMap : IEntityTypeConfiguration<bodega>
    {
        public void Configure(EntityTypeBuilder<bodega> builder)
        {
            builder.ToTable("bodega", "dbo");
            // The primary key is the six-character codigo string, with the constraint named
            // PK_bodega and created as the clustered index.
            builder.HasKey(x => x.codigo).HasName("PK_bodega").IsClustered();

            // ValueGeneratedNever means the database does not produce codigo, so each new bodega
            // must be given its code before saving, and two rows with the same code clash on the
            // key.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            builder.Property(x => x.bodegapadre).HasColumnName(@"bodegapadre").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.responsa).HasColumnName(@"responsa").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // The database sets versionfila on every insert and update, and EF adds it to the
            // WHERE clause of its updates and deletes. A row changed elsewhere since it was read
            // therefore makes SaveChanges throw a concurrency exception.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.inactiva).HasColumnName(@"inactiva").HasColumnType("bit").IsRequired();
            builder.Property(x => x.dptoID).HasColumnName(@"dptoID").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.usutraslada).HasColumnName(@"usutraslada").HasColumnType("nvarchar(1000)").IsRequired(false).HasMaxLength(1000);
            builder.Property(x => x.usurecibe).HasColumnName(@"usurecibe").HasColumnType("nvarchar(1000)").IsRequired(false).HasMaxLength(1000);
            builder.Property(x => x.direccion).HasColumnName(@"direccion").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);

            // Foreign keys
            builder.HasOne(a => a.areadatos).WithMany(b => b.bodegas).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_bodega_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            // Self-reference: bodegapadre holds the parent's codigo, bodega2 navigates to that
            // parent and bodegahijas lists the children, so a null value marks a top-level bodega.
            // ClientSetNull, here and on the other keys, adds no delete action in the database,
            // and EF nulls only the nullable keys of dependents it is tracking.
            builder.HasOne(a => a.bodega2).WithMany(b => b.bodegahijas).HasForeignKey(c => c.bodegapadre).HasConstraintName("FK_bodega_bodega").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.dpto).WithMany(b => b.bodegas).HasForeignKey(c => c.dptoID).HasConstraintName("FK_bodega_dpto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.bodegas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_bodega_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.bodegas).HasForeignKey(c => c.responsa).HasConstraintName("FK_bodega_tercero").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
