/*
 * Declares an internal interface with one parameterless, void method, RewardObtained, for
 * implementers to define.
 */
namespace RenteTo
{
	internal interface IRewardViewController
	{
		void RewardObtained();
	}
}
