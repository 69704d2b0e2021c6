/*
 * Maps the infocontacto entity onto the dbo.infocontacto table for EF Core, fixing column names
 * and SQL types, a clustered identity key and a foreign key to dircontactbase. EF Core calls
 * Configure while it builds the model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class infocontactoMap : IEntityTypeConfiguration<infocontacto>
    {
        public void Configure(EntityTypeBuilder<infocontacto> builder)
        {
            builder.ToTable("infocontacto", "dbo");
            builder.HasKey(x => x.id).HasName("PK_infocontacto").IsClustered();
            // Identity seed 1 and step 1 mean the database numbers rows 1, 2, 3 and so on, so EF
            // Core leaves id out of inserts.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired(true).ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.dircontactbaseID).HasColumnName("dircontactbaseID").HasColumnType("bigint").IsRequired(true);
            builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(60)").HasMaxLength(60).IsRequired(true);
            // datocontacto is the only column here allowed to be null.
            builder.Property(x => x.datocontacto).HasColumnName("datocontacto").HasColumnType("nvarchar(255)").HasMaxLength(255).IsRequired(false);
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("int").IsRequired(true);
            builder.Property(x => x.esprincipal).HasColumnName("esprincipal").HasColumnType("bit").IsRequired(true);

            // ClientSetNull gives the database constraint no cascade action, so the server does
            // not delete these rows along with their dircontactbase.
            builder.HasOne(a => a.dircontactbase)
             .WithMany(b => b.infocontactos)
             .HasForeignKey(c => c.dircontactbaseID)
             .HasConstraintName("FK_infocontacto_dircontactbase")
             .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
