/*
 * Maps grupoter to dbo.grupoter, keyed by an eight-character codigo that the caller supplies. Each
 * row also holds a name, a free-text description, audit columns and a row version for optimistic
 * concurrency, and it belongs to one empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class grupoterMap : IEntityTypeConfiguration<grupoter>
    {
        public void Configure(EntityTypeBuilder<grupoter> builder)
        {
            builder.ToTable("grupoter", "dbo");
            builder.HasKey(x => x.codigo).HasName("PK_grupoter").IsClustered();

            // With ValueGeneratedNever, EF Core inserts the codigo exactly as set. Reusing a
            // codigo already in the table breaks the primary key and SaveChanges fails.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // The database changes this value on every insert and update. EF Core puts the value
            // it read into the WHERE clause of updates and deletes. If another writer changed the
            // row in the meantime, nothing matches and SaveChanges throws
            // DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
            // Nothing in this mapping fills the four audit columns, so they stay null unless the
            // saving code sets them.
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.grupoteres).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_grupoter_empresa");
        }
    }
}
