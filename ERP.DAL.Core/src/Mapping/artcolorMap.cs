/*
 * Maps artcolor onto dbo.artcolor with a bigint identity key, a required empresaID tied to
 * empresa, and a name of at most 10 characters that is kept unique within each company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class artcolorMap : IEntityTypeConfiguration<artcolor>
    {
        public void Configure(EntityTypeBuilder<artcolor> builder)
        {
            builder.ToTable("artcolor", "dbo");
      		builder.HasKey(x => x.id).IsClustered().HasName("PK_artcolor");

			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);

			// Foreign keys

			builder.HasOne(a => a.empresa).WithMany(b => b.artcolores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artcolor_empresa");
 

            // The index is unique over (nombre, empresaID): two companies may use the same colour
            // name, but saving the same name twice for one company fails.
            builder.HasIndex(x => new { x.nombre, x.empresaID }).HasName("IX_artcolor_nombre").IsUnique();
        }
    }
}
