/*
 * Maps the itcheque entity onto dbo.itcheque for Entity Framework Core: the identity key, the
 * required columns, and links to cheque, documento and empresa. Each row ties a cheque, keyed by
 * GUID, to a document, with a required position in orden.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class itchequeMap: IEntityTypeConfiguration<itcheque>
    {
        public void Configure(EntityTypeBuilder<itcheque> builder)
        {
            builder.ToTable("itcheque", "dbo");
            builder.HasKey(x => x.id).HasName("PK_itcheque").IsClustered(true);
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.orden).HasColumnName("orden").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.chequeID).HasColumnName("chequeID").HasColumnType("uniqueidentifier").IsRequired(true);
            builder.Property(x => x.estado).HasColumnName("estado").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
            builder.HasOne(a => a.cheque).WithMany(b => b.itcheques).HasForeignKey(c => c.chequeID).HasConstraintName("FK_itcheque_cheque").OnDelete(DeleteBehavior.ClientSetNull);
            // No OnDelete is set, so EF Core's default for a required key applies. That default is
            // Cascade: deleting a documento also deletes its itcheque rows, while the cheque and
            // empresa links use ClientSetNull.
            builder.HasOne(a => a.documento).WithMany(b => b.itcheques).HasForeignKey(c => c.documentID).HasConstraintName("FK_itcheque_documento");
            builder.HasOne(a => a.empresa).WithMany(b => b.itcheques).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itcheque_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
