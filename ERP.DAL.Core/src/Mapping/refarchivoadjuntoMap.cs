/*
 * Maps refarchivoadjunto onto dbo.refarchivoadjunto, a link row that ties one refarchivo to one
 * documento through two required integer foreign keys. Neither relationship asks the database to
 * cascade deletes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class refarchivoadjuntoMap : IEntityTypeConfiguration<refarchivoadjunto>
    {
         
        public void Configure(EntityTypeBuilder<refarchivoadjunto> builder)
        {
            //primary key
            builder.ToTable("refarchivoadjunto", "dbo");
            builder.HasKey(x => x.id)
                .HasName("PK_refarchivoadjunto")
                .IsClustered(true);
            // Property
            builder.Property(x => x.id)
                .UseIdentityColumn(1, 1)
                .ValueGeneratedOnAdd()
                .HasColumnName("id")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.refarchivoID)
                .HasColumnName("refarchivoID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.nombretablarelacionada)
                .HasColumnName("nombretablarelacionada")
                .HasColumnType("nvarchar(max)")
                .IsRequired();
            // filarelacionadaID is the foreign key of the documento relationship below. In this
            // model each value must therefore match a documento key, whatever
            // nombretablarelacionada holds.
            builder.Property(x => x.filarelacionadaID)
                .HasColumnName("filarelacionadaID")
                .HasColumnType("int")
                .IsRequired();
            //relationship(s)
            builder.HasOne(a => a.documento)
                .WithMany(b => b.refarchivoadjuntos)
                .HasForeignKey(c => c.filarelacionadaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_refarchivoadjunto_document");
            // ClientSetNull puts no cascade on the database constraint, and EF only clears keys on
            // dependents it tracks. Because refarchivoID and filarelacionadaID are non-nullable
            // ints, deleting a refarchivo or documento still referenced here is refused by the
            // constraint rather than cascaded.
            builder.HasOne(a => a.refarchivo)
                .WithMany(b => b.refarchivoadjuntos)
                .HasForeignKey(c => c.refarchivoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_refarchivoadjunto_refarchivo");
        }
    }
}
