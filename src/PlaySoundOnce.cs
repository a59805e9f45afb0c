/*
 * Plays a clip when enabled, but only the first time. A special state keyed by specialKey records
 * that it has played, and SceneStateManager writes that into the current profile.
 */
using UnityEngine;

public class PlaySoundOnce : MonoBehaviour {

    public AudioClip audioClip;
    public string specialKey;

    [Range(0f, 1f)]
    public float volume = 1f;


    void OnEnable() {

        if (!SceneStateManager.Instance.GetSpecialState(specialKey)) {

            SoundManager.Instance.PlayOnce(audioClip, volume);
            SceneStateManager.Instance.SetSpecialState(specialKey);

        }

    }

}
