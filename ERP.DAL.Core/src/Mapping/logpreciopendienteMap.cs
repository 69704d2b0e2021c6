/*
 * Maps logpreciopendiente onto dbo.logpreciopendiente, giving EF Core each column's type, length
 * and nullability. Only empresa is configured as a navigation with a foreign key. precioID,
 * documentID, presentacionID and listprecioID are stored as plain columns with no constraint
 * declared here, so EF neither checks nor loads the rows they point to.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class logpreciopendienteMap : IEntityTypeConfiguration<logpreciopendiente>
    {
        public void Configure(EntityTypeBuilder<logpreciopendiente> builder)
        {
            builder.ToTable("logpreciopendiente", "dbo");
            builder.HasKey(x => x.id).HasName("PK_logpreciopendiente").IsClustered();
            // Identity seeded at 1 with step 1. The database assigns id on insert, and EF reads it
            // back.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.precioID).HasColumnName("precioID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.costoaplicado).HasColumnName("costoaplicado").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.precionuevo).HasColumnName("precionuevo").HasColumnType("numeric(15,2)").IsRequired();
            // confirmado is a nullable bit, so it has three states: null, false and true. Readers
            // must treat null separately from false.
            builder.Property(x => x.confirmado).HasColumnName("confirmado").HasColumnType("bit").IsRequired(false);
            builder.Property(x => x.restric).HasColumnName("restric").HasColumnType("bit").IsRequired();
            // putilauto uses numeric(12,2), which is narrower than the price columns: its ceiling
            // is 9999999999.99, with 10 integer digits.
            builder.Property(x => x.putilauto).HasColumnName("putilauto").HasColumnType("numeric(12,2)").IsRequired();
            builder.Property(x => x.preciomivanuevo).HasColumnName("preciomivanuevo").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.presentacionID).HasColumnName("presentacionID").HasColumnType("int").IsRequired(false);
            // listprecioID is a string of at most 3 characters, unlike the int IDs beside it.
            builder.Property(x => x.listprecioID).HasColumnName("listprecioID").HasColumnType("nvarchar(3)").IsRequired(false).HasMaxLength(3);
            builder.Property(x => x.aplazado).HasColumnName("aplazado").HasColumnType("bit").IsRequired();
            builder.Property(x => x.numimpre).HasColumnName("numimpre").HasColumnType("int").IsRequired();
            builder.Property(x => x.fechaimpre).HasColumnName("fechaimpre").HasColumnType("datetime").IsRequired(false);
            builder.HasOne(a => a.empresa).WithMany(b => b.logpreciopendientes).HasConstraintName("FK_logpreciopendiente_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            // Indexes documentID so all pending rows for one value of it can be found without
            // scanning the table.
            builder.HasIndex(x => x.documentID).HasName("IX_logpreciopendiente_documentID");
        }
    }
}
