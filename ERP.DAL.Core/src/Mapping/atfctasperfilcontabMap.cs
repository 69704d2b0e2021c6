/*
 * Maps atfctasperfilcontab to dbo.atfctasperfilcontab. Each row is an accounting-profile entry
 * that assigns an account and its counter account to a transaction type, optionally narrowed to
 * one asset group, within a company. Configure sets the columns and the relationships to group,
 * profile, both accounts and company, and adds a uniqueness rule across profile, transaction type,
 * group and company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
namespace ERP.DAL.Core.Mapping
{
    public class atfctasperfilcontabMap : IEntityTypeConfiguration<atfctasperfilcontab>
    {
        public void Configure(EntityTypeBuilder<atfctasperfilcontab> builder)
        {
            builder.ToTable("atfctasperfilcontab", "dbo");
            builder.HasKey(x => x.id).HasName("PK_atfctasperfilcontab").IsClustered(true);
            // Identity key: EF omits id on insert and reads back the value generated from seed 1
            // and step 1.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.perfilcontabID).HasColumnName("perfilcontabID").HasColumnType("bigint").IsRequired();
            builder.Property(x => x.tipotransac).HasColumnName("tipotransac").HasColumnType("int").IsRequired();
            // Both account columns are required nvarchar(15) foreign keys. They must match the
            // length and type of the account key they reference.
            builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.cuentacontrapartidaID).HasColumnName("cuentacontrapartidaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.grupoactivoID).HasColumnName("grupoactivoID").HasColumnType("bigint").IsRequired(false);
            // grupoactivoID is nullable, so a row can apply to the profile without naming a
            // specific asset group.
            builder.HasOne(a => a.atfgrupoactivo)
            .WithMany(b => b.atfctasperfilcontab)
            .HasForeignKey(c => c.grupoactivoID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfctasperfilcontab_atfgrupoactivo");
            builder.HasOne(a => a.atfperfilcontab)
            .WithMany(b => b.atfctasperfilcontab)
            .HasForeignKey(c => c.perfilcontabID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfctasperfilcontab_atfperfilcontab");
            // The two account relationships each use their own navigation and their own inverse
            // collection. This lets EF keep cuentaID and cuentacontrapartidaID as separate
            // relationships instead of merging them.
            builder.HasOne(a => a.cuenta_cuentaID)
            .WithMany(b => b.atfctasperfilcontab_cuentaID)
            .HasForeignKey(c => c.cuentaID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfctasperfilcontab_cuenta");
            builder.HasOne(a => a.cuentacontrapartida)
            .WithMany(b => b.atfctasperfilcontab_cuentacontrapartidaID)
            .HasForeignKey(c => c.cuentacontrapartidaID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfctasperfilcontab_cuentacontrap");
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.atfctasperfilcontab)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_atfctasperfilcontab_empresa");
            // Only one account pair may exist per profile, transaction type, group and company.
            // Because grupoactivoID is nullable, the SQL Server provider by default filters this
            // unique index to rows where that column is not null.
            builder.HasIndex(x => new { x.perfilcontabID, x.tipotransac, x.grupoactivoID, x.empresaID }).IsUnique().HasName("IX_atfctasperfilcontab_tipotrancuentaID").IsUnique();
        }
    }
}
