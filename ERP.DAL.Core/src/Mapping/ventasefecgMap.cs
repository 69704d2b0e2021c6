/*
 * Maps ventasefecg onto dbo.ventasefecg, keyed by vendedorID instead of a generated id, with
 * numeric cuota, venta and recaudos, int counters, and an empresaID that ties each row to an
 * empresa's ventasefecgs collection.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // ventasefecg
    public class ventasefecgMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.ventasefecg>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.ventasefecg> builder)
        {
            // Table & Column Mappings
            builder.ToTable("ventasefecg", "dbo");
            builder.HasKey(x => x.vendedorID).HasName("PK_ventasefecg").IsClustered();

            // The key is never generated, so the caller sets vendedorID before adding a row. A
            // second row with the same vendedorID clashes with the one already tracked or breaks
            // the primary key on save.
            builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15).ValueGeneratedNever();
            builder.Property(x => x.cuota).HasColumnName("cuota").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.venta).HasColumnName("venta").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.clientes).HasColumnName("clientes").HasColumnType("int").IsRequired();
            builder.Property(x => x.efectivos).HasColumnName("efectivos").HasColumnType("int").IsRequired();
            builder.Property(x => x.recaudos).HasColumnName("recaudos").HasColumnType("numeric(12,2)").IsRequired();
            // empresaID is not part of the key, so each vendedorID has a single row whatever its
            // empresa, and deleting an empresa is not cascaded here.
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.ventasefecgs).HasForeignKey(c => c.empresaID).HasConstraintName("FK_ventasefecg_empresa").OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.ClientSetNull);
        }
    }

}
