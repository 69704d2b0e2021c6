/*
 * Six factory kinds with explicit values 0 to 5, so reordering members keeps them.
 */
using ERP.Domain.Utilities;

namespace ERP.Domain.Utilities
{
	public enum FactoryType
	{
		integrated = 0,
		boxfactory = 1,
		sheetsfactory = 2,
		bagsfactory = 3,
		foldingcartonfactory = 4,
		rollsfactory = 5
	}
}
