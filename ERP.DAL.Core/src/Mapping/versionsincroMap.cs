/*
 * Maps versionsincro onto dbo.versionsincro with an identity int key, a tabla name of up to 50
 * characters, an int numversion, a fechahora timestamp, and an empresaID that links each row to an
 * empresa's versionsincros collection.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // versionsincro
    public class versionsincroMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.versionsincro>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.versionsincro> builder)
        {
            // Table & Column Mappings
            builder.ToTable("versionsincro", "dbo");
            builder.HasKey(x => x.id).HasName("PK_versionsincro").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.tabla).HasColumnName("tabla").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.numversion).HasColumnName("numversion").HasColumnType("int").IsRequired();
            // SQL Server datetime rounds fractions of a second to steps of about 3 ms, so the
            // value read back can differ slightly from the DateTime that was saved.
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            // empresaID is the foreign key of the relationship below, and EF does not cascade the
            // deletion of an empresa to these rows.
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.versionsincros).HasForeignKey(c => c.empresaID).HasConstraintName("FK_versionsincro_empresa").OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.ClientSetNull);
        }
    }

}
