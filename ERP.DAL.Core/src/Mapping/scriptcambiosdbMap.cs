/*
 * Maps scriptcambiosdb to dbo.scriptcambiosdb: each row holds a SQL script of any length, an
 * integer database version and a required link to a licversionaplicacion row.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class scriptcambiosdbMap : IEntityTypeConfiguration<scriptcambiosdb>
    {
        public scriptcambiosdbMap()
        {
        }

        public void Configure(EntityTypeBuilder<scriptcambiosdb> builder)
        {
            // Table & Column Mappings
            builder.ToTable("scriptcambiosdb", "dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_scriptcambiosdb");
            // The id comes from an identity column starting at 1; callers leave it unset on
            // insert.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed:1,increment:1);
            builder.Property(x => x.versiondb).HasColumnName("versiondb").HasColumnType("int").IsRequired();
            // nvarchar(max) lifts the length limit on the script text; IsRequired makes NULL
            // invalid, though an empty string is still allowed.
            builder.Property(x => x.scriptsql).HasColumnName("scriptsql").HasColumnType("nvarchar(max)").IsRequired();
            builder.Property(x => x.versionaplicacionID).HasColumnName("versionaplicacionID").HasColumnType("int").IsRequired();
            // Relationships
            builder.HasOne(a => a.licversionaplicacion).WithMany(b => b.scriptcambiosdb).HasForeignKey(c => c.versionaplicacionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_scriptcambiosdb_licversionaplicacion");
        }
    }
}
