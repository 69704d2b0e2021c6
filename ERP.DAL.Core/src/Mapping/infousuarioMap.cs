/*
 * Maps infousuario onto dbo.infousuario for Entity Framework Core, keyed by the usuario text
 * itself and tied to one empresa through empresaID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;

namespace ERP.DAL.Core.Mapping
{
    public class infousuarioMap : IEntityTypeConfiguration<infousuario>
    {
        public void Configure(EntityTypeBuilder<infousuario> builder)
        {
             builder.ToTable("infousuario", "dbo");
            // The key is the usuario string, not a generated number, so renaming a user means
            // replacing the row, because EF does not allow the key value of a tracked entity to be
            // modified.
            builder.HasKey(x => x.usuario).IsClustered().HasName("PK_infousuario");
		    builder.Property(x => x.usuario).HasColumnName(@"usuario").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50).ValueGeneratedNever();
		    builder.Property(x => x.correo).HasColumnName(@"correo").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
		    builder.Property(x => x.grupousu).HasColumnName(@"grupousu").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
		    builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.infousuarios).HasForeignKey(c => c.empresaID).HasConstraintName("FK_infousuario_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }

}
