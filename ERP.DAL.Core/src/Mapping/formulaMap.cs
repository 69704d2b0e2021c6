/*
 * Maps formula entities to the formula table in the th schema, with column types, required flags
 * and lengths, the link to empresa and a unique index on codigo.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class formulaMap
        : IEntityTypeConfiguration<formula>
    {
        public void Configure(EntityTypeBuilder<formula> builder)
        {
            builder.ToTable("formula", "th");
            builder.HasKey(x => x.id).HasName("PK_formula").IsClustered();

            // id is an identity starting at 1 and rising by 1, so the database assigns the key
            // when the row is saved.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);
            // valoranual, redondespecial and redondeo are non-null columns, so every insert stores
            // a value for them, even false or 0.
            builder.Property(x => x.valoranual).HasColumnName(@"valoranual").HasColumnType("bit").IsRequired();
            builder.Property(x => x.redondeo).HasColumnName(@"redondeo").HasColumnType("int").IsRequired();
            builder.Property(x => x.grupo).HasColumnName(@"grupo").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            builder.Property(x => x.redondespecial).HasColumnName(@"redondespecial").HasColumnType("bit").IsRequired();
            builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.formulas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_formula_empresa");

            // The index covers codigo alone, not codigo with empresaID, so a codigo used by one
            // empresa cannot be reused by another.
            builder.HasIndex(x => x.codigo).HasName("IX_formula").IsUnique();
        }
    }
}
