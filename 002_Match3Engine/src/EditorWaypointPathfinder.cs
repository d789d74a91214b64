/*
 * Bakes a scene's waypoint graph into a WaypointPathfinder asset. FillData gathers the
 * WaypointNode components under this object, strips null neighbour links, then checks the links
 * with CheckGraph and the names with CheckNames, stopping if either check fails. Only after both
 * pass does it number each node by its position in Map and copy positions, animation settings and
 * neighbour indices into new WaypointData entries, replacing the asset's previous Map. The
 * numbering must finish before the copy loop, because neighbour IDs are read from other nodes.
 */
using System.Linq;
using UnityEngine;


public class EditorWaypointPathfinder : MonoBehaviour
{
    public string ZoneId;

    public WaypointPathfinder pathfinder;
    public System.Collections.Generic.List<WaypointNode> Map;

    public WaypointPathfinder.WaypointMethod searchMethod = WaypointPathfinder.WaypointMethod.ClosestWaypoint;

    [ContextMenu("Fill Data")]
    public void FillData()
    {
        ZoneId = gameObject.name;
        // GetComponentsInChildren also returns a WaypointNode on this object itself, and it skips
        // inactive children by default.
        Map = GetComponentsInChildren<WaypointNode>().ToList();
        RemoveNulls();

        if (!CheckGraph()) return;
        if (!CheckNames()) return;


        if (pathfinder == null)
        {
            Debug.LogError("pathfinder is null", this);
            return;
        }

        pathfinder.hideFlags = HideFlags.NotEditable;

        pathfinder.SearchMethod = searchMethod;

        pathfinder.ZoneId = ZoneId;
        pathfinder.Map = new WaypointData[Map.Count];
        // This first pass only assigns IDs. Map[i].ID = i, so a node's ID equals its index in both
        // Map and pathfinder.Map, and the second pass relies on this when it stores neighbour IDs.
        for (int i = 0; i < Map.Count; i++)
        {
            pathfinder.Map[i] = new WaypointData();
            Map[i].ID = i;
        }

        for (int i = 0; i < Map.Count; i++)
        {
            // Both AnimationType enums set Trigger to 1 and Bool to 0, so this cast by value keeps
            // the meaning.
            pathfinder.Map[i].animationPlayType = (WaypointData.AnimationType)Map[i].animationPlayType;
            pathfinder.Map[i].inAnimation = Map[i].inAnimation;
            pathfinder.Map[i].nodeName = Map[i].nodeName;
            pathfinder.Map[i].playTime = Map[i].playTime;
            pathfinder.Map[i]._position = Map[i]._position;
            pathfinder.Map[i].neighbors_id = new System.Collections.Generic.List<int>();
            foreach (var item in Map[i].neighbors)
            {
                // CheckGraph has confirmed every neighbour is in this Map, so its ID indexes this
                // array.
                pathfinder.Map[i].neighbors_id.Add(item.ID);
            }
        }
    }

    [ContextMenu("Fill Pathfinder from MAP")]
    public void FillPathfinder()
    {
    }

    /// <summary>
    /// Проверяет граф на наличие пустых ссылок и несвязанных узлов
    /// </summary>
    [ContextMenu("Check not empty neibours")]
    public bool CheckGraph()
    {
        // Logs every problem rather than stopping at the first one. Returns false if any node has
        // no neighbours, a null neighbour, or a neighbour outside Map.
        bool result = true;
        for (int i = 0; i < Map.Count; i++)
        {
            WaypointNode node = Map[i];
            if (node.neighbors != null && node.neighbors.Count == 0)
            {
                result = false;
                Debug.Log(node.nodeName + " wp.neighbors.Count = 0, waipont name: " + node.gameObject.name);
                // A node with no neighbours is reported once, since its empty list has nothing
                // more to check.
                continue;
            }
            for (int j = 0; j < node.neighbors.Count; j++)
            {
                WaypointNode wp2 = node.neighbors[j];
                if (wp2 == null)
                {
                    result = false;
                    Debug.Log(node.ID, node.gameObject);
                }
                else if (!Map.Contains(wp2))
                {
                    // A link to a node outside these children would store an ID that is not an
                    // index into the baked array.
                    result = false;
                    Debug.Log(node.nodeName + " neighbour not in this map, waipont name: " + node.gameObject.name, node.gameObject);
                }
            }

        }
        return result;
    }

    /// <summary>
    /// Удаляет пустые ссылки на связанные узлы
    /// </summary>
    [ContextMenu("Remove empty neibours")]
    void RemoveNulls()
    {
        for (int i = 0; i < Map.Count; i++)
        {
            WaypointNode node = Map[i];
            // Walks backwards, so a removal does not shift the entries still to be visited.
            for (int j = node.neighbors.Count - 1; j >= 0; j--)
            {
                WaypointNode wp2 = node.neighbors[j];
                if (wp2 == null)
                {
                    // Unity's == treats destroyed components as null too, so links to deleted
                    // nodes are dropped as well.
                    node.neighbors.Remove(node.neighbors[j]);
                    continue;
                }
            }
        }
    }

    [ContextMenu("Check Names Duplication")]
    bool CheckNames()
    {
        bool result = true;
        System.Collections.Generic.Dictionary<string, WaypointNode> namedNodes = new System.Collections.Generic.Dictionary<string, WaypointNode>();
        foreach (var node in Map)
        {
            // Only non-empty names must be unique. Dictionary.Add throws ArgumentException on a
            // repeated key, so the first node keeps the name and each later holder is logged.
            if (!string.IsNullOrEmpty(node.nodeName))
            {
                try
                {
                    namedNodes.Add(node.nodeName, node);
                }
                catch (System.ArgumentException)
                {
                    Debug.Log("WaypointNode with name \"" + node.nodeName + "\" already exists.", node.gameObject);
                    result = false;
                }
            }
        }
        return result;


    }


}
