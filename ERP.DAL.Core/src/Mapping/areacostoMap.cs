/*
 * Maps areacosto onto dbo.areacosto for Entity Framework Core: a short string codigo is the
 * clustered key, and each row carries a nombre and belongs to one empresa through
 * FK_areacosto_empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class areacostoMap : IEntityTypeConfiguration<areacosto>
    {
        public void Configure(EntityTypeBuilder<areacosto> builder)
        {
            // Primary Key
            builder.ToTable("areacosto", "dbo");
            // The key is codigo alone, and ValueGeneratedNever below means nothing assigns it, so
            // the caller must set a codigo of at most 6 characters before adding. Because the key
            // is codigo alone, two empresas cannot share one, and a repeated codigo collides on
            // the key when saved.
            builder.HasKey(x => x.codigo).HasName("PK_areacontable").IsClustered();

            // Properties
            builder.Property(x => x.codigo)
                .IsRequired()
                .ValueGeneratedNever()
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(6)")
                .HasMaxLength(6);

            builder.Property(x => x.nombre)
                .IsRequired()
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(30)")
                .HasMaxLength(30);

            builder.Property(x => x.empresaID)
                .IsRequired()
                .HasColumnName("empresaID")
                .HasColumnType("int");

            // Relationships
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.areacostos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_areacosto_empresa");
        }
    }
}
