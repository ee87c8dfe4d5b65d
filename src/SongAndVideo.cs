/*
 * Starts the media named by GameData half a second after Init. .mp3 and .wav files open in
 * AudioPlayer; anything else plays as a full-screen movie that input cancels. blocker prevents a
 * second start while one is pending. For movies it stays set until a pause or focus change clears
 * it, and resuming ends the current stage.
 */
using UnityEngine;
using System.Collections;

public class SongAndVideo : Activity {

    #region Private

    private bool handlingPause;

    private bool blocker;

    #endregion

    public override void Init()
    {
        if (string.IsNullOrEmpty(GameData) || blocker)
        {
            return;
        }

        StartCoroutine(PLAYTHIS());
    }

    IEnumerator PLAYTHIS()
    {
        blocker = true;
        yield return new WaitForSeconds(0.5f);

        if (GameData.EndsWith(".mp3") || GameData.EndsWith(".wav"))
        {
            blocker = false;
            AudioPlayer.Play(GameData);
        }
        else
        {
            Handheld.PlayFullScreenMovie(GameData, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (!handlingPause)
        {
            HandleApplicationPause(!focus);
        }
    }    

    void OnApplicationPause(bool pause)
    {
        if (!handlingPause)
        {
            HandleApplicationPause(pause);
        }
    }

    private void HandleApplicationPause(bool pause)
    {
        handlingPause = true;

        // Clearing blocker on resume lets a later Init start media again.
        blocker = pause;

        if (pause == false)
        {
            this.SceneManager.EndCurrentStage();
        }

        handlingPause = false;
    }
}
