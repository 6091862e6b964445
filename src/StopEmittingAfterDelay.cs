/*
 * Turns off emission on this object's ParticleEmitter after delay seconds.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class StopEmittingAfterDelay : MonoBehaviour
{
    public float delay = 0.1f;
    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine.
    /// </summary>
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        GetComponent<ParticleEmitter>().emit = false;
    }
}
