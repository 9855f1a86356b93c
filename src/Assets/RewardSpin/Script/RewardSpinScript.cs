/*
 * Holds the reward wheel's setup and the slot index the wheel last stopped on, and turns on the
 * spin buttons once a rewarded ad can be shown. OnEnable registers the assigned UI handler as
 * RewardSpinUIHandler.Instance and initializes it, then starts the ad check. SpinWheel writes
 * itemNumber after a spin, and rewardCount turns that index into a prize amount through the setup
 * asset. Gold is credited through AddMoney, which saves at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.RewardSpin.Script
{
    /// <summary>
    /// One wheel slot: count is the prize paid, and SetReward shows the lose popup when it is 0;
    /// chance is the slot's weight in SpinWheelSetup.GetRandItem when useChances is on.
    /// </summary>
    [System.Serializable]
    public class RewardItem
    {
        public int count;
        public int chance;
    }

    public class RewardSpinScript : MonoBehaviour
    {
        [Header("Контроллер интерфейса")]
        public RewardSpinUIHandler rewardSpinUIHandler;

        [Header("Настройки колеса")]
        public VALRABEX.Plugins.RewardSpin.SpinWheelSetup spinWheelSetup;



        /// <summary>
        /// Set by SpinWheel.RewardPlayer to the landed slot and reset to 0 by
        /// RewardSpinUIHandler.InitSpin when the panel opens.
        /// </summary>
        internal int itemNumber;

        public bool AdsAvailable
        {
            get
            {
                return GMHZ_Show.IncentivizedAvailable;
            }
        }

        /// <summary>
        /// GetReward clamps the index, so an index outside the list reads the first or last slot's
        /// count instead of throwing.
        /// </summary>
        internal int rewardCount
        {
            get
            {
                return spinWheelSetup.GetReward(itemNumber);
            }
        }


        private static RewardSpinScript _instance;
        /// <summary>
        /// Searches the scene only while the cache is empty, and returns null if no such component
        /// exists.
        /// </summary>
        public static RewardSpinScript instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.FindObjectOfType<RewardSpinScript>();
                }

                return _instance;
            }
        }

        [Header("Реклама")]
        public float delayCheck = 1f;

        /// <summary>
        /// The handler is registered before Init so that its Init, and any later Instance call,
        /// resolve to this assigned object rather than a scene search result.
        /// </summary>
        void OnEnable()
        {
            if (rewardSpinUIHandler != null)
            {
                RewardSpinUIHandler.Instance = rewardSpinUIHandler;
                rewardSpinUIHandler.Init();
            }

            StartCheckAds();
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        public void StartCheckAds()
        {
            StartCoroutine(CheckAds());
        }

        IEnumerator CheckAds()
        {
            WaitForSeconds wfs = new WaitForSeconds(delayCheck);

            bool _available = false;

            // Checks once per frame rather than every delayCheck seconds, and exits on the first
            // frame ads report available. Buttons are therefore only ever switched on here, and
            // OnDisable's StopAllCoroutines ends the wait.
            while (!_available)
            {
                _available = AdsAvailable;
                yield return null;
            }

            if (rewardSpinUIHandler != null)
            {
                rewardSpinUIHandler.spinWheelBtn.interactable = _available;
                rewardSpinUIHandler.spinBtn.interactable = _available;
            }
            else
            {
                Debug.LogError("Не указан контроллер интерфейсом для колеса фортуны!");
            }


            yield return 0;
        }




        public void ApplyReward()
        {
        }

        /// <summary>
        /// Saving straight after crediting keeps the prize even if the panel is closed right away.
        /// </summary>
        public void AddMoney(int count)
        {
            StaticData.AddGold(count);
            Debug.Log("Добавлено " + count + " монет");
            StaticData.Save();
        }
    }
}
