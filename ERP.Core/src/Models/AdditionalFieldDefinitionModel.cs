/*
 * Edits the definition of an additional field on a table. The SQL type is stored in
 * Entity.FieldType as text such as varchar(4) or decimal(19,4). When InitializeModel runs,
 * GetFieldInfos splits it into FieldType, FieldTypeLength1 and FieldTypeLength2, and
 * setAdditionalFieldDefinitionFieldType joins them back into the entity. NeedsDimension and
 * NeedsPrecision are derived from the type name and tell both the rebuild and the validator which
 * lengths apply. Loading, saving and soft deletion go through Entity Framework contexts opened on
 * the selected connection string, and the nested validator checks the text fields, the type
 * lengths, the sequence order and the default value against the chosen type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using DynaConnect;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Infralution.Localization.Wpf;
using Newtonsoft.Json.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Wraps an AdditionalFieldDefinition entity and keeps its field type in parsed form, so the
    /// parts can be bound and edited separately and then written back as one string.
    /// </summary>
    public class AdditionalFieldDefinitionModel : BaseModel<AdditionalFieldDefinition, IGenericTable<ITableField>>
    {

        #region Fields

        /// <summary>
        /// Parsed parts of Entity.FieldType: the SQL type, the size or precision in the first
        /// length, and the scale in the second length.
        /// </summary>
        private SqlDbType? _fieldType;
        private int? _fieldTypeLength1;
        private int? _fieldTypeLength2;
        /// <summary>
        /// Display name of the owning table, filled lazily by the TableName getter unless a caller
        /// sets it first.
        /// </summary>
        private string _tableName;
        /// <summary>
        /// Backing values for the two derived flags; their getters rewrite them from FieldType on
        /// every read.
        /// </summary>
        private bool _needsDimension;
        private bool _needsPrecision;

        #endregion

        #region Properties

        public SqlDbType? FieldType
        {
            get => _fieldType;
            set
            {
                _fieldType = value;
                // NeedsDimension and NeedsPrecision are computed from FieldType, so bindings on
                // them are told to refresh whenever the type changes.
                NotifyPropertyChanged(nameof(FieldType));
                NotifyPropertyChanged(nameof(NeedsDimension));
                NotifyPropertyChanged(nameof(NeedsPrecision));
            }
        }

        public int? FieldTypeLength1
        {
            get => _fieldTypeLength1;
            set
            {
                _fieldTypeLength1 = value;
                NotifyPropertyChanged(nameof(FieldTypeLength1));
            }
        }

        public int? FieldTypeLength2
        {
            get => _fieldTypeLength2;
            set
            {
                _fieldTypeLength2 = value;
                NotifyPropertyChanged(nameof(FieldTypeLength2));
            }
        }

        public string TableName
        {
            get
            {
                // On the first read with no value set, the table must already be loaded on the
                // entity; the description is preferred and the table name is the fallback when the
                // description is blank.
                if (_tableName == null)
                {
                    if (string.IsNullOrWhiteSpace(Entity.Table.Description))
                        _tableName = Entity.Table.Name;
                    else
                        _tableName = Entity.Table.Description;
                }

                return _tableName;
            }
            set
            {
                _tableName = value;
                NotifyPropertyChanged(nameof(TableName));
            }
        }

        public bool NeedsDimension
        {
            get
            {
                if (FieldType.HasValue)
                {
                    // The enum name is lowercased and matched on substrings, so every integer type
                    // (int, bigint, smallint, tinyint), bit, date and any type containing "time"
                    // need no size; varchar or decimal do.
                    string fieldTypeName = FieldType.ToString().ToLower();

                    _needsDimension = fieldTypeName.IndexOf("int") == -1
                        && fieldTypeName != "bit"
                        && fieldTypeName.IndexOf("time") == -1
                        && fieldTypeName != "date";
                }
                else
                    _needsDimension = false;

                return _needsDimension;
            }
            set
            {
                _needsDimension = value;
                NotifyPropertyChanged(nameof(NeedsDimension));
                NotifyPropertyChanged(nameof(NeedsPrecision));
            }
        }

        public bool NeedsPrecision
        {
            get
            {
                if (FieldType.HasValue)
                {
                    string fieldTypeName = FieldType.ToString().ToLower();

                    // Precision applies only to sized types that are not character types, so
                    // decimal gets true and varchar or nvarchar get false.
                    _needsPrecision = NeedsDimension && fieldTypeName.IndexOf("char") == -1;
                }
                else
                    _needsPrecision = false;

                return _needsPrecision;
            }
            set
            {
                _needsPrecision = value;
                NotifyPropertyChanged(nameof(NeedsPrecision));
            }
        }

        #endregion

        #region Constructors

        public AdditionalFieldDefinitionModel() { }

        public AdditionalFieldDefinitionModel(int additionalFieldDefinitionId, ErpDatabaseContainer dbContext) : base(additionalFieldDefinitionId, dbContext) { }
        public AdditionalFieldDefinitionModel(int additionalFieldDefinitionId, ErpDatabaseContainer dbContext, List<string> includes) : base(additionalFieldDefinitionId, dbContext, includes) { }

        public AdditionalFieldDefinitionModel(AdditionalFieldDefinition entity) : base(entity) { }

        #endregion

        #region Methods

        /// <summary>
        /// Le type de champ se construit à partir d'un type SQL auquel on assemble des paramètres optionnels.<br/>
        /// on stocke ici le type de champ dans la base de donnée.
        /// </summary>
        /// <returns></returns>
        public string setAdditionalFieldDefinitionFieldType()
        {
            // With no size the type name is used bare, so Int is stored as "int".
            string typeFormated = FieldType.ToString().ToLower();

            if (NeedsDimension && NeedsPrecision)
            {
                // champ decimal(19, 4)
                if (FieldTypeLength1.HasValue && FieldTypeLength2.HasValue)
                {
                    // For example, Decimal with lengths 19 and 4 gives "decimal(19,4)", which is
                    // the form GetFieldInfos reads back, with no space after the comma.
                    typeFormated = $"{typeFormated}({FieldTypeLength1},{FieldTypeLength2})";
                }
                else if (FieldTypeLength1.HasValue) // si l'utilisateur a omis la précision, on passe par défaut (stimulsoft).
                {
                    typeFormated = $"{typeFormated}({FieldTypeLength1})";
                }
            }
            else if (NeedsDimension) // champ varchar(4)
            {
                // Character types take only the first length, so NVarChar with 50 becomes
                // "nvarchar(50)".
                typeFormated = $"{typeFormated}({FieldTypeLength1})";
            }

            // The built text is written into the entity as well as returned, so it must be called
            // before Save for edits to the type to be stored.
            Entity.FieldType = typeFormated;

            return typeFormated;
        }

        public int SetLastSequencePosition()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstOrDefault on the descending list yields the highest live sequence on the
                // same table, or 0 when the table has no live definitions.
                int lastSequence = dbContext.AdditionalFieldDefinitions
                    .Where(x =>
                        x.TableId == Entity.TableId &&
                            !x.IsDeleted
                    )
                    .Select(x => x.Sequence)
                    .OrderByDescending(x => x)
                    .FirstOrDefault();

                // Only new definitions are moved. With a highest sequence of 5, a requested 9 or 5
                // becomes 6, while 3 or 6 is kept as asked.
                if (Entity.IsNew)
                    if (Entity.Sequence > lastSequence + 1 || Entity.Sequence == lastSequence)
                        Entity.Sequence = lastSequence + 1;
            }

            return Entity.Sequence;
        }

        public override void InitializeModel()
        {
            if (Entity != null)
            {
                // Assigning through the properties rather than the fields raises change
                // notifications, including those for the two derived flags.
                GetFieldInfos(Entity.FieldType, out SqlDbType? sqlDbType, out int? fieldTypeLength1, out int? fieldTypeLength2);
                FieldType = sqlDbType;
                FieldTypeLength1 = fieldTypeLength1;
                FieldTypeLength2 = fieldTypeLength2;
            }
        }

        /// <summary>
        /// Splits stored type text into its SQL type and up to two integer lengths. A null text
        /// leaves all three outputs null without error; any other text that does not match throws.
        /// </summary>
        public static void GetFieldInfos(string entityFieldType, out SqlDbType? sqlDbType, out int? fieldTypeLength1, out int? fieldTypeLength2)
        {
            sqlDbType = null;
            fieldTypeLength1 = null;
            fieldTypeLength2 = null;

            if (entityFieldType == null) return;

            // The pattern expects letters, then optionally a parenthesis holding one alphanumeric
            // token and an optional comma with digits, with no spaces. "decimal(19,4)" yields
            // groups "decimal", "19" and "4"; "decimal(19, 4)" and an empty string do not match.
            Match match = Regex.Match(entityFieldType, @"^([a-zA-Z]+)(\(([a-zA-Z0-9]+)(,([0-9]+))?\))?$", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                GroupCollection groups = match.Groups;

                sqlDbType = TypesMapping.GetSqlDbType(groups[1].Value);

                // A non-numeric first token such as "max" in "varchar(max)" matches the pattern
                // but fails TryParse, so the first length stays null.
                if (!string.IsNullOrEmpty(groups[3].Value))
                    if (int.TryParse(groups[3].Value, out int dimension))
                        fieldTypeLength1 = dimension;

                if (!string.IsNullOrEmpty(groups[5].Value))
                    if (int.TryParse(groups[5].Value, out int precision))
                        fieldTypeLength2 = precision;
            }
            else
            {
                throw new Exception("Invalid FieldType format");
            }

        }
        #endregion

        #region BaseModel methods

        public override AdditionalFieldDefinition GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each read opens and disposes its own context, and AsNoTracking returns an entity
            // detached from it. The result is null when no row has the id.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AdditionalFieldDefinition> req = dbContext.AdditionalFieldDefinitions;

                // Include paths are applied as strings in the given order; a null list loads no
                // related data.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        req = req.Include(include);

                return req
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<AdditionalFieldDefinition> GetEntities(Expression<Func<AdditionalFieldDefinition, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AdditionalFieldDefinition> req = dbContext.AdditionalFieldDefinitions;

                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        req = req.Include(include);

                // ToList runs the query while the context is still open; enumerating the deferred
                // query after the using block would hit a disposed context.
                return req
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }

        /// <summary>
        /// Save adds a new entity when this context does not track it, and attaches an existing one
        /// as modified. Entities returned by GetEntity or GetEntities are loaded with AsNoTracking,
        /// so they reach this method detached and are attached as modified.
        /// </summary>
        public override AdditionalFieldDefinition Save(ErpDatabaseContainer dbContext)
        {
            // An entity already tracked by the passed context keeps its current state, so pending
            // changes on it are saved as tracked.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                if (Entity.IsNew)
                    dbContext.AdditionalFieldDefinitions.Add(Entity);
                else
                    dbContext.Entry(Entity).State = EntityState.Modified;
            }

            // The returned count covers every pending change in the context. Only a count of
            // exactly one yields the entity; any other count, including one raised by other
            // pending changes, yields null.
            int nbsaved = dbContext.SaveChanges();

            if (nbsaved == 1)
            {
                // After a successful save, a DynaConnectivityHelper request is sent with the
                // current session's user id, or 0 when there is no session.
                DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "JalvovikIO", "Customers", Entity.Id);

                return Entity;
            }
            else
                return null;
        }
        /// <summary>
        /// Deletes by the wrapped entity's id through the same soft-delete path.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
            => Delete(Entity.Id, dbContext);

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this method opened the context, so that only a context it created is
            // disposed and a caller's context stays usable.
            bool createdContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }

            // The id is expected to exist: FirstOrDefault yields null otherwise, and setting
            // IsDeleted on the next line throws.
            AdditionalFieldDefinition searchedAdditionalFieldDefinition = dbContext.AdditionalFieldDefinitions
                .Where(x => x.Id == id)
                .FirstOrDefault();

            // Rows are kept and only flagged. Every additional field value built on this
            // definition is flagged too, and both are written by a single SaveChanges.
            searchedAdditionalFieldDefinition.IsDeleted = true;

            List<AdditionalField> associatedAdditionalFields = dbContext.AdditionalFields
                .Where(x => x.AdditionalFieldDefinitionId == id)
                .ToList();

            foreach (AdditionalField associatedAdditionalField in associatedAdditionalFields)
                associatedAdditionalField.IsDeleted = true;

            int nbDeleted = dbContext.SaveChanges();

            if (createdContext)
                dbContext.Dispose();

            // True when at least one row changed; a definition with three values normally updates
            // four rows.
            if (nbDeleted >= 1)
                return true;
            else
                return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards.
            if (Validator == null)
                Validator = new AdditionalFieldDefinitionValidator();

            return base.Validate();
        }

        public class AdditionalFieldDefinitionValidator : AbstractValidator<BaseModel<AdditionalFieldDefinition, IGenericTable<ITableField>>>
        {
            public AdditionalFieldDefinitionValidator()
            {
                // NotEmpty on the integer table id rejects 0, its default value, so a definition
                // must be tied to a table.
                RuleFor(AdditionalFieldDefinitionModel => AdditionalFieldDefinitionModel.Entity.TableId)
                    .NotNull().NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.TableDescription.Label"));

                RuleFor(AdditionalFieldDefinitionModel => AdditionalFieldDefinitionModel.Entity.Description)
                    .NotNull().NotEmpty()
                    .MaximumLength(100)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                RuleFor(AdditionalFieldDefinitionModel => AdditionalFieldDefinitionModel.Entity.Name)
                    .NotNull().NotEmpty()
                    .MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));

                // Prefix and suffix are optional; only their length is limited.
                RuleFor(AdditionalFieldDefinitionModel => AdditionalFieldDefinitionModel.Entity.Prefix)
                    .MaximumLength(10)
                    .WithName(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.Prefix.Label"));

                RuleFor(AdditionalFieldDefinitionModel => AdditionalFieldDefinitionModel.Entity.Suffix)
                    .MaximumLength(10)
                    .WithName(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.Suffix.Label"));

                RuleFor(additionalFieldDefinitionModel => additionalFieldDefinitionModel as AdditionalFieldDefinitionModel).Custom((additionalFieldDefinitionModel, context) =>
                {
                    // Validation du type de champ
                    SqlDbType? sqlType = additionalFieldDefinitionModel.FieldType;

                    // ToString on a null nullable returns an empty string, so this failure is
                    // added exactly when no SQL type is chosen.
                    if (sqlType == null && string.IsNullOrWhiteSpace(sqlType.ToString()))
                        context.AddFailure(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldType.Text"));

                    int? fieldTypeLength1 = additionalFieldDefinitionModel.FieldTypeLength1;

                    // A size is required only for sized types; null, zero or a negative value
                    // fails.
                    if ((fieldTypeLength1.IsNullOrZero() || fieldTypeLength1 < 0) && additionalFieldDefinitionModel.NeedsDimension)
                        context.AddFailure(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldTypeLength.Text"));

                    int? fieldTypeLength2 = additionalFieldDefinitionModel.FieldTypeLength2;

                    // For decimal-like types the scale must be present and not negative, while
                    // zero is accepted. A decimal with only a size, which
                    // setAdditionalFieldDefinitionFieldType would write as "decimal(10)", fails
                    // here.
                    if ((!fieldTypeLength2.HasValue || fieldTypeLength2 < 0) && additionalFieldDefinitionModel.NeedsPrecision)
                        context.AddFailure(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldTypePrecision.Text"));
                });


                RuleFor(additionalFieldDefinitionModel => additionalFieldDefinitionModel as AdditionalFieldDefinitionModel).Custom((additionalFieldDefinitionModel, context) =>
                {
                    // The check is skipped while no table is chosen. The entity's own id is
                    // excluded from the query so that an edited row is not counted twice before
                    // its current sequence is added.
                    if (additionalFieldDefinitionModel.Entity.TableId != 0)
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            List<int> collectedSequences = dbContext.AdditionalFieldDefinitions
                                .Where(x =>
                                    x.TableId == additionalFieldDefinitionModel.Entity.TableId &&
                                    additionalFieldDefinitionModel.Entity.Id != x.Id &&
                                    !x.IsDeleted)
                                .Select(x => x.Sequence)
                                .ToList();

                            collectedSequences.Add(additionalFieldDefinitionModel.Entity.Sequence);
                            collectedSequences.Sort();

                            // Each sorted value minus its zero-based index is tested after the
                            // first. Others [1,1] plus own 1 give [1,1,1], then differences
                            // [1,0,-1], and the -1 fails. Others [1,2,3] plus own 9 give
                            // [1,1,1,6], which passes.
                            bool helper = collectedSequences
                                .Select((i, j) => i - j)
                                .Skip(1)
                                .Any(y => y < 0);

                            if (helper)
                                context.AddFailure(App.Resources.GetByKey("Entities.AdditionalFieldDefinitions.Properties.SequenceMustBeContinuos.Text"));
                        }
                });

                RuleFor(additionalFieldDefinitionModel => additionalFieldDefinitionModel as AdditionalFieldDefinitionModel).Custom((additionalFieldDefinitionModel, context) =>
                {
                    // An empty default value is never checked; otherwise the value is tested
                    // against the type chosen on the model, and types without a case pass.
                    if (!string.IsNullOrEmpty(additionalFieldDefinitionModel.Entity.DefaultValue))
                    {
                        // The message templates are taken from FluentValidation's built-in
                        // language manager in the UI culture, and their placeholders are filled by
                        // hand because this failure is not raised by a built-in rule.
                        FluentValidation.Resources.LanguageManager appUsedResources = new FluentValidation.Resources.LanguageManager();

                        switch (additionalFieldDefinitionModel.FieldType)
                        {
                            case SqlDbType.VarChar:
                            case SqlDbType.NVarChar:
                            case SqlDbType.Char:
                                // Character defaults are limited to the declared size when one is
                                // set, so "abcde" fails for varchar(4).
                                if (additionalFieldDefinitionModel.FieldTypeLength1 != null)
                                    if (additionalFieldDefinitionModel.Entity.DefaultValue.Length > additionalFieldDefinitionModel.FieldTypeLength1)
                                        context.AddFailure("Entity.Value", appUsedResources.GetString("MaximumLengthValidator", CultureManager.UICulture)
                                            .Replace("{PropertyName}", additionalFieldDefinitionModel.Entity.Description)
                                            .Replace("{MaxLength}", additionalFieldDefinitionModel.FieldTypeLength1.ToString())
                                            .Replace("{TotalLength}", additionalFieldDefinitionModel.Entity.DefaultValue.Length.ToString()));
                                break;

                            case SqlDbType.Int:
                                // With only AllowThousands, group separators are accepted but a
                                // sign or surrounding spaces are not, so "-5" fails.
                                if (!int.TryParse(additionalFieldDefinitionModel.Entity.DefaultValue, NumberStyles.AllowThousands, CultureManager.UICulture, out int valInt))
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_IntegerRequired ?? "");
                                break;

                            case SqlDbType.Decimal:
                                // Parsing uses the current culture. For "-123.45" in a culture
                                // using a period, the sign is stripped, the separator index is 3,
                                // the digit count is 5 and the decimal count is 2. These are
                                // compared with precision and scale, and a null length makes its
                                // comparison false.
                                if (decimal.TryParse(additionalFieldDefinitionModel.Entity.DefaultValue, out decimal decimalVal))
                                {
                                    string valueString = decimalVal.ToString().Replace("-", "");
                                    int decimalSeparatorIndex = valueString.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                    int digitsLength = valueString.Length - (decimalSeparatorIndex >= 0 ? 1 : 0);
                                    int decimalsLength = decimalSeparatorIndex < 0 ? 0 : digitsLength - decimalSeparatorIndex;

                                    if (digitsLength > additionalFieldDefinitionModel.FieldTypeLength1 || decimalsLength > additionalFieldDefinitionModel.FieldTypeLength2)
                                        context.AddFailure("Entity.Value", appUsedResources.GetString("ScalePrecisionValidator", CultureManager.UICulture)
                                            .Replace("{PropertyName}", additionalFieldDefinitionModel.Entity.Description)
                                            .Replace("{Digits}", additionalFieldDefinitionModel.FieldTypeLength1.ToString())
                                            .Replace("{ActualScale}", additionalFieldDefinitionModel.FieldTypeLength2.ToString())
                                            .Replace("{ExpectedPrecision}", digitsLength.ToString())
                                            .Replace("{ExpectedScale}", decimalsLength.ToString()));
                                }
                                else
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_DecimalRequired ?? "");
                                break;

                            case SqlDbType.DateTime:
                                // Dates are parsed with the current culture's formats.
                                if (!DateTime.TryParse(additionalFieldDefinitionModel.Entity.DefaultValue, out DateTime dateVal))
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_DateTimeRequired ?? "");
                                break;

                            case SqlDbType.Bit:
                                // bool.TryParse accepts only true or false, in any letter case, so
                                // "1" or "0" fails.
                                if (!bool.TryParse(additionalFieldDefinitionModel.Entity.DefaultValue, out bool boolVal))
                                    context.AddFailure("Entity.Value", Resources.Validator_ValidationRules_AdditionalField_BooleanRequired ?? "");
                                break;
                        }
                    }
                });
            }
        }
     #endregion
    }
}
