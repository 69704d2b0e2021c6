namespace ERP.Domain.ComboBoxItems
{
    /// <summary>
    /// How the boxes of a multiple bill of materials are assembled: items of the combo box
    /// "MultiBomAssemblyTypes".
    /// </summary>
    public static class MultiBomAssemblyTypes
    {
        public static int ChooseByProduct => ComboBoxItemIds.Get(nameof(MultiBomAssemblyTypes), nameof(ChooseByProduct));
        public static int Internal => ComboBoxItemIds.Get(nameof(MultiBomAssemblyTypes), nameof(Internal));
    }
}
