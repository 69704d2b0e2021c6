/*
 * Maps the retencionminima entity onto th.retencionminima. Each row pairs a lower bound desde and
 * an optional upper bound hasta with a required vrimpuesto amount, and ties the row to its
 * empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class retencionminimaMap : IEntityTypeConfiguration<retencionminima>
    {
        public void Configure(EntityTypeBuilder<retencionminima> builder)
        {
            builder.ToTable("retencionminima", "th");

            builder.HasKey(x => x.id).HasName("PK_retencionminima").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();



            // desde and hasta are numeric(7,2), so the bounds run up to 99999.99. hasta may be
            // NULL, which leaves a row with only a lower bound.
            builder.Property(x => x.desde)
                .HasColumnName("desde")
                .HasColumnType("numeric(7,2)")
                .IsRequired();

            builder.Property(x => x.hasta)
                .HasColumnName("hasta")
                .HasColumnType("numeric(7,2)")
                .IsRequired(false);

            builder.Property(x => x.vrimpuesto)
                .HasColumnName("vrimpuesto")
                .HasColumnType("numeric(15,2)")
                .IsRequired();


            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();


            // No unique index is declared, so a company can hold several rows with the same
            // bounds.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.retencionminimas)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_retencionminima_empresa");

            

        }
    }
}
