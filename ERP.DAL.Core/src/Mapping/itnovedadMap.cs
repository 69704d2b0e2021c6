/*
 * Maps itnovedad to the table th.itnovedad with an identity key, typed columns and three required
 * foreign keys to empresa, novedad and periodonomi. Each of those entities reaches its rows back
 * through an itnovedades collection. Configure only records metadata on the builder.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    public class itnovedadMap : IEntityTypeConfiguration<itnovedad>
    {
        public void Configure(EntityTypeBuilder<itnovedad> builder)
        {
            builder.ToTable("itnovedad", "th");

            // Primary Key
            builder.HasKey(x => x.id).IsClustered().HasName("PK_itnovedad") ;

            // Properties
            builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.novedadID).HasColumnType("int").HasColumnName("novedadID").IsRequired();
            builder.Property(x => x.periodonomiID).HasColumnType("int").HasColumnName("periodonomiID").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnType("date").HasColumnName("fechahasta").IsRequired(false);
            // valor allows at most 13 digits before the decimal point and keeps two after it.
            builder.Property(x => x.valor).HasColumnType("numeric(15,2)").HasColumnName("valor").IsRequired();
            // horas and dias both use numeric(7,4), so the largest value is 999.9999, and unlike
            // valor they accept null.
            builder.Property(x => x.horas).HasColumnType("numeric(7,4)").HasColumnName("horas").IsRequired(false);
            builder.Property(x => x.dias).HasColumnType("numeric(7,4)").HasColumnName("dias").IsRequired(false);
            builder.Property(x => x.esbase).HasColumnType("bit").HasColumnName("esbase").IsRequired();
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired();

            // Relationships
            builder.HasOne(a => a.empresa).WithMany(b => b.itnovedades).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnovedad_empresa");
            builder.HasOne(a => a.novedad).WithMany(b => b.itnovedades).HasForeignKey(c => c.novedadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnovedad_novedad");
            builder.HasOne(a => a.periodonomi).WithMany(b => b.itnovedades).HasForeignKey(c => c.periodonomiID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itnovedad_periodonomi");
            
        }
    }
}
