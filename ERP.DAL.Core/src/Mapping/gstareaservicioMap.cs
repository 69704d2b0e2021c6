/*
 * Maps service tasks to dbo.gstareaservicio with a caller-assigned id, a required company link,
 * and a code that is unique within each company.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gstareaservicioMap : IEntityTypeConfiguration<ERP.Entities.gstareaservicio>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.gstareaservicio> builder)
        {
            builder.ToTable("gstareaservicio", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_gstareaservicio");
			
			// Nothing generates this id. It must be set before insert and must not collide with an
			// existing row.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
			builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
			
			// The company link has no cascade action, so a company that still has tasks cannot be
			// deleted until those tasks are removed.
			builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => (System.Collections.Generic.IEnumerable<ERP.Entities.gstareaservicio>)b.gstareaservicios).HasForeignKey(c=> c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gstareaservicio_empresa");
			
			// Only company and code are indexed, so each code can appear once per company with no
			// further grouping.
			builder.HasIndex(x => new
				{
					x.empresaID, x.codigo
				}).HasName("IX_gstareaservicio_codigo")
				.IsUnique();
        }
    }
}
