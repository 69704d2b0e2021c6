/*
 * Maps cntactivirel to the crm.cntactivirel table. Each row links a terceroID to an actividadID
 * within an empresaID under an identity key.
 */
using ERP.Constants;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping
{
    public class cntactivirelMap : IEntityTypeConfiguration<cntactivirel>
    {
        public void Configure(EntityTypeBuilder<cntactivirel> builder)
        {
            builder.ToTable( "cntactivirel", "crm");

            builder.HasKey(x => x.id).IsClustered().HasName("PK_cntactivirel");

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
			builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
			builder.Property(x => x.actividadID).HasColumnName("actividadID").HasColumnType("int").IsRequired();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();





			// No OnDelete is given here, so EF Core's default delete behavior applies to
			// actividad, while empresa and tercero use ClientSetNull.
			builder.HasOne(a => a.actividad).WithMany(b => b.cntactivireles).HasForeignKey(c => c.actividadID).HasConstraintName("FK_cntactivirel_actividad");

			builder.HasOne(a => a.empresa).WithMany(b => b.cntactivireles).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cntactivirel_empresa");

			builder.HasOne(a => a.tercero).WithMany(b => b.cntactivireles).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_cntactivirel_tercero");

			// Each terceroID can be paired with a given actividadID only once. Saving terceroID
			// "A1" with actividadID 5 a second time makes that save fail with a unique index
			// violation.
			builder.HasIndex(x => new {  x.terceroID,  x.actividadID}).IsUnique().HasName("IX_actividadclirela");

        }
    }
}
