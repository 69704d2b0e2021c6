using System;
using System.Linq.Expressions;

namespace ERP.Sales.Mobile.DataBinding
{
    /// <summary>
    /// One binding between a view-model member and a screen refresh action, with an optional action
    /// that writes screen values back into the view-model.
    /// </summary>
    public class BindingX
    {
        Expression _Selector;
        string _DataMember;
        Object _UpdateUIAction;
        Object _UpdateDataAction;

        public BindingX(Expression selectorMember, string dataMember, Action updateUI, Action updateData = null)
        {
            // A binding must always be able to refresh the UI, so this action is required.
            if (updateUI == null)
                throw new ArgumentNullException("updateUI");

            _Selector = selectorMember;
            _DataMember = dataMember;
            _UpdateUIAction = updateUI;
            _UpdateDataAction = updateData;
        }

        public Expression Selector => _Selector;

        public string DataMember => _DataMember;

        public Action UpdateUIAction => (Action)_UpdateUIAction;

        public Action UpdateDataAction => (Action)_UpdateDataAction;

        public bool IsTwoWay => (UpdateDataAction != null);

        bool updating;
        public void Update(BindWay way = BindWay.UI)
        {
            // The re-entrancy flag stops an update action that triggers this same binding from
            // recursing.
            if (updating) return;
            updating = true;

            try
            {
                // A failing data action reaches the caller, so a value that could not be written
                // into the view-model is not taken as written.
                if (way == BindWay.Data)
                {
                    if (UpdateDataAction != null)
                        UpdateDataAction();
                }

                // After a data push the UI is refreshed too, so the screen shows any value the
                // view-model normalised. Exceptions from the UI refresh are swallowed.
                try
                {
                    UpdateUIAction();
                }
                catch (Exception) { }
            }
            finally
            {
                updating = false;
            }
        }
    }
}
