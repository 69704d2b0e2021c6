/*
 * Edits one formula expression for a box in a list owned by a parent entity. The expression is
 * text in which field tokens such as {Name} stand for values. Available tokens come from settings
 * and are shown under localized names. Selecting one from the hint list appends its token to the
 * expression. FeaturedFields parses the expression into highlighted hints and a readable
 * ParsedExpression with each token swapped for its localized name. Save and delete act only on the
 * in-memory owner collection and the context's change tracking.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.FefcoBoxExpressions;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Models;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;
using ERP.Core.Properties;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class FefcoBoxExpressionEditViewModel : BaseEditViewModel<FefcoBoxExpressionModel, FefcoBoxExpression>
    {
        #region Commands

        private DelegateCommand _copyToClipboardCommand;
        public DelegateCommand CopyToClipboardCommand => _copyToClipboardCommand ?? (_copyToClipboardCommand = new DelegateCommand(param => { CopyToClipboard(param); }));

        #endregion

        #region ComboBoxItems

        private Dictionary<int, string> _propertiesComboItems;
        public Dictionary<int, string> PropertiesComboItems
        {
            get
            {
                if (_propertiesComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Loaded once and cached: active combo items whose combo box is described
                        // as "FefcoBoxExpressionsProperties", keyed by id and shown under their
                        // localized names.
                        _propertiesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "FefcoBoxExpressionsProperties").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _propertiesComboItems;
            }
        }

        private Dictionary<int, string> _rolesComboItems;
        public Dictionary<int, string> RolesComboItems
        {
            get
            {
                if (_rolesComboItems is null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same lazy, cached pattern as PropertiesComboItems, for the role combo
                        // box.
                        _rolesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "FefcoBoxExpressionRoles").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }
                return _rolesComboItems;
            }
        }

        #endregion

        #region Properties

        public int RoleId
        {
            get => Model.RoleId;
            set
            {
                Model.RoleId = value;
                NotifyPropertyChanged(nameof(RoleId));

                // After a role change, a role that does not allow an expression has its expression
                // cleared through the Expression setter, which also refreshes DisplayedFields.
                if (!Model.IsExpressionEnabled)
                {
                    Expression = string.Empty;
                }
            }
        }

        private string _parsedExpression;
        public string ParsedExpression
        {
            get => _parsedExpression;
            set
            {
                _parsedExpression = value;
                NotifyPropertyChanged(nameof(ParsedExpression));
            }
        }
        public string Expression
        {
            get => Model.Entity.Expression;
            set
            {
                // Selection is blocked while DisplayedFields is re-read, so a binding that pushes
                // a selection back during the refresh cannot append a token again.
                _canSetSelectedItem = false;

                Model.Entity.Expression = value;
                NotifyPropertyChanged(nameof(Expression));
                NotifyPropertyChanged(nameof(DisplayedFields));

                _canSetSelectedItem = true;
            }
        }

        private string _fieldsFilter = "";
        public string FieldsFilter
        {
            get => _fieldsFilter;
            set
            {
                // Same guard as in Expression: re-filtering the hint list must not be taken as a
                // user pick.
                _canSetSelectedItem = false;

                _fieldsFilter = value;
                NotifyPropertyChanged(nameof(FieldsFilter));
                NotifyPropertyChanged(nameof(DisplayedFields));

                _canSetSelectedItem = true;
            }
        }

        private List<FefcoBoxExpressionHint> _fields;
        public List<FefcoBoxExpressionHint> Fields
        {
            get
            {
                if (_fields is null)
                {
                    // Uses its own short-lived context on the selected connection, disposed once
                    // the list is built, and the result is cached after the first read.
                    using (ErpDatabaseContainer dbContextPM = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _fields = new List<FefcoBoxExpressionHint>();

                        List<Setting> settings = dbContextPM.Settings.Where(x => x.Name.StartsWith("FefcoBoxExpressionsProperties:") && x.SettingCategory.Name == "ComboBoxItemsIds" && !x.IsDeleted).ToList();
                        foreach (Setting setting in settings)
                        {
                            string currentCultureName = App.Resources.GetByKey(setting.NameResourceKey);
                            // Each token is the setting name minus its prefix, in braces: a
                            // setting "FefcoBoxExpressionsProperties:Width" gives "{Width}".
                            _fields.Add(new FefcoBoxExpressionHint(currentCultureName, $"{{{setting.Name.Replace("FefcoBoxExpressionsProperties:", "")}}}"));
                        }

                        _fields = _fields.OrderBy(x => x.CurrentCultureName).ToList();
                    }
                }
                return _fields;
            }
        }

        private FefcoBoxExpressionHint _selectedItem;
        public FefcoBoxExpressionHint TemporarySelectedItem
        {
            // The getter always returns null, so the list shows no lasting selection and a later
            // click on the same hint still reaches the setter.
            get => null;
            set
            {
                // Featured hints are there to be shown, not inserted. Nothing is inserted when the
                // current role disables expressions.
                if (value.IsFeatured || !Model.IsExpressionEnabled)
                {
                    return;
                }

                Thread.Sleep(50);

                // Passed to SelectedItem, which appends the token unless a refresh is in progress.
                SelectedItem = value;
                NotifyPropertyChanged(nameof(TemporarySelectedItem));
            }
        }
        public FefcoBoxExpressionHint SelectedItem
        {
            get => null;
            set
            {
                if (value != null && _canSetSelectedItem)
                {
                    _selectedItem = value;
                    // Appending goes through the Expression setter, so the hint lists and
                    // ParsedExpression are rebuilt.
                    Expression += value.Parameter;
                    _selectedItem = null;

                    NotifyPropertyChanged(nameof(SelectedItem));
                }
            }
        }


        public List<FefcoBoxExpressionHint> FeaturedFields
        {
            get
            {
                List<FefcoBoxExpressionHint> featuredFields = new List<FefcoBoxExpressionHint>();

                // Parsing runs only when the expression is null or has as many '{' as '}'.
                // Otherwise an empty list is returned and ParsedExpression keeps its last value.
                if (Model.Entity.Expression == null || Model.Entity.Expression.ToCharArray().Count(x => x == '{') == Model.Entity.Expression.ToCharArray().Count(x => x == '}'))
                {
                    string originalExpression = Model.Entity.Expression != null ? Model.Entity.Expression : string.Empty;

                    while (originalExpression.Contains("{"))
                    {
                        // Tokens are taken from left to right. Each pass replaces one token with
                        // plain text, so the loop goes on until no '{' is left.
                        int startIndex = originalExpression.IndexOf("{") + "{".Length;
                        // Takes the first '}' after the '{'; with none, parsing stops there.
                        int endIndex = originalExpression.IndexOf("}", startIndex);
                        if (endIndex < 0)
                        {
                            break;
                        }

                        string parameterName = originalExpression.Substring(startIndex, endIndex - startIndex);
                        // Replace with a count of 1 rewrites the first occurrence, which is the
                        // token just found, so repeated tokens are each handled in their own pass.
                        Regex rgx = new Regex(Regex.Escape("{" + parameterName + "}"));

                        //If the hint exists
                        if (Fields.Any(x => x.Parameter == "{" + parameterName + "}"))
                        {
                            FefcoBoxExpressionHint fefcoBoxExpressionHint = Fields.First(x => x.Parameter == "{" + parameterName + "}");
                            FefcoBoxExpressionHint featuredFefcoBoxExpressionHint = new FefcoBoxExpressionHint(fefcoBoxExpressionHint.CurrentCultureName, fefcoBoxExpressionHint.Parameter)
                            {
                                IsFeatured = true
                            };
                            featuredFields.Add(featuredFefcoBoxExpressionHint);
                            // Example: with a field "{W}" named Width, "{W}*2" gives one featured
                            // hint and the ParsedExpression "Width*2".
                            originalExpression = rgx.Replace(originalExpression, fefcoBoxExpressionHint.CurrentCultureName, 1);
                        }
                        //If the hint doesn't exist
                        else
                        {
                            // An unknown token still yields a featured hint, marked IsWrong and
                            // labelled with the localized error text, and that text replaces it in
                            // the parsed expression.
                            featuredFields.Add(new FefcoBoxExpressionHint(Properties.Resources.Entities_Default_Properties_Error_Label, "{" + parameterName + "}")
                            {
                                IsFeatured = true,
                                IsWrong = true
                            });
                            originalExpression = rgx.Replace(originalExpression, Properties.Resources.Entities_Default_Properties_Error_Label, 1);
                        }
                    }

                    // Reading this property has a side effect: it also refreshes ParsedExpression.
                    ParsedExpression = originalExpression;
                }
                return featuredFields;
            }
        }
        public List<FefcoBoxExpressionHint> DisplayedFields
        {
            get
            {
                // With no filter text, all fields are listed after the featured hints for the
                // current expression.
                if (FieldsFilter == string.Empty)
                {
                    return FeaturedFields.Concat(Fields).ToList();
                }

                // The match is case-insensitive and works on the localized name, not on the token.
                List<FefcoBoxExpressionHint> fields = Fields.Where(x => x.CurrentCultureName.ToLower().Contains(FieldsFilter.ToLower())).ToList();
                return FeaturedFields.Concat(fields).ToList();
            }
        }

        #endregion

        /// <summary>
        /// This flag controls whether the SelectedItem can be changed or not. Its intended use is to avoid conflicts between bindings.
        /// </summary>
        private bool _canSetSelectedItem = true;

        /// <summary>
        /// The parent is the inner list that holds this expression, and SaveAsync and Delete work
        /// on its collections.
        /// </summary>
        public FefcoBoxExpressionEditViewModel(BaseInnerEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression> innerEditableListViewModel, FefcoBoxExpressionModel model) 
            : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }

        /// <summary>
        /// Copies the param to the clipboard
        /// </summary>
        public void CopyToClipboard(object param)
        {
            if (param != null)
            {
                // The text is kept on the clipboard after the application exits. Setting it is
                // tried up to 10 times, 100 ms apart, if the clipboard is busy.
                Clipboard.SetDataObject(param.ToString(), true, 10, 100);
            }
        }

        #region Save, Cancel, DB Persistence

        public override async Task<bool> SaveAsync()
        {
            // Nothing is written to the database here. Edits are already on the tracked entity, so
            // the inner list is only told to refresh ModelsList.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(FefcoBoxExpressionsInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
        }

        #endregion

        #region DB actions

        public override void Delete()
        {
            // Later expressions are collected before the removal, while this entity's Sequence can
            // still serve as the cut-off.
            List<FefcoBoxExpression> nextExpressions = SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted && x.Sequence > Model.Entity.Sequence).ToList();

            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            foreach (var nextExpression in nextExpressions)
            {
                // Closes the gap in the numbering: deleting sequence 2 of 1, 2, 3 leaves 1, 2.
                nextExpression.Sequence--;
            }

            ((FefcoBoxExpressionsInnerEditableListViewModel)SourceInnerEditableListViewModel).ModelsList.Remove(Model);
            // A detached entity was never tracked by the context, so it is only dropped from the
            // lists. A tracked one is also marked for removal in the context.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.FefcoBoxExpressions.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(FefcoBoxExpressionsInnerEditableListViewModel.ModelsList));
        }
        #endregion
    }
}
