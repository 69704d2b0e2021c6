/*
 * Maps the atfitfactorconsumo entity onto dbo.atfitfactorconsumo, where each row stores a
 * fechahasta date with a cantidad and a factor for one atffactorconsumo and one empresa. Both
 * foreign keys are required, and a non-unique index supports lookups by factor, date and empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class atfitfactorconsumoMap : IEntityTypeConfiguration<atfitfactorconsumo>
    {
        public void Configure(EntityTypeBuilder<atfitfactorconsumo> builder)
        {
            builder.ToTable("atfitfactorconsumo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atfitfactorconsumo");
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.factorconsumoID).HasColumnName(@"factorconsumoID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.fechahasta).HasColumnName(@"fechahasta").HasColumnType("date").IsRequired();
            // numeric(15,4) keeps four decimal places and up to eleven integer digits, so a value
            // such as 1234.5678 fits but digits past the fourth decimal are not kept.
            builder.Property(x => x.cantidad).HasColumnName(@"cantidad").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.factor).HasColumnName(@"factor").HasColumnType("numeric(15,4)").IsRequired();
            builder.HasOne(a => a.atffactorconsumo).WithMany(b => b.atfitfactorconsumos).HasForeignKey(c => c.factorconsumoID).HasConstraintName("FK_atfitfactorconsumo_atffactorconsumo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.atfitfactorconsumos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_atfitfactorconsumo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // This index is not unique, so several rows may share the same factorconsumoID,
            // fechahasta and empresaID; placing factorconsumoID first favours queries that filter
            // on it.
            builder.HasIndex(x => new { x.factorconsumoID, x.fechahasta, x.empresaID }).HasName("IX_atfitfactorconsumo_factorID");

        }
        
    }
    }
