/*
 * Maps the dircontactbase entity onto the dbo.dircontactbase table for Entity Framework Core as a
 * self-referencing tree, where each row may point to a parent row in the same table. Configure
 * sets the clustered identity key, the column types and lengths, and the parent-to-children
 * relationship.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class dircontactbaseMap : IEntityTypeConfiguration<dircontactbase>
    {
        public void Configure(EntityTypeBuilder<dircontactbase> builder)
        {
            builder.ToTable("dircontactbase", "dbo");
            builder.HasKey(x => x.id).HasName("PK_dircontactbase").IsClustered();
            // The database assigns ids starting at 1 and stepping by 1, so a new row's id is known
            // only after saving.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.dircontactbasepadreID).HasColumnName("dircontactbasepadreID").HasColumnType("bigint").IsRequired(false);
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.esdireccion).HasColumnName("esdireccion").HasColumnType("bit").IsRequired();
            builder.Property(x => x.fechacreacion).HasColumnName("fechacreacion").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired().HasMaxLength(25);
            builder.Property(x => x.fechamodifica).HasColumnName("fechamodifica").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.modificadopor).HasColumnName("modificadopor").HasColumnType("nvarchar(25)").IsRequired().HasMaxLength(25);

            // When a parent is deleted, ClientSetNull clears dircontactbasepadreID only on
            // children the context is tracking; the database does not cascade, so untracked
            // children still in the table make the delete fail.
            builder.HasOne(a => a.dircontactbasepadre).WithMany(b => b.dircontactbases).HasForeignKey(c => c.dircontactbasepadreID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dircontactbase_dircontactbasepadre");
        }
    }
}
