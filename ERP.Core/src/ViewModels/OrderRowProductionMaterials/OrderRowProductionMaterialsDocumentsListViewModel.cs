/*
 * Holds a list of production-material documents and a decimal count for a bound view. Each
 * property setter raises change notification. The constructor assigns both values through the
 * properties, so each one notifies once when the object is built.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.OrderRowProductionMaterials;
public class OrderRowProductionMaterialsDocumentsListViewModel : BaseViewModel
{
    private List<OrderRowProductionMaterialDocument> _documentsList;
    /// <summary>
    /// Decimal count supplied by the caller. The materials view model passes the decimal number of
    /// the selected product's group.
    /// </summary>
    private int _decimalsNumbers;

    public List<OrderRowProductionMaterialDocument> DocumentsList
    {
        get => _documentsList;
        set
        {
            _documentsList = value;
            NotifyPropertyChanged(nameof(DocumentsList));
        }
    }

    public int DecimalsNumbers
    {
        get => _decimalsNumbers;
        set
        {
            _decimalsNumbers = value;
            NotifyPropertyChanged(nameof(DecimalsNumbers));
        }
    }

    /// <summary>
    /// Passes true to the base constructor, as the materials view model does, and stores the
    /// caller's list as given.
    /// </summary>
    public OrderRowProductionMaterialsDocumentsListViewModel(List<OrderRowProductionMaterialDocument> documentsList, int decimalsNumbers)
        : base(true)
    {
        DocumentsList = documentsList;
        DecimalsNumbers = decimalsNumbers;
    }
}
