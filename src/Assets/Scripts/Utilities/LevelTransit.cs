using System.Collections;
using Assets.Scripts.Audio;
using Assets.Scripts.Managers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Utilities
{
    /// <summary>
    /// Manages levels
    /// </summary>
    public class LevelTransit : MonoBehaviour
    {
        private const string screenCanvas = "UI/Prefabs/LoadingScreen";
        public static int[] SettingLevelCount = new int[] { 4, 8, 8, 8, 8 };
        public static int AllLevelCount = SceneManager.sceneCountInBuildSettings  - 1;
        public const int LevelToUnlockSetting = 6;

        private static LevelTransit instance;

        public static LevelTransit Instance { get { return InitInstance(); } }

        private GameObject loadingScreen;

        /// <summary>
        /// Init class
        /// </summary>
        /// <returns>return instance</returns>
        public static LevelTransit InitInstance()
        {
            if (instance == null)
            {
                var gameObject = new GameObject("LevelTransit");
                DontDestroyOnLoad(gameObject);
                instance = gameObject.AddComponent<LevelTransit>();
                instance.Init();
            }

            return instance;
        }

        /// <summary>
        /// Inits the object
        /// </summary>
        private void Init()
        {
            loadingScreen = (GameObject)Instantiate(Resources.Load<GameObject>(screenCanvas), Vector3.zero, Quaternion.identity);
            loadingScreen.SetActive(false);
            DontDestroyOnLoad(loadingScreen);
        }

        /// <summary>
        /// Gets name of the current active scene
        /// </summary>
        /// <returns>name</returns>
        public string GetCurrentLevelName()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// Loads main menu
        /// </summary>
        public void LoadMainMenu()
        {
            MusicManager.Instance.PlayMenuMusic();
            StartCoroutine(LoadScene(0));
        }

        /// <summary>
        /// Loads level by id
        /// </summary>
        /// <param name="level">id of level</param>
        /// <param name="showLoadScene">shows load screen</param>
        public void LoadLevel(int level, bool showLoadScene = true)
        {
            if (level == 0)
            {
                LoadMainMenu();
                return;
            }

            if (showLoadScene)
            {
                StartCoroutine(LoadScene(level));
            }
            else
            {
                SceneManager.LoadScene(level);
            }
        }

        /// <summary>
        /// Loads level by name
        /// </summary>
        /// <param name="level">name of the level</param>
        /// <param name="showLoadScene">shows load screen</param>
        public void LoadLevel(string level, bool showLoadScene = true)
        {
            if (level == "loadScene")
            {
                LoadMainMenu();
                return;
            }
            
            if (showLoadScene)
            {
                StartCoroutine(LoadScene(level));
            }
            else
            {
                SceneManager.LoadScene(level);
            }
        }
        
        /// <summary>
        /// Loads next level
        /// </summary>
        public void NextLevel()
        {
            var currentLevel = SceneManager.GetActiveScene().buildIndex;
            if (currentLevel != AllLevelCount)
            {
                StartCoroutine(LoadScene(currentLevel + 1));
            }
            else
            {
                LoadMainMenu();
            }
        }

        /// <summary>
        /// The load process
        /// </summary>
        /// <param name="levelName">Loads level</param>
        /// <returns>Nothing</returns>
        private IEnumerator LoadScene(string levelName)
        {
            ShowLoadingScreen();
            var operation = SceneManager.LoadSceneAsync(levelName);
            while (!operation.isDone)
            {
                yield return null;
            }

            AdsManager.Instance.PreLoadBanner();
            HideLoadingScreen();
        }
        
        /// <summary>
        /// The load process
        /// </summary>
        /// <param name="levelIndex">Loads level</param>
        /// <returns>Nothing</returns>
        private IEnumerator LoadScene(int levelIndex)
        {
            ShowLoadingScreen();
            var operation = SceneManager.LoadSceneAsync(levelIndex);
            while (!operation.isDone)
            {
                yield return null;
            }

            AdsManager.Instance.PreLoadBanner();
            HideLoadingScreen();
        }

        /// <summary>
        /// Shows the loading screen
        /// </summary>
        private void ShowLoadingScreen()
        {
            loadingScreen.SetActive(true);
        }

        /// <summary>
        /// Hides the loading screen
        /// </summary>
        private void HideLoadingScreen()
        {
            loadingScreen.SetActive(false);
        }
    }
}
