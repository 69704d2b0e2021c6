using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Mapping Class formatodian
    /// </summary>
    public class formatodianMap : IEntityTypeConfiguration<formatodian>
    {
        /// <summary>
        /// Configures the entity of type <see cref="formatodian"/>.
        /// </summary>
        /// <param name="builder">The builder to be used to configure the entity type.</param>
        public void Configure(EntityTypeBuilder<formatodian> builder)
            {
            // Table & Column Mappings
            builder.ToTable("formatodian", "dbo");
        var id = builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        // codigo is limited to 4 characters and is required. This mapping sets no unique index on
        // it, so the same codigo may repeat, even within one empresa.
        var codigo = builder.Property<string>(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);
        var nombre = builder.Property<string>(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(150)").IsRequired().HasMaxLength(150);
        // With Restrict on the empresa relationship below, a company that still has report formats
        // cannot be deleted until they are removed.
        var empresaID = builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();


           // Primary Key 
           builder.HasKey(x => x.id).HasName("PK_formatodian").IsClustered(); // IMPORTANT: This table's primary key is defined as CLUSTERED

           // Relationships
        builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.formatodianes).HasForeignKey(c =>  c.empresaID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_formatodian_empresa");
        }
    }
}
