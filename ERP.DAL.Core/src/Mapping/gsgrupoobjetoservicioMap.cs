/*
 * Configures how EF Core stores gsgrupoobjetoservicio in dbo.gsgrupoobjetoservicio: a clustered
 * bigint key that the application supplies, a required code, description and creation timestamp, a
 * required empresa reference, and uniqueness of code per company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gsgrupoobjetoservicioMap : IEntityTypeConfiguration<gsgrupoobjetoservicio>
    {
        public void Configure(EntityTypeBuilder<gsgrupoobjetoservicio> builder)
        {
            builder.ToTable("gsgrupoobjetoservicio", "dbo");
            builder.HasKey(x => x.id).HasName("PK_gsgrupoobjetoservicio").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").HasMaxLength(10).IsRequired();
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(60)").HasMaxLength(60).IsRequired();
            // The datetime column type is set explicitly, so values go into SQL Server datetime
            // with its coarser precision instead of EF's default datetime2; the column is NOT
            // NULL, so a creation time must be supplied.
            builder.Property(x => x.fechacreacion).HasColumnName("fechacreacion").HasColumnType("datetime").IsRequired();

            builder.HasOne(a => a.empresa).WithMany(b => b.gsgrupoobjetoservicios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gsgrupoobjetoservicio_empresa"); ;

            builder.HasIndex(x => new { x.empresaID, x.codigo }).HasName("IX_gsgrupoobjetoservicio_codigo").IsUnique();

        }
    }
}
