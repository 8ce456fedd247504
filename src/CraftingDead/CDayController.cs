/*
 * Runs the in-game day/night cycle: a clock in real seconds is mapped onto a 24-hour game clock,
 * with day lasting 14 game hours and night 10. Awake sizes the cycle, Start places the clock and
 * applies the matching lighting and music, and the component then stays disabled until StartTimer
 * turns Update on. Each unpaused frame advances the clock, flips day/night at 7:00 and 21:00 and
 * fires the matching NPC, sound, analytics and UI events. It also blends fog, ambient light, chunk
 * lightmaps, skybox and sun between their day (0) and night (1) values.
 */
using System.Collections;
using SolvoTix;
using UnityEngine;
using UnityEngine.UI;
using Math = System.Math;

namespace CraftingDead
{
    public class CDayController : CMonoBehaviour
    {
        /// <summary>
        /// Selects the ambient tint: Unknown gives plain grey, and the other two add a blue or red
        /// cast during the dawn and dusk ramps.
        /// </summary>
        private enum Transition
        {
            Unknown,
            NightToDay,
            DayToNight
        }

        [TooltipAttribute("Skybox musi pouzivat shader SkyboxCubeBlended")]
        [SerializeField]
        private Material skybox;

        [TooltipAttribute("Material, ktory ma Main Color")]
        [SerializeField]
        private Material chunkMaterial;

        [TooltipAttribute("Material, ktory ma Main Color")]
        [SerializeField]
        private Material chunkTransparentMaterial;

        [TooltipAttribute("Koncova barva mlhy pres den")]
        [SerializeField]
        private Color FogColorDay = new Color32(178, 205, 215, 255);

        [TooltipAttribute("Koncova barva mlhy v noci")]
        [SerializeField]
        private Color FogColorNight = new Color32(9, 7, 17, 255);

        [TooltipAttribute("Zadava TEXT kde bude informace ohledně dne/noci")]
        [SerializeField]
        private Text uiText;

        [TooltipAttribute("Zadava gameobject Night Begins textu")]
        [SerializeField]
        private CFadeImageComponent nightBeginsFadeComponent;

        [SerializeField]
        [TooltipAttribute("Slnko")]
        public CSun sun;

        public bool isDay { get; private set; }

        public bool isNight => !isDay;

        public float totalSeconds { get; private set; }

        public float seconds { get; private set; }

        public int dayCount { get; private set; }

        /// <summary>
        /// Maps the real clock onto a 24-hour day; with the default 514.29-second cycle, seconds =
        /// 150 gives 86400 * 150 / 514.29 = 25200 s, i.e. 7:00.
        /// </summary>
        public System.TimeSpan timeSpan => System.TimeSpan.FromSeconds(86400f * seconds / totalSeconds);

        public string dayStage => isDay ? dayCache : nightCache;

        /// <summary>
        /// Fraction of the current day or night already elapsed, from 0 to 1.
        /// </summary>
        public float dayStagePercentage
        {
            get
            {
                if (isDay)
                {
                    return (seconds - dayStartSeconds) / dayRealSecondsDuration;
                }
                else if (seconds > nightStartSeconds)
                {
                    return (seconds - nightStartSeconds) / nightRealSecondsDuration;
                }
                else
                {
                    // Night spans the wrap from totalSeconds back to 0. For example, seconds = 100
                    // gives (514.29 + 100 - 450) / 214.29 ≈ 0.77.
                    return (totalSeconds + seconds - nightStartSeconds) / nightRealSecondsDuration;
                }
            }
        }

        private CInGameController gameController;

        private System.TimeSpan lastUiTime;
        private float dayStartSeconds;
        private float nightStartSeconds;
        private float dayRealSecondsDuration;
        private float nightRealSecondsDuration;

        /// <summary>
        /// Translated labels cached so that UpdateUI does not look them up each refresh;
        /// OnLanguageChange reloads them.
        /// </summary>
        private string dayCache;
        private string nightCache;

        /// <summary>
        /// Game-clock minutes bounding the two lighting ramps: 5:00–7:00 for dawn and 19:00–21:00
        /// for dusk.
        /// </summary>
        private const int dayStartAnimEndMins = 7 * 60;
        private const int dayStartAnimStartMins = 5 * 60;
        private const int nightStartAnimEndMins = 21 * 60;
        private const int nightStartAnimStartMins = 19 * 60;

        private void Awake()
        {
            CAssert.AutoCheck(this, EObjectsToCheck.All, EPublicFieldsSettings.All);

            gameController = CInGameController.Instance;

            dayCache = CTranslation.Instance.GetText("DayController.Day");
            nightCache = CTranslation.Instance.GetText("DayController.Night");

            var dayNightDebug = CConfigDebug.Instance.dayNight;
            var dayLength = 14;
            var nightLength = 24 - dayLength;
            dayRealSecondsDuration = 300f;

            if (dayNightDebug.enabled && dayNightDebug.quickDay)
            {
                dayRealSecondsDuration = 10f;
            }

            // Night keeps the day's real-seconds-per-game-hour rate. Default: 300 * 10 / 14 ≈
            // 214.29 s, for a total of ≈ 514.29 s; quick day gives 10 + 7.14 ≈ 17.14 s.
            nightRealSecondsDuration = (dayRealSecondsDuration * nightLength) / dayLength;
            totalSeconds = dayRealSecondsDuration + nightRealSecondsDuration;
        }

