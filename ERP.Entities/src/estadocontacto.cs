/*
 * Represents a contact status that belongs to one empresa and carries a lazily loaded set of
 * prospecto records. Scalar setters store the value and notify by name. Both navigation getters go
 * through the injected lazy-load delegate. The empresa getter first asks
 * ShoudLoadNavigationProperty, passing the cached object's id and empresaID.
 */
using System;
using System.Collections.Generic;
using ERP.Entities.Extensions;
using Fennetix.Common.Core;

namespace ERP.Entities
{
    public class estadocontacto : BindableBase
    {
        public estadocontacto(Action<object, string> lazyLoader) : this()
        {
            LazyLoader = lazyLoader;
        }

        private Action<object, string> LazyLoader { get; set; }

        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged("id");
            }
        }

        private string _estado;
        public string estado
        {
            get { return _estado; }
            set
            {
                _estado = value;
                OnPropertyChanged("estado");
            }
        }

        private int _empresaID;
        public int empresaID
        {
            get { return _empresaID; }
            set
            {
                _empresaID = value;
                OnPropertyChanged("empresaID");
            }
        }

        private ICollection<prospecto> _prospectos;
        public virtual ICollection<prospecto> prospectos
        {
            // Unlike the reference navigation below, this collection getter calls Load on every
            // read with no ShoudLoadNavigationProperty check. The string must stay equal to the
            // property name.
            get { return LazyLoader.Load(this, ref _prospectos, "prospectos"); }
            set { _prospectos = value; }
        }

        private empresa _empresa;
        public virtual empresa empresa
        {
            get { if (!ShoudLoadNavigationProperty(_empresa?.id, empresaID)) return _empresa; return LazyLoader.Load(this, ref _empresa, "empresa"); }
            set { _empresa = value; }
        }

        public estadocontacto()
        {
            // Assigning through the setter stores the empty set directly and raises no change
            // notification.
            this.prospectos = new HashSet<prospecto>();
        }
    }
}
