/*
 * Turns the wheel's RectTransform to a randomly chosen prize slot and reports the result.
 * StartSpin picks the slot through SpinWheelSetup.GetRandItem, computes a target angle and starts
 * SpinTheWheel. That coroutine eases the rotation along an AnimationCurve in unscaled time while a
 * looping sound's pitch follows a second curve. At the end it snaps to the exact target, clears
 * spinning, stops the sound and calls RewardPlayer. While spinning is set, further StartSpin calls
 * do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.RewardSpin.Script
{
    public class SpinWheel : MonoBehaviour
    {

        private bool spinning;
        private float anglePerItem;
        private int randomTime;
        private int itemNumber;

        [Header("Звук вращения")]
        public AudioSource soundWheel;

        [Header("Кривая анимации")]
        public bool useRandom = false;
        public AnimationCurve animationCurveSound;
        public AnimationCurve animationCurve;
        public List<AnimationCurve> animationCurves;

        [Header("Объект который вращаем")]
        RectTransform transform;

        private static SpinWheel _instance;
        public static SpinWheel instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<SpinWheel>();
                }

                return _instance;
            }
        }

        void OnEnable()
        {
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Start needs RewardSpinScript.instance and its setup to exist, because SetupWheel reads
        /// the slot count from them.
        /// </summary>
        void Start()
        {
            _instance = this;

            SetupWheel();
        }

        /// <summary>
        /// Example: 8 slots give 45 degrees per slot.
        /// </summary>
        void SetupWheel()
        {
            spinning = false;

            //Количество призов
            anglePerItem = (360f / RewardSpinScript.instance.spinWheelSetup.rewardsList.Length);
        }

        public void StartSpin()
        {
            if (!spinning)
            {
                transform = this.GetComponent<RectTransform>();

                //Рандомное число оборотов
                randomTime = UnityEngine.Random.Range(1, 3);
                Debug.Log("randomTime: " + randomTime);


                //Получение индекса случайного приза
                itemNumber = RewardSpinScript.instance.spinWheelSetup.GetRandItem();

                float maxAngle;

                //Рандомный угол для остановки
                maxAngle = (RewardSpinScript.instance.spinWheelSetup.speed * 360 * randomTime) + (itemNumber * anglePerItem);

                if (this.gameObject.activeInHierarchy)
                {
                    Debug.Log("randomTime 2: " + (5 * randomTime));
                }

                StartCoroutine(SpinTheWheel((5 * randomTime), maxAngle));
            }
        }

        IEnumerator SpinTheWheel(float time, float maxAngle)
        {
            Debug.Log("!!!!!!");

            spinning = true;

            float timer = 0.0f;
            float startAngle = transform.eulerAngles.z;

            // Subtracting the start angle makes startAngle + maxAngle land on the absolute target,
            // so the stop position does not depend on where the last spin ended.
            maxAngle -= startAngle;

            int animationCurveNumber = Random.Range(0, animationCurves.Count);
            if (useRandom) Debug.Log("Animation Curve №" + animationCurveNumber);
            AnimationCurve animCurve = useRandom ? animationCurves[animationCurveNumber] : animationCurve;

            if (soundWheel)
            {
                Debug.Log("soundWheel");
                soundWheel.loop = true;
                soundWheel.Play();
            }

            Vector3 tempEulerAngles = Vector3.zero;

            Debug.Log("timer 1: " + timer);
            Debug.Log("time 1: " + time);

            //Крутим
            while (timer < time)
            {
                Debug.Log("timer 2: " + timer);
                Debug.Log("time 2: " + timer);

                // The curve scales progress from 0 to maxAngle and should reach 1 at the end. The
                // snap after the loop sets the exact target angle either way.
                float angle = maxAngle * animCurve.Evaluate(timer / time);
                tempEulerAngles.z = angle + startAngle;
                transform.eulerAngles = tempEulerAngles;
                Debug.Log("time 1: " + Time.unscaledDeltaTime);
                // Unscaled time keeps the wheel turning when Time.timeScale is 0. The clamp caps
                // one long frame at 0.15 s of progress, so a hitch cannot skip most of the
                // animation.
                timer += Mathf.Clamp(Time.unscaledDeltaTime, 0f, 0.15f);
                Debug.Log("time 3: " + timer);

                if (soundWheel)
                {
                    soundWheel.pitch = animationCurveSound.Evaluate(timer / time);
                }

                yield return null;
            }

            // finaly rotation fix
            tempEulerAngles.z = maxAngle + startAngle;
            transform.eulerAngles = tempEulerAngles;


            spinning = false;

            if (soundWheel) soundWheel.Stop();

            RewardPlayer();
        }
        /// <summary>
        /// itemNumber is written first so that SpinCompleted and rewardCount see the new slot. The
        /// popup appears before AddMoney credits and saves the coins.
        /// </summary>
        void RewardPlayer()
        {
            RewardSpinScript.instance.itemNumber = itemNumber;
            Debug.Log(string.Format("Вы выйграли приз №{0}: {1}", itemNumber, RewardSpinScript.instance.rewardCount));
            RewardSpinUIHandler.Instance.SpinCompleted();
            RewardSpinUIHandler.Instance.AddMoney(RewardSpinScript.instance.rewardCount);
        }
    }
}