        private void Start()
        {
            var dayNightDebug = CConfigDebug.Instance.dayNight;

            // These depend on totalSeconds, so Awake must run first. Default values are 150 and
            // 450, so the day lasts exactly dayRealSecondsDuration.
            dayStartSeconds = totalSeconds * 7f / 24f;
            nightStartSeconds = totalSeconds * 21f / 24f;

            float startSeconds;
            bool isDay;
            int dayCount;

            if (dayNightDebug.enabled)
            {
                dayCount = dayNightDebug.dayCount;

                if (dayNightDebug.nonstopDay)
                {
                    // Midday (300 s by default), well away from both lighting ramps.
                    startSeconds = (dayStartSeconds + nightStartSeconds) / 2;
                    isDay = true;
                }
                else if (dayNightDebug.nonstopNight)
                {
                    startSeconds = 0.0f;
                    isDay = false;
                }
                else
                {
                    startSeconds = dayStartSeconds;
                    isDay = true;
                }
            }
            else
            {
                startSeconds = dayStartSeconds;
                isDay = true;
                dayCount = 1;
            }

            Init(startSeconds, isDay, dayCount);

            // The clock stays frozen until StartTimer enables the component, which lets Update
            // run.
            this.enabled = false;
        }

        /// <summary>
        /// Sets the clock directly and snaps the environment to full day or full night without a
        /// ramp; it does not fire OnDayStart or OnNightStart.
        /// </summary>
        public void Init(float pSeconds, bool pIsDay, int pDayCount)
        {
            seconds = pSeconds;
            isDay = pIsDay;
            dayCount = pDayCount;

            if (isDay)
            {
                SetEnvironmentValues(0);
                CCraftingDead.Instance.soundManager.PlayMusic(EMusic.Day);
            }
            else
            {
                SetEnvironmentValues(1);
                CCraftingDead.Instance.soundManager.PlayMusic(EMusic.Night);
            }
        }

        public void StartTimer()
        {
            var dayNightDebug = CConfigDebug.Instance.dayNight;

            if (dayNightDebug.enabled)
            {
                // In nonstop debug modes the timer and sun are never enabled, so the state set in
                // Start holds permanently.
                if (dayNightDebug.nonstopDay || dayNightDebug.nonstopNight)
                {
                    return;
                }
            }

            this.enabled = true;
            sun.gameObject.SetActive(true);
        }

        public void StopTimer()
        {
            this.enabled = false;
            sun.gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            // Leaves the shared materials and skybox at their day state when the controller is
            // destroyed.
            SetMaterialColors(0);
        }

        private void Update()
        {
            // While paused, the whole tick is skipped, so game time does not advance.
            if (CInGameController.Instance.paused)
                return;

            TimeLoop();
            DayNightTransition();
            UpdateUI();
        }

        private void TimeLoop()
        {
            seconds += Time.deltaTime;

            if (isDay)
            {
                // Day ends at 21:00 (450 s by default). The check runs once per frame, so the flip
                // happens on the first frame past that mark.
                if (seconds > nightStartSeconds)
                {
                    isDay = false;
                    OnNightStart();
                }
            }
            else
            {
                // Wraps past midnight, keeping the overshoot so no time is lost.
                if (seconds > totalSeconds)
                {
                    seconds -= totalSeconds;
                }

                // Night ends only once the clock is inside the day window, so a night that started
                // at 0 (nonstop-night debug) runs until 7:00. The day count rises only at this
                // point.
                if (seconds > dayStartSeconds && seconds < nightStartSeconds)
                {
                    isDay = true;
                    dayCount++;
                    OnDayStart();
                }
            }
        }

        private void DayNightTransition()
        {
            var dayNightDebug = CConfigDebug.Instance.dayNight;

            if (dayNightDebug.enabled)
            {
                if (dayNightDebug.nonstopDay || dayNightDebug.nonstopNight)
                {
                    return;
                }
            }

            var ts = timeSpan;

            int mins = ts.Hours * 60 + ts.Minutes;

            // Dawn ramp: delta goes from 1 at 5:00 to 0 at 7:00. For example, 6:00 (360 min) gives
            // (420 - 360) / 120 = 0.5.
            if (mins >= dayStartAnimStartMins && mins <= dayStartAnimEndMins)
            {
                var delta = (float) (dayStartAnimEndMins - mins) / (dayStartAnimEndMins - dayStartAnimStartMins);
                SetEnvironmentValues(delta, Transition.NightToDay);
            }
            else if (mins >= nightStartAnimStartMins && mins <= nightStartAnimEndMins)
            {
                // Dusk ramp: delta goes from 0 at 19:00 to 1 at 21:00. For example, 20:30 (1230
                // min) gives 1 - 30 / 120 = 0.75.
                var delta = 1f - (float) (nightStartAnimEndMins - mins) / (nightStartAnimEndMins - nightStartAnimStartMins);
                SetEnvironmentValues(delta, Transition.DayToNight);
            }
        }

