/*
 * Maps favrecurrplantilla to dbo.favrecurrplantilla with an identity id and a required nombre of
 * up to 200 characters. Its links to detail rows and schedule configurations are declared in the
 * dependent entities' maps, not here.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class favrecurrplantillaMap : IEntityTypeConfiguration<favrecurrplantilla>
    {
        public void Configure(EntityTypeBuilder<favrecurrplantilla> builder)
        {
            builder.ToTable("favrecurrplantilla", "dbo");
            builder.HasKey(x => x.id).HasName("PK_favrecurrplantilla").IsClustered();
                   
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1,1);
            builder.Property(x => x.nombre)
                .HasColumnName(@"nombre")
                .HasColumnType("nvarchar(200)")
                .IsRequired()
                .HasMaxLength(200);

            // The unique index makes SQL Server reject any insert or update that repeats an
            // existing nombre, so saving a duplicate raises an exception from SaveChanges.
            builder.HasIndex(x => x.nombre)
                .IsUnique(true)
                .HasDatabaseName(@"IX_favrecurrplantilla_nombre");
        
        }
    }
}
