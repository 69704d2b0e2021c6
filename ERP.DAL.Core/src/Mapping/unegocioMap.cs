/*
 * Maps unegocio to the un schema for Entity Framework Core, with an identity int key, a required
 * name of up to 80 characters and a required empresaID. The empresaID links each row to one
 * empresa, which lists these rows in unegocios.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class unegocioMap : IEntityTypeConfiguration<unegocio>
    {
        public void Configure(EntityTypeBuilder<unegocio> builder)
        {
            builder.ToTable("unegocio", "un");
            builder.HasKey(x => x.id).HasName("PK_unegociom").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(80)").IsRequired().HasMaxLength(80);
            // The foreign key below uses ClientSetNull, so the database constraint itself takes no
            // cascade action when an empresa is deleted.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.unegocios).HasForeignKey(c => c.empresaID).HasConstraintName("FK_unegocio_empresa").OnDelete(DeleteBehavior.ClientSetNull); // FK_unegocio_empresa
         }
    }
}
