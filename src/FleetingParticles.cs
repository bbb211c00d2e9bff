/*
 * Moves particles along local x at a frame-rate-independent speed; emission stops at 20 seconds,
 * and the object is destroyed at 27.
 */
using UnityEngine;

public class FleetingParticles : MonoBehaviour
{
    [SerializeField]
    float _movementSpeed;

    private void Start()
    {
        Invoke("StopParticles", 20);
        Destroy(gameObject, 27);
    }

    private void Update()
    {
        transform.Translate(_movementSpeed * Time.deltaTime, 0, 0);
    }

    private void StopParticles()
    {
        GetComponent<ParticleSystem>().Stop();
    }
}
