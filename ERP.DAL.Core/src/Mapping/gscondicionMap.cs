/*
 * Maps the gscondicion entity to the dbo.gscondicion table for EF Core: a clustered bigint key, a
 * required code and name, a required link to empresa, and a code that is unique within each
 * company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gscondicionMap : IEntityTypeConfiguration<gscondicion>
    {
        public void Configure(EntityTypeBuilder<gscondicion> builder)
        {
            builder.ToTable("gscondicion", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gscondicion").IsClustered();

            // ValueGeneratedNever means EF neither asks the database for an id nor creates one, so
            // each new row needs its id set before SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").HasMaxLength(10).IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").HasMaxLength(60).IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.gscondiciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gscondicion_empresa"); ;

            builder.HasIndex(x => new { x.empresaID, x.codigo }).HasName("IX_gscondicion_codigo").IsUnique();

        }
    }
}
