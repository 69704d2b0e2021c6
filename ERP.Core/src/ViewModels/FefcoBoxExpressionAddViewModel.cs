/*
 * Backs the dialog that adds one expression to a Fefco box's expression list. The expression text
 * lives on the model's entity. Every write to Expression or FieldsFilter raises a notice for
 * DisplayedFields; its getter parses the text through FeaturedFields, putting the localized label
 * in place of each {Name} placeholder and storing the result in ParsedExpression. Picking a hint
 * appends its placeholder to the text. The combo and field lists are read from the database once
 * and then cached. SaveAsync only adds the entity to the parent's in-memory collection, with the
 * next sequence number.
 */
namespace ERP.Core.ViewModels
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Text.RegularExpressions;
  using System.Threading;
  using System.Threading.Tasks;
  using ERP.Core.Interfaces;
  using ERP.Core.Models;
  using ERP.Core.ViewModels.FefcoBoxExpressions;
  using ERP.Database;
  using ERP.Domain;

  public class FefcoBoxExpressionAddViewModel : BaseAddViewModel<FefcoBoxExpressionModel, FefcoBoxExpression>
  {
    private DelegateCommand _copyToClipboardCommand;

    /// <summary>
    /// Starts as an empty string, not null, because DisplayedFields compares it with string.Empty
    /// to decide whether to filter.
    /// </summary>
    private string _fieldsFilter = "";

    private Dictionary<int, string> _propertiesComboItems;

    private Dictionary<int, string> _rolesComboItems;

    private string _parsedExpression;

    /// <summary>
    /// Set to false while Expression or FieldsFilter raise their notices, so any SelectedItem write
    /// made while the list refreshes is ignored and appends nothing.
    /// </summary>
    private bool _canSetSelectedItem = true;

    private List<FefcoBoxExpressionHint> _fields;

    private FefcoBoxExpressionHint _selectedItem;

    public DelegateCommand CopyToClipboardCommand
    {
      get
      {
        if (this._copyToClipboardCommand == null)
        {
          this._copyToClipboardCommand = new DelegateCommand(param => { this.CopyToClipboard(param); });
        }

        return this._copyToClipboardCommand;
      }
    }

    public Dictionary<int, string> PropertiesComboItems
    {
      get
      {
        if (this._propertiesComboItems == null)
        {
          using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
          {
            // Keys are combo item ids and values are texts looked up by each item's resource key.
            // Deleted items are skipped.
            this._propertiesComboItems =
              comboBoxItemModel.GetEntities(
                x => !x.IsDeleted && x.ComboBox.Description == "FefcoBoxExpressionsProperties").ToDictionary(
                x => x.Id,
                x => App.Resources.GetByKey(x.NameResourceKey));
          }
        }

        return this._propertiesComboItems;
      }
    }

    public Dictionary<int, string> RolesComboItems
    {
      get
      {
        if (this._rolesComboItems == null)
        {
          using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
          {
            // Built like PropertiesComboItems but for the roles combo box; it is loaded on first
            // read and reused after that.
            this._rolesComboItems =
              comboBoxItemModel.GetEntities(
                x => !x.IsDeleted && x.ComboBox.Description == "FefcoBoxExpressionRoles").ToDictionary(
                x => x.Id,
                x => App.Resources.GetByKey(x.NameResourceKey));
          }
        }

        return this._rolesComboItems;
      }
    }

    public int RoleId
    {
      get
      {
        return this.Model.RoleId;
      }
      set
      {
        this.Model.RoleId = value;
        this.NotifyPropertyChanged();
        
        // When the new role leaves expressions disabled on the model, any text already entered is
        // cleared.
        if(!Model.IsExpressionEnabled)
          this.Expression = string.Empty;
      }
    }

    public string ParsedExpression
    {
      get
      {
        return this._parsedExpression;
      }
      set
      {
        this._parsedExpression = value;
        NotifyPropertyChanged(nameof(this.ParsedExpression));
      }
    }

    public string Expression
    {
      get
      {
        return this.Model.Entity.Expression;
      }
      set
      {
        this._canSetSelectedItem = false;
        this.Model.Entity.Expression = value;
        NotifyPropertyChanged(nameof(this.Expression));
        // Raising this notice makes the view read DisplayedFields again, which parses the new text
        // and updates ParsedExpression.
        NotifyPropertyChanged(nameof(this.DisplayedFields));
        this._canSetSelectedItem = true;
      }
    }

    public string FieldsFilter
    {
      get
      {
        return this._fieldsFilter;
      }
      set
      {
        this._canSetSelectedItem = false;
        this._fieldsFilter = value;
        NotifyPropertyChanged(nameof(this.FieldsFilter));
        NotifyPropertyChanged(nameof(this.DisplayedFields));
        this._canSetSelectedItem = true;
      }
    }

    public List<FefcoBoxExpressionHint> Fields
    {
      get
      {
        if (this._fields == null)
        {
          // A separate context is opened on the selected connection string and disposed once the
          // hints are loaded.
          using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            this._fields = new List<FefcoBoxExpressionHint>();

            var cidsSettings = db.Settings.Where(
              x =>
                x.Name.StartsWith("FefcoBoxExpressionsProperties:") && x.SettingCategory.Name == "ComboBoxItemsIds" &&
                !x.IsDeleted).ToList();
            foreach (Setting propertySetting in cidsSettings)
            {
              var rawPropertyNameValue = App.Resources.GetByKey(propertySetting.NameResourceKey);
              // The placeholder is the setting name with the prefix removed, in braces; for
              // example, "FefcoBoxExpressionsProperties:Width" gives "{Width}".
              this._fields.Add(new FefcoBoxExpressionHint(rawPropertyNameValue, "{" + propertySetting.Name.Replace("FefcoBoxExpressionsProperties:", "") + "}"));
            }

            // Sorted by localized name, so the order follows the current culture's texts.
            this._fields = this._fields.OrderBy(x => x.CurrentCultureName).ToList();
          }
        }

        return this._fields;
      }
    }

    /// <summary>
    /// Always reads null, so the list keeps no lasting selection. A set passes the hint to
    /// SelectedItem unless it is null, already featured, or expressions are disabled for the model.
    /// </summary>
    public FefcoBoxExpressionHint TemporarySelectedItem
    {
      get
      {
        return null;
      }
      set
      {
        if (value == null || value.IsFeatured || !this.Model.IsExpressionEnabled)
          return;

        Thread.Sleep(50);
        this.SelectedItem = value;

        NotifyPropertyChanged(nameof(this.TemporarySelectedItem));
      }
    }

    public FefcoBoxExpressionHint SelectedItem
    {
      get
      {
        return null;
      }
      set
      {
        // The placeholder is appended through the Expression setter, which also refreshes
        // DisplayedFields; the getter returns null, so the same hint can be picked again.
        if (value != null && this._canSetSelectedItem)
        {
          this._selectedItem = value;
          this.Expression += value.Parameter;
          this._selectedItem = null;

          NotifyPropertyChanged(nameof(this.SelectedItem));
        }
      }
    }

    public List<FefcoBoxExpressionHint> FeaturedFields
    {
      get
      {
        List<FefcoBoxExpressionHint> featuredFields = new List<FefcoBoxExpressionHint>();

        // Parsing runs only when the text is null or has as many '{' as '}'. Otherwise the list
        // stays empty and ParsedExpression keeps its last value.
        if (this.Model.Entity.Expression == null || this.Model.Entity.Expression.ToCharArray().Count(x => x == '{') == this.Model.Entity.Expression.ToCharArray().Count(x => x == '}'))
        {
          string workingRawExpression = this.Model.Entity.Expression != null ? this.Model.Entity.Expression : string.Empty;

          while (workingRawExpression.Contains("{"))
          {
            // Each pass takes the first {...} pair. In "{A}+{B}", leftBracketIndex is 1 and
            // rightBracketIndex is 2, giving the name "A". Only that first occurrence is replaced,
            // so the loop ends when no '{' is left.
            int leftBracketIndex = workingRawExpression.IndexOf("{") + "{".Length;
            int rightBracketIndex = workingRawExpression.IndexOf("}", leftBracketIndex);
            // A '{' with no '}' after it stops the loop, and the rest of the text stays unparsed.
            if (rightBracketIndex < 0)
            {
              break;
            }

            string parameterName = workingRawExpression.Substring(leftBracketIndex, rightBracketIndex - leftBracketIndex);
            Regex rg = new Regex(Regex.Escape("{" + parameterName + "}"));

            if (this.Fields.Any(x => x.Parameter == ("{" + parameterName + "}")))
            {
              FefcoBoxExpressionHint featuredField = this.Fields.First(x => x.Parameter == ("{" + parameterName + "}"));
              FefcoBoxExpressionHint newFeaturedField = new FefcoBoxExpressionHint(featuredField.CurrentCultureName, featuredField.Parameter) { IsFeatured = true };
              featuredFields.Add(newFeaturedField);

              // The label replaces the placeholder only in this working copy; the stored
              // expression is not changed.
              workingRawExpression = rg.Replace(workingRawExpression, featuredField.CurrentCultureName, 1);
            }
            else
            {
              // An unknown name still gets a featured entry, marked wrong and shown with the error
              // label. Replacing it with that label lets the loop move on.
              featuredFields.Add(new FefcoBoxExpressionHint(Properties.Resources.Entities_Default_Properties_Error_Label, "{" + parameterName + "}") { IsFeatured = true, IsWrong = true });
              workingRawExpression = rg.Replace(workingRawExpression, Properties.Resources.Entities_Default_Properties_Error_Label, 1);
            }
          }

          this.ParsedExpression = workingRawExpression;
        }

        return featuredFields;
      }
    }

    public List<FefcoBoxExpressionHint> DisplayedFields
    {
      get
      {
        // With no filter, featured hints come first, then every field. With a filter, the fields
        // are narrowed by a lower-cased substring match on their localized name, and the featured
        // hints still stay.
        if (this.FieldsFilter == string.Empty)
          return this.FeaturedFields.Concat(this.Fields).ToList();

        var filteredFields =
          this.Fields.Where(
            x => x.CurrentCultureName.ToLower().Contains(this.FieldsFilter.ToLower())).ToList();

        return this.FeaturedFields.Concat(filteredFields).ToList();
      }
    }

    public FefcoBoxExpressionAddViewModel(BaseInnerEditableListViewModel<FefcoBoxExpressionModel, FefcoBoxExpression> innerEditableListViewModel, FefcoBoxExpressionModel entityModel)
      : base(innerEditableListViewModel, entityModel)
    {
    }

    public void CopyToClipboard(object param)
    {
      // The text is copied so it stays on the clipboard after the application exits; the call
      // retries up to 10 times, 100 ms apart.
      if (param != null)
        System.Windows.Forms.Clipboard.SetDataObject(param.ToString(), true, 10, 100);
    }

    public override async Task CancelAsync()
    {
    }

    public override async Task<bool> SaveAsync()
    {
      // The model is added only if its entity is not yet in the parent's collection, so saving
      // again does not add it twice.
      if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
      {
        FefcoBoxExpressionsInnerEditableListViewModel innerEditableList = (FefcoBoxExpressionsInnerEditableListViewModel)this.SourceInnerEditableListViewModel;
        innerEditableList.ModelsList.Add(this.Model);
        this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
        // The model is already in ModelsList at this point, so its current Sequence takes part in
        // the maximum. For example, others at 0 and 2 give a maximum of 2, so the new Sequence is
        // 3.
        var maximumSequence = this.SourceInnerEditableListViewModel.ModelsList.Select(x => x.Entity.Sequence).DefaultIfEmpty(-1).Max();
        this.Model.Entity.Sequence = maximumSequence + 1;
      }

      // Raised in both cases, so the parent list also refreshes after an existing entry is edited.
      this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

      return true;
    }
  }
}
