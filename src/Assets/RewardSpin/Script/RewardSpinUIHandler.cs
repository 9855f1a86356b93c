/*
 * Runs the reward wheel panel. A tap on spinWheelBtn opens the panel, and a tap on spinBtn shows a
 * rewarded ad. A completed ad calls ActivateSpin, which starts SpinWheel, while an unfinished ad
 * calls InitSpin, which reopens the panel and restarts the availability check. SpinWheel reports
 * back through SpinCompleted and then AddMoney, which show the win or lose popup and refresh the
 * coin label. The ad events are subscribed only while an ad is pending, and they are unhooked on
 * completion, close and destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.RewardSpin.Script
{
    public class RewardSpinUIHandler : MonoBehaviour
    {
        [Header("Кнопка колеса фортуны")]
        public Button spinWheelBtn;

        [Header("Деньги")]
        public Text moneyText;

        [Header("Кнопка вращения")]
        public Button spinBtn;

        [Header("Главная панель")]
        public GameObject panel;

        [Header("Окно выигрыша")]
        public GameObject popupWin;
        public Text textTitle;
        public Text textCount;
        /// <summary>
        /// Chooses the win title pattern: index 0 is used for slot 0 or an index outside the list,
        /// and index 1 for any other slot. Each pattern gets the count as {0}, so two entries are
        /// needed once a slot above 0 can pay out.
        /// </summary>
        public string[] formatTitle;

        [Header("Окно проигрыша")]
        public GameObject popupLose;

        [Header("Звук монет")]
        public AudioSource soundCoins;

        [Header("Кнопка закрыть")]
        public Button closeButton;

        private static RewardSpinUIHandler _instance;
        /// <summary>
        /// RewardSpinScript.OnEnable uses the setter to pin the handler assigned in the Inspector;
        /// until then the getter falls back to a scene search.
        /// </summary>
        public static RewardSpinUIHandler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.FindObjectOfType<RewardSpinUIHandler>();
                }

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        private bool spined = false;

        public void Init()
        {
            moneyText.text = StaticData.GoldCurrent.ToString();
            // Init runs from both OnEnables; removing first keeps one listener, so a tap shows one ad.
            if (spinWheelBtn)
            {
                spinWheelBtn.onClick.RemoveListener(InitSpin);
                spinWheelBtn.onClick.AddListener(InitSpin);
                spinWheelBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }

            if (spinBtn)
            {
                spinBtn.onClick.RemoveListener(OnClickSpin);
                spinBtn.onClick.AddListener(OnClickSpin);
                spinBtn.interactable = RewardSpinScript.instance.AdsAvailable;
            }
        }

        /// <summary>
        /// Unhooks the ad callbacks so that a later ad result does not call into a destroyed
        /// handler.
        /// </summary>
        void OnDestroy()
        {
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        /// <summary>
        /// Serves both as the wheel button's click and as the callback for an ad not finished. Each
        /// time it shows the panel, restarts the ad polling and clears the previous slot index.
        /// </summary>
        void InitSpin()
        {
            SetActive(true);
            RewardSpinScript.instance.StartCheckAds();
            RewardSpinScript.instance.itemNumber = 0;
        }

        public void OnClickSpin()
        {
            // Disabled before the ad is requested so that a second tap cannot ask for another.
            // RewardSpinScript's ad check turns it back on.
            spinBtn.interactable = false;

            // Removing before adding leaves exactly one subscription per event, however many times
            // the button is pressed.
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedComplited += ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
            GMHZ_Show.IncentivizedIncomplited += InitSpin;
            GMHZ_Show.Instance.ShowIncentivized();

           
        }

        public void OnCloseClick()
        {
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
            SetActive(false);
        }

        [ContextMenu("Spin")]
        public void ActivateSpin()
        {
            Debug.Log("Spinn");
            closeButton.interactable = false;
            SpinWheel.instance.StartSpin();
            spined = true;
        }

        /// <summary>
        /// SpinWheel.RewardPlayer calls this after writing itemNumber, so SetReward shows the slot
        /// just landed on. The coins themselves are credited by the AddMoney call that follows.
        /// </summary>
        public void SpinCompleted()
        {
            spined = false;
            closeButton.interactable = true;
            RewardSpinScript.instance.StartCheckAds();
            SetReward(RewardSpinScript.instance.itemNumber, RewardSpinScript.instance.rewardCount);
            GMHZ_Show.IncentivizedComplited -= ActivateSpin;
            GMHZ_Show.IncentivizedIncomplited -= InitSpin;
        }

        void OnEnable()
        {
            spined = false;
            moneyText.text = StaticData.GoldCurrent.ToString();
            Init();
        }

        void OnDisable()
        {
            StopAllCoroutines();

            // Also stops RewardSpinScript's coroutines, ending any pending ad-availability wait
            // while the panel is hidden.
            RewardSpinScript.instance.StopAllCoroutines();
        }

        /// <summary>
        /// Credits and saves through RewardSpinScript first, so the label reads the updated total.
        /// </summary>
        public void AddMoney(int count)
        {
            RewardSpinScript.instance.AddMoney(count);
            moneyText.text = StaticData.GoldCurrent.ToString();
        }

        /// <summary>
        /// Example: with 8 slots, idItem 3 paying 50 uses formatTitle[1], while idItem 0 paying 50
        /// uses formatTitle[0]. Any count of 0 shows only the lose popup.
        /// </summary>
        public void SetReward(int idItem, int count)
        {
            if (count == 0)
            {
                popupWin.SetActive(false);
                popupLose.SetActive(true);
            }
            else
            {
                int formatId = 0;
                if (idItem > 0 && idItem < RewardSpinScript.instance.spinWheelSetup.rewardsList.Length)
                {
                    formatId = 1;
                }

                textTitle.text = string.Format(formatTitle[formatId], count);
                textCount.text = count.ToString();

                popupWin.SetActive(true);
                popupLose.SetActive(false);
                soundCoins.Play();
            }
        }

        /// <summary>
        /// Closing takes two steps: if a win or lose popup is open, the first call hides only the
        /// popups and the next call hides the panel. Opening shows the panel and leaves the popups
        /// as they are.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                panel.SetActive(active);
            }
            else
            {
                if (popupWin.activeSelf || popupLose.activeSelf)
                {
                    popupWin.SetActive(false);
                    popupLose.SetActive(false);
                }
                else
                {
                    panel.SetActive(active);
                }
            }
        }
    }
}
