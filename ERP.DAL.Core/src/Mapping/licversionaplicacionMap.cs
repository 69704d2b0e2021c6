/*
 * Maps licversionaplicacion onto dbo.licversionaplicacion for EF Core. Each row stores an
 * aplicacion number and a four-part version, split into vmayor, vmenor, vrevision and
 * vcompilacion, as separate required int columns, plus a required link to one empresa. The empresa
 * reaches its rows through its licversionaplicaciones collection, and licrecursoversionaplicacion
 * rows refer to these ids.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licversionaplicacionMap : IEntityTypeConfiguration<licversionaplicacion>
    {
        public void Configure(EntityTypeBuilder<licversionaplicacion> builder)
        {
            builder.ToTable("licversionaplicacion", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licversionaplicacion").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.empresaID)
                .HasColumnName(@"empresaID")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.vmayor)
                .HasColumnName(@"vmayor")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.vmenor)
                .HasColumnName(@"vmenor")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.vrevision)
                .HasColumnName(@"vrevision")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.vcompilacion)
                .HasColumnName(@"vcompilacion")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.aplicacion)
                .HasColumnName(@"aplicacion")
                .HasColumnType("int")
                .IsRequired();

            // The empresa constraint does not cascade in the database, so an empresa with rows
            // here cannot be deleted until those rows are removed.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.licversionaplicaciones)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_licversionaplicacion_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // empresaID is not part of this index, so a version is unique across all empresas. For
            // example, (1, 2, 0, 7, 3) stored for empresaID 5 blocks the same values for empresaID
            // 6. In the index, vcompilacion comes before vrevision. Lookups by aplicacion, or by
            // aplicacion and vmayor, can use the index's leading columns.
            builder.HasIndex(x => new { x.aplicacion, x.vmayor, x.vmenor, x.vcompilacion, x.vrevision }).HasName("IXU_licversionaplicacion").IsUnique();
        }
    }
}
