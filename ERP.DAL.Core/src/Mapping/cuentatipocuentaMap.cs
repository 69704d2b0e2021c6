/*
 * Maps cuentatipocuenta to dbo.cuentatipocuenta with an identity key, an idenum value tied to one
 * cuenta and one empresa, and a unique index over that triple. It also sets required links to both
 * parents, each with its own delete rule.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class cuentatipocuentaMap : IEntityTypeConfiguration<cuentatipocuenta>
    {
        public void Configure(EntityTypeBuilder<cuentatipocuenta> builder)
        {
            builder.ToTable("cuentatipocuenta", "dbo");
            builder.HasKey(x => x.id)
                .HasName("PK_cuentatipocuenta")
                .IsClustered();

            // SQL Server assigns id on insert as an identity column, and EF reads the new value
            // back after SaveChanges.
            builder.Property(x => x.id)
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired()
                .UseIdentityColumn()
                .ValueGeneratedOnAdd();
            // El SQL indica "IDENTITY(1,1) PRIMARY KEY" (identity: 1,1)

            builder.Property(x => x.idenum)
                .HasColumnName("idenum")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.cuentaID)
                .HasColumnName("cuentaID")
                .HasColumnType("nvarchar(15)")
                .IsRequired()
                .HasMaxLength(15);

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired(); // NOT NULL en SQL

            // An idenum can appear only once per cuenta and empresa. For example, adding (3,
            // "1105", 1) twice fails at this index, while (3, "1105", 2) is accepted.
            builder.HasIndex(x => new { x.idenum, x.cuentaID, x.empresaID })
                .IsUnique()
                .HasName("IXU_cuentatipocuenta_cuentaID");



            // No delete behavior is set and cuentaID is required, so EF's default cascade applies:
            // deleting a cuenta also deletes its rows here, unlike the empresa link below.
            builder.HasOne(a => a.cuenta)
                .WithMany(b => b.cuentatipocuentas)
                .HasForeignKey(c => c.cuentaID)
                .HasConstraintName("FK_cuentatipocuenta_cuenta");
          

            builder.HasOne(a => a.empresa)
                .WithMany(b => b.cuentatipocuentas)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_cuentatipocuenta_empresa");

        }
    }

}
