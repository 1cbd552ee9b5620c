/*
 * Adds its own AudioSource and plays random clips from Clips one after another, scheduling each
 * next pick for when the current clip ends. Volume is Value times the saved SFX volume and follows
 * settings changes until the object is destroyed.
 */
using Assets.Scripts.Managers;
using System;
using UnityEngine;

namespace Assets.Scripts.Audio
{
    public class BackgroundAudio : MonoBehaviour {

        public AudioClip[] Clips;

        public bool Sound3D;

        private AudioSource audioSource;

        public float Value = 0.3f;

        void Start() {

            audioSource = gameObject.AddComponent<AudioSource>();

            UpdateVolume(SaveManager.CurrentManager.GetSettings());

            SaveManager.CurrentManager.SubscribeForNewSettings(UpdateVolume);

            if (Sound3D) {
                audioSource.spatialBlend = 1.0f;
            }

            PlaySounds();
        }

        private void UpdateVolume(SaveManager.SettingsParameters parameters) {
            // With Value 0.3 and SfxVolume 0.5 the source plays at 0.15.
            audioSource.volume = Value * parameters.SfxVolume;
        }

        public void PlaySounds() {
            // The integer Range excludes its upper bound, so r is a valid index; the same clip can
            // repeat back to back.
            int r = UnityEngine.Random.Range(0, Clips.Length);
            AudioClip clip = Clips[r];
            audioSource.clip = clip;
            audioSource.Play();
            Invoke("PlaySounds", audioSource.clip.length);
        }

        private void OnDestroy() {
            SaveManager.CurrentManager.Unsubscribe(UpdateVolume);
        }
    }
}
