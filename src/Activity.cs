/*
 * Base for a playable activity loaded from Resources. Play starts a stage on SceneManager, stores
 * the path and calls Init, which destroys any current instance and places a new one from that path
 * under this transform. Pause, Stop and OnDestroy end the stage. Pause hides the instance and Stop
 * destroys it, each first clearing the main camera's Drawing to transparent.
 */
using UnityEngine;

public class Activity : MonoBehaviour {
   
    [SerializeField]
    protected GameObject Activity_GO;

    [SerializeField]
    protected ActivityController actCon;

    protected string GameData;

    protected SceneManager sceneManager;
    /// <summary>
    /// Fetches SceneManager.Instance on first use, so OnDestroy or Play before Start still reach a
    /// manager.
    /// </summary>
    protected SceneManager SceneManager { get { return sceneManager ?? (sceneManager = global::SceneManager.Instance); } }
	
    protected virtual void Start () {
        sceneManager = global::SceneManager.Instance;
    }

    void OnDestroy() {
        SceneManager.EndCurrentStage();
    }

    public virtual void Init() {
        if(Activity_GO != null) {
            Activity_GO.SetActive(false);
            GameObject.Destroy(Activity_GO);
        }
        
        // A path with nothing to load leaves Activity_GO null, so Pause and Stop skip it.
        Activity_GO = Resources.Load<GameObject>(GameData);
        if(Activity_GO != null) {
            Activity_GO = (GameObject)Instantiate(Activity_GO);
            Activity_GO.transform.parent = transform;
            Activity_GO.transform.localPosition = Vector3.zero;
            Activity_GO.transform.localScale = Vector3.one;
        } 
    }
	
    public void Play(string path) {
        SceneManager.StartNewStage();
        GameData = path;
        if(Activity_GO != null){
            Activity_GO.SetActive(true);
        }
        Init();
    }

    public void Pause() {
        SceneManager.EndCurrentStage();
        if(Activity_GO != null && Activity_GO.activeSelf) {
            Drawing drawing = Camera.main.GetComponent<Drawing>();
            if(drawing != null) {
                drawing.ClearWithColor(new Color(0f,0f,0f,0f));
            }
        }
        if(Activity_GO != null){
            Activity_GO.SetActive(false);
        }
    }
    
    public virtual void Stop() {
        SceneManager.EndCurrentStage();
        if(Activity_GO != null){
            Drawing drawing = Camera.main.GetComponent<Drawing>();
            if(drawing != null) {
                drawing.ClearWithColor(new Color(0f,0f,0f,0f));
            }
            Destroy(Activity_GO);
            Activity_GO = null;
        }
    }

    /// <summary>
    /// Same as Replay, which loads the stored path again.
    /// </summary>
    public void Reset() {
        Replay();
    }

    public virtual void Replay() {
        Init();
    }

}
