/*
 * Shows certifications in a paged, sortable, filterable list and opens add, edit and delete views
 * for them. The constructor wires a filter view model whose callback runs Filter again. It also
 * sets up a query builder over DbContext.Certifications that eager-loads the type combo item, and
 * a paginator with a sorter, then builds the list. ModelBuilder wraps each entity in a
 * CertificationModel, and the delete view calls back into this list to refresh it.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class CertificationsEditableListViewModel : BaseEditableListViewModel<CertificationModel, Certification>
    {
        public CertificationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new CertificationsFilterViewModel(() => Filter());

            // Include names are strings, so they must match the navigation property name on
            // Certification exactly.
            List<string> includedProperties = new List<string>
            {
                "TypeIdComboBoxItem"
            };

            IQueryBuilder<Certification> queryBuilder = new QueryBuilder<Certification>(DbContext.Certifications, includes: includedProperties);

            // This condition matches every row, so the default query excludes no certification.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Certification>> sortableFields = new List<SortableField<Certification>>
            {
                new SortableField<Certification>(entity => entity.Code, 1),
                new SortableField<Certification>(entity => entity.Description, 0),
                new SortableField<Certification>(entity => entity.Percentage, 0),
            };
            
            Paginator = new Paginator<Certification>(queryBuilder, 15, 7, new Sorter<Certification>(sortableFields));

            // Called only after FilterViewModel and Paginator have been assigned.
            BuildListAsync(ModelBuilder);
        }

        public override CertificationModel ModelBuilder(Certification entity)
        {
            return new CertificationModel(entity);
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new UserControls.Certifications.CertificationAdd(this, new CertificationModel(new Certification()))), "Certifications.CertificationAdd.Title.Label");
        }

        public override void Edit(CertificationModel model)
        {
            // Only the Id is passed, so the edit view loads its own CertificationModel instead of
            // sharing the one shown in the list.
            WindowsManager.OpenWindow(new EditWindow(new UserControls.Certifications.CertificationEdit(this, model.Entity.Id)), "Certifications.CertificationAdd.Title.Label");
        }

        public override void Delete(CertificationModel model)
        {
            // The delete view model receives this list so that it can call Filter after deleting.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new CertificationDeleteViewModel(this, model) }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Certifications.CertificationsEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Certifications.Text");
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Certification> sortableField)
        {
            // After the sort direction changes, the list is rebuilt without a page argument,
            // unlike ChangePage.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
