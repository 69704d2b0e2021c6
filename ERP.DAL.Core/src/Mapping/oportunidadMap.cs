    /*
     * Configures how Entity Framework Core maps the oportunidad entity onto the crm.oportunidad
     * table, setting column names, SQL types, required flags and lengths, then the clustered key
     * and five foreign-key relationships. Configure runs when EF Core builds the model and this
     * configuration is applied, and the migrations and queries for this entity follow the settings
     * chosen here.
     */
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    namespace ERP.DAL.Core.Mapping
    {
    	public class oportunidadMap : IEntityTypeConfiguration<oportunidad>
        {
            public void Configure(EntityTypeBuilder<oportunidad> builder)
            {
                // Table & Column Mappings
                builder.ToTable("oportunidad", "crm");
                // The key is never generated by the database, because it is also the foreign key
                // of the one-to-one link to crmentidad, so id must already hold the matching
                // crmentidad id before insert.
                builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedNever();
                builder.Property<string>(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
                builder.Property<int?>(x => x.campanaID).HasColumnName("campanaID").HasColumnType("int").IsRequired(false);
                builder.Property<int>(x => x.origencontactoID).HasColumnName("origencontactoID").HasColumnType("int").IsRequired();
                // numeric(12,2) keeps at most 10 digits before the point and 2 after, so
                // 9999999999.99 is the largest value that fits.
                builder.Property<decimal>(x => x.vrventa).HasColumnName("vrventa").HasColumnType("numeric(12,2)").IsRequired();
                builder.Property<string>(x => x.etapaventa).HasColumnName("etapaventa").HasColumnType("nvarchar(40)").IsRequired().HasMaxLength(40);
                builder.Property<int?>(x => x.causperdioportuID).HasColumnName("causperdioportuID").HasColumnType("int").IsRequired(false);
                // The SQL date type stores no time of day, so a time part set on festimacierre is
                // not kept in the column.
                builder.Property<DateTime>(x => x.festimacierre).HasColumnName("festimacierre").HasColumnType("date").IsRequired();
                builder.Property<string>(x => x.siguientepaso).HasColumnName("siguientepaso").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
                // The client key is text of up to 20 characters and points to tercero, unlike the
                // integer keys of the other relationships.
                builder.Property<string>(x => x.clienteID).HasColumnName("clienteID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
    
                // Primary Key
                builder.HasKey(x => x.id).HasName("PK_oportunidad").IsClustered();
    
                // Relationships
                builder.HasOne(a => a.campana).WithMany(b => b.oportunidades).HasForeignKey(c => c.campanaID).HasConstraintName("FK_oportunidad_campana").OnDelete(DeleteBehavior.ClientSetNull);
                // With ClientSetNull, deleting a cause of loss sets causperdioportuID to null only
                // on oportunidad rows tracked by the context, and the database itself does not
                // cascade.
                builder.HasOne(a => a.causperdioportu).WithMany(b => b.oportunidades).HasForeignKey(c => c.causperdioportuID).HasConstraintName("FK_oportunidad_causperdioportuni").OnDelete(DeleteBehavior.ClientSetNull);
                // This one-to-one link shares the primary key: oportunidad.id is also the foreign
                // key to crmentidad, and no delete behaviour is set here, so EF Core's default for
                // this relationship applies.
                builder.HasOne(a => a.crmentidad).WithOne(b => b.oportunidad).HasForeignKey<ERP.Entities.oportunidad>(c => c.id).HasConstraintName("FK_oportunidad_crmentidad");
                builder.HasOne(a => a.origencontacto).WithMany(b => b.oportunidades).HasForeignKey(c => c.origencontactoID).HasConstraintName("FK_oportunidad_origencontacto").OnDelete(DeleteBehavior.ClientSetNull);
                builder.HasOne(a => a.tercero).WithMany(b => b.oportunidades).HasForeignKey(c => c.clienteID).HasConstraintName("FK_oportunidad_tercero").OnDelete(DeleteBehavior.ClientSetNull);
            }
        }
    }
