/*
 * An empty component kept across scene loads by DontDestroyOnLoad; its Reset does nothing.
 */
using UnityEngine;

public class WitchGameState : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void Reset()
    {
        
    }
}
