/*
 * Maps licusuariomodulo onto dbo.licusuariomodulo for EF Core. Each row ties a tercerousuario
 * string to one licmoduloempresa through a required foreign key and has its own identity id. A
 * unique index on the pair lets each tercerousuario appear at most once per licmoduloempresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licusuariomoduloMap : IEntityTypeConfiguration<licusuariomodulo>
    {
        public void Configure(EntityTypeBuilder<licusuariomodulo> builder)
        {
            builder.ToTable("licusuariomodulo", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licusuariomodulo").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.moduloempresaID)
                .HasColumnName(@"moduloempresaID")
                .HasColumnType("int")
                .IsRequired();

            // tercerousuario is a required string limited to 20 characters.
            builder.Property(x => x.tercerousuario)
                .HasColumnName(@"tercerousuario")
                .HasColumnType("nvarchar(20)")
                .IsRequired()
                .HasMaxLength(20);

            // The constraint does not cascade in the database, so a licmoduloempresa that still
            // has rows here cannot be deleted there.
            builder.HasOne(a => a.licmoduloempresa)
                .WithMany(b => b.licusuariomodulos)
                .HasForeignKey(c => c.moduloempresaID)
                .HasConstraintName("FK_licusuariomodulo_licmoduloempresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // The same tercerousuario may appear under different moduloempresaID values, but not
            // twice under one. The index leads with tercerousuario, so lookups by that column
            // alone can use it.
            builder.HasIndex(x => new { x.tercerousuario, x.moduloempresaID }).HasName("IXU_licusuariomodulo_tercerousuario").IsUnique();
        }
    }
}
