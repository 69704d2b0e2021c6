/*
 * Holds a product's production settings: up to six numbered slots, each naming a machine, a color,
 * an output and a pallet quantity, plus a cutter, a pallet type and a price. Every slot member is
 * nullable, so an unused slot is simply left null rather than filled with zero. The Id members
 * pair with virtual navigation properties of the matching number, for example Machine3Id with
 * Machine3 and Color3Id with Color3. Setters go through the inherited SetProperty with the
 * property name as a string, so renaming a property means changing that literal too.
 */
using System;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database
{
    public class ProductTechnicalData : BaseEntity
    {
        public ProductTechnicalData()
        {
            // Only the delete flag is set here; this class has no collections to create.
            IsDeleted = false;
        }
        #region Attributes
        /// <summary>
        /// ProductId is the only non-nullable key in the class, so every record carries exactly one
        /// product number, paired with the Product navigation.
        /// </summary>
        private int _productId;
        /// <summary>
        /// Slot one's four fields; slots two to six repeat the same pattern, so a change to one
        /// slot's type or meaning has to be made in all six and in the matching properties below.
        /// </summary>
        private Nullable<int> _machine1Id;
        private Nullable<int> _color1Id;
        private Nullable<int> _output1;
        private Nullable<int> _palletQuantity1;
        private Nullable<int> _machine2Id;
        private Nullable<int> _color2Id;
        private Nullable<int> _output2;
        private Nullable<int> _palletQuantity2;
        private Nullable<int> _machine3Id;
        private Nullable<int> _color3Id;
        private Nullable<int> _output3;
        private Nullable<int> _palletQuantity3;
        private Nullable<int> _machine4Id;
        private Nullable<int> _color4Id;
        private Nullable<int> _output4;
        private Nullable<int> _palletQuantity4;
        private Nullable<int> _machine5Id;
        private Nullable<int> _color5Id;
        private Nullable<int> _output5;
        private Nullable<int> _palletQuantity5;
        private Nullable<int> _machine6Id;
        private Nullable<int> _color6Id;
        private Nullable<int> _output6;
        private Nullable<int> _palletQuantity6;
        private Nullable<int> _cutterId;
        private Nullable<int> _palletTypeId;
        /// <summary>
        /// Price is a nullable decimal, so a product with no price set reads null instead of 0m.
        /// </summary>
        private Nullable<decimal> _price;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;


        #endregion

        #region Properties

        /// <summary>
        /// Unlike the sibling entities, this class declares no override of Id; ProductId is the
        /// identifier it adds.
        /// </summary>
        public int ProductId
        {
            get { return _productId; }
            set { SetProperty<int>(ref _productId, value, "ProductId"); }
        }

        public Nullable<int> Machine1Id
        {
            get { return _machine1Id; }
            set { SetProperty<Nullable<int>>(ref _machine1Id, value, "Machine1Id"); }
        }

        public Nullable<int> Color1Id
        {
            get { return _color1Id; }
            set { SetProperty<Nullable<int>>(ref _color1Id, value, "Color1Id"); }
        }

        /// <summary>
        /// Output and pallet quantity are nullable ints with no range check; a slot can carry a
        /// machine with no output, or an output with no machine.
        /// </summary>
        public Nullable<int> Output1
        {
            get { return _output1; }
            set { SetProperty<Nullable<int>>(ref _output1, value, "Output1"); }
        }

        public Nullable<int> PalletQuantity1
        {
            get { return _palletQuantity1; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity1, value, "PalletQuantity1"); }
        }

        public Nullable<int> Machine2Id
        {
            get { return _machine2Id; }
            set { SetProperty<Nullable<int>>(ref _machine2Id, value, "Machine2Id"); }
        }

        public Nullable<int> Color2Id
        {
            get { return _color2Id; }
            set { SetProperty<Nullable<int>>(ref _color2Id, value, "Color2Id"); }
        }

        public Nullable<int> Output2
        {
            get { return _output2; }
            set { SetProperty<Nullable<int>>(ref _output2, value, "Output2"); }
        }

        public Nullable<int> PalletQuantity2
        {
            get { return _palletQuantity2; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity2, value, "PalletQuantity2"); }
        }

        public Nullable<int> Machine3Id
        {
            get { return _machine3Id; }
            set { SetProperty<Nullable<int>>(ref _machine3Id, value, "Machine3Id"); }
        }

        public Nullable<int> Color3Id
        {
            get { return _color3Id; }
            set { SetProperty<Nullable<int>>(ref _color3Id, value, "Color3Id"); }
        }

        public Nullable<int> Output3
        {
            get { return _output3; }
            set { SetProperty<Nullable<int>>(ref _output3, value, "Output3"); }
        }

        public Nullable<int> PalletQuantity3
        {
            get { return _palletQuantity3; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity3, value, "PalletQuantity3"); }
        }

        public Nullable<int> Machine4Id
        {
            get { return _machine4Id; }
            set { SetProperty<Nullable<int>>(ref _machine4Id, value, "Machine4Id"); }
        }

        public Nullable<int> Color4Id
        {
            get { return _color4Id; }
            set { SetProperty<Nullable<int>>(ref _color4Id, value, "Color4Id"); }
        }

        public Nullable<int> Output4
        {
            get { return _output4; }
            set { SetProperty<Nullable<int>>(ref _output4, value, "Output4"); }
        }

        public Nullable<int> PalletQuantity4
        {
            get { return _palletQuantity4; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity4, value, "PalletQuantity4"); }
        }

        public Nullable<int> Machine5Id
        {
            get { return _machine5Id; }
            set { SetProperty<Nullable<int>>(ref _machine5Id, value, "Machine5Id"); }
        }

        public Nullable<int> Color5Id
        {
            get { return _color5Id; }
            set { SetProperty<Nullable<int>>(ref _color5Id, value, "Color5Id"); }
        }

        public Nullable<int> Output5
        {
            get { return _output5; }
            set { SetProperty<Nullable<int>>(ref _output5, value, "Output5"); }
        }

        public Nullable<int> PalletQuantity5
        {
            get { return _palletQuantity5; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity5, value, "PalletQuantity5"); }
        }

        public Nullable<int> Machine6Id
        {
            get { return _machine6Id; }
            set { SetProperty<Nullable<int>>(ref _machine6Id, value, "Machine6Id"); }
        }

        public Nullable<int> Color6Id
        {
            get { return _color6Id; }
            set { SetProperty<Nullable<int>>(ref _color6Id, value, "Color6Id"); }
        }

        public Nullable<int> Output6
        {
            get { return _output6; }
            set { SetProperty<Nullable<int>>(ref _output6, value, "Output6"); }
        }

        public Nullable<int> PalletQuantity6
        {
            get { return _palletQuantity6; }
            set { SetProperty<Nullable<int>>(ref _palletQuantity6, value, "PalletQuantity6"); }
        }

        /// <summary>
        /// CutterId and PalletTypeId are optional links outside the six slots; a null leaves that
        /// part unset.
        /// </summary>
        public Nullable<int> CutterId
        {
            get { return _cutterId; }
            set { SetProperty<Nullable<int>>(ref _cutterId, value, "CutterId"); }
        }

        public Nullable<int> PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty<Nullable<int>>(ref _palletTypeId, value, "PalletTypeId"); }
        }

        public Nullable<decimal> Price
        {
            get { return _price; }
            set { SetProperty<Nullable<decimal>>(ref _price, value, "Price"); }
        }

        /// <summary>
        /// IsDeleted, CreatedAt and UpdatedAt override BaseEntity members and are not nullable, so
        /// unset times read as default(DateTime) rather than null.
        /// </summary>
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty<bool>(ref _isDeleted, value, "IsDeleted"); }
        }

        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty<DateTime>(ref _createdAt, value, "CreatedAt"); }
        }

        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty<DateTime>(ref _updatedAt, value, "UpdatedAt"); }
        }
        public virtual Product Product { get; set; }
        /// <summary>
        /// Six Machine navigations mirror Machine1Id to Machine6Id one for one; Machine4, for
        /// example, is the object for Machine4Id.
        /// </summary>
        public virtual Machine Machine1 { get; set; }
        public virtual Machine Machine2 { get; set; }
        public virtual Machine Machine3 { get; set; }
        public virtual Machine Machine4 { get; set; }
        public virtual Machine Machine5 { get; set; }
        public virtual Machine Machine6 { get; set; }
        /// <summary>
        /// The color and cutter navigations are typed as Product, so colors and cutters are
        /// themselves product records; Color2 stands for the product whose id sits in Color2Id.
        /// </summary>
        public virtual Product Color1 { get; set; }
        public virtual Product Color2 { get; set; }
        public virtual Product Color3 { get; set; }
        public virtual Product Color4 { get; set; }
        public virtual Product Color5 { get; set; }
        public virtual Product Color6 { get; set; }
        public virtual Product Cutter { get; set; }
        /// <summary>
        /// PalletType pairs with PalletTypeId; like the other links it is a plain auto-property, so
        /// setting it leaves the id field unchanged in this class.
        /// </summary>
        public virtual PalletType PalletType { get; set; }
        #endregion


    }
}
