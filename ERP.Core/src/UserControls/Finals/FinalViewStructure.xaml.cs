using System.Windows.Controls;

namespace ERP.Core.UserControls.Finals
	{
		/// <summary>
		/// Lógica de interacción para FinalViewStructure.xaml
		/// </summary>
		public partial class FinalViewStructure: UserControl
			{
				#region Constructors

				/// <summary>
				/// Sets no DataContext; it inherits whatever its parent supplies, so it only shows
				/// data when hosted inside a bound container.
				/// </summary>
				public FinalViewStructure()
					{
						InitializeComponent();
					}

				#endregion Constructors
			}
	}
