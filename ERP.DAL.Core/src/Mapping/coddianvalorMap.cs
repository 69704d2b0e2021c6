/*
 * Maps coddianvalor, which links one coddiancatalogonombrevalor entry to a conceptonomina row for
 * a company over a date range. All three foreign keys are required and use ClientSetNull, so rows
 * here must be removed before any of those principals is deleted.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class coddianvalorMap : IEntityTypeConfiguration<coddianvalor>
    {
        public void Configure(EntityTypeBuilder<coddianvalor> builder)
        {
            builder.ToTable("coddianvalor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_coddianvalor").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.coddiancatalogonombrevalorID).HasColumnName("coddiancatalogonombrevalorID").HasColumnType("int").IsRequired();
            // This foreign key is a string of at most three characters, not an int like the other
            // keys.
            builder.Property(x => x.conceptonominaID).HasColumnName("conceptonominaID").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechadesde).HasColumnName("fechadesde").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnName("fechahasta").HasColumnType("date").IsRequired();

            builder.HasOne(a => a.coddiancatalogonombrevalor).WithMany(b => b.coddianvalores).HasForeignKey(c => c.coddiancatalogonombrevalorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddianvalor_coddian");
            builder.HasOne(a => a.conceptonomina).WithMany(b => b.coddianvalores).HasForeignKey(c => c.conceptonominaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddianvalor_conceptonomina");
            builder.HasOne(a => a.empresa).WithMany(b => b.coddianvalores).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_coddianvalor_empresa");
            // One catalog entry can link to the same conceptonomina and company more than once
            // only with a different fechadesde or fechahasta. The database does not stop
            // overlapping ranges.
            builder.HasIndex(x => new { x.coddiancatalogonombrevalorID, x.conceptonominaID, x.empresaID, x.fechadesde, x.fechahasta }).HasName("IX_coddianvalor").IsUnique();
        }
    }
}
