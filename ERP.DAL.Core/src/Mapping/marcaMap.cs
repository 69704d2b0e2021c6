/*
 * Maps marca to dbo.marca with a caller-supplied string key, a row version for optimistic
 * concurrency, and nullable audit columns. It also sets two foreign keys: a required one to
 * empresa and an optional one through marcapadreID. EF Core runs Configure while building the
 * model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class marcaMap : IEntityTypeConfiguration<marca>
    {

        public void Configure(EntityTypeBuilder<marca> builder)
        {
            builder.ToTable("marca", "dbo")
           .HasKey(x => x.codigo).HasName("PK_marca").IsClustered(true);
            // ValueGeneratedNever means EF never creates codigo, so each new marca needs a unique
            // code of at most 8 characters set before saving.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(8)").IsRequired().HasMaxLength(8).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.observacion).HasColumnName(@"observacion").HasColumnType("ntext").IsRequired(false);
            // SQL Server fills versionfila on every insert and update. EF sends the loaded value
            // in the WHERE clause of updates and deletes, so if another save changed the row
            // first, DbUpdateConcurrencyException is raised.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength(true).HasMaxLength(8).IsRowVersion();
            builder.Property(x => x.creadopor).HasColumnName(@"creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName(@"fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName(@"modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName(@"fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // marcapadreID has the same nvarchar(8) type as codigo and may be null, so a marca
            // need not have a parent.
            builder.Property(x => x.marcapadreID).HasColumnName(@"marcapadreID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.HasOne(a => a.empresa).WithMany(b => b.marcas).HasConstraintName("FK_marca_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            // Without cascade, deleting the referenced parent does not remove the marca rows that
            // point at it.
            builder.HasOne(a => a.marcapadre).WithMany(b => b.marcas).HasConstraintName("FK_marca_marcapadre").HasForeignKey(c => c.marcapadreID).OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