        /// <summary>
        /// pDelta runs from 0 (full day) to 1 (full night) and drives every environment setting
        /// together.
        /// </summary>
        private void SetEnvironmentValues(float pDelta, Transition pTransition = Transition.Unknown)
        {
            SetFogColor(pDelta);
            SetAmbientColor(pDelta, pTransition);
            SetMaterialColors(pDelta);
            sun.SetIntensity(pDelta);
        }

        private void SetFogColor(float delta)
        {
            RenderSettings.fogColor = Color.Lerp(FogColorDay, FogColorNight, delta);
        }

        private void SetAmbientColor(float delta, Transition pTransition = Transition.Unknown)
        {
            // Maps delta onto brightness: 0.8 at full day and 0.1 at full night.
            delta = 0.8f - delta * 0.7f;

            switch (pTransition)
            {
                case Transition.Unknown:

                    RenderSettings.ambientSkyColor = new Color(delta, delta, delta);
                    break;

                case Transition.NightToDay:

                    // Dawn boosts blue up to 0.8. At delta 0.5 the brightness is 0.45 and blue is
                    // min(0.585, 0.8) = 0.585.
                    var bFrom = Math.Min(delta * 1.3f, 0.8f);
                    RenderSettings.ambientSkyColor = new Color(delta, delta, bFrom);
                    break;

                case Transition.DayToNight:

                    // Dusk dims green and blue below red, never under 0.1, which gives a reddish
                    // tint.
                    var bTo = Math.Max(delta / 1.3f, 0.1f);
                    RenderSettings.ambientSkyColor = new Color(delta, bTo, bTo);
                    break;
            }
        }

        private void SetMaterialColors(float delta)
        {
            // The lightmap's horizontal offset moves from 0.7 at day to 0 at night. The skybox
            // blend uses delta directly.
            Vector2 offset = new Vector2((1 - delta) * 0.7f, 0);

            chunkMaterial.SetTextureOffset("_LightMap", offset);
            chunkTransparentMaterial.SetTextureOffset("_LightMap", offset);
            skybox.SetFloat("_Blend", delta);
        }

        private void UpdateUI()
        {
            var ts = timeSpan;

            // A game minute is about 0.36 real seconds by default, so the text is rebuilt only
            // when the displayed minute changes rather than every frame.
            if (ts.Minutes != lastUiTime.Minutes)
            {
                uiText.text = CStringBuilder.Instance.ToString(CString.NUMBER[ts.Hours], ":", CString.NUMBER[ts.Minutes],
                    " ", dayStage, " ", dayCount.ToString());

                lastUiTime = ts;
            }
        }

        private void OnDayStart()
        {
            CDebug.Log("Day started");

            // NPCs are notified before the music changes and the analytics event is sent, where
            // the label carries the already-incremented day number.
            gameController.npcManager.OnDayStart();

            CCraftingDead.Instance.soundManager.PlayMusic(EMusic.Day);
            gameController.playerManager.audioHandle.PlaySound(EAmbientSound.DayStart, false, false);

            CCraftingDead.Instance.ga.SendLogEvent(
                new EventHitBuilder()
                .SetEventCategory("DayController")
                .SetEventAction("NewDay")
                .SetEventLabel(dayCount.ToString())
                .SetEventValue(0L));
        }

        private void OnNightStart()
        {
            CDebug.Log("Night started");

            gameController.npcManager.OnNightStart();

            CCraftingDead.Instance.soundManager.PlayMusic(EMusic.Night);
            gameController.playerManager.audioHandle.PlaySound(EAmbientSound.NightStart, false, false);

            // The fade is shown for 3 seconds of scaled time. Coroutines keep running while the
            // component is disabled, so StopTimer does not cut the fade short.
            StartCoroutine(NightBeginsTextCoroutine(3f));
        }

        private IEnumerator NightBeginsTextCoroutine(float pDuration)
        {
            nightBeginsFadeComponent.ShowFade();
            yield return new WaitForSeconds(pDuration);
            nightBeginsFadeComponent.HideFade();
        }

        /// <summary>
        /// Refreshes the cached labels. The UI text itself updates at the next minute change.
        /// </summary>
        public void OnLanguageChange()
        {
            dayCache = CTranslation.Instance.GetText("DayController.Day");
            nightCache = CTranslation.Instance.GetText("DayController.Night");
        }
    }
}
