/*
 * Plays the assigned audio collection at the object's position PlaySoundAfter seconds after each
 * enable; if no collection is assigned, the coroutine ends at once.
 */
using UnityEngine;
using System.Collections;

public class DeaditeBite : MonoBehaviour
{
    public AudioCollection Audio;
    public float PlaySoundAfter = 1.25f;

    public void OnEnable()
    {
        StartCoroutine(this.playSound());
    }

    IEnumerator playSound()
    {
        if (this.Audio != null)
        {
            yield return new WaitForSeconds(PlaySoundAfter);
            this.Audio.Play(transform.position);
        }
    }
}
