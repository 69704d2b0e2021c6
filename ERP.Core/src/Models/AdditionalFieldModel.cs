/*
 * Wraps one additional-field entity, a text value tied to a record and to a field definition, so
 * it can be edited and validated. Setting Value writes to the entity first, then calls an optional
 * callback with the entity, then raises change notification. FieldDefinition is loaded from its
 * own short-lived database context on first read and cached afterwards. GetEntity and GetEntities
 * each open a fresh context, apply any include paths and return untracked results. Validate
 * installs the nested validator on first use; its rules check that both ids are present, that
 * required fields are filled, and that the text fits the definition's SQL type and length limits.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Resources;
using Infralution.Localization.Wpf;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Globalization;
using System.Linq;

namespace ERP.Core.Models
{
    public class AdditionalFieldModel : BaseModel<AdditionalField, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached definition model; it is null until FieldDefinition is first read with a usable
        /// id, and once set it is kept for the life of this model, even if the entity's definition
        /// id changes later.
        /// </summary>
        private AdditionalFieldDefinitionModel _fieldDefinition;

        public AdditionalFieldDefinitionModel FieldDefinition
        {
            get
            {
                // The cast to int? lets IsNullOrZero treat a missing or zero id the same way, so
                // no query runs and the getter returns null, which the validator reports as a
                // missing definition.
                if (_fieldDefinition == null && !((int?)Entity.AdditionalFieldDefinitionId).IsNullOrZero())
                {
                    // The definition model is built while this context is open, and the context is
                    // disposed before the getter returns.
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _fieldDefinition = new AdditionalFieldDefinitionModel(Entity.AdditionalFieldDefinitionId, dbContext);
                    }
                }

                return _fieldDefinition;
            }
        }

        /// <summary>
        /// Called with the entity on every Value set, after the entity is updated and before
        /// PropertyChanged is raised.
        /// </summary>
        public Action<AdditionalField> OnValueChangedCallback { get; set; }

        public string Value
        {
            get
            {
                return Entity.Value;
            }

            set
            {
                // The entity is updated before the callback and the notification, so both see the
                // new value; they run even when the value is unchanged.
                Entity.Value = value;

                if (OnValueChangedCallback != null)
                {
                    OnValueChangedCallback(Entity);
                }

                NotifyPropertyChanged(nameof(Value));
            }
        }

        public AdditionalFieldModel()
        { }

        /// <summary>
        /// A null argument is replaced with a new AdditionalField, so Entity is never null after
        /// this constructor.
        /// </summary>
        public AdditionalFieldModel(AdditionalField entity = null) : base(entity ?? new AdditionalField())
        { }

        /// <summary>
        /// Get value with AdditionalFieldDefinition Prefix and Suffix
        /// </summary>
        public string GetValue(AdditionalField additionalField)
        {
            // Reads the passed entity, not this model, and needs its AdditionalFieldDefinition
            // navigation loaded, or a NullReferenceException is thrown; a null prefix or suffix
            // becomes empty, e.g. prefix "Ref-", value "12", suffix null gives "Ref-12".
            return (additionalField.AdditionalFieldDefinition.Prefix ?? string.Empty) + additionalField.Value + (additionalField.AdditionalFieldDefinition.Suffix ?? string.Empty);
        }

        public override AdditionalField GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call uses its own context, so the returned entity is not tied to any context
            // this model keeps.
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.AdditionalFields.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        // Each string is applied as an include path, so related entities come back
                        // already loaded.
                        entities = entities.Include(defaultInclude);
                    }
                }

                // Untracked, so edits to the result are not saved by this context; it returns null
                // when no row has this id.
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<AdditionalField> GetEntities(System.Linq.Expressions.Expression<Func<AdditionalField, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.AdditionalFields.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        entities = entities.Include(defaultInclude);
                    }
                }

                // ToList runs the query before the context is disposed; returning the bare query
                // would fail when it is enumerated later.
                return entities.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// The validator is created once, on first use, and base.Validate then runs it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new AdditionalFieldValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Typed to the base model so it can be assigned to the base Validator property; the custom
        /// rules cast to AdditionalFieldModel to reach FieldDefinition.
        /// </summary>
        public class AdditionalFieldValidator : AbstractValidator<BaseModel<AdditionalField, IGenericTable<ITableField>>>
        {
            public AdditionalFieldValidator()
            {
                RuleFor(additionalFieldModel => additionalFieldModel.Entity.RecordId)
                    .NotNull()
                    .WithName(nameof(AdditionalField.RecordId));

                // A zero id passes this rule, but FieldDefinition returns null for it, so the
                // first custom rule below reports it.
                RuleFor(additionalFieldModel => additionalFieldModel.Entity.AdditionalFieldDefinitionId)
                    .NotNull()
                    .WithName(nameof(AdditionalField.AdditionalFieldDefinitionId));

                RuleFor(additionalFieldModel => additionalFieldModel as AdditionalFieldModel).Custom((additionalFieldModel, context) =>
                {
                    // On the first validation this read can query the database.
                    AdditionalFieldDefinitionModel additionalFieldDefinitionModel = additionalFieldModel.FieldDefinition;

                    if (additionalFieldDefinitionModel == null)
                    {
                        // AddFailure takes a finished message, so the library's NotNullValidator
                        // template is fetched in the UI culture and {PropertyName} is replaced by
                        // hand; the method returns here, so the required check is skipped.
                        context.AddFailure("Entity.AdditionalFieldDefinitionId", new LanguageManager().GetString("NotNullValidator", CultureManager.UICulture).Replace("{PropertyName}", nameof(AdditionalField.AdditionalFieldDefinitionId)));
                        return;
                    }

                    // Only definitions marked IsRequired reject a null or empty value; a blank
                    // string of spaces passes this check.
                    if (additionalFieldDefinitionModel.Entity.IsRequired && string.IsNullOrEmpty(additionalFieldModel.Entity.Value))
                    {
                        context.AddFailure("Entity.Value", string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.NotEmpty.Text"), additionalFieldDefinitionModel.Entity.Description ?? string.Empty));
                    }
                });

                RuleFor(additionalFieldModel => additionalFieldModel as AdditionalFieldModel).Custom((additionalFieldModel, context) =>
                {
                    // Empty values are skipped here; the required check above handles them, and a
                    // missing definition was already reported, so the rule returns quietly.
                    if (!string.IsNullOrEmpty(additionalFieldModel.Entity.Value))
                    {
                        var languageManager = new LanguageManager();
                        AdditionalFieldDefinitionModel additionalFieldDefinitionModel = additionalFieldModel.FieldDefinition;

                        if (additionalFieldDefinitionModel == null)
                        {
                            return;
                        }

                        // FieldType must have a value or .Value throws; types not listed here pass
                        // without checks.
                        switch (additionalFieldDefinitionModel.FieldType.Value)
                        {
                            case SqlDbType.Int:
                                // Only AllowThousands is given, in the UI culture, so "1,234"
                                // passes under en-US while "-5" or " 5" fail, because a sign or
                                // surrounding spaces are not allowed.
                                if (!int.TryParse(additionalFieldModel.Entity.Value, NumberStyles.AllowThousands, CultureManager.UICulture, out int intValue))
                                {
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_IntegerRequired ?? "");
                                }
                                break;

                            case SqlDbType.Decimal:
                                // Parsed with the current culture, unlike the Int case, which uses
                                // the UI culture.
                                if (decimal.TryParse(additionalFieldModel.Entity.Value, out decimal decimalValue))
                                {
                                    // Digits are counted from the parsed value's text with the
                                    // sign removed; decimal keeps trailing zeros as parsed, so
                                    // "1.50" counts scale 2.
                                    string absoluteDecimalString = decimalValue.ToString().Replace("-", "");
                                    int decimalSeparatorIndex = absoluteDecimalString.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                                    // Example: "-123.45" gives "123.45", separator index 3, length
                                    // 6, so precision is 5 and scale is 5 - 3 = 2; "42" gives
                                    // precision 2 and scale 0.
                                    int expectedPrecision = absoluteDecimalString.Length - (decimalSeparatorIndex >= 0 ? 1 : 0);
                                    int expectedScale = decimalSeparatorIndex < 0 ? 0 : expectedPrecision - decimalSeparatorIndex;

                                    // FieldTypeLength1 is the allowed precision and
                                    // FieldTypeLength2 the allowed scale; if either is null its
                                    // comparison is false, so that limit is not enforced.
                                    if (expectedPrecision > additionalFieldDefinitionModel.FieldTypeLength1 || expectedScale > additionalFieldDefinitionModel.FieldTypeLength2)
                                    {
                                        // The placeholders are replaced by hand: {Digits} and
                                        // {ActualScale} receive the allowed precision and scale,
                                        // and {ExpectedPrecision} and {ExpectedScale} receive the
                                        // counted ones.
                                        string errorMessageWithoutFormat = languageManager.GetString(
                                            "ScalePrecisionValidator",
                                            CultureManager.UICulture
                                        )
                                        .Replace("{PropertyName}", additionalFieldDefinitionModel.Entity.Description)
                                        .Replace("{Digits}", additionalFieldDefinitionModel.FieldTypeLength1.ToString())
                                        .Replace("{ActualScale}", additionalFieldDefinitionModel.FieldTypeLength2.ToString())
                                        .Replace("{ExpectedPrecision}", expectedPrecision.ToString())
                                        .Replace("{ExpectedScale}", expectedScale.ToString());

                                        context.AddFailure("Entity.Value", errorMessageWithoutFormat);
                                    }
                                }
                                else
                                {
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_DecimalRequired ?? "");
                                }
                                break;

                            case SqlDbType.DateTime:
                                // Parsed with the current culture, so the accepted date formats
                                // follow the culture of the thread that runs validation.
                                if (!DateTime.TryParse(additionalFieldModel.Entity.Value, out DateTime dateTimeValue))
                                {
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_DateTimeRequired ?? "");
                                }
                                break;

                            case SqlDbType.Bit:
                                // bool.TryParse accepts only "True" or "False", in any case and
                                // with surrounding whitespace; "1" or "yes" fail.
                                if (!bool.TryParse(additionalFieldModel.Entity.Value, out bool boolValue))
                                {
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_BooleanRequired ?? "");
                                }
                                break;

                            case SqlDbType.NVarChar:
                            case SqlDbType.VarChar:
                                // Length is checked only when FieldTypeLength1 is set; it counts
                                // UTF-16 characters, e.g. 12 characters against a limit of 10
                                // fails with TotalLength 12.
                                if (additionalFieldDefinitionModel.FieldTypeLength1.HasValue &&
                                    additionalFieldModel.Entity.Value.Length > additionalFieldDefinitionModel.FieldTypeLength1.Value)
                                {
                                    string errorMessageWithoutFormat = languageManager.GetString(
                                        "MaximumLengthValidator",
                                        CultureManager.UICulture
                                    )
                                    .Replace("{PropertyName}", additionalFieldDefinitionModel.Entity.Description)
                                    .Replace("{MaxLength}", additionalFieldDefinitionModel.FieldTypeLength1.Value.ToString())
                                    .Replace("{TotalLength}", additionalFieldModel.Entity.Value.Length.ToString());

                                    context.AddFailure("Entity.Value", errorMessageWithoutFormat);
                                }
                                break;
                        }
                    }
                });
            }
        }
    }
}
