/*
 * Declares a serializable MonoBehaviour whose Main method has an empty body.
 */
using UnityEngine;

[System.Serializable]
public class PlatformerPlayerAnimation : MonoBehaviour
{
    public void Main() {}
}
