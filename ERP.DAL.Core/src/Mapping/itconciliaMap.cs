/*
 * Maps the itconcilia entity onto dbo.itconcilia for Entity Framework Core. Each row links an
 * extracto to an itcontabID value, with required links to areadatos and empresa. A unique index
 * lets each itcontabID value appear at most once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class itconciliaMap: IEntityTypeConfiguration<itconcilia>
    {
        public void Configure(EntityTypeBuilder<itconcilia> builder)
        {
            builder.ToTable("itconcilia", "dbo");
            builder.HasKey(x => x.id).HasName("PK_itconcilia").IsClustered(true);
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired(true).UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.extractoID).HasColumnName("extractoID").HasColumnType("int").IsRequired(true);
            // itcontabID gets no relationship in this configuration, so EF treats it as a plain
            // int column and checks it only through the unique index.
            builder.Property(x => x.itcontabID).HasColumnName("itcontabID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
            builder.HasOne(a => a.areadatos).WithMany(b => b.itconcilias).HasForeignKey(c => c.areadatosID).HasConstraintName("FK_itconcilia_areadatos").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.itconcilias).HasForeignKey(c => c.empresaID).HasConstraintName("FK_itconcilia_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.extractob).WithMany(b => b.itconcilias).HasForeignKey(c => c.extractoID).HasConstraintName("FK_itconcilia_idextractoID").OnDelete(DeleteBehavior.ClientSetNull);
            // The unique index rejects a second row with the same itcontabID, even under a
            // different extracto, so saving such a row fails in the database.
            builder.HasIndex(x => x.itcontabID).IsUnique(true).HasName("IX_itconcilia");
        }
    }
}
