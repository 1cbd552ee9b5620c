/*
 * Runs one tutorial panel: it can open by itself after a delay, plays a sound on open and close,
 * and plays a closing animation before deactivating. While open, the panel is hidden whenever the
 * linked menu panel is active. TriggerTutorial calls its methods by name through Invoke, so their
 * names must stay the same.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
    public class Tutorial : MonoBehaviour
    {
        public GameObject menuPanel;
        public GameObject tutorialPanel;

        public bool openAwake = false;

        private bool opened = false;

        public float timeDelay = 1.5f;

        [SerializeField] private AnimationClip openClip;

        [SerializeField] private AnimationClip closeClip;

        public MonoBehaviour script = null;

        private Animation animationComp = null;

        [SerializeField] private AudioClip soundClip;
        private AudioSource audioSource;

        private void Start()
        {
            // Uses its own AudioSource, whose volume follows the SFX setting through the
            // subscription.
            audioSource = gameObject.AddComponent<AudioSource>();

            UpdateVolume(SaveManager.CurrentManager.GetSettings());

            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);

            if (openAwake)
            {
                // Invoke takes the method name as a string, so renaming OpenPanel would make this
                // call do nothing.
                Invoke("OpenPanel", timeDelay);
            }

            if (tutorialPanel != null)
            {
                animationComp = tutorialPanel.GetComponent<Animation>();
            }
        }

        private void Update()
        {
            // While opened, the tutorial is shown only when the menu panel is inactive.
            if (menuPanel != null && opened == true)
            {
                if (menuPanel.activeSelf)
                {
                    tutorialPanel.SetActive(false);
                }
                else
                {
                    tutorialPanel.SetActive(true);
                }
            }
        }

        private void UpdateVolume(SaveManager.SettingsParameters parameters)
        {
            audioSource.volume = parameters.SfxVolume;
        }

        public void OpenPanel()
        {
            if (opened == false)
            {
                tutorialPanel.SetActive(true);
                opened = true;

                audioSource.clip = soundClip;
                audioSource.Play();
            }
        }

        /// <summary>
        /// Like ClosePanel but only when open; it can also destroy the component in script, and the
        /// default clip goes back to openClip after the close animation starts.
        /// </summary>
        public void ClosePanelWhenTouch(bool withDestroyComponent)
        {
            if (opened == true)
            {
                audioSource.clip = soundClip;
                audioSource.Play();
                animationComp.clip = closeClip;
                animationComp.Play();

                // The panel deactivates when the close animation ends; DeactivatePanel also
                // disables this component, which stops the Update toggling.
                Invoke("DeactivatePanel", closeClip.length);
                opened = false;

                if (withDestroyComponent)
                {
                    DestroyComponent(this.script);
                }

                animationComp.clip = openClip;
            }
        }

        /// <summary>
        /// Unlike ClosePanelWhenTouch, this closes without checking opened.
        /// </summary>
        public void ClosePanel()
        {
            audioSource.clip = soundClip;
            audioSource.Play();
            animationComp.clip = closeClip;
            animationComp.Play();

            Invoke("DeactivatePanel", closeClip.length);
            opened = false;
        }

        private void DestroyComponent(MonoBehaviour component)
        {
            Destroy(component);
        }

        private void DeactivatePanel()
        {
            enabled = false;
            tutorialPanel.SetActive(false);
        }

        void OnDestroy()
        {
            SaveManager.CurrentManager.Unsubscribe(UpdateVolume);
        }
    }
}
