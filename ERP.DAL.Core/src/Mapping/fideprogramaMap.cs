/*
 * Maps the fideprograma entity onto the dbo.fideprograma table for Entity Framework Core, giving
 * each property's column name, SQL type, nullability and length. It also declares three foreign
 * keys, to ccosto, empresa and tercero, and a unique index per company. EF Core applies Configure
 * when it builds the model, so migrations and queries both follow these settings.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class fideprogramaMap : IEntityTypeConfiguration<fideprograma>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<fideprograma> builder)
        {
            builder.ToTable("fideprograma", "dbo");
            // The primary key is created as a clustered index, so rows are stored in id order.
            builder.HasKey(x => x.id)
                .HasName("PK_fideprograma")
                .IsClustered();
            // The database assigns id on insert with seed 1 and step 1, giving 1, 2, 3 and so on,
            // so new entities get their id after SaveChanges.
            builder.Property(x => x.id)
                .HasColumnName("id").HasColumnType("int").IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1L, 1);
            builder.Property(x => x.empresaID)
                .HasColumnName("empresaID").HasColumnType("int").IsRequired();
            // The length in the column type and in HasMaxLength must stay equal; change both
            // together or the model and the schema will disagree.
            builder.Property(x => x.codigo)
                .HasColumnName("codigo").HasColumnType("nvarchar(10)").IsRequired()
                .HasMaxLength(10);
            builder.Property(x => x.codigoext)
                .HasColumnName("codigoext").HasColumnType("nvarchar(10)").IsRequired(false)
                .HasMaxLength(10);
            builder.Property(x => x.nombre)
                .HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired()
                .HasMaxLength(50);
            builder.Property(x => x.facturapuntos)
                .HasColumnName("facturapuntos").HasColumnType("bit").IsRequired();
            // clienteID is the foreign key to tercero declared below, so its type and length must
            // match that entity's key.
            builder.Property(x => x.clienteID)
                .HasColumnName("clienteID").HasColumnType("nvarchar(20)").IsRequired(false)
                .HasMaxLength(20);
            builder.Property(x => x.ccostoID)
                .HasColumnName("ccostoID").HasColumnType("nvarchar(6)").IsRequired(false)
                .HasMaxLength(6);
            builder.Property(x => x.creadopor)
                .HasColumnName("creadopor").HasColumnType("nvarchar(25)").IsRequired(false)
                .HasMaxLength(25);
            builder.Property(x => x.fcreo)
                .HasColumnName("fcreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.modifipor)
                .HasColumnName("modifipor").HasColumnType("nvarchar(25)").IsRequired(false)
                .HasMaxLength(25);
            builder.Property(x => x.fupdate)
                .HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);
            // ClientSetNull creates the database constraint without cascading, so the database
            // alone will not remove or clear these rows when the referenced row is deleted.
            builder.HasOne(a => a.ccosto)
                .WithMany(b => b.fideprogramas)
                .HasForeignKey(c => c.ccostoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_fideprograma_ccosto");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.fideprogramas)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_fideprograma_empresa");
            builder.HasOne(a => a.tercero)
                .WithMany(b => b.fideprogramas)
                .HasForeignKey(c => c.clienteID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_fideprograma_tercerocliente");
            // A code only has to be unique within a company: empresaID 1 and empresaID 2 may both
            // use code "A1", but one company cannot use it twice.
            builder.HasIndex(x => new { x.empresaID, x.codigo })
                .IsUnique()
                .HasName("IXU_fideprograma_codigo");
        }
    }
}
