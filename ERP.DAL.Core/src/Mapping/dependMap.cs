/*
 * Maps depend to dbo.depend as a one-to-one extension of empresa. The key is empresaID itself, so
 * each empresa has at most one depend row, and every descriptive column is optional text.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class dependMap : IEntityTypeConfiguration<depend>
    {
        public void Configure(EntityTypeBuilder<depend> builder)
        {
            builder.ToTable("depend", "dbo");
            // codigo is not the key; a depend row is identified only by its empresaID.
            builder.HasKey(x => x.empresaID);

            builder.Property(x => x.codigo)
                .HasColumnName("codigo")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);

            builder.Property(x => x.nombre)
                .HasColumnName("nombre")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);   
            
            builder.Property(x => x.responsa)
                .HasColumnName("responsa")
                .HasColumnType("nvarchar(80)")
                .IsRequired(false)
                .HasMaxLength(80);   
            
            builder.Property(x => x.centro)
                .HasColumnName("centro")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);   
            
            builder.Property(x => x.subcentro)
                .HasColumnName("subcentro")
                .HasColumnType("nvarchar(6)")
                .IsRequired(false)
                .HasMaxLength(6);


            // The key is never generated, so empresaID must hold an existing empresa's id before
            // insert, either set directly or filled by EF from the empresa navigation.
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedNever();


            // empresaID serves as both primary key and foreign key. ClientSetNull leaves the
            // database constraint without cascade, so an empresa with a depend row cannot be
            // deleted until that row is removed.
            builder.HasOne(a => a.empresa)
                .WithOne(b => b.depend)
                .HasForeignKey<depend>(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_depend_empresa");

        }
    }

}
