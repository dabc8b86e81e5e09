/*
 * Spawns an optional prefab, named by spawnPtcAtStart, at its own position when it starts, and
 * another, named by spawnPtcAtKill, when it is killed, before the base Kill runs.
 */
using UnityEngine;

public class ChipAnimEntity : DCObject {
    /// <summary>
    /// Prefab names passed to InstancePrefabNGUI; an empty name skips that spawn.
    /// </summary>
    public string spawnPtcAtStart;
    public string spawnPtcAtKill;
    // Use this for initialization
    void Start () {
        if (!string.IsNullOrEmpty(spawnPtcAtStart))
        {
            GameObject spawnObj = GameObjectProvider.Instance.InstancePrefabNGUI(spawnPtcAtStart, null, null);
            spawnObj.transform.position = gameObject.transform.position;
        }
    }
	
    public override void Kill()
    {
        if (!string.IsNullOrEmpty(spawnPtcAtKill))
        {
            GameObject spawnObj = GameObjectProvider.Instance.InstancePrefabNGUI(spawnPtcAtKill, null, null);
            spawnObj.transform.position = gameObject.transform.position;
        }
        base.Kill();
    }
}
