/*
 * Maps causperdioportu to table causperdioportu in the crm schema, not dbo like the other maps
 * here. The table has an identity key, a required causa text of up to 50 characters and a required
 * empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class causperdioportuMap : IEntityTypeConfiguration<causperdioportu> {
    public void Configure(EntityTypeBuilder<causperdioportu> builder) {
        builder.ToTable("causperdioportu", "crm");
        builder.HasKey(x => x.id).HasName("PK_causperdioportu").IsClustered(true);

        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("int")
            .UseIdentityColumn(1, 1)
            .IsRequired(true)
            .ValueGeneratedOnAdd();
        builder.Property(x => x.causa)
            .HasColumnName("causa")
            .HasColumnType("nvarchar(50)")
            .IsRequired(true)
            .HasMaxLength(50);
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.causperdioportus)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_causperdioportu_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
        // The unique index covers causa alone, so the same text cannot be stored twice, even under
        // different empresaID values.
        builder.HasIndex(x => x.causa).HasName("IX_causperdioportu").IsUnique(true);
    }
}
