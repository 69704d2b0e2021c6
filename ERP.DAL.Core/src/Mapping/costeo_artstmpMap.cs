/*
 * Maps costeo_artstmp to the costeo_artstmp table in the dbo schema. Its primary key articuloid is
 * also the foreign key to articulo, which forms a one-to-one link where each articulo has at most
 * one row here. Every row also belongs to an empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class costeo_artstmpMap : IEntityTypeConfiguration<costeo_artstmp>
    {
        public void Configure(EntityTypeBuilder<costeo_artstmp> builder)
        {
            // table
            builder.ToTable("costeo_artstmp", "dbo");

            // PK
            builder
                .HasKey(x => x.articuloid)
                .IsClustered()
                .HasName("PK_costeo_artstmp");

            // ValueGeneratedNever means the caller must set articuloid before insert. It is not an
            // identity value, and it has to name an existing articulo.
            builder
                .Property(x => x.articuloid)
                .HasColumnType("nvarchar(35)")
                .HasColumnName("articuloid")
                .IsRequired()
                .HasMaxLength(35)
                .ValueGeneratedNever();

            builder
                .Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName("empresaID")
                .IsRequired();

            // foreign keys
            builder
                .HasOne(a => a.articulo)
                .WithOne(b => b.costeo_artstmp)
                .HasForeignKey<costeo_artstmp>(c => c.articuloid)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costeo_artstmp_articulo");

            // Both keys are required and ClientSetNull adds no cascade, so deleting an articulo or
            // empresa that still has a row here is rejected.
            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.costeo_artstmps)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costeo_artstmp_empresa");

        }
    }
}
