/*
 * Backs the form for adding a waste reason. The constructor presets the new entity's Type, and
 * WasteReasonTypesComboItems offers every WasteReasonType value with its localized name. SaveAsync
 * stores the model and refreshes the source list, while CancelAsync closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

using ERP.Core.Enums;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.WasteReasons;
using ERP.Database;
using ERP.Domain.Utilities.Enums;

namespace ERP.Core.ViewModels
{
    public class WasteReasonAddViewModel : BaseAddViewModel<WasteReasonModel, WasteReason>
    {
        #region PROPERTIES

        private Dictionary<int, string> _wasteReasonTypesComboItems;
        public Dictionary<int, string> WasteReasonTypesComboItems
        {
            get
            {
                if (_wasteReasonTypesComboItems == null)
                {
                    using (var comboBox = new ComboBoxItemModel())
                    {
                        // Keys are the enum's integer values, and values come from resource keys
                        // made of the prefix WasteReasonType. plus the enum member name. The
                        // dictionary is built on first read and reused after that.
                        _wasteReasonTypesComboItems = EnumExtensions.GetAllItems<WasteReasonType>().Select(x =>
                            new { Key = (int)x, Value = Core.Properties.Resources.ResourceManager.GetString("WasteReasonType." + System.Enum.GetName(typeof(WasteReasonType), x)) })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _wasteReasonTypesComboItems;
            }
        }

        #endregion PROPERTIES

        #region CONSTRUCTOR

        public WasteReasonAddViewModel(
            IEditableListViewModel<WasteReasonModel, WasteReason> editableListViewModel,
            WasteReasonModel entityModel
        ) : base(editableListViewModel, entityModel)
        {
            // Presets the type of the entity being added before the form binds to it.
            Model.Entity.Type = 4;
        }

        #endregion CONSTRUCTOR

        #region METHODS
        public override async Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog on the application's UI thread.
            Application.Current.Dispatcher.Invoke(delegate
            {
                CloseDialog();
            });
        }

        public override async Task<bool> SaveAsync()
        {
            var entity = Model.Save(DbContext);
            // A null result from Save marks a failed save; only a stored entity refreshes the
            // source list and shows the success message.
            if(entity != null)
            {                
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
            
        }
        #endregion METHODS
    }
}
