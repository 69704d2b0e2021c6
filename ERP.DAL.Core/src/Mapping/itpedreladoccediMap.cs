/*
 * Maps itpedreladoccedi in dbo, which holds one row per itped. The primary key doubles as the
 * one-to-one foreign key to itped. The row can optionally point to one itordcompra, itcompra,
 * itremicompra, itremidesp and itdevolremidesp, and each of those entities sees these rows through
 * its own collection.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    public class itpedreladoccediMap : IEntityTypeConfiguration<itpedreladoccedi>
    {
        public void Configure(EntityTypeBuilder<itpedreladoccedi> builder)
        {
            builder.ToTable("itpedreladoccedi", "dbo");

            // Primary Key
            builder.HasKey(x => x.itpedID).IsClustered().HasName("PK_itpedreladoccedi") ;

            // Properties
            builder.Property(x => x.itpedID).HasColumnType("int").HasColumnName("itpedID").IsRequired().ValueGeneratedNever();
            // All five document references are nullable, so a row may carry any mix of them or
            // none at all.
            builder.Property(x => x.itordcompraID).HasColumnType("int").HasColumnName("itordcompraID").IsRequired(false);
            builder.Property(x => x.itcompraID).HasColumnType("int").HasColumnName("itcompraID").IsRequired(false);
            builder.Property(x => x.itremicompraID).HasColumnType("int").HasColumnName("itremicompraID").IsRequired(false);
            builder.Property(x => x.itremidespID).HasColumnType("int").HasColumnName("itremidespID").IsRequired(false);
            builder.Property(x => x.itdevolremidespID).HasColumnType("int").HasColumnName("itdevolremidespID").IsRequired(false);

            // Relationships
            builder.HasOne(a => a.itcompra).WithMany(b => b.itpedreladoccedis_itcompraID).HasForeignKey(c => c.itcompraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itcompra");
            builder.HasOne(a => a.itdevolremidesp).WithMany(b => b.itpedreladoccedis_itdevolremidespID).HasForeignKey(c => c.itdevolremidespID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itdevolremisiondespacho");
            builder.HasOne(a => a.itordcompra).WithMany(b => b.itpedreladoccedis_itordcompraID).HasForeignKey(c => c.itordcompraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itordencompra");
            // The generic HasForeignKey<itpedreladoccedi> marks this entity as the dependent side
            // of the one-to-one. Because the key is the foreign key, each itped has at most one
            // row here.
            builder.HasOne(a => a.itped).WithOne(b => b.itpedreladoccedi).HasForeignKey<itpedreladoccedi>(c => c.itpedID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itpedido");
            builder.HasOne(a => a.itremicompra).WithMany(b => b.itpedreladoccedis_itremicompraID).HasForeignKey(c => c.itremicompraID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itremisioncompra");
            builder.HasOne(a => a.itremidesp).WithMany(b => b.itpedreladoccedis_itremidespID).HasForeignKey(c => c.itremidespID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedreladoccedi_itremisiondespacho");
        }
    }
}
