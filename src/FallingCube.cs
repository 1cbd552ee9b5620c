using UnityEngine;
using DG.Tweening;
using System.Linq;

public class FallingCube : MonoBehaviour
{
    private Vector3 defoultPosition;

    private new Transform transform;
    private Material[] materials;

    private bool isPlayerIn;
    private bool isFalling;
    private float startSnakeTime;


    public float SnakeTime = 3.0f;
    public float SnakeForce = 0.1f;
    public float DownRange = 100.0f;
    public float DownSpeed = 3.0f;
    public float ShowUpSpeed = 2.5f;

    void Start()
    {
        transform = gameObject.transform;
        defoultPosition = transform.position;
        materials = GetComponentsInChildren<Renderer>().Select(r => r.material).ToArray();
    }

    void Update()
    {
        if(isPlayerIn && !isFalling && Time.time - startSnakeTime > SnakeTime)
        {
            StartFalling();
        }

        if (isPlayerIn)
        {
            transform.position = Vector3.Lerp(defoultPosition, new Vector3(transform.position.x + GetSnakePos(), defoultPosition.y, transform.position.z + GetSnakePos()), Time.smoothDeltaTime * 50 * (Time.time - startSnakeTime) / SnakeTime);
        }
        else if (!isFalling)
        {
            transform.position = Vector3.Lerp(transform.position, defoultPosition, Time.smoothDeltaTime * 50 * 0.5f);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if(!isPlayerIn && !isFalling)
        {
            isPlayerIn = true;
            startSnakeTime = Time.time;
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
        transform.position = defoultPosition;
        transform.DOMoveY(defoultPosition.y - DownRange, DownSpeed).OnComplete(() =>
        {
            transform.position = defoultPosition;
            foreach(Material material in materials)
            {
                material.SetFloat("_Cutoff", 1.0f);
            }
            for (int i = 1; i < materials.Length; ++i)
            {
                materials[i].DOFloat(0.0f, "_Cutoff", ShowUpSpeed);
            }
            materials[0].DOFloat(0.0f, "_Cutoff", ShowUpSpeed).OnComplete(() =>
            {
                isFalling = false;
            });
        });
    }

    float GetSnakePos()
    {
        return Random.Range(-1f, 1f) * SnakeForce;
    }
}
