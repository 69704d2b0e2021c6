/*
 * Maps the saldos entity to dbo.saldos with an identity key, amounts stored to two decimals, and
 * foreign keys to coddian, cuenta, empresa and tercero. Only cuentaID and terceroID are required;
 * every other column accepts NULL, so the matching entity properties must be nullable types for
 * IsRequired(false) to be accepted.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class saldosMap : IEntityTypeConfiguration<saldos>
    {
        public saldosMap()
        {
        }

        public void Configure(EntityTypeBuilder<saldos> builder)
        {
            // Table & Column Mappings
            builder.ToTable("saldos", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_saldos");
            // Identity seed 1, increment 1: the first inserted row gets id 1 and the next gets 2,
            // and EF reads the generated value back after SaveChanges.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(false);
            // cuentaID and terceroID are strings used as foreign keys, so the referenced cuenta
            // and tercero keys must be strings the values can match; values longer than 15 or 20
            // characters are rejected by SQL Server.
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            // numeric(15,2) allows 13 digits before the point and 2 after, so an amount like
            // 1234.567 is stored rounded to 1234.57.
            builder.Property(x => x.salant).HasColumnName("salant").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.debito).HasColumnName("debito").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.credito).HasColumnName("credito").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.saldo).HasColumnName("saldo").HasColumnType("numeric(15,2)").IsRequired(false);
            // base is a C# keyword, so the property is written with the @ prefix while the column
            // keeps the plain name.
            builder.Property(x => x.@base).HasColumnName("base").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.base2).HasColumnName("base2").HasColumnType("numeric(15,2)").IsRequired(false);
            builder.Property(x => x.esdescontable).HasColumnName("esdescontable").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.esnodescontable).HasColumnName("esnodescontable").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.coddianbaseID).HasColumnName("coddianbaseID").HasColumnType("int").IsRequired(false);
            // Relationships
            builder.HasOne(a => a.coddian).WithMany(b => b.saldos).HasForeignKey(c => c.coddianbaseID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldos_coddian");
            builder.HasOne(a => a.cuenta).WithMany(b => b.saldos).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldos_cuenta");
            builder.HasOne(a => a.empresa).WithMany(b => b.saldos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldos_empresa");
            builder.HasOne(a => a.tercero).WithMany(b => b.saldos).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_saldos_tercero");
        }
    }
}
