/*
 * Plays the ball's sounds: a random collision clip when the ball hits something while airborne,
 * and respawn, item and hurt clips, each through its own AudioSource added in Start. Ball sets
 * IsGrounded each physics step and calls Respawn, Point and Time. The volume follows the SFX
 * setting through the subscription, which OnDestroy removes.
 */
using Assets.Scripts.Managers;
using UnityEngine;

public class BallSound : MonoBehaviour
{
    public string CollisionSoundsPath;
    public AudioClip RespawnClip;
    public AudioClip ItemClip;
    public AudioClip HurtClip;

    private AudioSource audioRespawn;
    private AudioSource audioItem;
    private AudioSource audioHurt;

    private float sfxVolume;

    public bool IsGrounded = true;

    private AudioClip[] collisionClips;

    public bool isDeleted;

    void Start()
    {
        // Collision sounds need at least one clip under this Resources path, since a random index
        // is taken from the array.
        collisionClips = Resources.LoadAll<AudioClip>(CollisionSoundsPath);

        audioRespawn = gameObject.AddComponent<AudioSource>();
        audioItem = gameObject.AddComponent<AudioSource>();
        audioHurt = gameObject.AddComponent<AudioSource>();

        UpdateSettings(SaveManager.CurrentManager.GetSettings());

        SaveManager.CurrentManager.SubscribeForNewSettings(UpdateSettings);
    }

    private void UpdateSettings(SaveManager.SettingsParameters parameters)
    {
        if (!isDeleted)
        {
            sfxVolume = parameters.SfxVolume;
            // Collects every AudioSource on the object, including the three added in Start.
            var audio = GetComponents<AudioSource>();

            foreach (var item in audio)
            {
                item.volume = parameters.SfxVolume;
            }
        }
    }

    void OnCollisionEnter()
    {
        if (!IsGrounded)
        {
            var clipNum = Random.Range(0, collisionClips.Length);

            // PlayClipAtPoint plays at a position, not through this object's sources, so it is
            // given the stored volume directly.
            AudioSource.PlayClipAtPoint(collisionClips[clipNum], transform.position, sfxVolume);
        }
    }

    private void PlaySound(AudioSource audioSource, AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }

    public void Respawn()
    {
        PlaySound(audioRespawn, RespawnClip);
    }

    public void Trap()
    {
        PlaySound(audioHurt, HurtClip);
    }

    public void Point()
    {
        PlaySound(audioItem, ItemClip);
    }

    /// <summary>
    /// Time pickups reuse the item clip and source, so a new pickup sound replaces one still
    /// playing.
    /// </summary>
    public void Time()
    {
        PlaySound(audioItem, ItemClip);
    }

    void OnDestroy()
    {
        SaveManager.CurrentManager.Unsubscribe(UpdateSettings);
    }
}
