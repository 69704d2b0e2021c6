/*
 * Maps extractob to dbo.extractob, a table of dated amounts with balances and two reconciliation
 * flags. It ties each row to three required parents: areadatos, cuenta and empresa. Each parent
 * exposes these rows through a collection named extractob. All three links use ClientSetNull, so
 * the database does not cascade a parent delete, and EF Core throws at SaveChanges when it tries
 * to null a required key on tracked rows.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class extractobMap : IEntityTypeConfiguration<extractob>
    {
        /// <summary>
        /// fecha, fdesde and fhasta are date columns, so any time of day in the DateTime values is
        /// dropped when stored.
        /// </summary>
        public void Configure(EntityTypeBuilder<extractob> builder)
        {
            // Primary Key
            builder.ToTable("extractob", "dbo");
            // movextracto, saldoext, salini and saldo are numeric(15,2), which allows up to 13
            // integer digits and two decimals. Any digits beyond the second decimal are lost when
            // a value is saved.
            builder.HasKey(x => x.id).HasName("PK_extractobx").IsClustered();

            // Properties
            // Column id
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn();

            // Column fecha
            builder.Property(x => x.fecha).HasColumnName(@"fecha").HasColumnType("date").IsRequired();

            // Column detalle
            builder.Property(x => x.detalle).HasColumnName(@"detalle").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);

            // Column movextracto
            builder.Property(x => x.movextracto).HasColumnName(@"movextracto").HasColumnType("numeric(15,2)").IsRequired();

            // Column fdesde
            builder.Property(x => x.fdesde).HasColumnName(@"fdesde").HasColumnType("date").IsRequired();

            // Column fhasta
            builder.Property(x => x.fhasta).HasColumnName(@"fhasta").HasColumnType("date").IsRequired();

            // Column cuentaID
            builder.Property(x => x.cuentaID).HasColumnName(@"cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);

            // Column saldoext
            builder.Property(x => x.saldoext).HasColumnName(@"saldoext").HasColumnType("numeric(15,2)").IsRequired();

            // Column salini
            builder.Property(x => x.salini).HasColumnName(@"salini").HasColumnType("numeric(15,2)").IsRequired();

            // Column saldo
            builder.Property(x => x.saldo).HasColumnName(@"saldo").HasColumnType("numeric(15,2)").IsRequired();

            // Column tipodocbID
            builder.Property(x => x.tipodocbID).HasColumnName(@"tipodocbID").HasColumnType("int").IsRequired(false);

            // Column numero
            builder.Property(x => x.numero).HasColumnName(@"numero").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);

            // Column concilia
            builder.Property(x => x.concilia).HasColumnName(@"concilia").HasColumnType("bit").IsRequired();

            // Column conciliap
            builder.Property(x => x.conciliap).HasColumnName(@"conciliap").HasColumnType("bit").IsRequired();

            // Column areadatosID
            builder.Property(x => x.areadatosID).HasColumnName(@"areadatosID").HasColumnType("int").IsRequired();

            // Column voucher
            builder.Property(x => x.voucher).HasColumnName(@"voucher").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // Column empresaID
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.areadatos)
                   .WithMany(b => b.extractob)
                   .HasForeignKey(c => c.areadatosID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_extractob_areadatos");

            // cuentaID is nvarchar(15) text, so this link joins on a text code. The key it points
            // to on cuenta must be a string of the same type for the model to build.
            builder.HasOne(a => a.cuenta)
                   .WithMany(b => b.extractob)
                   .HasForeignKey(c => c.cuentaID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_extractob_cuenta");

            // empresaID is required here as in the other links. An empresa delete therefore fails
            // while tracked extractob rows still refer to it, instead of removing them.
            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.extractob)
                   .HasForeignKey(c => c.empresaID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_extractob_empresa");
        }
    }
}
