    /*
     * Maps the origencontacto entity to the crm.origencontacto table with an identity key, a
     * required 50-character origen text and a required link to empresa. oportunidadMap points to
     * this table through origencontactoID.
     */
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Metadata.Builders;
    using ERP.Entities;
    
    namespace ERP.DAL.Core.Mapping
    {
    	public class origencontactoMap : IEntityTypeConfiguration<origencontacto>
        {
            public void Configure(EntityTypeBuilder<origencontacto> builder)
            {
                // Table & Column Mappings
                builder.ToTable("origencontacto", "crm");
                // SQL Server's identity generates the key on insert, so new rows should leave id
                // unset.
                builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd()
    .UseIdentityColumn();
                // The source text is required and fits in nvarchar(50).
                builder.Property<string>(x => x.origen).HasColumnName("origen").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
                builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
    
                // Primary Key
                builder.HasKey(x => x.id).HasName("PK_origencontacto").IsClustered();
    
                // Relationships
                builder.HasOne(a => a.empresa).WithMany(b => b.origencontactos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_origencontacto_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            }
        }
    }
