/*
 * Maps the tmptercero entity onto the dbo.tmptercero table for Entity Framework Core, pinning each
 * property to a column name, a SQL Server type, a length and a nullability. Configure does all the
 * work in one pass over the builder once this configuration is applied to a model. Apart from the
 * identity key, only codigo and nombre are NOT NULL; every other column accepts null. No
 * relationships or indexes are declared, so columns whose names end in ID are plain values that
 * the database does not link to any other table.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Holds no state; Entity Framework Core calls Configure on it while building the model, and
    /// all of its effect is the metadata it adds there.
    /// </summary>
    public class tmpterceroMap : IEntityTypeConfiguration<tmptercero>
    {
        public void Configure(EntityTypeBuilder<tmptercero> builder)
        {
            // The schema is named explicitly, so the table is looked up as dbo.tmptercero whatever
            // default schema the context uses.
            builder.ToTable("tmptercero", "dbo");

            // The clustered primary key constraint is named PK_tmptercero, so migrations and the
            // database share one constraint name to refer to.
            builder.HasKey(x => x.id).IsClustered().HasName("PK_tmptercero");
            // Identity with seed 1 and increment 1 gives the first inserted row id 1, the next 2,
            // and so on; because of ValueGeneratedOnAdd, Entity Framework leaves id out of the
            // INSERT and reads the generated value back into the entity.
            builder.Property(x => x.id)
                .IsRequired()
                .HasColumnType("int").
                ValueGeneratedOnAdd().
                UseIdentityColumn(seed: 1, increment: 1).
                HasColumnName("id");

            // HasMaxLength and the explicit nvarchar(20) column type state the same limit, so a
            // change to one must be matched in the other or the model and the column disagree.
            builder.Property(x => x.codigo)
               .IsRequired()
               .HasMaxLength(20)
               .HasColumnType("nvarchar(20)")
               .HasColumnName("codigo");

            // With codigo, this is one of only two non-key columns marked NOT NULL, so a row
            // cannot be stored without a nombre.
            builder.Property(x => x.nombre)
               .IsRequired()
               .HasMaxLength(120)
               .HasColumnType("nvarchar(120)")
               .HasColumnName("nombre");

            builder.Property(x => x.nombre2)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("nombre2");

            builder.Property(x => x.apellido1)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("apellido1");

            builder.Property(x => x.apellido2)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("apellido2");

            builder.Property(x => x.direccion)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("direccion");

            builder.Property(x => x.telefono)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("telefono");

            // numeric(15,4) keeps 15 digits with 4 of them after the point, so the largest value
            // it holds is 99999999999.9999, with 11 digits before the point.
            builder.Property(x => x.cupo)
               .IsRequired(false)
               .HasColumnType("numeric(15,4)")
               .HasColumnName("cupo");

            builder.Property(x => x.listprecioID)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("listprecioID");

            builder.Property(x => x.vendedorID)
               .IsRequired(false)
               .HasMaxLength(20)
               .HasColumnType("nvarchar(20)")
               .HasColumnName("vendedorID");

            builder.Property(x => x.zonaID)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("zonaID");

            builder.Property(x => x.diasrotacion)
               .IsRequired(false)
               .HasColumnType("int")
               .HasColumnName("diasrotacion");

            // estado, motivobloqueo and the other nvarchar(10) columns reject any stored value
            // longer than ten characters.
            builder.Property(x => x.estado)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("estado");

            builder.Property(x => x.motivobloqueo)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("motivobloqueo");

            builder.Property(x => x.departamento)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("departamento");

            builder.Property(x => x.ciudad)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("ciudad");

            builder.Property(x => x.condiventa)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("condiventa");

            builder.Property(x => x.tipoidentificacion)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("tipoidentificacion");

            // Uses the same numeric(15,4) precision and range as cupo and dto_comercial.
            builder.Property(x => x.dtoxventa)
               .IsRequired(false)
               .HasColumnType("numeric(15,4)")
               .HasColumnName("dtoxventa");

            // The bit column is nullable, so along with 1 and 0 it can also hold no value at all.
            builder.Property(x => x.perjuridic)
               .IsRequired(false)
               .HasColumnType("bit")
               .HasColumnName("perjuridic");

            builder.Property(x => x.nombrec)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("nombrec");

            builder.Property(x => x.condipagoID)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("condipagoID");

            builder.Property(x => x.direccion2)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("direccion2");

            builder.Property(x => x.claseid)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("claseid");

            // digver is stored as an int column, not as text, unlike the identifier-like text
            // columns around it.
            builder.Property(x => x.digver)
               .IsRequired(false)
               .HasColumnType("int")
               .HasColumnName("digver");

            builder.Property(x => x.telefono2)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("telefono2");

            builder.Property(x => x.movil)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("movil");

            builder.Property(x => x.nombrecliente)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("nombrecliente");

            builder.Property(x => x.cod_canal)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("cod_canal");

            builder.Property(x => x.nom_canal)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("nom_canal");

            builder.Property(x => x.cod_subcanal)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("cod_subcanal");

            builder.Property(x => x.nom_subcanal)
               .IsRequired(false)
               .HasMaxLength(50)
               .HasColumnType("nvarchar(50)")
               .HasColumnName("nom_subcanal");

            builder.Property(x => x.califica)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("califica");

            builder.Property(x => x.dto_comercial)
               .IsRequired(false)
               .HasColumnType("numeric(15,4)")
               .HasColumnName("dto_comercial");

            builder.Property(x => x.cod_vendedor)
               .IsRequired(false)
               .HasMaxLength(20)
               .HasColumnType("nvarchar(20)")
               .HasColumnName("cod_vendedor");

            // ciudadID is a plain nvarchar(10) column here; no relationship is configured, so the
            // database does not check it against any other table.
            builder.Property(x => x.ciudadID)
               .IsRequired(false)
               .HasMaxLength(10)
               .HasColumnType("nvarchar(10)")
               .HasColumnName("ciudadID");

            builder.Property(x => x.email)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("email");

            // observa, the last mapped column, is limited to 100 characters like email.
            builder.Property(x => x.observa)
               .IsRequired(false)
               .HasMaxLength(100)
               .HasColumnType("nvarchar(100)")
               .HasColumnName("observa");
        }
    }
}
