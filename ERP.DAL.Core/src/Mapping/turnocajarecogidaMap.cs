/*
 * Maps turnocajarecogida rows in the dbo schema for Entity Framework Core, each holding an amount
 * and a datetime tied to one turnocaja row through turnocajaID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class turnocajarecogidaMap : IEntityTypeConfiguration<turnocajarecogida>
    {
        public void Configure(EntityTypeBuilder<turnocajarecogida> builder)
        {
            builder.ToTable("turnocajarecogida", "dbo");
            builder.HasKey(x => x.id).HasName("PK_turnocajarecogida").IsClustered();

            // ValueGeneratedNever means the application must set id before insert. An unset Guid
            // is Guid.Empty, so a second such row would clash on the primary key.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("uniqueidentifier").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.turnocajaID).HasColumnName(@"turnocajaID").HasColumnType("uniqueidentifier").IsRequired();
            // decimal(18,2) keeps up to 16 digits before the point and 2 after it.
            builder.Property(x => x.valor).HasColumnName(@"valor").HasColumnType("decimal(18,2)").IsRequired();
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("datetime").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.turnocaja).WithMany(b => b.turnocajarecogidas).HasForeignKey(c => c.turnocajaID).HasConstraintName("FK_turnocajarecogida_tunocaja").OnDelete(DeleteBehavior.ClientSetNull); // FK_turnocajarecogida_tunocaja
        }
    }
}
