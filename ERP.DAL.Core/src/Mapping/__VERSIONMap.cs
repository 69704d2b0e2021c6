/*
 * Maps the __VERSION entity to dbo.__VERSION, with a clustered identity id as its key. The
 * schemaversion, dateupdated, versionerp and isbeta columns are all required. A unique index on
 * schemaversion allows each schema version number to appear in only one row.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;
public class __VERSIONMap : IEntityTypeConfiguration<__VERSION>
{
    public void Configure(EntityTypeBuilder<__VERSION> builder)
    {
        builder.ToTable("__VERSION", "dbo");

        //Llave primaria
        builder.HasKey(x => x.id).HasName("PK___VERSION").IsClustered();

        //Campos
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();

        builder.Property(x => x.schemaversion)
               .HasColumnName("schemaversion")
               .HasColumnType("int")
               .IsRequired();

        builder.Property(x => x.dateupdated)
               .HasColumnName("dateupdated")
               .HasColumnType("datetime")
               .IsRequired();

        // Giving both nvarchar(30) and HasMaxLength(30) keeps the EF model and the column type at
        // the same 30-character limit.
        builder.Property(x => x.versionerp)
               .HasColumnName("versionerp")
               .HasColumnType("nvarchar(30)")
               .IsRequired()
               .HasMaxLength(30);

        // The bit column stores only 0 or 1, and it is never null.
        builder.Property(x => x.isbeta)
               .HasColumnName("isbeta")
               .HasColumnType("bit")
               .IsRequired();

        //Indices
        builder.HasIndex(x => x.schemaversion)
               .HasName("IX___VERSION_schemaversion")
               .IsUnique();
    }
}
