/*
 * Lists the routing materials of a production order row for in-place editing, over a paged query
 * of all such rows sorted by Id. Add and Delete change only the in-memory ModelsList. Filter,
 * ChangePage and Sort reload the list through BuildListAsync, using the Paginator set up in the
 * constructor. Filtering matches each space-separated word of the mixed filter text against the
 * product's three descriptions.
 */
#region

using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

#endregion

namespace ERP.Core.ViewModels;

public class
  ProductionOrderRowRoutingMaterialsEditableListViewModel : BaseEditableListViewModel<
    ProductionOrderRowRoutingMaterialModel, ProductionOrderRowRoutingMaterial>
{
  public ProductionOrderRowRoutingMaterialsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
  {
    IQueryBuilder<ProductionOrderRowRoutingMaterial>
      queryBuilder = new QueryBuilder<ProductionOrderRowRoutingMaterial>(DbSet);
    // The default condition accepts every row, so an unfiltered list shows all routing materials.
    queryBuilder.DefaultWhereExpressions.Add(entity => true);
    // Id is the only sortable field.
    List<SortableField<ProductionOrderRowRoutingMaterial>>
      sortableFields = new() { new SortableField<ProductionOrderRowRoutingMaterial>(entity => entity.Id) };
    var sorter = new Sorter<ProductionOrderRowRoutingMaterial>(sortableFields);
    Paginator = new Paginator<ProductionOrderRowRoutingMaterial>(queryBuilder, sorter: sorter);
  }

  public override ProductionOrderRowRoutingMaterialModel ModelBuilder(
    ProductionOrderRowRoutingMaterial entity)
  {
    var res = new ProductionOrderRowRoutingMaterialModel(entity);

    return res;
  }

  public override void Add(object param)
  {
    // A model built from a null entity is appended as a blank row; nothing is written to the
    // database here.
    ModelsList.Add(ModelBuilder(null));
  }

  public override void Edit(ProductionOrderRowRoutingMaterialModel model)
  {
  }

  public override void Delete(ProductionOrderRowRoutingMaterialModel model)
  {
    ModelsList.Remove(model);
  }

  public override void Filter()
  {
    Paginator.QueryBuilder.ResetDefaults();
    
    var whereExpressions = new List<System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingMaterial, bool>>>();
    Page page = null;
    if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
    {
      // Each word gets its own expression, so "bolt steel" yields two. A foreach variable is new
      // on each pass, so each lambda keeps its own word.
      foreach (var mixedFilter in FilterModel.MixedFilterString.Split(new char[] { ' ' }))
      {
        System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingMaterial, bool>> Expression =
          entity => entity.Product.Description1.Contains(mixedFilter)
                                        || entity.Product.Description2.Contains(mixedFilter)
                                        || entity.Product.Description3.Contains(mixedFilter);
        whereExpressions.Add(Expression);
      }

      // Non-empty filter text restarts at the first page. Without it, page stays null and an empty
      // expression list is passed.
      page = Page.FirstPage;
    }

    BuildListAsync(ProductionOrderRowRoutingMaterial => new ProductionOrderRowRoutingMaterialModel(ProductionOrderRowRoutingMaterial), page,whereExpressions);

  }

  public override void ChangePage(Page page)
  {
    BuildListAsync(ModelBuilder, page);
  }

  public override void Sort(SortableField<ProductionOrderRowRoutingMaterial> sortableField)
  {
    Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
    BuildListAsync(ModelBuilder);
  }
}
