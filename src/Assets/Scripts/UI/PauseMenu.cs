/*
 * Runs the in-game pause menu. Opening it freezes Time.timeScale, hides the touch controls and
 * pauses scene audio. From it the player can resume, change volume settings, use a confirmation
 * window, reload the level or leave it. Start caches child panels and scene objects by name, and
 * Update then re-applies the showMenu and isSettingWindow flags every frame, so the button
 * handlers only need to flip those flags and swap panels. Sound-effect volume follows SaveManager
 * settings through a subscription that OnDestroy removes, and leaving the level goes through
 * LevelTransit and destroys this menu object.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Managers;
using Assets.Scripts.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class PauseMenu : MonoBehaviour
    {
        private const float MenuShowTime = 3f;
        [SerializeField]
        private bool returnMainWindow;
        [SerializeField]
        private AudioClip clickClip;
        [SerializeField]
        private AudioClip openClip;

        private Vector3 centerPoint;
        private RectTransform mainMenuTransform;
        private RectTransform settingsMenuTransform;
        private RectTransform levelMenuTransform;
        private RectTransform levelPanelsTransform;
        private Slider sfxValue;
        private Slider musicValue;
        public bool showMenu = false;
        public bool isSettingWindow = false;
        private GameObject menuPanel;
        private GameObject Player;
        private AudioSource audioSource;
        GameObject jumpButton;
        GameObject joyStick;
        GameObject joyStickButton;
        GameObject buttonOpenMenu;
        public bool isDeleted = false;
        public GameObject questionWindow;
        DefaultSoundPlay[] defSound;
        BackgroundAudio backgroundAudio;

        private void Start()
        {
            // Clicks and the open sound play on a source created here, so its volume comes from
            // UpdateVolume rather than from the inspector.
            audioSource = gameObject.AddComponent<AudioSource>();
            // ShowMenu fills the panel, question-window and slider references that Update and
            // every button handler use, so it has to run before any of them.
            ShowMenu();
            UpdateVolume(SaveManager.CurrentManager.GetSettings());
            // Later settings changes reach UpdateVolume through this subscription; OnDestroy
            // removes it so the manager stops calling a destroyed menu.
            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);
            Player = GameObject.FindGameObjectWithTag("Player");
            // Controls and the menu button are looked up once by exact name, so objects spawned
            // after Start are not seen. Update calls buttonOpenMenu.SetActive every frame, so an
            // object named "MenuBtn" must exist.
            jumpButton = GameObject.Find("JumpButton");
            joyStick = GameObject.Find("Joystick");
            joyStickButton = GameObject.Find("JoystickButton");
            buttonOpenMenu = GameObject.Find("MenuBtn");
            // Only sound objects present at Start are paused and resumed by ActivateAllSounds.
            defSound = FindObjectsOfType(typeof(DefaultSoundPlay)) as DefaultSoundPlay[];
            backgroundAudio = FindObjectOfType(typeof(BackgroundAudio)) as BackgroundAudio;
        }

        private void Update()
        {
            // Escape steps back one level: a closed menu opens, the main panel leaves to build
            // index 0 through LoadLevel, and the settings panel returns to the main panel.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!showMenu)
                {
                    OpenMenuPanel(true);
                }
                else if (!isSettingWindow)
                {
                    LoadLevel(0);
                }
                else
                {
                    ShowSettings(false);
                }
            }

            // The open or closed state is re-applied every frame, not only when it changes, so
            // controls, sounds and the tutorial follow showMenu whatever set it. Update keeps
            // running while Time.timeScale is 0.
            if (showMenu)
            {
                ActivateControls(false);
                ActivateAllSounds(false);
                buttonOpenMenu.SetActive(false);
                var tutorial = GameObject.FindGameObjectWithTag("Tutorial");
                if (tutorial != null)
                {
                    // Only the tutorial's first child is toggled. The tagged object stays active,
                    // so FindGameObjectWithTag can still find it next frame.
                    tutorial.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                ActivateControls(true);
                ActivateAllSounds(true);
                buttonOpenMenu.SetActive(true);
                // Closing the menu also hides the confirmation window, so it never stays over
                // gameplay.
                questionWindow.SetActive(false);
                var tutorial = GameObject.FindGameObjectWithTag("Tutorial");
                if (tutorial != null)
                {
                    tutorial.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
        }

        private void UpdateVolume(SaveManager.SettingsParameters parameters)
        {
            if (!isDeleted)
            {
                audioSource.volume = parameters.SfxVolume;
            }
        }

        private void ShowMenu()
        {
            // These child names must exist under this object; a missing one throws here and leaves
            // the menu without its panels.
            mainMenuTransform = transform.FindChild("MainMenuPanel").transform as RectTransform;
            settingsMenuTransform = transform.FindChild("SettingsPanel").transform as RectTransform;
            questionWindow = gameObject.transform.FindChild("WindowQuest").gameObject;
            var parameters = SaveManager.CurrentManager.GetSettings();
            sfxValue = settingsMenuTransform.FindChild("SvfValue").gameObject.GetComponent<Slider>();
            musicValue = settingsMenuTransform.FindChild("MusicVolume").gameObject.GetComponent<Slider>();
            // The sliders start from the saved values, so confirming settings without moving them
            // writes the same volumes back.
            sfxValue.value = parameters.SfxVolume;
            musicValue.value = parameters.MusicVolume;
        }

        public void OpenMenuPanel(bool show)
        {
            // The open clip plays both when the menu opens and when it closes.
            audioSource.clip = openClip;
            audioSource.Play();
            if (show)
            {
                showMenu = show;
                // Closing clears isSettingWindow, so reopening normally shows the main panel.
                if (isSettingWindow)
                {
                    settingsMenuTransform.gameObject.SetActive(true);
                }
                else
                {
                    mainMenuTransform.gameObject.SetActive(true);
                }
                // Freezing time stops physics and time-scaled animation, while Update and the UI
                // keep running.
                Time.timeScale = 0f;
            }
            else
            {
                showMenu = show;
                if (isSettingWindow)
                {
                    settingsMenuTransform.gameObject.SetActive(false);
                    isSettingWindow = show;
                }
                else
                {
                    mainMenuTransform.gameObject.SetActive(false);
                }
                // ReloadLevel and LoadLevel reset the time scale themselves because they leave
                // without calling this method.
                Time.timeScale = 1f;
            }
        }

        private void ActivateControls(bool active)
        {
            // Touch controls are toggled only when both joystick objects were found, and
            // jumpButton is then expected to exist as well.
            if (joyStick != null && joyStickButton != null)
            {
                joyStick.GetComponent<Image>().enabled = active;
                joyStickButton.GetComponent<Image>().enabled = active;
                jumpButton.SetActive(active);
            }
        }

        private void PlaySound()
        {
            audioSource.clip = clickClip;
            audioSource.Play();
        }

        public void Continue()
        {
            PlaySound();
            OpenMenuPanel(false);
        }

        /// <summary>
        /// Swaps the main and settings panels and records which one is showing, which the Escape
        /// handling in Update reads.
        /// </summary>
        public void ShowSettings(bool show)
        {
            PlaySound();
            settingsMenuTransform.gameObject.SetActive(show);
            mainMenuTransform.gameObject.SetActive(!show);
            isSettingWindow = show;
        }

        public void SaveSettings()
        {
            PlaySound();
            // Language is copied from the current settings so only the volumes change; JellyBall
            // is always written as true.
            var parameters = new SaveManager.SettingsParameters
            {
                SfxVolume = sfxValue.value,
                MusicVolume = musicValue.value,
                Language = SaveManager.CurrentManager.GetSettings().Language,
                JellyBall = true
            };
            SaveManager.CurrentManager.SaveSettings(parameters);
            // Returns to the main panel after saving, which plays the click sound a second time.
            ShowSettings(false);
        }

        public void OpenQuestWindow(bool activate)
        {
            PlaySound();
            // The confirmation window replaces the main panel; passing false brings the main panel
            // back.
            questionWindow.SetActive(activate);
            mainMenuTransform.gameObject.SetActive(!activate);
        }

        public void ReloadLevel()
        {
            // Reloads the active scene by name through LevelTransit, which shows its loading
            // screen; unlike LoadLevel, this does not destroy the menu object.
            LevelTransit.Instance.LoadLevel(LevelTransit.Instance.GetCurrentLevelName());
            Time.timeScale = 1f;
        }

        public void LoadLevel(int number)
        {
            // Time must be unfrozen before leaving, because the menu may have set it to 0.
            Time.timeScale = 1f;
            PlaySound();
            // For level 0, LevelTransit routes to LoadMainMenu, which calls PlayMenuMusic after
            // this PlayLevelMusic call.
            MusicManager.Instance.PlayLevelMusic();
            LevelTransit.Instance.LoadLevel(number);
            // Destroying the menu runs OnDestroy, which drops the settings subscription.
            Destroy(gameObject);
        }

        private void ActivateAllSounds(bool activate)
        {
            // Each captured script is enabled or disabled with the menu. Its AudioSource is paused
            // when the menu opens and unpaused when it closes if it is not already playing.
            // Example: a clip paused at 2 s resumes from 2 s.
            if (defSound != null)
            {
                foreach (var sound in defSound)
                {
                    AudioSource audio = sound.GetComponent<AudioSource>();
                    sound.enabled = activate;
                    if (audio != null && audio.enabled && !activate)
                    {
                        audio.Pause();
                    }
                    else if (audio != null && audio.enabled && !audio.isPlaying)
                    {
                        audio.UnPause();
                    }
                }
            }
            // The background music object gets the same pause and resume handling.
            if (backgroundAudio != null)
            {
                AudioSource audio = backgroundAudio.GetComponent<AudioSource>();
                backgroundAudio.enabled = activate;
                if (audio != null && audio.enabled && !activate)
                {
                    audio.Pause();
                }
                else if (audio != null && audio.enabled && !audio.isPlaying)
                {
                    audio.UnPause();
                }
            }
        }

        void OnDestroy()
        {
            SaveManager.CurrentManager.Unsubscribe(UpdateVolume);
        }
    }
}
