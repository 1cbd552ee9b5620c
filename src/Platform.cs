/*
 * Reports Velocity in units per second from the position change between this component's Update
 * and LateUpdate in the same frame.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    public Vector3 Velocity { get; private set; }

    private Vector3 prevPosition;
    private Transform transform;
	
    void Start()
    {
        transform = gameObject.transform;
        prevPosition = transform.position;
    }

	void Update()
    {
        prevPosition = transform.position;
    }

    void LateUpdate()
    {
        if (Time.deltaTime > 0)
        {
            Velocity = -(prevPosition - transform.position) / Time.deltaTime;
        }
    }
}
