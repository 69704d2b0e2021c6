/*
 * Maps cambiosapp to dbo.cambiosapp for EF Core, with an identity key, a required text column of
 * unbounded length and a required link to empresa.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class cambiosappMap : IEntityTypeConfiguration<cambiosapp>
    {
        public void Configure(EntityTypeBuilder<cambiosapp> builder)
        {
            // Table & column mapping
            builder.ToTable("cambiosapp", "dbo");
            builder.HasKey(x => x.id).HasName("PK_cambiosapp").IsClustered();
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            // The column is nvarchar(max) and has no HasMaxLength, so comentarios has no length
            // limit, but IsRequired rejects null.
            builder.Property(x => x.comentarios).HasColumnName(@"comentarios").HasColumnType("nvarchar(max)").IsRequired();
            // empresaID is the foreign key for the relationship below. Its ClientSetNull rule
            // creates no cascade in the database, so deleting an empresa does not delete these
            // rows.
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.cambiosapps).HasForeignKey(c => c.empresaID).HasConstraintName("FK_cambiosapp_empresa").OnDelete(DeleteBehavior.ClientSetNull);

        }
    }
}
