/*
 * Runs the main menu. After a delay it either loads a random level to serve as a live backdrop,
 * keeping this object alive across the load, or builds the menu on the current scene's canvas.
 * ShowMenu moves this object's child panels onto the canvas, parks the side panels off-screen,
 * fills the sliders from saved settings and locks or wires the level buttons from save data. The
 * public Show* methods slide panels sideways with tweens and set menuState, which Update and
 * ReactToBackButton read to route swipes and the back key. LoadLevel hands control to the level
 * transit and destroys this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.Scripts.Audio;
using Assets.Scripts.CrossPlatformInput;
using Assets.Scripts.Managers;
using Assets.Scripts.UI;
using Assets.Scripts.Utilities;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Member order fixes the slider values: English is 0 and Russian is 1. The slider value is
    /// cast to this enum, the enum name is stored as the language setting, and the Description is
    /// shown as the slider label.
    /// </summary>
    private enum Language
    {
        [Description(@"English")]
        English,
        [Description(@"Русский")]
        Russian
    }

    /// <summary>
    /// Records which panel is on screen. The Show* methods set it, Update uses it to decide whether
    /// swipes page the level panels, and ReactToBackButton uses it to pick what the back key
    /// closes.
    /// </summary>
    private enum State
    {
        Main,
        Settings,
        About,
        Levels
    }

    /// <summary>
    /// When set, the menu is laid over a freshly loaded level rather than shown in the current
    /// scene.
    /// </summary>
    [SerializeField]
    private bool showPlayLevelAsBackground;
    [SerializeField]
    private AudioClip clickClip;

    private Transform cameraTransform;
    private Canvas canvasObj;
    private RectTransform mainMenuTransform;
    private RectTransform settingsMenuTransform;
    private RectTransform aboutMenuTransform;
    private RectTransform levelMenuTransform;
    private RectTransform levelPanelsTransform;
    private Slider sfxValue;
    private Slider musicValue;
    private Slider langSlider;

    private int currentLevel;
    private AudioSource audioSource;
    private bool isLoadingEnd;

    private State menuState;

    /// <summary>
    /// Static, so the value outlives this instance. It is zeroed after the first wait, so later
    /// visits to the menu skip the delay.
    /// </summary>
    private static float MenuShowTime = 3f;

    void Start()
    {
        Application.targetFrameRate = 90;
        Screen.orientation = ScreenOrientation.AutoRotation;
        MusicManager.Instance.PlayMenuMusic();
        // Click sounds use a source created at runtime. Its volume follows the SFX setting through
        // UpdateVolume.
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        StartCoroutine(LoadMenuAfterShowBanners());

        // The volume is applied once now and then again on every settings change through the
        // subscription.
        UpdateVolume(SaveManager.CurrentManager.GetSettings());
        SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);
        RealLeaderManager.Init();
    }

    void Update()
    {
        if (cameraTransform != null)
        {
            // The target is always 15 degrees further round the Y axis, so it is never reached and
            // the camera turns steadily at up to 15 degrees per second. cameraTransform is only
            // set in OnLevelWasLoaded, so only the backdrop level spins.
            cameraTransform.rotation = Quaternion.RotateTowards(cameraTransform.rotation,
                Quaternion.Euler(cameraTransform.rotation.eulerAngles + new Vector3(0, 15, 0)),
                15 * Time.smoothDeltaTime
                );
        }

        // The back key is ignored until loading has finished. It is also ignored while a
        // ClosePanel exists under the canvas, so a second quit dialog is not stacked on the first.
        if (isLoadingEnd && Input.GetKeyDown(KeyCode.Escape) && canvasObj.transform.FindChild("ClosePanel") == null)
        {
            ReactToBackButton();
        }

        // Swipes page the level panels only while the levels menu is showing. A right swipe moves
        // forward and a left swipe moves back.
        if (menuState == State.Levels)
        {
            if (SwipeController.Instance.CurrentSwiperType == SwipeController.SwipeType.RightSwipe)
            {
                NextLevel(true);
            }
            else if (SwipeController.Instance.CurrentSwiperType == SwipeController.SwipeType.LeftSwipe)
            {
                NextLevel(false);
            }
        }
    }

    private System.Collections.IEnumerator LoadMenuAfterShowBanners()
    {
        yield return new WaitForSeconds(MenuShowTime);
        MenuShowTime = 0;

        if (showPlayLevelAsBackground)
        {
            DontDestroyOnLoad(gameObject);
            // The integer overload of Random.Range excludes its maximum, so with AllLevelCount =
            // 40 the pick is one of 32 to 40 inclusive.
            int levelForShow = UnityEngine.Random.Range(LevelTransit.AllLevelCount - 8, LevelTransit.AllLevelCount + 1);
            LevelTransit.Instance.LoadLevel(levelForShow, false);
        }
        else
        {
            // Without a backdrop level the canvas is found straight away. In the backdrop branch
            // it is found in OnLevelWasLoaded instead.
            canvasObj = GameObject.Find("Canvas").GetComponent<Canvas>();
            ShowMenu();
        }

        isLoadingEnd = true;
    }

    private void OnLevelWasLoaded(int level)
    {
        // The scene with build index 0 gets no overlay. Only levels loaded in backdrop mode are
        // dressed as a menu background.
        if (level == 0)
        {
            return;
        }

        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Deactivates the player's parent so the level shows only as scenery. This expects a
        // Player-tagged object that has a parent.
        player.transform.parent.gameObject.SetActive(false);

        //Disable all object except menu
        canvasObj = GameObject.Find("Canvas").GetComponent<Canvas>();
        for (int i = 0; i < canvasObj.transform.childCount; i++)
        {
            var child = canvasObj.transform.GetChild(i);
            // EventSystem stays active so the menu still receives UI input.
            if (!child.name.Equals("EventSystem"))
            {
                child.gameObject.SetActive(false);
            }
        }

        ShowMenu();
        // Setting this is what starts the camera spin in Update.
        cameraTransform = Camera.main.transform;
    }

    void UpdateVolume(SaveManager.SettingsParameters parameters)
    {
        if (audioSource != null)
        {
            audioSource.volume = parameters.SfxVolume;
        }
    }

    void ShowMenu()
    {
        //Get Social panel
        var socialPanel = (RectTransform)transform.FindChild("SocialPanel").transform;
        // SetParent keeps the world position by default, so the scale and anchored position are
        // reset right after each reparent.
        socialPanel.SetParent(canvasObj.transform);
        socialPanel.localScale = Vector3.one;
        socialPanel.anchoredPosition = new Vector2(0, 600);
        socialPanel.gameObject.SetActive(true);

        socialPanel.FindChild("Version").GetComponent<Text>().text = @"v" + Application.version;

        //Set MainMenu panel
        mainMenuTransform = (RectTransform)transform.FindChild("MainMenuPanel").transform;
        mainMenuTransform.SetParent(canvasObj.transform);
        mainMenuTransform.localScale = Vector3.one;
        mainMenuTransform.anchoredPosition = Vector3.zero;
        mainMenuTransform.gameObject.SetActive(true);

        //Set Settings panel
        settingsMenuTransform = (RectTransform)transform.FindChild("SettingsPanel").transform;
        settingsMenuTransform.SetParent(canvasObj.transform);
        settingsMenuTransform.localScale = Vector3.one;
        // Settings and About start one canvas width to the left, and Levels one width to the
        // right. The Show* tweens slide each one in to x = 0.
        settingsMenuTransform.anchoredPosition = new Vector3(-((RectTransform) canvasObj.transform).sizeDelta.x, 0);
        settingsMenuTransform.gameObject.SetActive(true);

        //Set About panel
        aboutMenuTransform = (RectTransform)transform.FindChild("AboutPanel").transform;
        aboutMenuTransform.SetParent(canvasObj.transform);
        aboutMenuTransform.localScale = Vector3.one;
        aboutMenuTransform.anchoredPosition = new Vector3(-((RectTransform)canvasObj.transform).sizeDelta.x, 0);
        aboutMenuTransform.gameObject.SetActive(true);

        //Set Levels panel
        levelMenuTransform = (RectTransform)transform.FindChild("LevelPanel").transform;
        levelMenuTransform.SetParent(canvasObj.transform);
        levelMenuTransform.localScale = Vector3.one;
        levelMenuTransform.anchoredPosition = new Vector3(((RectTransform)canvasObj.transform).sizeDelta.x, 0);
        levelMenuTransform.gameObject.SetActive(true);
        // The children of LevelPanels are named by integer group index. They are paged by
        // ShowLevelPanel and filled by LoadPointsAndLockLevels.
        levelPanelsTransform = (RectTransform)levelMenuTransform.FindChild(@"LevelPanels");

        var parameters = SaveManager.CurrentManager.GetSettings();

        sfxValue = settingsMenuTransform.FindChild("SvfValue").gameObject.GetComponent<Slider>();
        musicValue = settingsMenuTransform.FindChild("MusicVolume").gameObject.GetComponent<Slider>();
        langSlider = settingsMenuTransform.FindChild("LanguageSlider").gameObject.GetComponent<Slider>();

        sfxValue.value = parameters.SfxVolume;
        musicValue.value = parameters.MusicVolume;
        // Parses the saved enum name back to its index. Enum.Parse throws if the stored string is
        // not a Language member.
        langSlider.value = (int)Enum.Parse(typeof(Language), parameters.Language);

        // Must run after levelPanelsTransform is assigned above, because LoadPointsAndLockLevels
        // walks its children.
        LangSliderChangeValue();
        LoadPointsAndLockLevels();
    }

    /// <summary>
    /// Load selected settings and points on levels
    /// </summary>
    void LoadPointsAndLockLevels()
    {
        // OpenLevels maps a group number to its highest unlocked level. Scores keys have the form
        // "group-level".
        var playerSave = SaveManager.CurrentManager.GetSaveData();

        //Unlock levels
        for (int i = 0; i < levelPanelsTransform.childCount; i++)
        {
            Transform panel = levelPanelsTransform.GetChild(i);
            // Panel names must be integers, or Int32.Parse throws.
            var number = Int32.Parse(panel.name);

            // Every panel gets its leaderboard button, whether or not the panel is locked.
            panel.transform.FindChild("Leaders").GetComponent<Button>().onClick.AddListener(() =>
            {
                RealLeaderManager.Instance.ShowLeaderBoard(Convert.ToInt32(panel.name));
            });

            List<Button> buttons;
            if (playerSave.OpenLevels.ContainsKey(number))
            {
                //Add game points
                var sum = playerSave.Scores.Where(t => t.Key.Split('-')[0] == panel.name).Sum(p => p.Value);
                panel.transform.FindChild("Score").GetComponent<Text>().text = sum.ToString();

                var openLevels = playerSave.OpenLevels[number];

                // Only buttons with numeric names count as level buttons. Other non-Leaders
                // buttons are left untouched by TryParse.
                buttons = panel.GetComponentsInChildren<Button>().Where(b => !String.Equals(b.name, @"Leaders")).ToList();
                foreach (var button in buttons)
                {
                    int levelNumber;
                    if (Int32.TryParse(button.name, out levelNumber))
                    {
                        // With openLevels = 3, buttons 1 to 3 load "group-n" and buttons 4 and
                        // above are disabled with their Lock shown.
                        if (levelNumber <= openLevels)
                        {
                            //Add open level on click
                            var activeButton = button;
                            activeButton.onClick.AddListener(() =>
                            {
                                LoadLevel(panel.name + "-" + activeButton.name);
                            });
                        }
                        else
                        {
                            button.interactable = false;
                            button.transform.FindChild("Lock").gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                //Disable all level buttons
                buttons = panel.GetComponentsInChildren<Button>().Where(b => !String.Equals(b.name, @"Leaders")).ToList();
                foreach (var button in buttons)
                {
                    button.interactable = false;
                }
                // The group has no save entry, so the whole panel shows its Lock.
                panel.FindChild("Lock").gameObject.SetActive(true);
            }
        }

        //Show current opened level
        currentLevel = playerSave.Setting;
        var currentPanel = levelPanelsTransform.GetChild(currentLevel);
        currentPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Slide to next level
    /// </summary>
    /// <param name="currentActiveLevel">Current show panel</param>
    /// <param name="nextLevel">True to slide forward, false to slide back</param>
    void ShowLevelPanel(int currentActiveLevel, bool nextLevel)
    {
        // Called after NextLevel has already moved currentLevel. currentActiveLevel is the
        // outgoing index and currentLevel the incoming one. Forward, the new panel enters from the
        // right and the old one leaves left; backward is the mirror.
        var currActive = (RectTransform)levelPanelsTransform.GetChild(currentActiveLevel);
        var newActive = (RectTransform)levelPanelsTransform.GetChild(currentLevel);

        if (nextLevel)
        {
            newActive.anchoredPosition = new Vector3(((RectTransform)canvasObj.transform).sizeDelta.x, 0);
            newActive.gameObject.SetActive(true);
            // DOKill stops any tween still running on a panel, so quick repeated swipes do not
            // leave two tweens fighting over one position.
            newActive.DOKill();
            newActive.DOAnchorPos(new Vector2(0, 0), 1);

            currActive.DOKill();
            currActive.DOAnchorPos(new Vector2(-((RectTransform)canvasObj.transform).sizeDelta.x, 0), 1)
                .OnComplete(() =>
                {
                    // The outgoing panel is deactivated only after its one-second slide has
                    // finished.
                    currActive.gameObject.SetActive(false);
                });
        }
        else
        {
            newActive.anchoredPosition = new Vector3(-((RectTransform)canvasObj.transform).sizeDelta.x, 0);
            newActive.gameObject.SetActive(true);
            newActive.DOKill();
            newActive.DOAnchorPos(new Vector2(0, 0), 1);

            currActive.DOKill();
            currActive.DOAnchorPos(new Vector2(((RectTransform)canvasObj.transform).sizeDelta.x, 0), 1)
                .OnComplete(() =>
                {
                    currActive.gameObject.SetActive(false);
                });
        }

        var ps = SaveManager.CurrentManager.GetSaveData();
        // Persisting the index makes the menu reopen on this panel.
        ps.SetSetting(currentLevel);
        SaveManager.CurrentManager.SavePlayerSaveData(ps);
    }

    void PlaySound()
    {
        audioSource.clip = clickClip;
        audioSource.Play();
    }

    void ReactToBackButton()
    {
        switch (menuState)
        {
            case State.Main:
                // Named ClosePanel so the FindChild check in Update sees it and ignores further
                // back presses.
                var closePanel = (GameObject)Instantiate(Resources.Load<GameObject>(@"UI/Prefabs/ClosePanel"), Vector3.zero, Quaternion.identity);
                closePanel.name = @"ClosePanel";
                closePanel.transform.SetParent(canvasObj.transform);
                var panelRect = closePanel.GetComponent<RectTransform>();
                panelRect.localScale = Vector3.one;

                panelRect.anchoredPosition = Vector3.zero;
                // All four panels are hidden behind the dialog. The No callback below brings them
                // back.
                mainMenuTransform.gameObject.SetActive(false);
                settingsMenuTransform.gameObject.SetActive(false);
                aboutMenuTransform.gameObject.SetActive(false);
                levelMenuTransform.gameObject.SetActive(false);

                closePanel.GetComponent<ClosePanel>().SetNoCallback(() =>
                {
                    mainMenuTransform.gameObject.SetActive(true);
                    settingsMenuTransform.gameObject.SetActive(true);
                    aboutMenuTransform.gameObject.SetActive(true);
                    levelMenuTransform.gameObject.SetActive(true);
                });
                break;
            case State.Settings:
                ShowSettings(false);
                break;
            case State.About:
                ShowAbout(false);
                break;
            case State.Levels:
                ShowLevels(false);
                break;
            default:
                // Not reachable for the four defined states.
                throw new ArgumentOutOfRangeException();
        }
    }


    public void ShowSettings(bool show)
    {
        PlaySound();
        if (show)
        {
            // Settings slides in from the left while Main leaves to the right. Hiding reverses the
            // moves. menuState changes at once, before the one-second tweens finish.
            mainMenuTransform.DOAnchorPosX(((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            settingsMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.Settings;
        }
        else
        {
            settingsMenuTransform.DOAnchorPosX(-((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            mainMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.Main;
        }
    }

    public void ShowLevels(bool show)
    {
        PlaySound();
        if (show)
        {
            // Mirror of ShowSettings: Levels comes in from the right and Main leaves to the left.
            mainMenuTransform.DOAnchorPosX(-((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            levelMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.Levels;
        }
        else
        {
            levelMenuTransform.DOAnchorPosX(((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            mainMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.Main;
        }
    }

    public void ShowAbout(bool show)
    {
        PlaySound();
        if (show)
        {
            // Same directions as ShowSettings, because About is also parked on the left.
            mainMenuTransform.DOAnchorPosX(((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            aboutMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.About;
        }
        else
        {
            aboutMenuTransform.DOAnchorPosX(-((RectTransform)canvasObj.transform).sizeDelta.x, 1);
            mainMenuTransform.DOAnchorPosX(0, 1);
            menuState = State.Main;
        }
    }

    public void SaveSettings()
    {
        PlaySound();
        var parameters = new SaveManager.SettingsParameters
        {
            SfxVolume = sfxValue.value,
            MusicVolume = musicValue.value,
            JellyBall = true,
            Language = ((Language)Convert.ToInt32(langSlider.value)).ToString(),
        };

        // JellyBall is always saved as true here. After saving, the view returns to Main.
        SaveManager.CurrentManager.SaveSettings(parameters);
        ShowSettings(false);
    }

    public void NextLevel(bool next)
    {
        PlaySound();
        // Panel indices are clamped to 0 to 4. The post-increment passes the old index, so from 2
        // going forward ShowLevelPanel receives 2 while currentLevel is already 3.
        if (next && currentLevel < 4)
        {
            ShowLevelPanel(currentLevel++, true);
        }
        else if (currentLevel > 0 && !next)
        {
            ShowLevelPanel(currentLevel--, false);
        }
    }

    public void LoadLevel(string levelName)
    {
        PlaySound();
        MusicManager.Instance.PlayLevelMusic();
        LevelTransit.Instance.LoadLevel(levelName, true);
        // levelName has the form "group-level". The menu object is destroyed once the load has
        // been requested.
        Destroy(gameObject);
    }

    /// <summary>
    /// Change language text on slider
    /// </summary>
    public void LangSliderChangeValue()
    {
        // The label shows the Description attribute of the selected Language member.
        langSlider.GetComponentInChildren<Text>().text = EnumHelper.GetEnumMemberDescription(
            (Language) Convert.ToInt32(langSlider.value));
    }

    /// <summary>
    /// Open social network url on Social panel
    /// </summary>
    /// <param name="button">Social network</param>
    public void OpenUrl(Button button)
    {
        // The button's name serves as the Translator key that gives the address to open.
        Application.OpenURL(Translator.GetString(button.name));
    }

    /// <summary>
    /// Open all levels
    /// </summary>
    public void OpenLevels()
    {
        // For each index of SettingLevelCount, sets the open-level entry to that array's value,
        // adding the key if it is missing. This only saves the data: buttons already wired stay as
        // they are until ShowMenu runs again.
        var playerSave = SaveManager.CurrentManager.GetSaveData();
        //Add settings levels
        for (int i = 0; i < LevelTransit.SettingLevelCount.Length; i++)
        {
            if (!playerSave.OpenLevels.ContainsKey(i))
            {
                playerSave.OpenLevels.Add(i, LevelTransit.SettingLevelCount[i]);
            }
            else
            {
                playerSave.OpenLevels[i] = LevelTransit.SettingLevelCount[i];
            }
         }

        SaveManager.CurrentManager.SavePlayerSaveData(playerSave);
    }
}
