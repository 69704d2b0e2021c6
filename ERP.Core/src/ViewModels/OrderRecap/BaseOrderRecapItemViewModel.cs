/*
 * Supplies the shared shell for an order recap item. It holds the wrapped entity model and exposes
 * two commands whose execute and can-execute delegates forward to virtual methods. By default
 * those methods do nothing or return true. Subclasses supply IsVisible and IsActive and override
 * the open methods to give the commands behaviour.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRecap.OrderRecapItems;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Domain.Helpers;
using System.ComponentModel;
using System.Data.Entity;

namespace ERP.Core.ViewModels.OrderRecap
{
    public abstract class BaseOrderRecapItemViewModel<EntityModel, Entity> : BaseViewModel
        where EntityModel : Domain.BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        private bool _isVisible;
        private bool _isActive;

        private DelegateCommand _addCommand;

        public EntityModel Model { get; set; }

        public DelegateCommand AddCommand
        {
            get
            {
                // The command is built lazily, and only while CanDispose is false; otherwise the
                // getter returns whatever the setter stored, which may be null.
                if (_addCommand == null && !CanDispose)
                {
                    // Parameters are cast with as, so a binding parameter of another type reaches
                    // OpenCommand and CanOpen as null.
                    _addCommand = new DelegateCommand(param => OpenCommand(param as EntityModel), param => CanOpen(param as EntityModel));
                }
                return _addCommand;
            }
            set
            {
                _addCommand = value;
                NotifyPropertyChanged("AddCommand");
            }
        }
        public abstract bool IsVisible { get; set; }
        public abstract bool IsActive { get; set; }

        private DelegateCommand _openItemEditCommand;

        public DelegateCommand OpenItemEditCommand
        {
            get
            {
                if (_openItemEditCommand == null)
                {
                    // Unlike AddCommand, this command is created whatever CanDispose is; a
                    // parameter that is not an int arrives as a null id.
                    _openItemEditCommand = new DelegateCommand(param => OpenItemEdit(param as int?), param => CanOpenItemEdit(param as int?));
                }
                return _openItemEditCommand;
            }
            set
            {
                _openItemEditCommand = value;
                NotifyPropertyChanged("OpenItemEditCommand");
            }
        }

        public BaseOrderRecapItemViewModel(EntityModel model) : base(true)
        {
            Model = model;
        }

        public virtual void OpenItemEdit(int? id)
        {
        }

        public virtual bool CanOpenItemEdit(int? id)
        {
            return true;
        }

        public virtual bool CanOpen(EntityModel productionOrderRow)
        {
            return true;
        }

        public virtual void OpenCommand(EntityModel productionOrderRow)
        {
        }

        /// <summary>
        /// Left empty so a culture change triggers no refresh in recap items.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
