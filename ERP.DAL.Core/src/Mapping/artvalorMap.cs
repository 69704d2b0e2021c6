/*
 * Maps artvalor onto dbo.artvalor: an identity-keyed row that belongs to one company and carries
 * an int entidadderivada. The only relationship is many-to-one from each artvalor to its empresa,
 * which exposes these rows as artvalores.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using ERP.DAL.Core;

namespace ERP.DAL.Core.Mapping
{
    public class artvalorMap : IEntityTypeConfiguration<artvalor>
    {
        public void Configure(EntityTypeBuilder<artvalor> builder)
        {
            // Primary Key
            builder.ToTable("artvalor", "dbo").HasKey(x => x.id).HasName("PK_artvalor").IsClustered();

            // Properties
            builder.Property<int>(x => x.id)
                .IsRequired().HasColumnName("id").HasColumnType("int").UseIdentityColumn().ValueGeneratedOnAdd();

            // This is the foreign key of the empresa relationship below; ClientSetNull creates
            // that constraint with no cascade, so the database rejects deleting a company that
            // still has artvalor rows.
            builder.Property<int>(x => x.empresaID)
                .IsRequired().HasColumnName("empresaID").HasColumnType("int");

            builder.Property<int>(x => x.entidadderivada)
                .IsRequired().HasColumnName("entidadderivada").HasColumnType("int");

            // Table & Column Mappings
            builder.HasOne(a => a.empresa).WithMany(b => b.artvalores).HasForeignKey(c => new { c.empresaID }).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artvalor_empresaID");
        }
    }
}
