using System;
using UnityEngine;
using Assets.RewardSpin.Script;

namespace VALRABEX.Plugins.RewardSpin
{
    /// <summary>
    /// An asset holding the prize list, the turn speed and whether chances weight the draw.
    /// </summary>
    public class SpinWheelSetup : ScriptableObject
    {
        [Header("Награды")]
		public RewardItem[] rewardsList;
		
        [Header("Скорость вращения")]
        public int speed;

        [Header("Границы продолжительности вращения")]
        public int spinDurationMin;
        public int spinDurationMax;

        [Header("Использовать ли шансы")]
        public bool useChances = true;

        public int GetReward(int id)
        {
            // A negative id maps to the first prize, an id past the end to the last.
            return rewardsList[Mathf.Clamp(id, 0, rewardsList.Length - 1)].count;
        }

        public int GetRandItem()
        {
            if (useChances)
            {
                // The int overload gives 0 to sum-1. For example, chances 50, 30 and 20 map 0-49
                // to item 0, 50-79 to item 1 and 80-99 to item 2. A prize with chance 0 is never
                // drawn.
                var roll = UnityEngine.Random.Range(0, GetTotalChanceSum());

                var tempSum = 0;
                for (var i = 0; i < rewardsList.Length; i++)
                {
                    // if we are in a bet place we return value
                    if (tempSum <= roll && roll < tempSum + rewardsList[i].chance)
                    {
                        return i;
                    }

                    tempSum += rewardsList[i].chance;
                }
            }
            else
            {
                // Without chances, every prize is equally likely.
                return UnityEngine.Random.Range(0, rewardsList.Length);
            }
            // we return 0 but this will never happen	
            return 0;
        }

        private int GetTotalChanceSum()
        {
            int chancesSum = 0;
            for (int i = 0; i < rewardsList.Length; i++)
            {
                chancesSum += rewardsList[i].chance;
            }
            return chancesSum;
        }
    }
}
