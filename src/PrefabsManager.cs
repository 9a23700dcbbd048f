using UnityEngine;

/// <summary>
/// Holds UI prefab references for item views and their backgrounds.
/// </summary>
public class PrefabsManager : MonoSingleton<PrefabsManager>
{
    public GameObject[] itemUIPrefabs;
    public GameObject itemUIBackgroundPrefab;
    public GameObject itemUILightBackgroundPrefab;
}
