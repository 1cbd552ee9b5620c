using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    /// <summary>
    /// Plays the menu and level music on a kept object
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        private static MusicManager instance;

        private AudioSource audioSource;
        private string clipPath;

        /// <summary>
        /// The kept music player, made on first use
        /// </summary>
        public static MusicManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var gameObject = new GameObject("MusicManager");
                    DontDestroyOnLoad(gameObject);
                    instance = gameObject.AddComponent<MusicManager>();
                    instance.Init();
                }

                return instance;
            }
        }

        /// <summary>
        /// Plays the menu music unless it already plays
        /// </summary>
        public void PlayMenuMusic()
        {
            Play("Music/Menu");
        }

        /// <summary>
        /// Plays the level music unless it already plays
        /// </summary>
        public void PlayLevelMusic()
        {
            Play("Music/Level");
        }

        private void Init()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = true;

            UpdateVolume(SaveManager.CurrentManager.GetSettings());
            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);
        }

        private void Play(string path)
        {
            if (clipPath == path)
            {
                return;
            }

            clipPath = path;
            audioSource.clip = Resources.Load<AudioClip>(path);
            audioSource.Play();
        }

        private void UpdateVolume(SaveManager.SettingsParameters parameters)
        {
            audioSource.volume = parameters.MusicVolume;
        }

        private void OnDestroy()
        {
            SaveManager.CurrentManager.Unsubscribe(UpdateVolume);
        }
    }
}
