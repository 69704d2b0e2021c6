/*
 * Maps campana to the crm.campana table as a one-to-one extension of crmentidad that shares
 * crmentidad's primary key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class campanaMap : IEntityTypeConfiguration<campana>
    {
        public void Configure(EntityTypeBuilder<campana> builder)
        {
            // Table & column mapping
            builder.ToTable("campana", "crm");
            builder.HasKey(x => x.id).HasName("PK_campana").IsClustered();
            // ValueGeneratedNever is needed because id is also the foreign key to crmentidad. The
            // application sets it to the id of an existing crmentidad; for example, campana 7
            // belongs to crmentidad 7.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.tipocampana).HasColumnName(@"tipocampana").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);

            // Foreign keys
            builder.HasOne(a => a.crmentidad).WithOne(b => b.campana).HasForeignKey<campana>(x => x.id).HasConstraintName("FK_campana_crmentidad").OnDelete(DeleteBehavior.ClientSetNull);

        }
    }
}
