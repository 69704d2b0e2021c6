/*
 * Maps the flujocheque entity onto the dbo.flujocheque table for Entity Framework Core. Each row
 * holds a state string and its date for one cheque, plus optional remarks, a return cause, a user,
 * an external number and a tercero, all within a company. There is no unique index, so any number
 * of rows may point at the same cheque.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class flujochequeMap : IEntityTypeConfiguration<flujocheque>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<flujocheque> builder)
        {
            builder.ToTable("flujocheque", "dbo");
            builder.HasKey(x => x.id)
                .HasName("PK_flujocheque")
                .IsClustered();
            builder.Property(x => x.id)
                .HasColumnName("id").HasColumnType("int").IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1L, 1);
            // The cheque's key is a uniqueidentifier, so chequeID is a Guid, not an int like the
            // other keys here.
            builder.Property(x => x.chequeID)
                .HasColumnName("chequeID").HasColumnType("uniqueidentifier").IsRequired();
            builder.Property(x => x.estado)
                .HasColumnName("estado").HasColumnType("nvarchar(30)").IsRequired()
                .HasMaxLength(30);
            builder.Property(x => x.fechaestado)
                .HasColumnName("fechaestado").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.observac)
                .HasColumnName("observac").HasColumnType("nvarchar(max)").IsRequired(false);
            // Nullable, so a row may have no return cause. The optional relationship to
            // chequecausaldev is built on this column.
            builder.Property(x => x.causaldevID)
                .HasColumnName("causaldevID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.logusuario)
                .HasColumnName("logusuario").HasColumnType("nvarchar(25)").IsRequired(false)
                .HasMaxLength(25);
            builder.Property(x => x.numexterno)
                .HasColumnName("numexterno").HasColumnType("nvarchar(30)").IsRequired(false)
                .HasMaxLength(30);
            builder.Property(x => x.terceroID)
                .HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired(false)
                .HasMaxLength(20);
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // The constraint does not cascade, so deleting a cheque with flujocheque rows must be
            // handled in application code.
            builder.HasOne(a => a.cheque)
                .WithMany(b => b.flujocheques)
                .HasForeignKey(c => c.chequeID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_flujocheque_cheque");
            builder.HasOne(a => a.chequecausaldev)
                .WithMany(b => b.flujocheques)
                .HasForeignKey(c => c.causaldevID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_flujocheque_chequecausaldev");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.flujocheques)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_flujocheque_empresa");
            // terceroID is nvarchar(20), matching the tercero key as clienteID does in
            // fideprograma.
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.flujocheques)
                .HasForeignKey(c => c.terceroID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_flujocheque_tercero");
        }
    }
}
