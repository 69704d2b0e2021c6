    /*
     * Maps paramconfig to the dbo.paramconfig table, where each row stores an XML value under a
     * text id for an empresa. It also carries a rowversion for optimistic concurrency and nullable
     * audit columns.
     */
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    namespace ERP.DAL.Core.Mapping
    {
    	public class paramconfigMap : IEntityTypeConfiguration<paramconfig>
        {
            public void Configure(EntityTypeBuilder<paramconfig> builder)
            {
                // Table & Column Mappings
                builder.ToTable("paramconfig", "dbo");
                // The key is a caller-supplied name of up to 100 characters, so two parameters
                // with the same id cannot coexist, even under different empresaID values.
                builder.Property<string>(x => x.id).HasColumnName("id").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100).ValueGeneratedNever();
                // valor uses the SQL xml type and may be null, so SQL Server checks on write that
                // the text is well-formed XML.
                builder.Property<string>(x => x.valor).HasColumnName("valor").HasColumnType("xml").IsRequired(false);
                builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
                // versionfila is the concurrency token: an update whose original value no longer
                // matches the stored row fails with DbUpdateConcurrencyException.
                builder.Property<byte[]>(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
                // The audit columns creadopor, fcreo, modifipor and fupdate are all optional, and
                // this mapping sets none of them.
                builder.Property<string>(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
                builder.Property<DateTime?>(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
                builder.Property<string>(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
                builder.Property<DateTime?>(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
    
                // Primary Key
                builder.HasKey(x => x.id).HasName("PK_parametro").IsClustered();
    
                // Relationships
                builder.HasOne(a => a.empresa).WithMany(b => b.paramconfigs).HasForeignKey(c => c.empresaID).HasConstraintName("FK_paramconfig_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            }
        }
    }
