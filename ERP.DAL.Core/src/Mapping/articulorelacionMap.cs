/*
 * Maps the articulorelacion entity onto dbo.articulorelacion for Entity Framework Core on SQL
 * Server. Each row links two article rows under a relation type and a company. Configure sets the
 * key, the column types and lengths, the four foreign keys and one composite index, and EF Core
 * runs it when this configuration is applied while the model is built.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class articulorelacionMap : IEntityTypeConfiguration<articulorelacion>
    {
        #region Configure
        public void Configure(EntityTypeBuilder<articulorelacion> builder)
        {
            builder.ToTable("articulorelacion", "dbo");
            builder.HasKey(x => x.id).HasName("PK_articulorelacion").IsClustered();

            // SQL Server identity column: the database assigns id on insert, so a new entity has
            // no id until SaveChanges reads the value back.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn().IsRequired().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.articulo1ID).HasColumnName("articulo1ID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.articulotiporelacionID).HasColumnName("articulotiporelacionID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.articulo2ID).HasColumnName("articulo2ID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);

            // The same article type is the target of two separate relationships, each with its own
            // inverse collection, so EF keeps the two ends apart; ClientSetNull puts no cascade on
            // the database constraint.
            builder.HasOne(a => a.articulo1).WithMany(b => b.articulorelaciones_articulo1ID).HasForeignKey(c => c.articulo1ID).HasConstraintName("FK_articulorelacion_articulo1").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.articulo2).WithMany(b => b.articulorelaciones_articulo2ID).HasForeignKey(c => c.articulo2ID).HasConstraintName("FK_articulorelacion_articulo2").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.articulotiporelacion).WithMany(b => b.articulorelaciones).HasForeignKey(c => c.articulotiporelacionID).HasConstraintName("FK_articulorelacion_articulotiporelacion").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.articulorelaciones).HasForeignKey(c => c.empresaID).HasConstraintName("FK_articulorelacion_empresa").OnDelete(DeleteBehavior.ClientSetNull);

            // The index is not unique, so it allows the same relation to be stored twice. Because
            // articulo1ID comes first, the index also serves lookups on articulo1ID alone.
            builder.HasIndex(x => new { x.articulo1ID, x.articulotiporelacionID, x.articulo2ID, x.empresaID }).HasName("IX_articulorelacion_articulo");
        }
        #endregion
    }
}
