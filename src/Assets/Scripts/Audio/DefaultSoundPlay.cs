/*
 * Scales every AudioSource on this object to value times the saved SFX volume, once at start and
 * again on each settings change, and unsubscribes on destroy.
 */
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    [RequireComponent(typeof(AudioSource))]
    public class DefaultSoundPlay : MonoBehaviour {

        private AudioSource[] audioSources;

        public float value;

        void Start() {

            // The sources are gathered once here, so AudioSources added later are not rescaled.
            audioSources = gameObject.GetComponents<AudioSource>();

            UpdateVolume(SaveManager.CurrentManager.GetSettings());

            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);
        }

        private void UpdateVolume(SaveManager.SettingsParameters parameters) {
            
            foreach (var source in audioSources)
            {
                source.volume = parameters.SfxVolume * value;
            }
        }
        private void OnDestroy() {
            SaveManager.CurrentManager.Unsubscribe(UpdateVolume);
        }
    }
}
