/*
 * Backs the dialog for creating a project, with lazily created customer and iter search lists that
 * pick values for it. Each CanSave check feeds CanSaveProject, whose setter adds the new project
 * to App.DatabaseContext and saves it once the form first turns valid. This means the project can
 * exist in the database before the user saves. SaveAsync closes the dialog, saves the iter fields
 * and commits. CancelAsync undoes a stored project by deleting its rows, their hierarchy links,
 * its iter fields and the project itself.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Customers;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Windows;
using ERP.Core.UserControls.ProjectRows;
using System.Linq;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Queries;
using System.Data.Entity;
using System.Threading.Tasks;
using ERP.Core.UserControls.Projects;

namespace ERP.Core.ViewModels
{
	public class ProjectAddViewModel : BaseAddViewModel<ProjectModel, Project>
	{
		private CustomersSearchListViewModel _customersSearchListViewModel;
		public CustomersSearchListViewModel CustomersSearchListViewModel
		{
			get
			{
				// Created on first read and bound to this dialog's window. The setter can replace
				// it.
				if (_customersSearchListViewModel == null)
				{
					_customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
				}
				return _customersSearchListViewModel;
			}
			set
			{
				_customersSearchListViewModel = value;
			}
		}

		#region IterSearchView
		private ItersSearchListViewModel _itersSearchListViewModel;
		public ItersSearchListViewModel ItersSearchListViewModel
		{
			get
			{
				if (_itersSearchListViewModel == null)
				{
					_itersSearchListViewModel = new ItersSearchListViewModel(this.Window);
				}
                return _itersSearchListViewModel;
            }
			set
			{
				_itersSearchListViewModel = value;
			}
		}
		#endregion

		private bool _canSaveProject;
		public bool CanSaveProject
		{
			get
			{
				return _canSaveProject;
			}
			set
			{
				_canSaveProject = value;
				// After the write, an IterId change is raised on the entity so bindings that
				// depend on it re-read the value.
				if (value && this.Model.Entity.IsNew)
				{
                    App.DatabaseContext.Projects.Add(this.Model.Entity);
                    App.DatabaseContext.SaveChanges();

                    this.Model.Entity.NotifyPropertyChanged(nameof(this.Model.Entity.IterId));
				}
				NotifyPropertyChanged(nameof(this.CanSaveProject));
			}
		}

		public ProjectAddViewModel(IEditableListViewModel<ProjectModel, Project> editableListViewModel, ProjectModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

        
        public override async Task CancelAsync()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog();
			});

			// Teardown is skipped while the entity is still new.
			if (!this.Model.Entity.IsNew)
			{
                // ToList takes a snapshot of the rows so the loop can remove each one from
                // ModelsList while iterating.
                foreach (ProjectRowModel projectRowModel in Model.ProjectRowsEditableListViewModel.ModelsList.ToList())
				{
					// Hierarchy links in both directions are removed along with each row in the
					// same pending batch.
					foreach (ProjectRowHierarchy projectRowHierarchy in projectRowModel.Entity.ProjectRowHierarchies.ToList())
					{
						App.DatabaseContext.ProjectRowHierarchies.Remove(projectRowHierarchy);
					}

					foreach (ProjectRowHierarchy childProjectRowHierarchy in projectRowModel.Entity.ChildrenProjectRowHierarchies.ToList())
					{
						App.DatabaseContext.ProjectRowHierarchies.Remove(childProjectRowHierarchy);
					}

                    this.Model.ProjectRowsEditableListViewModel.ModelsList.Remove(projectRowModel);
                    App.DatabaseContext.ProjectRows.Remove(projectRowModel.Entity);
                }

                // Iter fields are matched by ProjectId and removed with one RemoveRange. The
                // single SaveChanges below then commits every removal together.
                IQueryable<IterField> source = from x in App.DatabaseContext.IterFields
                                               where x.ProjectId == this.Model.Entity.Id
                                               select x;

                App.DatabaseContext.IterFields.RemoveRange(source);
                App.DatabaseContext.Projects.Remove(this.Model.Entity);
                App.DatabaseContext.SaveChanges();
            }
		}

		public override bool CanSave()
		{
			bool flag = base.CanSave();
			if (this.CanSaveProject != flag)
			{
				this.CanSaveProject = flag;
			}

			return flag;
		}

        public override async Task<bool> SaveAsync()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog();
			});

            // Iter field values are pushed into the context before the commits below.
            this.Model.SaveIterFields();

            App.DatabaseContext.SaveChanges();

            // The count checked below comes from this second commit, not from the synchronous
            // SaveChanges just before it. The method returns true only when this call writes
            // exactly one entry.
            int updatedRows = await App.DatabaseContext.SaveChangesAsync();
            
            // The list is refreshed whatever the outcome.
            this.SourceEditableListViewModel.Filter();

			if (updatedRows == 1)
			{
				Application.Current.Dispatcher.Invoke(() =>
				{
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null));
				});
				return true;
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
			});
			return false;
		}
	}
}
