/*
 * Enabling activates the animator's object and activates and plays every particle system;
 * disabling deactivates only the particle objects.
 */
using UnityEngine;

public class ShowOfHands : MonoBehaviour
{
    public ParticleSystem[] particles;

    public Animator animator;

    private void OnEnable()
    {
        this.animator.gameObject.SetActive(true);
        foreach (var particle in this.particles)
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }
    }

    private void OnDisable()
    {
        foreach (var particle in this.particles)
        {
            particle.gameObject.SetActive(false);
        }
    }
}
