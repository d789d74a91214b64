/*
 * Spawns a box prefab from the "characters" asset bundle at the configured point, passes the box
 * its reverse-animation and destroy settings, and keeps this node running until the box raises its
 * OnComplete event. Start builds the position first, and AddBox then uses it.
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine;

[Serializable]
[NodeGroup("Character")]
public class AddBoxNode : ActionNode
{
    public string boxName;

    public float positionx;
    public float positiony;
    public float positionUp;

    public bool destroyBox;
    public bool playAnimReversed;

    Vector3 boxPosition;
    SpawnBox spawnBox;

    public override void Start()
    {
        base.Start();

        // positionUp becomes Unity's vertical Y axis and positiony becomes Z. For example,
        // positionx 1, positiony 2 and positionUp 3 give (1, 3, 2).
        boxPosition = new Vector3(positionx, positionUp, positiony);
        AddBox();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();
    }

    void AddBox()
    {
        var prefab = AssetBundlesLoader.Instance.GetResourceAsset<GameObject>("characters", "Characters", boxName, "prefab");
        
        GameObject obj = GameObject.Instantiate(prefab);

        spawnBox = obj.GetComponent<SpawnBox>();
        spawnBox.PlayAnimReversed(playAnimReversed);

        obj.transform.position = new Vector3(boxPosition.x, boxPosition.y, boxPosition.z);
        spawnBox.DestroyEnabled = destroyBox;

        spawnBox.OnComplete += SpawnBoxComplete;
    }

    void SpawnBoxComplete()
    {
        Finish();
    }
}
