/*
 * Maps codbar to dbo.codbar for EF Core: column types and lengths, an identity key, three
 * relationships and three indexes, all used by migrations and by the SQL sent on save.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class codbarMap : IEntityTypeConfiguration<codbar>
    {
        public void Configure(EntityTypeBuilder<codbar> builder)
        {
            builder.ToTable("codbar", "dbo");
            builder.HasKey(x => x.id).HasName("PK_codbar").IsClustered();

            // SQL Server assigns id on insert, so a new entity keeps 0 until SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.presentacionID).HasColumnName("presentacionID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.codbarra).HasColumnName("codbarra").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            // numeric(15,4) keeps four decimals and eleven integer digits, so 2.5 is stored as
            // 2.5000 and values of 100000000000 or more are rejected.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);

            // ClientSetNull adds no database cascade, and EF only clears the keys of tracked
            // dependents. Because articuloID and empresaID are required, their codbar rows must be
            // removed before the article or company is deleted.
            builder.HasOne(a => a.articulo).WithMany(b => b.codbares).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codbar_articulo");
            builder.HasOne(a => a.empresa).WithMany(b => b.codbares).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codbar_empresa");
            builder.HasOne(a => a.presentacion).WithMany(b => b.codbares).HasForeignKey(c => c.presentacionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_codbar_presentacion");
            builder.HasIndex(x => x.articuloID).HasName("IX_articulo");
            builder.HasIndex(x => new { x.articuloID, x.presentacionID, x.cantidad, x.codbarra }).HasName("IX_codbar").IsUnique();
            // codbarra alone is unique, so a code already in use fails on insert even for another
            // article, company or quantity.
            builder.HasIndex(x => x.codbarra).HasName("IX_codbar_codigobarras").IsUnique();
        }
    }
}
