/*
 * Maps tarjetapuntocliente to dbo.tarjetapuntocliente, where each row ties a tarjeta to a client
 * and carries accumulated points and sales, optional expiry and recalculation dates and a
 * delivered flag. Entity Framework Core reads Configure while building its model. The row hangs
 * off three parents through many-to-one relationships: empresa by empresaID, tarjeta by tarjetaID
 * and tercero by clienteID.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping 
{
    public class tarjetapuntoclienteMap : IEntityTypeConfiguration<tarjetapuntocliente>
    {
        public void Configure(EntityTypeBuilder<tarjetapuntocliente> builder) 
        {
            builder.ToTable("tarjetapuntocliente", "dbo");
            builder.HasKey(x => x.id).HasName("PK_Tarjetapuntocliente").IsClustered();

            builder.Property(x => x.id).HasColumnType("int").HasColumnName(@"id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.tarjetaID).HasColumnType("int").HasColumnName(@"tarjetaID").IsRequired();
            // clienteID is text of up to 20 characters rather than an int; it is the foreign key
            // to tercero below, so its type has to match the key it points to on tercero.
            builder.Property(x => x.clienteID).HasColumnType("nvarchar(20)").HasColumnName(@"clienteID").IsRequired().HasMaxLength(20);
            builder.Property(x => x.puntosacumulados).HasColumnType("int").HasColumnName(@"puntosacumulados").IsRequired();
            // numeric(15,2) holds 13 digits before the point and 2 after, so the largest storable
            // total is 9999999999999.99.
            builder.Property(x => x.ventasacumuladas).HasColumnType("numeric(15,2)").HasColumnName(@"ventasacumuladas").IsRequired();
            builder.Property(x => x.caducidad).HasColumnType("datetime").HasColumnName(@"caducidad").IsRequired(false);
            builder.Property(x => x.fecharecalcula).HasColumnType("datetime").HasColumnName(@"fecharecalcula").IsRequired(false);
            builder.Property(x => x.entregada).HasColumnType("bit").HasColumnName(@"entregada").IsRequired();
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName(@"empresaID").IsRequired();


            // Foreign keys
            builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.tarjetapuntoclientes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetapuntocliente_empresa");
            builder.HasOne<ERP.Entities.tarjeta>(a => a.tarjeta).WithMany(b => b.tarjetapuntoclientes).HasForeignKey(c => c.tarjetaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetapuntocliente_tarjeta");
            builder.HasOne<ERP.Entities.tercero>(a => a.tercero).WithMany(b => b.tarjetapuntoclientes).HasForeignKey(c => c.clienteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetapuntocliente_tercero");
        }
    }
}
