/*
 * Maps varformula to dbo.varformula under an identity key. Each row has a one-character tipo, a
 * nombre, a codigo, an unbounded expresion, an optional grupo and a required empresa link. Rows
 * are kept unique on codigo plus tipo.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping;

public class varformulaMap : IEntityTypeConfiguration<varformula>
{
    public void Configure(EntityTypeBuilder<varformula> builder)
    {
        builder.ToTable("varformula", "dbo");
        builder.HasKey(x => x.id).HasName("PK_varformulas").IsClustered();
        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        // Variable-length Unicode nvarchar(1), unlike the char(1) tipo in usuario, so it accepts
        // any single Unicode character.
        builder.Property(x => x.tipo).HasColumnName(@"tipo").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
        builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
        builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
        builder.Property(x => x.expresion).HasColumnName(@"expresion").HasColumnType("nvarchar(max)").IsRequired();
        builder.Property(x => x.grupo).HasColumnName(@"grupo").HasColumnType("nvarchar(80)").IsRequired(false).HasMaxLength(80);
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.HasOne(a => a.empresa).WithMany(b => b.varformulas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_varformula_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        // empresaID is not part of this index, so each codigo and tipo pair is unique across every
        // empresa. Two empresas cannot both define codigo "A1" with tipo "X", though "A1" under
        // two different tipo values is allowed.
        builder.HasIndex(x => new { x.codigo, x.tipo }).HasName("IX_varformulas").IsUnique();
    }
}
