/*
 * Maps ventasefecasa onto dbo.ventasefecasa with an identity int key, required vendedorID and casa
 * strings, numeric cuota and venta, int counters, and an empresaID that links each row to an
 * empresa whose ventasefecasas collection holds it.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // ventasefecasa
    public class ventasefecasaMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.ventasefecasa>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.ventasefecasa> builder)
        {
            // Table & Column Mappings
            builder.ToTable("ventasefecasa", "dbo");
            builder.HasKey(x => x.id).HasName("PK_ventasefecasa").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            // vendedorID is limited to 12 characters here, against 15 in ventasefecg and 22 in
            // ventasDw, so an identifier that fits those tables can be too long for this one.
            builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(12)").IsRequired().HasMaxLength(12);
            builder.Property(x => x.casa).HasColumnName("casa").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
            // numeric(12,2) allows ten digits before the point and two after, up to 9999999999.99,
            // and venta has the same limits.
            builder.Property(x => x.cuota).HasColumnName("cuota").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.venta).HasColumnName("venta").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.clientes).HasColumnName("clientes").HasColumnType("int").IsRequired();
            builder.Property(x => x.efectivos).HasColumnName("efectivos").HasColumnType("int").IsRequired();
            // empresaID is the foreign key of the relationship configured below, and EF does not
            // cascade the deletion of an empresa to these rows.
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.grupoID).HasColumnName("grupoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.ventasefecasas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_ventasefecasa_empresa").OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.ClientSetNull);
        }
    }

}
