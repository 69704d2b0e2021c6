/*
 * Describes one component of a stereo definition: its type, count, width and length in whole
 * numbers. It links to its parent both by StereoDefinitionId and by the StereoDefinition
 * navigation property. Each scalar setter passes through SetProperty from BaseEntity.
 */
namespace ERP.Database
{
	/// <summary>
	/// Componente de definición estéreo
	/// </summary>
	public class StereoDefinitionComponent : BaseEntity
	{
		private int _id;
		/// <summary>
		/// Starts as null, since the constructor sets only IsDeleted.
		/// </summary>
		private string _description;
		private int _componentTypeId;
		private int _componentsNumber;
		private int _width;
		private int _length;
		private bool _isDeleted;
		private System.DateTime _createdAt;
		private System.DateTime _updatedAt;
		/// <summary>
		/// Foreign key to the parent definition. This class keeps it apart from the
		/// StereoDefinition property, so setting one does not update the other.
		/// </summary>
		private int _stereoDefinitionId;

		public StereoDefinitionComponent()
		{
			IsDeleted = false;
		}

		public override int Id { get => _id; set => SetProperty(ref _id, value); }
		public string Description { get => _description; set => SetProperty(ref _description, value); }
		public int ComponentTypeId { get => _componentTypeId; set => SetProperty(ref _componentTypeId, value); }
		public int ComponentsNumber { get => _componentsNumber; set => SetProperty(ref _componentsNumber, value); }
		public int Width { get => _width; set => SetProperty(ref _width, value); }
		public int Length { get => _length; set => SetProperty(ref _length, value); }
		public override bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
		public override System.DateTime CreatedAt { get => _createdAt; set => SetProperty(ref _createdAt, value); }
		public override System.DateTime UpdatedAt { get => _updatedAt; set => SetProperty(ref _updatedAt, value); }
		public int StereoDefinitionId { get => _stereoDefinitionId; set => SetProperty(ref _stereoDefinitionId, value); }
		public virtual StereoDefinition StereoDefinition { get; set; }
		/// <summary>
		/// Independent of ComponentTypeId: assigning either one leaves the other unchanged.
		/// </summary>
		public virtual ComboBoxItem ComponentTypeIdComboBoxItem { get; set; }
	}
}
