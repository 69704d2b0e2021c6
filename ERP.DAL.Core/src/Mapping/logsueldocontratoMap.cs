/*
 * Maps logsueldocontrato onto a table in the th schema rather than dbo, pairing each salary column
 * with a nullable prior value. Only empresa is configured as a relationship. contratoID is a
 * required int with no foreign key declared here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logsueldocontratoMap : IEntityTypeConfiguration<logsueldocontrato>
    {
        public void Configure(EntityTypeBuilder<logsueldocontrato> builder)
        {
            builder.ToTable("logsueldocontrato", "th");
            builder.HasKey(x => x.id).HasName("PK_logsueldocontrato").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.contratoID).HasColumnName("contratoID").HasColumnType("int").IsRequired();
            // fecha is a date column, so any time part on the entity's value is not stored.
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired();
            // numeric(12,2) allows 10 integer digits and 2 decimals, up to 9999999999.99. The
            // _anterior columns may be null, but the current salaries are required.
            builder.Property(x => x.sueldobasico_anterior).HasColumnName("sueldobasico_anterior").HasColumnType("numeric(12,2)").IsRequired(false);
            builder.Property(x => x.sueldobasico).HasColumnName("sueldobasico").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.sueldointegral_anterior).HasColumnName("sueldointegral_anterior").HasColumnType("numeric(12,2)").IsRequired(false);
            builder.Property(x => x.sueldointegral).HasColumnName("sueldointegral").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // No cascade reaches the database. EF only clears the key on tracked dependents.
            builder.HasOne(a => a.empresa).WithMany(b => b.logsueldocontratos).HasConstraintName("FK_logsueldocontrato_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
