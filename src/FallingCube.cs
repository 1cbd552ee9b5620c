/*
 * Makes a block shake while something is in its trigger, then drop it once SnakeTime seconds pass
 * and fade it back in at its start point. The trigger callbacks set isPlayerIn and the shake start
 * time, and Update shakes the block or eases it home and starts the fall. isFalling blocks new
 * triggers until the fade-in ends.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class FallingCube : MonoBehaviour
{
    private Vector3 defaultPosition;

    private new Transform transform;
    private Material[] materials;

    private bool isPlayerIn;
    private bool isFalling;
    private float startShakeTime;


    public float SnakeTime = 3.0f;
    public float SnakeForce = 0.1f;
    public float DownRange = 100.0f;
    public float DownSpeed = 3.0f;
    public float ShowUpSpeed = 2.5f;

    void Start()
    {
        transform = gameObject.transform;
        defaultPosition = transform.position;
        materials = GetComponentsInChildren<Renderer>().Select(r => r.material).ToArray();
    }

    void Update()
    {
        // The fall begins once the trigger has been occupied longer than SnakeTime, 3 seconds by
        // default.
        if(isPlayerIn && !isFalling && Time.time - startShakeTime > SnakeTime)
        {
            StartFalling();
        }

        if (isPlayerIn)
        {
            // The blend factor grows with time spent in the trigger, so the shake gets stronger
            // toward the fall while y stays at the start height.
            transform.position = Vector3.Lerp(defaultPosition, new Vector3(transform.position.x + GetShakePos(), defaultPosition.y, transform.position.z + GetShakePos()), Time.smoothDeltaTime * 50 * (Time.time - startShakeTime) / SnakeTime);
        }
        else if (!isFalling)
        {
            transform.position = Vector3.Lerp(transform.position, defaultPosition, Time.smoothDeltaTime * 50 * 0.5f);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Any collider starts the shake, because no tag is checked.
        if(!isPlayerIn && !isFalling)
        {
            isPlayerIn = true;
            startShakeTime = Time.time;
        }
    }

    void OnTriggerExit(Collider collision)
    {
        if (isPlayerIn && !isFalling)
        {
            isPlayerIn = false;
        }
    }

    void StartFalling()
    {
        isFalling = true;
        isPlayerIn = false;
        // Snaps back first so the drop of DownRange is measured from the start point.
        transform.position = defaultPosition;
        transform.DOMoveY(defaultPosition.y - DownRange, DownSpeed).OnComplete(() =>
        {
            transform.position = defaultPosition;
            foreach(Material material in materials)
            {
                // A cutoff of 1 hides each material before it fades back to 0 over ShowUpSpeed
                // seconds.
                material.SetFloat("_Cutoff", 1.0f);
            }
            for (int i = 1; i < materials.Length; ++i)
            {
                materials[i].DOFloat(0.0f, "_Cutoff", ShowUpSpeed);
            }
            // Only the first material's tween clears isFalling, because all the fades last equally
            // long.
            materials[0].DOFloat(0.0f, "_Cutoff", ShowUpSpeed).OnComplete(() =>
            {
                isFalling = false;
            });
        });
    }

    float GetShakePos()
    {
        return Random.Range(-1f, 1f) * SnakeForce;
    }
}
