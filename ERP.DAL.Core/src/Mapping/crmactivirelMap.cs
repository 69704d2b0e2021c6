/*
 * Maps the crmactivirel entity to the crm.crmactivirel table. Each row links an activity to a
 * required company, and optionally to a CRM entity and a client. EF Core's model builder runs
 * Configure once, when it builds the model. A unique index on the pair crmentidadID and
 * actividadID allows only one row per activity and entity.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    #region crmactivirelMap

    /// <summary>
    /// Class that represents the table mapping in the database for the entity <see cref="crmactivirel"/>.
    /// </summary>
    public class crmactivirelMap : IEntityTypeConfiguration<crmactivirel>
    {
        public void Configure(EntityTypeBuilder<crmactivirel> builder)
        {
            builder.ToTable("crmactivirel", "crm");
            builder.HasKey(x => x.id).IsClustered(true).HasName("PK_crmactivirel");
            
            // UseIdentityColumn(1, 1) makes SQL Server assign ids 1, 2, 3 and so on at insert. New
            // objects should leave id at its default; EF Core reads the generated value back after
            // SaveChanges.
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.actividadID).HasColumnName(@"actividadID").HasColumnType("int").IsRequired();
            builder.Property(x => x.crmentidadID).HasColumnName(@"crmentidadID").HasColumnType("int").IsRequired(false);
            // This is a string key, not an int. The tercero relationship below uses it, so its
            // values must match tercero's key type and fit in 20 characters.
            builder.Property(x => x.clienteID).HasColumnName(@"clienteID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys

            builder.HasOne(a => a.actividad).WithMany(b => b.crmactivireles).HasForeignKey(c => c.actividadID).HasConstraintName("FK_crmactivirel_actividad"); // FK_crmactivirel_actividad
            // With ClientSetNull, deleting a loaded crmentidad makes EF Core set crmentidadID to
            // null on tracked rows here. No cascade is configured in the database.
            builder.HasOne(a => a.crmentidad).WithMany(b => b.crmactivirelscrment).HasForeignKey(c => c.crmentidadID).HasConstraintName("FK_crmactivirel_crmentidad").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmactivirel_crmentidad
            builder.HasOne(a => a.empresa).WithMany(b => b.crmactivireles).HasForeignKey(c => c.empresaID).HasConstraintName("FK_crmactivirel_empresa").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmactivirel_empresa
            builder.HasOne(a => a.tercero).WithMany(b => b.crmactivireles).HasForeignKey(c => c.clienteID).HasConstraintName("FK_crmactivirel_tercero").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmactivirel_tercero


            // Indexes
            builder.HasIndex(x => new { x.crmentidadID, x.actividadID }).HasName("IX_actividadrela").IsUnique(true); 
        }
    }
    #endregion
}
