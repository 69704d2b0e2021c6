/*
 * Maps procenegocio in the gd schema, not dbo, for Entity Framework Core. Each row has an identity
 * id, a two-character codigo, a name and a required link to empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class procenegocioMap : IEntityTypeConfiguration<procenegocio>
    {
        public void Configure(EntityTypeBuilder<procenegocio> builder)
        {
            builder.ToTable("procenegocio", "gd");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_procenegocio");
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(2)").IsRequired().HasMaxLength(2);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // Deleting an empresa does not cascade to its procenegocio rows.
            builder.HasOne(a => a.empresa).WithMany(b => b.procenegocios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_procenegocio_empresa");


            // The unique index covers codigo alone and leaves out empresaID, so a code such as A1
            // can exist only once across all companies.
            builder.HasIndex(x => x.codigo).HasName("IX_procenegocio_codigo").IsUnique();

        }
    }
}
