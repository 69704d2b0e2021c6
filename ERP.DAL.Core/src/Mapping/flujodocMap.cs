/*
 * Maps the flujodoc entity onto the dbo.flujodoc table for Entity Framework Core, setting each
 * column's name, SQL type, length and nullability. Configure sets the columns first, then the
 * identity key, seven many-to-one relationships and six non-unique indexes. It calls
 * InitializePartial last, and that method removes originalID from the model.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    /// <summary>
    /// Mapping Class flujodoc
    /// </summary>
    public class flujodocMap : IEntityTypeConfiguration<flujodoc>
    {
        /// <summary>
        /// Configures the entity of type <see cref="flujodoc"/>.
        /// </summary>
        /// <param name="builder">The builder to be used to configure the entity type.</param>
        public void Configure(EntityTypeBuilder<flujodoc> builder)
            {
            // Table & Column Mappings
            builder.ToTable("flujodoc", "dbo");
        // The database assigns id on insert, starting at 1 and stepping by 1, so a new flujodoc
        // should be added with id left at its default of 0.
        var id = builder.Property<int>(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        var documentID = builder.Property<int>(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired();
        // The SQL datetime type has a narrower range and coarser precision, about 3 ms, than .NET
        // DateTime, so stored values may come back rounded.
        var fechahora = builder.Property<DateTime>(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
        // The nvarchar length and HasMaxLength state the same limit twice, so keep the two in step
        // when changing either; the same holds for observac and usuario.
        var estado = builder.Property<string>(x => x.estado).HasColumnName("estado").HasColumnType("nvarchar(30)").IsRequired(false).HasMaxLength(30);
        var observac = builder.Property<string>(x => x.observac).HasColumnName("observac").HasColumnType("nvarchar(1000)").IsRequired(false).HasMaxLength(1000);
        var usuario = builder.Property<string>(x => x.usuario).HasColumnName("usuario").HasColumnType("nvarchar(25)").IsRequired(false).HasMaxLength(25);
        // A nullable int here, and on the other int? keys below, makes the matching relationship
        // optional, so a row may exist without that parent.
        var estadofludocID = builder.Property<int?>(x => x.estadofludocID).HasColumnName("estadofludocID").HasColumnType("int").IsRequired(false);
        var empresaID = builder.Property<int>(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
        var planientregadtID = builder.Property<int?>(x => x.planientregadtID).HasColumnName("planientregadtID").HasColumnType("int").IsRequired(false);
        // estadoi is a required smallint, kept separate from the text column estado and the
        // optional estadofludocID link.
        var estadoi = builder.Property<short>(x => x.estadoi).HasColumnName("estadoi").HasColumnType("smallint").IsRequired();
        var itartID = builder.Property<int?>(x => x.itartID).HasColumnName("itartID").HasColumnType("int").IsRequired(false);
        var causalestadoID = builder.Property<int?>(x => x.causalestadoID).HasColumnName("causalestadoID").HasColumnType("int").IsRequired(false);
        var causalcancelacion = builder.Property<short?>(x => x.causalcancelacion).HasColumnName("causalcancelacion").HasColumnType("smallint").IsRequired(false);
        var planientregaID = builder.Property<int?>(x => x.planientregaID).HasColumnName("planientregaID").HasColumnType("int").IsRequired(false);


           // Primary Key 
           builder.HasKey(x => x.id).HasName("PK_flujodoc");

           // Relationships
        builder.HasOne<ERP.Entities.devolcausal>(a => a.devolcausal).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.causalestadoID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_devolcausal");
        // No OnDelete is set here, and documentID is a required int, so EF Core's default for
        // required relationships applies, which is Cascade: deleting a documento also deletes its
        // flujodoc rows.
        builder.HasOne<ERP.Entities.documento>(a => a.documento).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.documentID ).HasConstraintName("FK_flujodoc_document");
        // With Restrict, deleting an empresa that still has flujodoc rows fails instead of
        // removing them; the itart, estadofludoc and planientrega links behave the same way.
        builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.empresaID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_empresa");
        builder.HasOne<ERP.Entities.estadofludoc>(a => a.estadofludoc).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.estadofludocID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_estadofludoc");
        builder.HasOne<ERP.Entities.itart>(a => a.itart).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.itartID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_itart");
        builder.HasOne<ERP.Entities.planientrega>(a => a.planientrega).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.planientregaID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_planientrega");
        builder.HasOne<ERP.Entities.planientregadt>(a => a.planientregadt).WithMany(b => b.flujodocs).HasForeignKey(c =>  c.planientregadtID ).OnDelete(DeleteBehavior.Restrict  ).HasConstraintName("FK_flujodoc_planientregadt");


           // Indexes
           builder.HasIndex(x => x.estado).HasName("IX_estado");

           builder.HasIndex(x => x.fechahora).HasName("IX_fechahora");

           // None of these indexes is unique, so many flujodoc rows may share a documentID,
           // estado, date or item value.
           builder.HasIndex(x => x.documentID).HasName("IX_flujodoc_documentID");

           builder.HasIndex(x => x.estadoi).HasName("IX_flujodoc_estadoi");

           builder.HasIndex(x => x.itartID).HasName("IX_flujodoc_itartID");

           builder.HasIndex(x => x.planientregadtID).HasName("IX_flujodoc_planientregadtID");

            // InitializePartial runs after all other configuration, so anything it sets can
            // override what was configured above.
            InitializePartial(builder);
        }

        /// <summary>
        /// Initializes the specified builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        private void InitializePartial(EntityTypeBuilder<flujodoc> builder)
        {
            // originalID stays on the class but is left out of the model, so its value is never
            // saved or loaded.
            builder.Ignore(t => t.originalID);
        }
    }
}
