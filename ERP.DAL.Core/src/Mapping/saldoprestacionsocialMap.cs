/*
 * Maps the saldoprestacionsocial entity to table th.saldoprestacionsocial, with a four-part
 * natural key, no database-generated values, and required links to a contrato and an empresa.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class saldoprestacionsocialMap : IEntityTypeConfiguration<saldoprestacionsocial>
    {
        public saldoprestacionsocialMap()
        {
        }

        public void Configure(EntityTypeBuilder<saldoprestacionsocial> builder)
        {
            // Table & Column Mappings
            builder.ToTable("saldoprestacionsocial", "th");
            // Key order sets the clustered index order: rows are sorted by fecha, then contratoID,
            // claseconcepto and empresaID, and a second row with all four values equal is
            // rejected.
            builder.HasKey(x => new { x.fecha, x.contratoID, x.claseconcepto, x.empresaID })
                .IsClustered().HasName("PK_saldoprestacionsocial");
            // ValueGeneratedNever on each key part means the caller must set the value before
            // insert; EF will not expect the database to supply it.
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.contratoID).HasColumnName("contratoID").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.claseconcepto).HasColumnName("claseconcepto").HasColumnType("varchar(2)").IsRequired().IsUnicode(false).HasMaxLength(2).ValueGeneratedNever();
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("decimal(15,6)").IsRequired();
            // numeric(28,13) keeps 15 digits before the point and 13 after, far finer than valor's
            // decimal(15,6), which allows 9 and 6.
            builder.Property(x => x.dias).HasColumnName("dias").HasColumnType("numeric(28,13)").IsRequired();
            builder.Property(x => x.diasfiscal).HasColumnName("diasfiscal").HasColumnType("numeric(28,13)").IsRequired();
            // Relationships
            builder.HasOne(a => a.contrato).WithMany(b => b.saldoprestacionsociales).HasForeignKey(c => c.contratoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldoprestacionsocial_contrato");
            builder.HasOne(a => a.empresa).WithMany(b => b.saldoprestacionsociales).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldoprestacionsocial_empresa");
        }
    }
}
