/*
 * Maps the planientregadt entity to the dbo.planientregadt table for Entity Framework Core. Each
 * row ties one document to a planientrega at a given orden and carries that line's totals, weights
 * and recipient details, plus optional origin city, destination city and fideprograma links. The
 * column types, precisions and nullability are set first, followed by six foreign-key
 * relationships and two named indexes.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class planientregadtMap : IEntityTypeConfiguration<planientregadt>
    {
        public void Configure(EntityTypeBuilder<planientregadt> builder)
        {
            builder.ToTable("planientregadt","dbo");
            builder.HasKey(x => x.id).IsClustered().HasName("PK_planientregadt");
            // id is a SQL Server IDENTITY column, so the database assigns the value on insert and
            // Entity Framework reads it back after SaveChanges; callers leave it at its default.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.planientregaID).HasColumnName("planientregaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName("orden").HasColumnType("int").IsRequired();
            builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired();
            // fechaentrega may be null and uses the older datetime type rather than datetime2.
            builder.Property(x => x.fechaentrega).HasColumnName("fechaentrega").HasColumnType("datetime").IsRequired(false);
            // decimal(12,2) allows ten digits before the point, so the largest total is
            // 9999999999.99; pesodoc keeps three decimals, as in 12.345.
            builder.Property(x => x.vrtotaldoc).HasColumnName("vrtotaldoc").HasColumnType("decimal(12,2)").IsRequired();
            builder.Property(x => x.pesodoc).HasColumnName("pesodoc").HasColumnType("decimal(15,3)").IsRequired();
            builder.Property(x => x.observac).HasColumnName("observac").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.serviciotransporte).HasColumnName("serviciotransporte").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipoempaque).HasColumnName("tipoempaque").HasColumnType("int").IsRequired();
            // The four kilogram weights and valordeclarado are numeric(15,2), which SQL Server
            // treats the same as decimal(15,2), leaving thirteen integer digits.
            builder.Property(x => x.pesorealkg).HasColumnName("pesorealkg").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pesovolumenkg).HasColumnName("pesovolumenkg").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pesovolumenmensajeriakg).HasColumnName("pesovolumenmensajeriakg").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.pesovolumenpaqueteokg).HasColumnName("pesovolumenpaqueteokg").HasColumnType("numeric(15,2)").IsRequired();
            builder.Property(x => x.ciudadorigenID).HasColumnName("ciudadorigenID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.ciudaddestinoID).HasColumnName("ciudaddestinoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.nombredestinatario).HasColumnName("nombredestinatario").HasColumnType("nvarchar(1000)").IsRequired(false).HasMaxLength(1000);
            builder.Property(x => x.dirdestinatario).HasColumnName("dirdestinatario").HasColumnType("nvarchar(2000)").IsRequired(false).HasMaxLength(2000);
            builder.Property(x => x.teldestinatario).HasColumnName("teldestinatario").HasColumnType("nvarchar(500)").IsRequired(false).HasMaxLength(500);
            builder.Property(x => x.valordeclarado).HasColumnName("valordeclarado").HasColumnType("numeric(15,2)").IsRequired();
            // itartidscontiene is stored as unbounded text, and the model sets no length limit on
            // it.
            builder.Property(x => x.itartidscontiene).HasColumnName("itartidscontiene").HasColumnType("nvarchar(max)").IsRequired(false);
            // cantidad keeps four decimals, as in 12.3456, while conteoitems is a whole-number
            // count.
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();
            builder.Property(x => x.conteoitems).HasColumnName("conteoitems").HasColumnType("int").IsRequired();
            builder.Property(x => x.fideprogramaID).HasColumnName("fideprogramaID").HasColumnType("int").IsRequired(false);

            // Two relationships point at the same city type, so each uses its own inverse
            // collection to keep origin and destination apart. With ClientSetNull, deleting a
            // tracked city sets these nullable keys to null in memory, while the database
            // constraint takes no action of its own.
            builder.HasOne(a => a.ciudaddestino).WithMany(b => b.planientregadts_ciudaddestinoID).HasForeignKey(c => c.ciudaddestinoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_ciudaddestino");
            builder.HasOne(a => a.ciudadorigen).WithMany(b => b.planientregadts_ciudadorigenID).HasForeignKey(c => c.ciudadorigenID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_ciudadorigen");
            builder.HasOne(a => a.documento).WithMany(b => b.planientregadts).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_document");
            builder.HasOne(a => a.empresa).WithMany(b => b.planientregadts).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_empresa");
            // fideprogramaID is nullable, so a line can exist without a fideprograma.
            builder.HasOne(a => a.fideprograma).WithMany(b => b.planientregadts).HasForeignKey(c => c.fideprogramaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_fideprograma");
            builder.HasOne(a => a.planientrega).WithMany(b => b.planientregadts).HasForeignKey(c => c.planientregaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_planientregadt_planientrega");

            // These named indexes on documentID and planientregaID back lookups of lines by
            // document and by plan.
            builder.HasIndex(x => x.documentID).HasName("IX_documentoID");
            builder.HasIndex(x => x.planientregaID).HasName("IX_planientregaID");
        }
    }
}
