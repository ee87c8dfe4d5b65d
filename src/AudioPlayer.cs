/*
 * Plays an audio file from the streaming assets folder inside a player prefab, shows elapsed and
 * total time, and keeps a slider in step with playback. The static Play creates the prefab under
 * the main camera, takes the AudioSource of its first child, and calls load. The load coroutine
 * fetches the clip and starts it through Resume. Update then drives the time label, slider seeking
 * and closing, and every way of closing destroys the object.
 */
using UnityEngine;
using UnityLibrary.Extensions;

public class AudioPlayer : MonoBehaviour
{
    AudioSource sounds;
    /// <summary>
    /// ctime is the playback position in seconds; length starts small and positive so the slider
    /// division in Update stays finite before a clip loads.
    /// </summary>
    float ctime, length = 0.01f;
    [SerializeField]
    UISlider slider;
    [SerializeField]
    string spritePahtTemplate = "Letters/{0}/Maze/player";

    [SerializeField]
    UILabel timeGone;
    [SerializeField]
    UILabel Length;
    AudioClip clip;
    [SerializeField]
    GameObject playb;
    [SerializeField]
    GameObject pauseb;
    [SerializeField]
    GameObject thumb;

    SceneManager sceneManager;

    private SceneManager SceneManager
    {
        get
        {
            return sceneManager ?? (sceneManager = global::SceneManager.Instance);
        }
    }

    void Start ()
	{
        sceneManager = global::SceneManager.Instance;
        this.Check("spritePahtTemplate", spritePahtTemplate != null);
	}

    public void OnDestroy()
    {
        if (sceneManager == null)
        {
            return;
        }

        SceneManager.EndCurrentStage();
    }

	void Update ()
    {
        if (timeGone != null)
            timeGone.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(ctime / 60f), Mathf.FloorToInt(ctime % 60f));

        // Closes on Escape, or while playing once 0.2 s or less remain, e.g. at 119.85 s of a 120
        // s clip.
        if (Input.GetKeyDown(KeyCode.Escape) || (sounds.isPlaying && (length - ctime <= 0.2f)))
            StopPlayer();

        if (slider != null)
        {
            ctime = sounds.time;
            var t = slider.value * length;
            // A gap of more than one second means the slider was moved: with length 120 and slider
            // 0.5, t is 60, so playback at 10 s jumps to 60 s; otherwise the slider follows
            // playback.
            if (Mathf.Abs(t - ctime) > 1)
            {
                ctime = t;
                sounds.time = ctime;
            }
            else
                slider.value = ctime / length;
        }

	}

    public static void Play(string path)
    {
        var r = (Transform)Resources.Load<Transform>("AndroidPlayer/Player");
        if (r == null) return;
        r = (Transform)Instantiate(r);

        AudioPlayer p = r.GetComponent<AudioPlayer>();
        p.sounds = r.GetChild(0).audio;
        r.parent = Camera.main.transform;
        r.localScale = Vector3.one;
        r.position = Vector3.zero;
        p.load(path);
    }

    public void load(string path)
    {
        // Stopping earlier coroutines leaves only the latest request loading.
        StopAllCoroutines();
        StartCoroutine(LC(path));
    }

    public System.Collections.IEnumerator LC(string path)
    {
        clip = null;
        path = string.Format("{0}/{1}", Application.streamingAssetsPath, path);
        var www = new WWW(path);
        yield return www;
        if (www.error != null)
        {
            Destroy(gameObject);
            yield break;
        }
        clip = www.GetAudioClip(false, false);
        if (clip != null)
        {
            // At least 0.1 s, so the slider ratio and end check always divide by a positive
            // length.
            length = Mathf.Max(clip.length, 0.1f);
            slider.value = ctime = 0;
            sounds.clip = clip;
            Resume();
            if (Length != null)
                Length.text = string.Format("{0:00}:{1:00}", Mathf.FloorToInt(length / 60), Mathf.FloorToInt(length % 60));
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void StopPlayer()
    {
        Destroy(gameObject);
    }

    public void Resume()
    {
        if (playb != null)
            playb.SetActive(false);
        if (pauseb != null)
            pauseb.SetActive(true);
        sounds.Play();
        sounds.volume = 1;
        // The position is set after Play, so resuming continues from ctime.
        sounds.time = ctime;
    }

    public void Pause()
    {
        sounds.pitch = 1;
        sounds.volume = 1;
        if (playb != null)
            playb.SetActive(true);
        if (pauseb != null)
            pauseb.SetActive(false);
        sounds.Pause();
    }

}
