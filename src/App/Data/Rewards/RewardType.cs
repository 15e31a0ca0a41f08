/*
 * Reward kinds; as declared, their values run from 0 (Composite) to 3 (Hero).
 */
namespace App.Data.Rewards
{
    public enum RewardType
    {
        Composite,
        Resource,
        Card,
        Hero
    }
}
