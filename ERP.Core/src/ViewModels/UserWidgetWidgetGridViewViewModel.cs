/*
 * Holds a single user widget placed on a grid. It creates the widget's UserControl by reflection
 * from the model's TemplateFullName and exposes that control as DynamicContent.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class UserWidgetWidgetGridViewViewModel :
        BaseViewViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid>
    {
        private object _dynamicContent;
        public object DynamicContent
        {
            get
            {
                if (_dynamicContent == null)
                {
                    try 
                    { 
                        // Calls the constructor of the named type with the source list and the
                        // model. Any failure is swallowed, so the value stays null and the next
                        // read tries again.
                        _dynamicContent = (UserControl) Activator.CreateInstance(Type.GetType(Model.TemplateFullName), SourceEditableListViewModel, Model);
                    }
                    catch (Exception)
                    {
                    }                    
                }

                return _dynamicContent;
            }
            set
            {
                _dynamicContent = value;
                // Raises a change notification so a bound view picks up replaced content.
                NotifyPropertyChanged(nameof(DynamicContent));
            }
        }

        public bool AreNotesVisible
        {
            get
            {
                // Notes are always hidden for widgets.
                return false;
            }
        }

        public UserWidgetWidgetGridViewViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model) : base(editableListViewModel, model)
        {
        }
    }
}
