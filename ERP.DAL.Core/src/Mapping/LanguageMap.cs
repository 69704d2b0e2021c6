/*
 * Maps the Language entity to table reg.Language for EF Core, which calls Configure while building
 * its model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    public class LanguageMap : IEntityTypeConfiguration<Language>
    {
        public void Configure(EntityTypeBuilder<Language> builder)
        {
            builder.ToTable("Language", "reg");

            builder
                .HasKey(x => x.Id)
                .HasName("PK_Language")
                .IsClustered();

            // With no value generation, callers must set a unique Id before saving.
            builder.Property(x => x.Id)
                .HasColumnName("Id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedNever();

            builder.Property(x => x.Name)
                .HasColumnName("Name")
                .HasColumnType("nvarchar(100)")
                .IsRequired()
                .HasMaxLength(100);

            // The column type and max length both say 2; change them together.
            builder.Property(x => x.CodeISO6391)
                .HasColumnName("CodeISO6391")
                .HasColumnType("nvarchar(2)")
                .IsRequired()
                .HasMaxLength(2);

            // The database generates this row version and EF checks it on save; if another writer
            // changed the row first, EF throws a concurrency exception.
            builder.Property(x => x.RowVersion)
                .HasColumnName("RowVersion")
                .HasColumnType("timestamp(8)")
                .HasMaxLength(8)
                .IsFixedLength()
                .IsRequired()
                .IsRowVersion();
        }
    }
}
