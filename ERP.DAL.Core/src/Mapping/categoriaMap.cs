/*
 * Maps the categoria entity to table dbo.categoria for Entity Framework Core, giving each property
 * its column name, SQL type, length and nullability. Each category belongs to one empresa through
 * a required empresaID foreign key.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class categoriaMap : IEntityTypeConfiguration<categoria> {
    public void Configure(EntityTypeBuilder<categoria> builder) {
        builder.ToTable("categoria", "dbo");
        builder.HasKey(x => x.id).HasName("PK_categoria").IsClustered(true);

        // The database assigns id as an identity that starts at 1 and rises by 1, so inserts leave
        // it unset and EF reads the generated value back.
        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("int")
            .UseIdentityColumn(1, 1)
            .IsRequired(true)
            .ValueGeneratedOnAdd();
        builder.Property(x => x.codigo)
            .HasColumnName("codigo")
            .HasColumnType("nvarchar(10)")
            .IsRequired(false)
            .HasMaxLength(10);
        builder.Property(x => x.nombre)
            .HasColumnName("nombre")
            .HasColumnType("nvarchar(50)")
            .IsRequired(true)
            .HasMaxLength(50);
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.categorias)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_categoria_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
    }
}
