/*
 * Maps faq to crm.faq, storing pregunta and respuesta as required unbounded text, with optional
 * tagdefc and estado. A faq shares its primary key with a crmentidad row in a one-to-one link. It
 * also belongs to one licmoduloaplicacion through moduloaplicacionID.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class faqMap : IEntityTypeConfiguration<faq>
    {
        public void Configure(EntityTypeBuilder<faq> builder)
        {
            // Primary Key
            builder.ToTable("faq", "crm");
            // id is ValueGeneratedNever and also serves as the foreign key to crmentidad. A faq
            // therefore takes the id of an existing crmentidad, and inserting one without a
            // matching crmentidad row breaks FK_faq_crmentidad.
            builder.HasKey(x => x.id).HasName("PK_faq").IsClustered();

            // Properties
            // Column id
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedNever();

            // Column pregunta
            builder.Property(x => x.pregunta).HasColumnName(@"pregunta").HasColumnType("nvarchar(max)").IsRequired();

            // Column respuesta
            builder.Property(x => x.respuesta).HasColumnName(@"respuesta").HasColumnType("nvarchar(max)").IsRequired();

            // Column tagdefc
            builder.Property(x => x.tagdefc).HasColumnName(@"tagdefc").HasColumnType("nvarchar(200)").IsRequired(false).HasMaxLength(200);

            // Column estado
            builder.Property(x => x.estado).HasColumnName(@"estado").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // Column moduloaplicacionID
            builder.Property(x => x.moduloaplicacionID).HasColumnName(@"moduloaplicacionID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.crmentidad)
                   .WithOne(b => b.faq)
                   .HasForeignKey<faq>(c => c.id)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_faq_crmentidad");

            // The foreign key is named explicitly because its property, moduloaplicacionID, does
            // not match the navigation name licmoduloaplicacion. The licmoduloaplicacion side
            // reaches its rows through its faq collection.
            builder.HasOne(a => a.licmoduloaplicacion)
                   .WithMany(b => b.faq)
                   .HasForeignKey(c => c.moduloaplicacionID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_faq_licmoduloaplicacion");
        }
    }
}
