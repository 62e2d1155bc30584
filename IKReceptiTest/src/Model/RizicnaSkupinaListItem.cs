/*
 * Holds one S10RizicnaSkupina value in a settable property for data binding.
 */
using TALRITIX.eHealth.IK.Model.Enum;

namespace IKReceptiTest.Model
{
	public class RizicnaSkupinaListItem
	{
		public S10RizicnaSkupina RizicnaSkupina { get; set; }
	}
}
