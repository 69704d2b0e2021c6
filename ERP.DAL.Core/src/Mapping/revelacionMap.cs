/*
 * Maps the revelacion entity onto the dbo.revelacion table for Entity Framework Core. When the
 * model is built, Configure sets a clustered identity key, then each column's name, SQL type,
 * length and nullability, then a unique index, and finally three foreign keys. Column names come
 * from nameof, so renaming an entity property also renames the column it maps to, and that needs a
 * matching schema change.
 */
using System.Data.Common;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class revelacionMap : IEntityTypeConfiguration<revelacion>
    {
        public void Configure(EntityTypeBuilder<revelacion> builder)
        {
            // The schema is named explicitly as dbo. The id mapped below is an identity column
            // that starts at 1 and steps by 1, so the database assigns it on insert, not the
            // caller.
            builder.ToTable(nameof(revelacion), "dbo");
            //Keys
            builder.HasKey(x => x.id).HasName("PK_revelacion").IsClustered(true);
            //Properties
            builder.Property(x => x.id).IsRequired(true).HasColumnName(nameof(revelacion.id)).HasColumnType(typeName: "int").ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.empresaID).IsRequired(true).HasColumnName(nameof(revelacion.empresaID)).HasColumnType(typeName: "int");
            // empresaID, tipo and codigo together form the unique index IX_revelacion_codigo
            // declared below. A second row with the same company, tipo and codigo is rejected by
            // the database.
            builder.Property(x => x.tipo).IsRequired(true).HasMaxLength(10).HasColumnType(typeName: "nvarchar(10)").HasColumnName(nameof(revelacion.tipo));
            builder.Property(x => x.codigo).IsRequired(true).HasColumnName(nameof(revelacion.codigo)).HasColumnType(typeName: "int");
            builder.Property(x => x.nombre).IsRequired(true).HasMaxLength(400).HasColumnType(typeName: "nvarchar(400)").HasColumnName(nameof(revelacion.nombre));
            // nota is required but unbounded, so it cannot be null but can be an empty string or
            // any length of text.
            builder.Property(x => x.nota).IsRequired(true).HasColumnName(nameof(revelacion.nota)).HasColumnType(typeName: "nvarchar(max)");
            builder.Property(x => x.fechainicio).IsRequired(true).HasColumnName(nameof(revelacion.fechainicio)).HasColumnType(typeName: "date");
            // cuentaID is an optional string of up to 15 characters and is the foreign key to
            // cuenta. Its type must agree with that principal key's type.
            builder.Property(x => x.cuentaID).IsRequired(false).HasMaxLength(15).HasColumnType(typeName: "nvarchar(15)").HasColumnName(nameof(revelacion.cuentaID));
            builder.Property(x => x.documentoID).IsRequired(false).HasColumnName(nameof(revelacion.documentoID)).HasColumnType(typeName: "int");
            builder.Property(x => x.apliestadof).IsRequired(true).HasColumnName(nameof(revelacion.apliestadof)).HasColumnType(typeName: "bit");
            builder.Property(x => x.inactivo).IsRequired(true).HasColumnName(nameof(revelacion.inactivo)).HasColumnType(typeName: "bit");
            // fechainactivo is a nullable date, and nothing in this mapping ties it to the
            // inactivo flag.
            builder.Property(x => x.fechainactivo).IsRequired(false).HasColumnName(nameof(revelacion.fechainactivo)).HasColumnType(typeName: "date");
            builder.Property(x => x.creadopor).IsRequired(false).HasMaxLength(25).HasColumnType(typeName: "nvarchar(25)").HasColumnName(nameof(revelacion.creadopor));
            builder.Property(x => x.fcreo).IsRequired(false).HasColumnName(nameof(revelacion.fcreo)).HasColumnType(typeName: "datetime");
            builder.Property(x => x.modifipor).IsRequired(false).HasMaxLength(25).HasColumnType(typeName: "nvarchar(25)").HasColumnName(nameof(revelacion.modifipor));
            builder.Property(x => x.fupdate).IsRequired(false).HasColumnName(nameof(revelacion.fupdate)).HasColumnType(typeName: "datetime");
            builder.Property(x => x.mostrar).IsRequired(true).HasColumnName(nameof(revelacion.mostrar)).HasColumnType(typeName: "bit");
            //Indices
            builder.HasIndex(x=> new{ x.empresaID, x.tipo, x.codigo }).HasName("IX_revelacion_codigo").IsUnique(true);

            //Relationships
            builder.HasOne(a => a.cuenta)
                .WithMany(b => b.revelaciones).HasForeignKey(c => c.cuentaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_revelacion_cuenta");
            // Each relationship here uses ClientSetNull. The database constraint does not cascade,
            // and EF Core only nulls the foreign key on dependents it is tracking. The required
            // empresaID has no null to take, so deleting an empresa still referenced by revelacion
            // rows fails.
            builder.HasOne(a => a.documento)
                .WithMany(b => b.revelaciones).HasForeignKey(c => c.documentoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_revelacion_documento");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.revelaciones).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_revelacion_empresa");
        }
    }
}
