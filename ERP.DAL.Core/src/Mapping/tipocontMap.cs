/*
 * Maps the tipocont entity to the dbo.tipocont SQL Server table for Entity Framework Core, setting
 * its key, its column types and its required link to empresa; EF Core applies it when it builds
 * the model.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class tipocontMap : IEntityTypeConfiguration<tipocont>
    {
        public void Configure(EntityTypeBuilder<tipocont> builder)
        {
            builder.ToTable("tipocont", "dbo");
            // The key is a clustered primary key, and ValueGeneratedNever below means every new
            // row must carry a codigo that the caller sets.
            builder.HasKey(x => x.codigo)
                .HasName("PK_tipocont")
                .IsClustered(true);

            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(3)")
                .IsRequired()
                .HasMaxLength(3)
                .ValueGeneratedNever();

            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(60)")
                .IsRequired()
                .HasMaxLength(60);

            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired();

            // Each tipocont belongs to one empresa and is reached back through empresa.tipoconts;
            // with ClientSetNull, the database constraint does not cascade deletes.
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.tipoconts)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_tipocont_empresa")
                .OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
