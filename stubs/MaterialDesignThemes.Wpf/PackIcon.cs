// Stand-in for MaterialDesignThemes.Wpf.PackIcon, which NuGet does not serve here: a plain control that holds the icon kind.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    /// <summary>The icons the parts name. Numbers the parts cast to an icon stay as they are.</summary>
    public enum PackIconKind
    {
        Add, AddBox, AddCircle, Albums, AlphaRCircleOutline, ArrowBottomCircle, ArrowBracketLeft, ArrowCollapseDown,
        ArrowDownBold, ArrowExpandLeft, ArrowTopCircle, ArrowUpBold, ArrowsUpDown, Assignment, Bag, Barcode, Blank,
        BoxShadow, CarSide, CarTopView, CartArrowDown, Check, CheckboxBlankOutline, ChevronLeft, ChevronRight,
        ClipboardList, Close, CloseThick, ContentCopy, Cube, CubeOutline, CubeReturn, CubeScan, Delete, ExpansionCard,
        Factory, FactoryMulti, FileAdd, FileCancel, FileMultipleAdd, FileWordBoxOutline, FlagVariant, FormatListNumbered,
        GiftOpen, LayersMore, LayersMoreOutline, Magnet, PackageUp, PackageVariant, PackageVariantClosed, PalletBox,
        PartOfAPackage, PartyPopper, PartyPopperOutline, Pencil, PlaylistAdd, PlaylistPlus, Plus, PlusBox,
        PlusBoxMultiple, PlusCircle, PlusCircleMultiple, PlusThick, Quora, Search, Shape, ShoppingBag, ShoppingCart,
        SupervisedUserCircle, Tools, TrashCanOutline,
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(PackIconKind), typeof(PackIcon), new PropertyMetadata(default(PackIconKind)));

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }
}
