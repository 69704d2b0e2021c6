/*
 * Maps costeo_seguimiento to the costeo_seguimiento table in the dbo schema. Each row has an
 * identity key, an optional articuloID, a required fechadesde to fechahasta date range, the owning
 * empresa and two nullable log columns. It also gets an index on fechadesde and a required link to
 * empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class costeo_seguimientoMap : IEntityTypeConfiguration<costeo_seguimiento>
    {
        public void Configure(EntityTypeBuilder<costeo_seguimiento> builder)
        {
            // table
            builder.ToTable("costeo_seguimiento", "dbo");

            // PK
            builder
                .HasKey(x => x.id)
                .IsClustered()
                .HasName("PK_costeo_seguimiento");

            builder
                .Property(x => x.id)
                .UseIdentityColumn()
                .HasColumnType("int")
                .HasColumnName("id")
                .IsRequired();

            // articuloID is optional and no relationship is configured for it here. A row may
            // therefore have no article, and this mapping creates no foreign key that checks the
            // value against articulo.
            builder
                .Property(x => x.articuloID)
                .HasColumnType("nvarchar(35)")
                .HasColumnName("articuloID")
                .IsRequired(false)
                .HasMaxLength(35);

            // Both dates use the SQL date type, so any time part of the DateTime values is dropped
            // when stored. The IX_fechadesde index declared below supports range searches on the
            // start date.
            builder
                .Property(x => x.fechadesde)
                .HasColumnType("date")
                .HasColumnName("fechadesde")
                .IsRequired();

            builder
                .Property(x => x.fechahasta)
                .HasColumnType("date")
                .HasColumnName("fechahasta")
                .IsRequired();

            builder
                .Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName("empresaID")
                .IsRequired();

            // datetime has a narrower range and coarser precision than .NET DateTime, so stored
            // values may differ slightly from the ones assigned.
            builder
                .Property(x => x.logfecreo)
                .HasColumnType("datetime")
                .HasColumnName("logfecreo")
                .IsRequired(false);

            builder
                .Property(x => x.logusucreo)
                .HasColumnType("nvarchar(25)")
                .HasColumnName("logusucreo")
                .IsRequired(false)
                .HasMaxLength(25);

            // indexes
            builder
                .HasIndex(x => x.fechadesde)
                .HasName("IX_fechadesde");

            // foreign keys
            builder
                .HasOne(a => a.empresa)
                .WithMany(b => b.costeo_seguimientos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_costeo_seguimiento_empresa");

        }
    }
}
