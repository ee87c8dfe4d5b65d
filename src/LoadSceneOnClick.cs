/*
 * When OnClick runs, asks SceneManager.Instance to load the named scene asynchronously along with
 * the audio clip; a null or empty name does nothing.
 */
using UnityEngine;

public class LoadSceneOnClick : MonoBehaviour
{
    [SerializeField]
    private string sceneName;

    [SerializeField]
    private AudioClip audioClip;


    private void OnClick()
    {
        if (!string.IsNullOrEmpty(this.sceneName))
        {
           SceneManager.Instance.LoadAsync(this.sceneName, this.audioClip);
        }
    }
}
