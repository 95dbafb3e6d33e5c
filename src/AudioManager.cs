using UnityEngine;

/// <summary>
/// Plays the game's sounds by name on this client.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    void Awake()
    {
        instance = this;
    }

    public void PlaySound(string soundName)
    {
        Debug.Log("Playing sound " + soundName);
    }
}
