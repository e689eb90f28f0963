using UnityEngine;

/// <summary>
/// Pauses and resumes the background music on its AudioSource.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public void pauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void resumeMusic()
    {
        GetComponent<AudioSource>().UnPause();
    }
}
