/*
 * Maps the licmoduloempresa entity onto dbo.licmoduloempresa for EF Core, with an identity key, a
 * required link to one licrecursoempresa and a smallint modulo. EF Core calls Configure while it
 * builds the model. Together, the relationship and the unique index let each licrecursoempresa
 * hold any given modulo value only once.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class licmoduloempresaMap : IEntityTypeConfiguration<licmoduloempresa>
    {
        public void Configure(EntityTypeBuilder<licmoduloempresa> builder)
        {
            builder.ToTable("licmoduloempresa", "dbo");

            builder.HasKey(x => new { x.id }).HasName("PK_licmoduloempresa").IsClustered();

            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1);

            builder.Property(x => x.recursoempresaID)
                .HasColumnName(@"recursoempresaID")
                .HasColumnType("int")
                .IsRequired();

            builder.Property(x => x.modulo)
                .HasColumnName(@"modulo")
                .HasColumnType("smallint")
                .IsRequired();

            // The foreign key is a required int. ClientSetNull gives the database constraint no
            // delete action, so deleting a licrecursoempresa that still has rows here fails in the
            // database.
            builder.HasOne(a => a.licrecursoempresa)
                .WithMany(b => b.licmoduloempresas)
                .HasForeignKey(c => c.recursoempresaID)
                .HasConstraintName("FK_licmoduloempresa_licrecursoempresa")
                .OnDelete(DeleteBehavior.ClientSetNull);

            // Uniqueness covers the pair, not modulo alone. For example, modulo 3 can exist under
            // recursoempresaID 10 and also under 11, but a second row with 3 and 10 is rejected.
            builder.HasIndex(x => new { x.modulo, x.recursoempresaID }).HasName("IXU_licmoduloempresa_modulo").IsUnique();
        }
    }
}
