using Assets.Scripts.Managers;
using DG.Tweening;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Бомбочища
/// </summary>
public class Mine : MonoBehaviour
{
    /// <summary>
    /// Происходит ли реакция сейчас
    /// </summary>
    private bool isReact;

    /// <summary>
    /// Происходит ли сейчас возраждение
    /// </summary>
    private bool isReloading;

    /// <summary>
    /// Время начала реакции
    /// </summary>
    private float reactTime;

    /// <summary>
    /// Коэффициент цвета
    /// </summary>
    private float reactChangeCoefficient;

    /// <summary>
    /// Реаьлное время перезарки
    /// </summary>
    private float realReload;

    /// <summary>
    /// Основной материал
    /// </summary>
    private Material mainMaterial;

    /// <summary>
    /// Материал реакции
    /// </summary>
    private Material reactMaterial;

    /// <summary>
    /// Коллайдер физики
    /// </summary>
    private Collider physicCollider;

    /// <summary>
    /// Эффект взрыва
    /// </summary>
    private GameObject effect;

    /// <summary>
    /// Аудиоисточник
    /// </summary>
    private AudioSource audioSource;
    
    /// <summary>
    /// Скорость реакции
    /// </summary>
    [Range(0, 100)]
    public float ReactSpeed = 5f;

    /// <summary>
    /// Радиус действия
    /// </summary>
    public float Radius = 5f;

    /// <summary>
    /// Сила
    /// </summary>
    public float Strenght = 5f;

    /// <summary>
    /// Время перезарядки
    /// </summary>
    public float Reload = 5f;

    /// <summary>
    /// Child 0 needs a renderer with at least two materials (body, then glow), and child 1 holds
    /// the explosion effect.
    /// </summary>
    private void Start()
	{
        mainMaterial = transform.GetChild(0).GetComponent<Renderer>().material;
	    reactMaterial = transform.GetChild(0).GetComponent<Renderer>().materials[1];
        effect = transform.GetChild(1).gameObject;
        effect.SetActive(false);
        // The non-trigger collider is the physical body. A trigger collider is needed for
        // OnTriggerEnter.
        physicCollider = GetComponents<Collider>().FirstOrDefault(c => !c.isTrigger);
        // For example, ReactSpeed 5 gives 125, the base of the flicker exponent.
        reactChangeCoefficient = ReactSpeed * 25;
        // Reload 5 gives a 2.5 s wait plus a 2.5 s fade-in, so the mine rearms about Reload
        // seconds after it explodes.
        realReload = Reload - 2.5f;
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = SaveManager.CurrentManager.GetSettings().SfxVolume;
        // This is paired with Unsubscribe in OnDestroy, so the shared manager does not call a
        // destroyed mine.
        SaveManager.CurrentManager.SubscribeForNewSettings(UpdateSettings);
	}

    private void FixedUpdate()
    {
        if (isReact)
        {
            // The exponent goes from 0 to 1 over ReactSpeed seconds, so the sine argument rises
            // from 1 to reactChangeCoefficient and the flicker speeds up. Green stays between 0 and 1.
            reactMaterial.color = new Color(1, 1 - ((Mathf.Sin(Mathf.Pow(reactChangeCoefficient, (Time.time - reactTime) / ReactSpeed))) * 0.5f + 0.5f), 0);

            // Бумс!
            if (Time.time - reactTime > ReactSpeed)
            {
                effect.SetActive(true);
                
                audioSource.Play();

                // Only colliders on layer 10 are affected.
                var otherObj = Physics.OverlapSphere(transform.position, Radius, 1 << 10);
                           
                foreach (var obj in otherObj)
                {
                    Rigidbody rigidbody = obj.GetComponent<Rigidbody>();

                    if (rigidbody != null)
                    {
                        var dir = obj.transform.position - transform.position;
                        
                        float distance = dir.magnitude;
                        // OverlapSphere can return colliders whose centres lie outside Radius.
                        // This check skips them and keeps Radius - distance non-negative.
                        if (distance <= Radius)
                        {
                            // dir is not normalised, so the impulse is Strenght * distance *
                            // (Radius - distance). With Radius 5, Strenght 5 and distance 2, that
                            // gives 30. It peaks at half the radius.
                            rigidbody.AddForce(dir * Strenght * (Radius - distance), ForceMode.Impulse);
                        }
                    }
                }
                
                // The coroutine clears isReact before its first yield, so the explosion fires only
                // once.
                StartCoroutine(Respawn());
            }
        }
    }

    private IEnumerator Respawn()
    {
        physicCollider.enabled = false;
        isReact = false;
        isReloading = true;

        reactMaterial.DOFloat(1, "_Cutoff", 1.5f);
        mainMaterial.DOFloat(1, "_Cutoff", 1.5f);

        yield return new WaitForSeconds(realReload);

        reactMaterial.DOFloat(0, "_Cutoff", 2.5f);

        reactMaterial.color = Color.red;

        mainMaterial.DOFloat(0, "_Cutoff", 2.5f).OnComplete(() =>
        {
            isReloading = false;
            physicCollider.enabled = true;
            effect.SetActive(false);
        });
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Contacts during the countdown or reload neither restart nor queue a reaction.
        if (!isReloading && !isReact)
        {
            isReact = true;
            reactTime = Time.time;
        }
    }

    /// <summary>
    /// Обновить настройки
    /// </summary>
    /// <param name="settingsParameters"></param>
    private void UpdateSettings(SaveManager.SettingsParameters settingsParameters)
    {
        audioSource.volume = settingsParameters.SfxVolume;
    }

    private void OnDestroy()
    {
        SaveManager.CurrentManager.Unsubscribe(UpdateSettings);
    }
}
