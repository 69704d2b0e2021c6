/*
 * Maps the condicionpromo entity onto the dbo.condicionpromo table for Entity Framework Core. It
 * fixes each property's column name, SQL type, nullability and length, and declares foreign keys
 * to thirteen related entities. EF Core runs Configure when the model is built, and that model
 * then drives query translation, inserts, updates and any migrations generated from it. Every
 * relationship uses ClientSetNull, so deleting a related row never cascades into condition rows.
 */
using System.ComponentModel.DataAnnotations;
using ERP.Entities;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// These settings replace EF's conventions for condicionpromo only after the configuration is
    /// applied to the model builder, either through ApplyConfiguration or an assembly scan.
    /// </summary>
    public class condicionpromoMap : IEntityTypeConfiguration<condicionpromo>
    {
        /// <summary>
        /// Every column name is given explicitly. Renaming a CLR property therefore leaves its
        /// database column unchanged, while editing a HasColumnName string points the property at a
        /// different column.
        /// </summary>
        public void Configure(EntityTypeBuilder<condicionpromo> builder)
        {
            // The schema is stated explicitly, so the table is resolved in dbo whatever the
            // connecting user's default schema is.
            builder.ToTable("condicionpromo", "dbo");
            // The primary key constraint gets a fixed name instead of a generated one. Because it
            // is clustered, rows are stored in id order, and new identity values append at the end
            // of the index.
            builder.HasKey(x => x.id)
                .HasName("PK_condicionpromo")
                .IsClustered();

            // The identity has seed 1 and increment 1, so the first inserted row gets id 1, the
            // next 2, and so on. Rolled-back inserts still consume values, so ids can have gaps.
            // Because the value is generated on add, EF leaves id out of the INSERT and reads the
            // database value back into the entity after SaveChanges.
            builder.Property(x => x.id)
                .HasColumnType("int")
                .HasColumnName(@"id")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1, 1)
                ;
            // This is a non-nullable int key, so every condition row points at exactly one
            // promotion.
            builder.Property(x => x.promocionID)
                .HasColumnType("int")
                .HasColumnName(@"promocionID")
                .IsRequired()
                ;
            // Like every bit column in this table, this flag is NOT NULL, so each row stores an
            // explicit true or false.
            builder.Property(x => x.empleados)
                .HasColumnType("bit")
                .HasColumnName(@"empleados")
                .IsRequired()
                ;
            builder.Property(x => x.tarjetahabientes)
                .HasColumnType("bit")
                .HasColumnName(@"tarjetahabientes")
                .IsRequired()
                ;
            builder.Property(x => x.cumpleanoscli)
                .HasColumnType("bit")
                .HasColumnName(@"cumpleanoscli")
                .IsRequired()
                ;
            // HasMaxLength repeats the nvarchar size so EF's own metadata, such as parameter
            // sizing, agrees with the column. A value longer than 20 characters fails on save with
            // a truncation error from SQL Server. The other optional string keys below follow the
            // same pattern.
            builder.Property(x => x.clienteID)
                .HasColumnType("nvarchar(20)")
                .HasColumnName(@"clienteID")
                .IsRequired(false)
                .HasMaxLength(20)
                ;
            builder.Property(x => x.vendedorID)
                .HasColumnType("nvarchar(20)")
                .HasColumnName(@"vendedorID")
                .IsRequired(false)
                .HasMaxLength(20)
                ;
            builder.Property(x => x.grupoterID)
                .HasColumnType("nvarchar(8)")
                .HasColumnName(@"grupoterID")
                .IsRequired(false)
                .HasMaxLength(8)
                ;
            builder.Property(x => x.fpagoID)
                .HasColumnType("nvarchar(3)")
                .HasColumnName(@"fpagoID")
                .IsRequired(false)
                .HasMaxLength(3)
                ;
            builder.Property(x => x.tipodocID)
                .HasColumnType("nvarchar(4)")
                .HasColumnName(@"tipodocID")
                .IsRequired(false)
                .HasMaxLength(4)
                ;
            // numeric(15,2) holds 13 integer digits and 2 decimals, so the largest storable value
            // is 9,999,999,999,999.99. montocant and montovalor below share this range.
            builder.Property(x => x.vrveneficio)
                .HasColumnType("numeric(15,2)")
                .HasColumnName(@"vrveneficio")
                .IsRequired()
                ;
            builder.Property(x => x.tipodocgrupoID)
                .HasColumnType("nvarchar(6)")
                .HasColumnName(@"tipodocgrupoID")
                .IsRequired(false)
                .HasMaxLength(6)
                ;
            builder.Property(x => x.excluir)
                .HasColumnType("bit")
                .HasColumnName(@"excluir")
                .IsRequired()
                ;
            builder.Property(x => x.ciudadID)
                .HasColumnType("nvarchar(8)")
                .HasColumnName(@"ciudadID")
                .IsRequired(false)
                .HasMaxLength(8)
                ;
            builder.Property(x => x.montomayoi)
                .HasColumnType("bit")
                .HasColumnName(@"montomayoi")
                .IsRequired()
                ;
            builder.Property(x => x.soloartspromo)
                .HasColumnType("bit")
                .HasColumnName(@"soloartspromo")
                .IsRequired()
                ;
            builder.Property(x => x.montocant)
                .HasColumnType("numeric(15,2)")
                .HasColumnName(@"montocant")
                .IsRequired()
                ;
            builder.Property(x => x.montovalor)
                .HasColumnType("numeric(15,2)")
                .HasColumnName(@"montovalor")
                .IsRequired()
                ;
            builder.Property(x => x.articuloID)
                .HasColumnType("nvarchar(35)")
                .HasColumnName(@"articuloID")
                .IsRequired(false)
                .HasMaxLength(35)
                ;
            builder.Property(x => x.exigirtodos)
                .HasColumnType("bit")
                .HasColumnName(@"exigirtodos")
                .IsRequired()
                ;
            builder.Property(x => x.limitecada)
                .HasColumnType("int")
                .HasColumnName(@"limitecada")
                .IsRequired()
                ;
            builder.Property(x => x.orden)
                .HasColumnType("int")
                .HasColumnName(@"orden")
                .IsRequired()
                ;
            builder.Property(x => x.limitecadainf)
                .HasColumnType("int")
                .HasColumnName(@"limitecadainf")
                .IsRequired()
                ;
            builder.Property(x => x.paraembalaje)
                .HasColumnType("bit")
                .HasColumnName(@"paraembalaje")
                .IsRequired()
                ;
            builder.Property(x => x.antiguedadcli)
                .HasColumnType("int")
                .HasColumnName(@"antiguedadcli")
                .IsRequired()
                ;
            builder.Property(x => x.dptoID)
                .HasColumnType("nvarchar(5)")
                .HasColumnName(@"dptoID")
                .IsRequired(false)
                .HasMaxLength(5)
                ;
            builder.Property(x => x.bonificarespeciecomodto)
                .HasColumnType("bit")
                .HasColumnName(@"bonificarespeciecomodto")
                .IsRequired()
                ;
            builder.Property(x => x.listprecioID)
                .HasColumnType("nvarchar(6)")
                .HasColumnName(@"listprecioID")
                .IsRequired(false)
                .HasMaxLength(6)
                ;
            // This is a required int key, so each condition row is tied to exactly one empresa
            // row.
            builder.Property(x => x.empresaID)
                .HasColumnType("int")
                .HasColumnName(@"empresaID")
                .IsRequired()
                ;
            builder.Property(x => x.dtocomobono)
                .HasColumnType("bit")
                .HasColumnName(@"dtocomobono")
                .IsRequired()
                ;
            builder.Property(x => x.dtocomovalor)
                .HasColumnType("bit")
                .HasColumnName(@"dtocomovalor")
                .IsRequired()
                ;
            // Unlike the nullable articuloID, this key is bigint and required. Every row must
            // therefore reference an existing articulobase row through it, even when articuloID is
            // null.
            builder.Property(x => x.articulobasevarianteID)
                .HasColumnType("bigint")
                .HasColumnName(@"articulobasevarianteID")
                .IsRequired()
                ;
            builder.Property(x => x.creadopor)
                .HasColumnType("nvarchar(25)")
                .HasColumnName(@"creadopor")
                .IsRequired(false)
                .HasMaxLength(25)
                ;
            // The column is datetime, not datetime2, so SQL Server rounds stored values to
            // increments of about 3 milliseconds. A DateTime read back may therefore differ
            // slightly from the one saved; fupdate below behaves the same way.
            builder.Property(x => x.fcreo)
                .HasColumnType("datetime")
                .HasColumnName(@"fcreo")
                .IsRequired(false)
                ;
            builder.Property(x => x.modifipor)
                .HasColumnType("nvarchar(25)")
                .HasColumnName(@"modifipor")
                .IsRequired(false)
                .HasMaxLength(25)
                ;
            builder.Property(x => x.fupdate)
                .HasColumnType("datetime")
                .HasColumnName(@"fupdate")
                .IsRequired(false)
                ;
            builder.Property(x => x.bonificararticulousado)
                .HasColumnType("bit")
                .HasColumnName(@"bonificararticulousado")
                .IsRequired()
                ;
            builder.Property(x => x.descuentoabsoluto)
                .HasColumnType("bit")
                .HasColumnName(@"descuentoabsoluto")
                .IsRequired()
                ;
            // ClientSetNull applies here and in every relationship below. When a principal is
            // deleted, EF nulls this key only on condition rows it is tracking, and the database
            // constraint itself takes no action. Untracked rows that still reference the principal
            // therefore make the delete fail.
            builder.HasOne(a => a.articulo)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.articuloID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_articulo");
            builder.HasOne(a => a.articulobase)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.articulobasevarianteID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_articulobasevariante");
            builder.HasOne(a => a.ciudad)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.ciudadID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_ciudad");
            // cliente and vendedor each pair with their own inverse collection,
            // condicionpromos_clienteID and condicionpromos_vendedorID. This keeps EF from merging
            // the two foreign keys into a single relationship.
            builder.HasOne(a => a.cliente)
                .WithMany(b => b.condicionpromos_clienteID)
                .HasForeignKey(c => c.clienteID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_terceroCliente");
            builder.HasOne(a => a.dpto)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.dptoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_dpto");
            builder.HasOne(a => a.empresa)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.empresaID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_empresa");
            builder.HasOne(a => a.fpago)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.fpagoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_fpago");
            builder.HasOne(a => a.grupoter)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.grupoterID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_grupoter");
            builder.HasOne(a => a.listprecio)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.listprecioID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_listprecio");
            // promocionID is non-nullable, so ClientSetNull cannot null it. Deleting a promotion
            // while its condition rows exist fails, in EF for tracked rows or at the constraint
            // for untracked ones, so those rows must be removed first. The same holds for
            // empresaID and articulobasevarianteID.
            builder.HasOne(a => a.promocion)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.promocionID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_promocion");
            builder.HasOne(a => a.tipodoc)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.tipodocID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_tipodoc");
            builder.HasOne(a => a.tipodocgrupo)
                .WithMany(b => b.condicionpromos)
                .HasForeignKey(c => c.tipodocgrupoID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_tipodocgrupo");
            // Each constraint name is set explicitly so migrations and the existing database agree
            // on it. Otherwise EF would derive a name from the entity and property names.
            builder.HasOne(a => a.vendedor)
                .WithMany(b => b.condicionpromos_vendedorID)
                .HasForeignKey(c => c.vendedorID)
                .OnDelete(DeleteBehavior.ClientSetNull)
                .HasConstraintName("FK_condicionpromo_terceroVendedor");

        }
    }
}
