/*
 * Maps the rutavendet entity onto dbo.rutavendet with fixed column names and SQL Server types, and
 * links each row to a rutaven, an empresa and a tercero. The tercero link goes through the text
 * column clienteID. Besides the identity key, it sets three foreign keys and one wide composite
 * index over the scheduling columns. Rows here are the parents of rutavenprogramacion rows, whose
 * mapping points back here through rutavendetID.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class rutavendetMap : IEntityTypeConfiguration<rutavendet>
{
    public void Configure(EntityTypeBuilder<rutavendet> builder)
    {
        builder.ToTable("rutavendet", "dbo");
        builder.HasKey(x => x.id).HasName("PK_rutavendet");

        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("int")
            .IsRequired()
            .UseIdentityColumn(1, 1);

        builder.Property(x => x.rutavenID)
            .HasColumnName("rutavenID")
            .HasColumnType("int")
            .IsRequired();

        // Like vendedorID in rutavenMap, this link to tercero is a text key, limited to 20
        // characters by both the column type and HasMaxLength.
        builder.Property(x => x.clienteID)
            .HasColumnName("clienteID")
            .HasColumnType("nvarchar(20)")
            .IsRequired()
            .HasMaxLength(20);

        builder.Property(x => x.orden)
            .HasColumnName("orden")
            .HasColumnType("int")
            .IsRequired();

        builder.Property(x => x.frecuencia)
            .HasColumnName("frecuencia")
            .HasColumnType("nvarchar(15)")
            .IsRequired()
            .HasMaxLength(15);

        builder.Property(x => x.diasemana)
            .HasColumnName("diasemana")
            .HasColumnType("smallint")
            .IsRequired();

        builder.Property(x => x.semana)
            .HasColumnName("semana")
            .HasColumnType("smallint")
            .IsRequired();

        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired();

        // At most one character is stored, so the value works as a single-letter code; the length
        // of 1 is set in both the column type and HasMaxLength.
        builder.Property(x => x.tipoprogramacion)
            .HasColumnName("tipoprogramacion")
            .HasColumnType("nvarchar(1)")
            .IsRequired()
            .HasMaxLength(1);

        builder.Property(x => x.minutos)
            .HasColumnName("minutos")
            .HasColumnType("int")
            .IsRequired();

        builder.Property(x => x.cada)
            .HasColumnName("cada")
            .HasColumnType("int")
            .IsRequired();

        // SQL datetime keeps the time of day, but it cannot hold a default DateTime value, so both
        // dates must be assigned real values before saving.
        builder.Property(x => x.fechainicio)
            .HasColumnName("fechainicio")
            .HasColumnType("datetime")
            .IsRequired();

        builder.Property(x => x.fechafin)
            .HasColumnName("fechafin")
            .HasColumnType("datetime")
            .IsRequired();

        // The seven flags, lun through dom, are mapped one per bit column; because each is
        // required, it saves as true or false and never as null.
        builder.Property(x => x.lun)
            .HasColumnName("lun")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.mar)
            .HasColumnName("mar")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.mie)
            .HasColumnName("mie")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.jue)
            .HasColumnName("jue")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.vie)
            .HasColumnName("vie")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.sab)
            .HasColumnName("sab")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.dom)
            .HasColumnName("dom")
            .HasColumnType("bit")
            .IsRequired();

        builder.Property(x => x.diames)
            .HasColumnName("diames")
            .HasColumnType("int")
            .IsRequired();

        // All three links use ClientSetNull, so the database constraints do not cascade. Deleting
        // a referenced rutaven, empresa or tercero row that still has rows here is refused by the
        // database.
        builder.HasOne(a => a.empresa).WithMany(b => b.rutavendets).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutavendet_empresa");
        builder.HasOne(a => a.rutaven).WithMany(b => b.rutavendets).HasForeignKey(c => c.rutavenID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutavendet_rutaven");
        builder.HasOne(a => a.tercero).WithMany(b => b.rutavendets).HasForeignKey(c => c.clienteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutavendet_tercero");

        // Column order matters here: rutavenID comes first, then clienteID. Queries that filter by
        // rutavenID, or by rutavenID together with clienteID, can seek on this index, but a filter
        // on a later column such as orden alone cannot.
        builder.HasIndex(x => new
        {
            x.rutavenID,
            x.clienteID,
            x.tipoprogramacion,
            x.frecuencia,
            x.diasemana,
            x.lun,
            x.mar,
            x.mie,
            x.jue,
            x.vie,
            x.sab,
            x.dom,
            x.semana,
            x.orden
        }).HasName("IXU_rutavendet");
    }
}
