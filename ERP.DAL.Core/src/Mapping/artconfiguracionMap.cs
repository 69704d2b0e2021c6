/*
 * Maps artconfiguracion onto dbo.artconfiguracion in the same shape as artcolor: a bigint identity
 * key, a required empresaID linked to empresa, and a name of at most 10 characters.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class artconfiguracionMap : IEntityTypeConfiguration<artconfiguracion>
    {
        public void Configure(EntityTypeBuilder<artconfiguracion> builder)
        {
            builder.ToTable("artconfiguracion", "dbo");
      		builder.HasKey(x => x.id).IsClustered().HasName("PK_artconfiguracion");

			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);

			// Foreign keys

			builder.HasOne(a => a.empresa).WithMany(b => b.artconfiguraciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artconfiguracion_empresa");
 

            // This index is not unique, unlike the one on artcolor, so repeated names within one
            // company are accepted and the index only speeds lookups by name and company.
            builder.HasIndex(x => new { x.nombre, x.empresaID }).HasName("IX_artconfiguracion_nombre");
        }
    }
}
