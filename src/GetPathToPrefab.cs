/*
 * Serializable pair of a prefab and its name, read once in the constructor; reassigning Prefab
 * afterwards leaves PrefabName unchanged.
 */
using UnityEngine;

[System.Serializable]
public class GetPathToPrefab
{
    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private string prefabName;

    public GetPathToPrefab(GameObject prfb, string str)
    {
        prefabName = prfb.name;
        prefab = prfb;
    }

    public GameObject Prefab
    {
        get
        {
            return prefab;
        }
        set
        {
            prefab = value;
        }
    }

    public string PrefabName
    {
        get
        {
        return prefabName;
        }
    }
}
