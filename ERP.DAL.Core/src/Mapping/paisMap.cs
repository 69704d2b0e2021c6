    /*
     * Maps the pais entity to the dbo.pais table, keyed by a three-character text codigo, with a
     * rowversion column for optimistic concurrency, nullable audit columns and a required link to
     * empresa. A separate bigint id is not the key but has its own unique index.
     */
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    namespace ERP.DAL.Core.Mapping
    {
    	public class paisMap : IEntityTypeConfiguration<pais>
        {
            public void Configure(EntityTypeBuilder<pais> builder)
            {
                // Table & Column Mappings
                builder.ToTable("pais", "dbo");
                // The three-character codigo is the primary key, and the application supplies it
                // because it is never generated.
                builder.Property<string>(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(3)").IsRequired().HasMaxLength(3).ValueGeneratedNever();
                builder.Property<string>(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);
                // IsRowVersion makes versionfila a concurrency token that SQL Server updates on
                // each write. EF Core puts the original value in the WHERE clause of an UPDATE or
                // DELETE and throws DbUpdateConcurrencyException when no row matches.
                builder.Property<byte[]>(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion();
                builder.Property<string>(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
                builder.Property<DateTime?>(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
                builder.Property<string>(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
                builder.Property<DateTime?>(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
                builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
                // id is a required bigint that is not the primary key; the unique index IX_pais_id
                // below keeps it distinct across rows.
                builder.Property<long>(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired();
                // a3 and number are optional columns of at most three characters each.
                builder.Property<string>(x => x.a3).HasColumnName("a3").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
                builder.Property<string>(x => x.number).HasColumnName("number").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
    
                // Primary Key
                builder.HasKey(x => x.codigo).HasName("PK_pais").IsClustered();
    
                // Relationships
                builder.HasOne(a => a.empresa).WithMany(b => b.pais_empresaID).HasForeignKey(c => c.empresaID).HasConstraintName("FK_pais_empresa").OnDelete(DeleteBehavior.ClientSetNull);
    
                // Indexes
                builder.HasIndex(x => x.id).IsUnique().HasName("IX_pais_id");
            }
        }
    }
