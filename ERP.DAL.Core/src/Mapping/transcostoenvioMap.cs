/*
 * Maps the transcostoenvio entity onto dbo.transcostoenvio for Entity Framework Core, with an
 * identity key and four required columns. Each row is tied to a ciudad and an empresa through
 * named foreign keys. A unique index over city, value, unit and company keeps any one combination
 * of these four values from being stored twice.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class transcostoenvioMap : IEntityTypeConfiguration<transcostoenvio>
    {
        public void Configure(EntityTypeBuilder<transcostoenvio> builder)
        {
            builder.ToTable("transcostoenvio", "dbo");

            builder.HasKey(x => x.id).IsClustered().HasName("PK_transcostoenvio");
            builder.Property(x => x.id)
                .IsRequired()
                .HasColumnType("int").
                ValueGeneratedOnAdd().
                UseIdentityColumn(seed: 1, increment: 1).
                HasColumnName("id");

            builder.Property(x => x.ciudadID)
               .IsRequired()
               .HasMaxLength(8)
               .HasColumnType("nvarchar(8)")
               .HasColumnName("ciudadID");

            builder.Property(x => x.valor)
               .IsRequired()
               .HasColumnType("numeric(15,2)")
               .HasColumnName("valor");

            builder.Property(x => x.uomID)
               .IsRequired()
               .HasColumnType("int")
               .HasColumnName("uomID");

            builder.Property(x => x.empresaID)
               .IsRequired()
               .HasColumnType("int")
               .HasColumnName("empresaID");

            // ClientSetNull creates the database constraint with no delete action, so deleting a
            // ciudad does not cascade to these rows.
            builder.HasOne(a => a.ciudad)
               .WithMany(b => b.transcostoenvios)
               .HasForeignKey(c => c.ciudadID)
               .HasConstraintName("FK_transcostoenvio_ciudad")
               .OnDelete(DeleteBehavior.ClientSetNull);

            builder.HasOne(a => a.empresa)
               .WithMany(b => b.transcostoenvios)
               .HasForeignKey(c => c.empresaID)
               .HasConstraintName("FK_transcostoenvio_empresa")
               .OnDelete(DeleteBehavior.ClientSetNull);

            // Uniqueness covers all four columns together: two rows with the same ciudadID, uomID
            // and empresaID but valor 1500.00 and 2000.00 are both allowed, while repeating
            // 1500.00 for that same combination is rejected.
            builder.HasIndex(x => new { x.ciudadID, x.valor, x.uomID, x.empresaID }).IsUnique(true).HasName("IX_transcostoenvio_ciudadID");
        }
    }
}
