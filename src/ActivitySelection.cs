/*
 * Picks the selection panel from the letter count. With one letter it shows oneLetter. When
 * oneLetter is unset it starts the activity at resourcesPath for that letter through the
 * ActivityController on the main camera. With more letters it shows threeLetter, or oneLetter when
 * threeLetter is unset.
 */
using UnityEngine;
using System.Linq;

public class ActivitySelection : MonoBehaviour {

    [SerializeField]
    public GameObject oneLetter;
    [SerializeField]
    private GameObject threeLetter;

    [SerializeField]
    private string resourcesPath = "Letters/{0}/Spots/GameData";

    public void Start () {
        if(SceneManager.Instance.Letters.Count() == 1) {
            if(oneLetter == null) {
                ActivityController actCon = Camera.main.GetComponent<ActivityController>();
                if(actCon != null) {
                    actCon.Selected(string.Format(resourcesPath, SceneManager.Instance.Letters.FirstOrDefault()));
                }
            } else {
                oneLetter.SetActive(true);
                if(threeLetter != null) {
                    threeLetter.SetActive(false);
                }
            }
        } else {
            if(threeLetter == null) {
                oneLetter.SetActive(true);
            } else {
                threeLetter.SetActive(true);
                if(oneLetter != null) {
                    oneLetter.SetActive(false);
                }
            }
        }
    }
}
