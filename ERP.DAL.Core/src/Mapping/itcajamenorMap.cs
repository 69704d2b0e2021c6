/*
 * Maps the itcajamenor entity onto the dbo.itcajamenor table for Entity Framework Core. It sets
 * column names and SQL types, which columns may be null, an identity primary key and six foreign
 * keys to other entities. Configure gets the entity's builder when the model is built, so changes
 * here alter the expected schema and the generated SQL, not stored rows.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class itcajamenorMap: IEntityTypeConfiguration<itcajamenor>
    {
        public void Configure(EntityTypeBuilder<itcajamenor> builder)
        {
            builder.ToTable("itcajamenor", "dbo");
            builder.HasKey(x => x.id).HasName("PK_itcajamenor").IsClustered(true);
            // The server fills id from an identity column that starts at 1 and steps by 1, so new
            // entities are inserted without it and get it back after saving.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.cajamenorID).HasColumnName("cajamenorID").HasColumnType("int").IsRequired(true);
            // The key to concepto is a string of at most 3 characters, not an int, so it must
            // match the concepto key's type and length.
            builder.Property(x => x.conceptoID).HasColumnName("conceptoID").HasColumnType("nvarchar(3)").IsRequired(true).HasMaxLength(3);
            builder.Property(x => x.fecha).HasColumnName("fecha").HasColumnType("date").IsRequired(true);
            builder.Property(x => x.detalle).HasColumnName("detalle").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.proveedorID).HasColumnName("proveedorID").HasColumnType("nvarchar(20)").IsRequired(true).HasMaxLength(20);
            builder.Property(x => x.numexterno).HasColumnName("numexterno").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // decimal(12,2) keeps 12 digits, two of them after the point, so the largest amount is
            // 9999999999.99; vrbase and vrivanodesc have the same bound.
            builder.Property(x => x.valor).HasColumnName("valor").HasColumnType("decimal(12,2)").IsRequired(true);
            builder.Property(x => x.vrbase).HasColumnName("vrbase").HasColumnType("decimal(12,2)").IsRequired(true);
            builder.Property(x => x.vrivanodesc).HasColumnName("vrivanodesc").HasColumnType("decimal(12,2)").IsRequired(true);
            // ccostoID is the only optional foreign key in this table, so it is the only one that
            // ClientSetNull can really set to null on tracked rows.
            builder.Property(x => x.ccostoID).HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
            // ClientSetNull gives the database constraint no delete action, so deleting a
            // referenced row fails at the server while item rows still point to it. EF nulls the
            // key only on tracked dependents, which a required int key cannot hold.
            builder.HasOne(a => a.areadatos).WithMany(b => b.itcajamenores).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_itcajamenor_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.cajamenor).WithMany(b => b.itcajamenores).HasForeignKey(c => c.cajamenorID).HasConstraintName("FK_itcajamenor_cajamenor").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.ccosto).WithMany(b => b.itcajamenores).HasForeignKey(c => c.ccostoID).HasConstraintName("FK_itcajamenor_ccosto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.concepto).WithMany(b => b.itcajamenores).HasForeignKey(c => c.conceptoID).HasConstraintName("FK_itcajamenor_concepto").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.itcajamenores).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itcajamenor_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.itcajamenores).HasForeignKey(c => c.proveedorID).HasConstraintName("FK_itcajamenor_tercero").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
