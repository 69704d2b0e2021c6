/*
 * Maps periodonomi rows in the th schema for Entity Framework Core. It sets the columns, an
 * identity key and the links to empresa and periocidadnomina, then passes the builder to a partial
 * hook. The hook runs after every column is declared, so any setting it applies to fupdate is the
 * one that holds.
 */
using ERP.Entities;
using ERP.Entities.Mobile;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    // periodonomi
    public partial class periodonomiMap : IEntityTypeConfiguration<periodonomi>
    {
        public void Configure(EntityTypeBuilder<periodonomi> builder)
        {
            // Table & Column Mappings
            builder.ToTable("periodonomi", "th");
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.periocidadnominaID).HasColumnName("periocidadnominaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.numeroperiodo).HasColumnName("numeroperiodo").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechainicio).HasColumnName("fechainicio").HasColumnType("date").IsRequired();
            builder.Property(x => x.fechafin).HasColumnName("fechafin").HasColumnType("date").IsRequired();
            // festivos, diasapagar, fupdate and tipo are the optional columns, while the four bit
            // flags and both dates are required.
            builder.Property(x => x.festivos).HasColumnName("festivos").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.inicioaño).HasColumnName("inicioaño").HasColumnType("bit").IsRequired();
            builder.Property(x => x.iniciomes).HasColumnName("iniciomes").HasColumnType("bit").IsRequired();
            builder.Property(x => x.finmes).HasColumnName("finmes").HasColumnType("bit").IsRequired();
            builder.Property(x => x.finaño).HasColumnName("finaño").HasColumnType("bit").IsRequired();
            builder.Property(x => x.diasapagar).HasColumnName("diasapagar").HasColumnType("int").IsRequired(false);
            // timestamp is the SQL Server rowversion type, and the server writes its value itself
            // on every insert and update.
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("timestamp").IsRequired(false);
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // Primary Key
            builder.HasKey(x => x.id)
            .HasName("PK_periodonomi").IsClustered();

            // Relationships
            builder.HasOne(a => a.empresa)
            .WithMany(b => b.periodonomis)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_periodonomi_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
            // No OnDelete is set here, so EF's convention for a required foreign key applies.
            // Deleting a periocidadnomina cascades to its periodonomi rows, unlike the
            // ClientSetNull link to empresa above.
            builder.HasOne(a => a.periocidadnomina)
            .WithMany(b => b.periodonomis)
            .HasForeignKey(c => c.periocidadnominaID)
            .HasConstraintName("FK_periodonomi_periocidadnomina");
            // Called last so that anything the hook configures overrides the property settings
            // made above.
            InitializePartial(builder);
        }
        /// <summary>
        /// If no other part of the class implements this void partial method, the compiler removes
        /// the call in Configure.
        /// </summary>
        partial void InitializePartial(EntityTypeBuilder<periodonomi> builder);
    }
}
