/*
 * Holds a destination's timetable rows as an in-memory list that is edited in place. Add appends a
 * model for a new empty entity, Delete removes one, and Edit does nothing. Both Add and Delete
 * raise a notice for ModelsList so bound views refresh. The constructor only prepares a query over
 * the static DbSet, sorted by destination id, and a paginator; it starts no load itself.
 */
namespace ERP.Core.ViewModels
{
  using ERP.Core.Models;
  using ERP.Database;
  using ERP.Domain.Components.Paginator;
  using ERP.Domain.Components.Queries;
  using ERP.Domain.Components.Sorter;
  using ERP.Domain.Interfaces.Queries;
  using ERP.Domain.Interfaces.Sorter;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq.Expressions;

  public class DestinationTimetablesEditableListViewModel : BaseEditableListViewModel<DestinationTimetableModel, DestinationTimetable>
  {
    public DestinationModel DestinationModel { get; set; }

    public DestinationTimetablesEditableListViewModel(bool shouldPaginate = true)
      : base(shouldPaginate)
    {
      // The query source is the static DbSet member, not an instance context.
      IQueryBuilder<DestinationTimetable> queryBuilder = new QueryBuilder<DestinationTimetable>((DestinationTimetablesEditableListViewModel.DbSet));

      var sortableFields = new List<SortableField<DestinationTimetable>>
      {
        new SortableField<DestinationTimetable>(entity => entity.DestinationId, 1)
      };

      ISorter<DestinationTimetable> sorter = new Sorter<DestinationTimetable>(sortableFields);

      this.Paginator = new Paginator<DestinationTimetable>(queryBuilder, 15, 7, sorter);

      this.PropertyChanged += this.OnPropertyChanged;
    }

    /// <summary>
    /// Attached in the constructor, but the body is empty, so property changes trigger no work
    /// here.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    public override DestinationTimetableModel ModelBuilder(DestinationTimetable entity)
    {
      return new DestinationTimetableModel(entity);
    }

    public override void Add(object param)
    {
      var entity = new DestinationTimetable();
      var model = this.ModelBuilder(entity);

      // The new entity only joins ModelsList; nothing here sets its destination or attaches it to
      // a context.
      this.ModelsList.Add(model);

      this.NotifyPropertyChanged(nameof(this.ModelsList));
    }

    /// <summary>
    /// The rows are edited in place in the list.
    /// </summary>
    public override void Edit(DestinationTimetableModel model)
    {
    }

    public override void Delete(DestinationTimetableModel model)

    {
      // Only ModelsList changes; nothing here deletes the entity from the database.
      this.ModelsList.Remove(model);
      this.NotifyPropertyChanged(nameof(this.ModelsList));
    }

    #region CurrentCulture

    /// <summary>
    /// Left empty, so a culture change does nothing for this list.
    /// </summary>
    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
    {
      
    }

    #endregion
  }
}
