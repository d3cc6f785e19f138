// Stand-in for OnePF OpenIAB: the Purchase type (held in the save data, no members used).
namespace OnePF
{
	public class Purchase
	{
	}
}
