/*
 * Click handler that asks MgrMusic for a one-shot sound, passing 3 and 1f.
 */
using UnityEngine;

public class MusicButtonMono : MonoBehaviour
{
    public void OnPlayClickMusic()
    {
        MgrMusic.Instance.SoundPlayShot(3, 1f);
    }
}
