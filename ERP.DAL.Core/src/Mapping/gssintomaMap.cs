/*
 * Maps symptoms to dbo.gssintoma. Each symptom is tied to a company and a symptom area, and its
 * code is unique per company and area.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class gssintomaMap : IEntityTypeConfiguration<ERP.Entities.gssintoma>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.gssintoma> builder)
        {
            builder.ToTable("gssintoma", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_gssintoma");
			
			// ValueGeneratedNever means neither EF nor the database creates the id. Callers must
			// assign a distinct one before insert, or the primary key is violated.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedNever();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
			builder.Property(x => x.areasintomaID).HasColumnName("areasintomaID").HasColumnType("bigint").IsRequired();
			
			builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => (System.Collections.Generic.IEnumerable<ERP.Entities.gssintoma>)b.gssintomas).HasForeignKey(c=> c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gssintoma_empresa");
			// Both links are required and have no cascade action, so an area or company cannot be
			// deleted while symptoms reference it.
			builder.HasOne(a => a.gsareasintoma).WithMany(b => b.gssintomas).HasForeignKey(c => c.areasintomaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_gssintoma_gsareasintoma");
			
			// The area is part of the index, so code "S1" may repeat across different areas of the
			// same company.
			builder.HasIndex(x => new
				{
					x.empresaID, x.codigo, x.areasintomaID
				}).HasName("IX_gssintoma_codigo")
				.IsUnique();
        }
    }
}
