using Assets.Scripts.Managers;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Ветерок
/// </summary>
public class Wind : MonoBehaviour
{
    /// <summary>
    /// Максимальная громкость
    /// </summary>
    private float maxVolume;

    /// <summary>
    /// Минимальная громкость
    /// </summary>
    private float minVolume;
    
    /// <summary>
    /// Частица
    /// </summary>
    private ParticleSystem particle;
    
    /// <summary>
    /// Коллайдер
    /// </summary>
    private Collider collider;

    /// <summary>
    /// Источник звука
    /// </summary>
    private AudioSource audioSource;
    
    /// <summary>
    /// Ридибаод орбъекта на которого продейтсововал ветерок
    /// </summary>
    private Rigidbody reactRigidbody;

    /// <summary>
    /// Идентификатор дижущегося объекта
    /// </summary>
    private int rigidbodyId;

    /// <summary>
    /// Минимальное врмя запуска
    /// </summary>
    public float MinStartTime = 5f;

    /// <summary>
    /// Максимальное врмя запуска
    /// </summary>
    public float MaxStartTime = 8f;

    /// <summary>
    /// Сила
    /// </summary>
    public float Force = 8f;
    

    private void Start()
    {
        particle = GetComponent<ParticleSystem>();
        particle.Stop(true);
        collider = GetComponent<Collider>();
        collider.enabled = false;
        audioSource = GetComponent<AudioSource>();
        // Gusts peak at half the effect volume.
        maxVolume = SaveManager.CurrentManager.GetSettings().SfxVolume / 2;
        minVolume = (Math.Abs(MinStartTime - MaxStartTime) > 0.001 || MaxStartTime > 0.001) ? 0 : maxVolume / 2;
        audioSource.volume = minVolume;
        audioSource.Stop();
        // This is paired with Unsubscribe in OnDestroy so the shared manager drops this handler.
        SaveManager.CurrentManager.SubscribeForNewSettings(UpdateSettings);
        StartCoroutine(StartCycles());
    }

    private IEnumerator StartCycles()
    {
        while (true)
        {
            // The pause between gusts is random within [MinStartTime, MaxStartTime].
            yield return new WaitForSeconds(UnityEngine.Random.Range(MinStartTime, MaxStartTime));

            particle.Play(true);

            audioSource.Play();

            // The volume rises for the first half of the particle duration and falls for the
            // second half, matching the gust length.
            audioSource.DOFade(maxVolume, particle.duration / 2).OnComplete(() =>
            {
                audioSource.DOFade(minVolume, particle.duration / 2);
            });
            
            // The trigger is on only while the gust plays, so objects are pushed only during it.
            collider.enabled = true;

            yield return new WaitForSeconds(particle.duration);

            collider.enabled = false;

            // Pause keeps the clip position so the next gust continues it. Past two thirds of the
            // clip, Stop rewinds it to the start.
            audioSource.Pause();

            if (audioSource.time >= (audioSource.clip.length * 2) / 3)
            {
                audioSource.Stop();
            }
        }
    }

    private void OnTriggerStay(Collider collider)
    {        
        // Если на нас воздействует не тот объект, получаем рига у него
        if (rigidbodyId != collider.gameObject.GetInstanceID())
        {
            reactRigidbody = collider.GetComponent<Rigidbody>();
        }

        // This runs every physics step while the object stays inside, pushing along this object's
        // forward axis.
        reactRigidbody.AddForce(transform.forward * Force);
    }

    /// <summary>
    /// Обновить настройки
    /// </summary>
    /// <param name="settingsParameters"></param>
    private void UpdateSettings(SaveManager.SettingsParameters settingsParameters)
    {
        maxVolume = settingsParameters.SfxVolume / 2;
        minVolume = (Math.Abs(MinStartTime - MaxStartTime) > 0.001 || MaxStartTime > 0.001) ? 0 : maxVolume / 2;
    }

    private void OnDestroy()
    {
        SaveManager.CurrentManager.Unsubscribe(UpdateSettings);
    }
}
