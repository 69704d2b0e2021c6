/*
 * Maps presupuestom in dbo.presupuestom for Entity Framework Core. codigo is its identity key, and
 * each row has a name, a year, an optional one-letter tipo, audit fields for who created and last
 * changed it and when, and a required link to empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class presupuestomMap : IEntityTypeConfiguration<presupuestom>
    {
        public void Configure(EntityTypeBuilder<presupuestom> builder)
        {
            builder.ToTable("presupuestom", "dbo");
            // The key is codigo rather than an id column, and presupuesto rows point to it through
            // presupuestomID.
            builder.HasKey(x => x.codigo).IsClustered().HasName("PK_presupuestom");
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(1)").IsRequired(false).HasMaxLength(1);
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.ano).HasColumnName("ano").HasColumnType("int").IsRequired();
            builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fcreo).HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor).HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
            builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
   
            // ClientSetNull gives no cascade in the database, so deleting an empresa does not
            // remove its presupuestom rows along with it.
            builder.HasOne(a => a.empresa).WithMany(b => b.presupuestoms).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_presupuestom_empresa");

            // The nombre index is not unique, so several presupuestom rows may share a name.
            builder.HasIndex(x => x.nombre).HasName("IX_presupuestom_nombre");
        }
    }
}
