/*
 * Runs A* searches over a baked waypoint graph kept in a ScriptableObject. Init runs lazily before
 * the first search or named lookup. It turns stored neighbour indices into object references,
 * records each node's index as its ID, and builds the name table and the ID-indexed open and
 * closed arrays. TryFindPath snaps both endpoints to their nearest nodes and searches using a
 * binary min-heap of NodeSearch entries. It then traces parents back to the start and reverses the
 * result. A successful search locks its end node. Later searches without ignoreLock fail on that
 * node until UnlockPoint, or a search starting there, releases it. All search state lives in
 * shared fields, so only one search may run at a time.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = ("Scriptable Objects/WaypointPathfinder"))]
public class WaypointPathfinder : ScriptableObject
{
    public string ZoneId;
    public WaypointData[] Map;

    public System.Collections.Generic.Dictionary<string, WaypointData> NamedNodes;

    System.Collections.Generic.Queue<QueuePath> queue;
    System.Collections.Generic.Stack<QueuePath> cashedPath;

    [System.Serializable]
    public enum WaypointMethod
    {
        ExactPosition,
        ClosestWaypoint
    }

    /// <summary>
    /// frames, timeleft and updateinterval measure a call rate, which PathfinderUpdate stores in
    /// FPS to size its time budget.
    /// </summary>
    [System.NonSerialized]
    int frames = 0;
    [System.NonSerialized]
    float updateinterval = 1.0f;
    [System.NonSerialized]
    float timeleft = 1.0f;
    [System.NonSerialized]
    int FPS = 60;

    public WaypointMethod SearchMethod = WaypointMethod.ClosestWaypoint;
    /// <summary>
    /// Both arrays are indexed by node ID, and a non-null slot means the node is on that list. Init
    /// sizes both to Map.Length.
    /// </summary>
    WaypointListNode[] openList;
    WaypointListNode[] closedList;

    WaypointListNode startNode;
    WaypointListNode endNode;
    WaypointListNode currentNode;

    [System.NonSerialized]
    bool init;

    /// <summary>
    /// A heap ordered on Fv. The entry at index i has its children at 2i+1 and 2i+2, and the lowest
    /// Fv sits at index 0.
    /// </summary>
    List<NodeSearch> sortedOpenList;

    private void Init()
    {
        queue = new System.Collections.Generic.Queue<QueuePath>();
        cashedPath = new System.Collections.Generic.Stack<QueuePath>();
        NamedNodes = new System.Collections.Generic.Dictionary<string, WaypointData>();
        sortedOpenList = new List<NodeSearch>();

        // Each neighbour index is looked up in Map. An out-of-range index throws, is caught and
        // logged, and only that link is skipped.
        for (int i = 0; i < Map.Length; i++)
        {
            Map[i].neighbors = new List<WaypointData>();
            for (int j = 0; j < Map[i].neighbors_id.Count; j++)
            {
                try
                {
                    Map[i].neighbors.Add(Map[Map[i].neighbors_id[j]]);
                }
                catch
                {
                    Debug.Log("Pathfinder " + name + " cannot add neighbour " + Map[i].neighbors_id[j] + " to " + Map[i].nodeName);
                }
            }
            // Using the array index as the ID lets Map, openList and closedList all be addressed
            // by the same number.
            Map[i].ID = i;
            // A repeated name is written to the console, and the first node keeps it. A null name
            // raises an ArgumentException subtype and is handled the same way.
            if (Map[i].nodeName != string.Empty)
            {
                try
                {
                    NamedNodes.Add(Map[i].nodeName, Map[i]);
                }
                catch (System.ArgumentException)
                {
                    System.Console.WriteLine("WaypointNode with name \"" + Map[i].nodeName + "\" already exists.");
                }
            }
        }
        openList = new WaypointListNode[Map.Length];
        closedList = new WaypointListNode[Map.Length];
        // init is not serialized, so a freshly loaded asset repeats this setup on first use.
        init = true;
    }

    System.Collections.IEnumerator PathfinderUpdate()
    {
        // frames counts calls to this method. Once timeleft, which drops by Time.deltaTime on each
        // call, reaches zero, that count becomes FPS and the window restarts.
        timeleft -= Time.deltaTime;
        frames++;
        if (timeleft <= 0f)
        {
            FPS = frames;
            timeleft = updateinterval;
            frames = 0;
        }

        float timer = 0;
        // Integer division gives a budget in milliseconds, so FPS 60 gives 1000 / 60 = 16.
        float maxtime = 1000 / FPS;
        // One request is handled per step, then the coroutine yields a frame. The loop ends when
        // the queue is empty or the summed stopwatch times reach maxtime. ElapsedMilliseconds
        // counts whole milliseconds, so a request under 1 ms adds nothing.
        while (queue.Count > 0 && timer < maxtime)
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            sw.Start();
            QueuePath path = queue.Dequeue();
            path.CompleteCalcuatePath(TryFindPath(path.startPos, path.endPos, ref path.storePath, path.ignoreLock));
            cashedPath.Push(path);
            sw.Stop();
            timer += sw.ElapsedMilliseconds;
            yield return null;
        }
    }


    public Vector3 GetNamedPoint(string name)
    {
        if (!init)
        {
            Init();
        }
        // A missing name raises KeyNotFoundException, which is replaced by an exception that names
        // the point.
        try
        {
            return NamedNodes[name].position;
        }
        catch
        {
            throw new System.Exception(string.Format("Not found point {0}", name));
        }
    }

    /// <summary>
    /// The search runs at once instead of waiting in queue, so the callback fires before this
    /// method returns. The QueuePath, taken from cashedPath or newly made, goes back onto
    /// cashedPath afterwards.
    /// </summary>
    public void InsertInQueue(Vector3 startPos, Vector3 endPos, List<IWaypoint> path, ref System.Action<bool> callback, bool ignoreLockedPoint = false)
    {
        if (!init)
        {
            Init();
        }
        QueuePath pack;
        if (cashedPath.Count == 0)
        {
            pack = new QueuePath(startPos, endPos, path, ref callback, ignoreLockedPoint);
        }
        else
        {
            pack = cashedPath.Pop();
            pack.Set(startPos, endPos, path, ref callback, ignoreLockedPoint);
        }
        pack.CompleteCalcuatePath(TryFindPath(pack.startPos, pack.endPos, ref pack.storePath, pack.ignoreLock));
        cashedPath.Push(pack);
    }

    public void UnlockPoint(Vector3 pos)
    {
        // Releases the lock that a successful TryFindPath put on the node nearest to pos.
        var node = FindClosestNode(pos);
        if (node != null)
        {
            Map[node.ID].locked = false;
        }
    }

    /// <summary>
    /// Returns an empty list when no path is found.
    /// </summary>
    public List<IWaypoint> FindPath(Vector3 startPos, Vector3 endPos)
    {
        List<IWaypoint> returnPath = new List<IWaypoint>();
        TryFindPath(startPos, endPos, ref returnPath);
        return returnPath;
    }

    public bool TryFindPath(Vector3 startPos, Vector3 endPos, ref List<IWaypoint> returnPath, bool ignoreLock = false)
    {
        if (!init)
        {
            Init();
        }
        // Clearing first means the caller's list is empty after every failed search.
        returnPath.Clear();

        SetStartAndEndNode(startPos, endPos);

        if (startNode != null && endNode != null)
        {
            // The searcher is leaving its start node, so that node's lock is released even if no
            // path is then found.
            Map[startNode.ID].locked = false;

            if (!ignoreLock && Map[endNode.ID].locked) return false;

            System.Array.Clear(openList, 0, openList.Length);
            System.Array.Clear(closedList, 0, closedList.Length);

            if (sortedOpenList.Count > 0)
            {
                sortedOpenList.Clear();
            }

            openList[startNode.ID] = startNode;
            // openList must hold the node before BHInsertNode runs, because the heap writes each
            // entry's slot into openList[ID].sortedIndex.
            BHInsertNode(new NodeSearch(startNode.ID, startNode.F));

            bool foundPath = false;

            int q;
            while (!foundPath)
            {
                // An empty heap means every node reachable from the start was closed without
                // reaching the end.
                if (sortedOpenList.Count == 0)
                {
                    return false;
                }

                //Instead of sorting the open list and getting the lowest f-value on the open list
                //we obtain it ahead of time by keeping the open list as a min heap
                q = BHGetLowest();

                currentNode = openList[q];
                closedList[currentNode.ID] = currentNode;
                openList[q] = null;

                // If start and end snap to the same node, the first node taken ends the search and
                // the path has one entry.
                if (currentNode.ID == endNode.ID) //We Found a Path
                {
                    foundPath = true;
                }
                else
                {
                    NeighbourCheck();
                }
            }


            // Parent links run from the end back to the start, whose parent is null, so the list
            // is built end-first.
            while (true)
            {
                returnPath.Add(Map[currentNode.ID]);
                if (currentNode.parent != null)
                {
                    currentNode = currentNode.parent;
                }
                else
                {
                    break;
                }
            }

            //Reverse the path
            int mid = returnPath.Count / 2;
            int end = returnPath.Count - 1;
            // Swaps element i with element end - i up to the middle. With 5 entries, mid = 2, so 0
            // swaps with 4, 1 swaps with 3, and 2 stays in place.
            for (int i = 0; i < mid; i++)
            {
                IWaypoint tmp = returnPath[i];
                returnPath[i] = returnPath[end - i];
                returnPath[end - i] = tmp;
            }


            if (SearchMethod == WaypointMethod.ExactPosition)
            {
                returnPath.Add(Map[endNode.ID]);
                if (returnPath.Count > 2)
                {
                    if (Vector3.Distance(returnPath[returnPath.Count - 1].position, returnPath[returnPath.Count - 3].position) < Vector3.Distance(returnPath[returnPath.Count - 3].position, returnPath[returnPath.Count - 2].position))
                    {
                        returnPath.RemoveAt(returnPath.Count - 2);
                    }
                }
            }

            // Drops the first node when the second is closer to startPos than the first is to the
            // second. With the first node at (0,0,0), the second at (10,0,0) and the start at
            // (8,0,0), 2 < 10, so the path begins at the second node.
            if (returnPath.Count > 1)
            {
                if (Vector3.Distance(returnPath[1].position, startPos) < Vector3.Distance(returnPath[0].position, returnPath[1].position))
                {
                    returnPath.RemoveAt(0);
                }
            }

            if (!ignoreLock)
            {
                // Locks the end node, so other searches that respect locks fail on it until it is
                // unlocked.
                Map[endNode.ID].locked = true;
            }
            
            return true;
        }
        else
        {
            return false;
        }
    }

    void SetStartAndEndNode(Vector3 start, Vector3 end)
    {
        startNode = FindClosestNode(start);
        endNode = FindClosestNode(end);
    }

    WaypointListNode FindClosestNode(Vector3 pos)
    {
        int closestNode = -1;
        float closestDist = float.PositiveInfinity;

        for (int i = 0; i < Map.Length; i++)
        {
            WaypointData node = Map[i];
            // Squared distance keeps the same ordering as distance without a square root. The
            // strict < keeps the lowest index on ties. An empty Map leaves closestNode at -1, and
            // null is returned.
            float dist = (node.position - pos).sqrMagnitude;
            if (dist < closestDist)
            {
                closestNode = node.ID;
                closestDist = dist;
            }
        }

        if (closestNode > -1)
        {
            // A new list node with no parent, which shares the baked node's neighbour list.
            WaypointListNode newNode = new WaypointListNode(Map[closestNode].position, Map[closestNode].ID, null, Map[closestNode].neighbors, 0, 0, 0);
            return newNode;
        }
        else
        {
            return null;
        }
    }

    void NeighbourCheck()
    {
        for (int i = 0; i < currentNode.neighbors.Count; i++)
        {
            WaypointData tempNode = currentNode.neighbors[i];

            // A closed node is never reopened. Edge cost and heuristic are both straight-line
            // distance, so the heuristic never overestimates and obeys the triangle inequality,
            // which means a closed node already has its cheapest cost.
            if (!OnClosedList(tempNode.ID))
            {
                if (!OnOpenList(tempNode.ID))
                {
                    //add to openlist
                    WaypointListNode a = new WaypointListNode(tempNode.position, tempNode.ID, currentNode, tempNode.neighbors, 0f, 0f, 0f);
                    // H is the straight-line distance to the end node, and G is the parent's G
                    // plus the edge length, so F estimates the full route through this node.
                    a.H = GetHeuristics(endNode.position, tempNode.position);
                    a.G = GetMovementCost(currentNode.position, tempNode.position) + currentNode.G;
                    a.F = a.H + a.G;

                    openList[a.ID] = a;

                    //We also need to keep the sorted openlist upto date	
                    //We insert the new node directly instead of re-sorting the entire list - O(log n)
                    BHInsertNode(new NodeSearch(a.ID, a.F));
                }
                else
                {
                    //node is already on the open list, now we need check if we have found a better path to the node
                    WaypointListNode neighborNode = GetNodeFromOpenList(tempNode.ID);

                    // A cheaper route through currentNode re-parents the node and lowers its G and
                    // F. Because F only falls here, BHSortNode only needs to move the entry up.
                    if (currentNode.G + GetMovementCost(currentNode.position, tempNode.position) < (openList[tempNode.ID]).G)
                    {
                        neighborNode.parent = currentNode;
                        neighborNode.G = currentNode.G + GetMovementCost(currentNode.position, tempNode.position);
                        neighborNode.F = neighborNode.G + neighborNode.H;

                        //We also need to keep the sorted openlist upto date
                        BHSortNode(neighborNode.ID, neighborNode.F);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Scans every heap entry and sets the integer F of those with this id, without moving them in
    /// the heap.
    /// </summary>
    void ChangeFValue(int id, int F)
    {
        for (int i = 0; i < sortedOpenList.Count; i++)
        {
            NodeSearch ns = sortedOpenList[i];
            if (ns.ID == id)
            {
                ns.F = F;
            }
        }
    }

    bool OnOpenList(int id)
    {
        return openList[id] != null;
    }

    bool OnClosedList(int id)
    {
        return closedList[id] != null;
    }

    float GetHeuristics(Vector3 p1, Vector3 p2)
    {
        //We can change the heuristics
        return Vector3.Distance(p1, p2);
    }

    float GetMovementCost(Vector3 p1, Vector3 p2)
    {
        return Vector3.Distance(p1, p2);
    }

    WaypointListNode GetNodeFromOpenList(int id)
    {
        return openList[id] != null ? openList[id] : null;
    }

    /// <summary>
    /// Appends the entry at the end, then swaps it upward while its Fv is below its parent's at (i
    /// - 1) / 2, updating sortedIndex on both swapped nodes. For example, heap Fv [2, 5, 3] plus a
    /// new 1 at index 3: its parent at 1 holds 5, so they swap; its parent at 0 holds 2, so they
    /// swap again, and the new entry ends at the root.
    /// </summary>
    void BHInsertNode(NodeSearch ns)
    {
        if (sortedOpenList.Count == 0)
        {
            sortedOpenList.Add(ns);
            openList[ns.ID].sortedIndex = 0;
        }
        else
        {
            sortedOpenList.Add(ns);
            bool run = true;
            int i = sortedOpenList.Count - 1;
            openList[ns.ID].sortedIndex = i;
            while (run)
            {
                int parentIndex = Mathf.FloorToInt((i - 1) / 2);
                if (i == 0)
                {
                    openList[sortedOpenList[i].ID].sortedIndex = 0;
                    run = false;
                }
                else if (sortedOpenList[i].Fv < sortedOpenList[parentIndex].Fv)
                {
                    NodeSearch tmp = sortedOpenList[parentIndex];
                    sortedOpenList[parentIndex] = sortedOpenList[i];
                    sortedOpenList[i] = tmp;

                    openList[sortedOpenList[i].ID].sortedIndex = i;
                    openList[sortedOpenList[parentIndex].ID].sortedIndex = parentIndex;

                    i = parentIndex;
                }
                else
                {
                    run = false;
                }
            }
        }
    }

    void BHSortNode(int id, float F)
    {
        bool run = true;
        // sortedIndex gives the entry's heap slot without a search, and the new Fv is written
        // there before sifting up.
        int i = openList[id].sortedIndex;

        sortedOpenList[i].Fv = F;

        while (run)
        {
            int parentIndex = Mathf.FloorToInt((i - 1) / 2);
            if (i == 0)
            {
                run = false;
                openList[sortedOpenList[i].ID].sortedIndex = 0;
            }
            else if (sortedOpenList[i].Fv < sortedOpenList[parentIndex].Fv)
            {
                NodeSearch tmp = sortedOpenList[parentIndex];
                sortedOpenList[parentIndex] = sortedOpenList[i];
                sortedOpenList[i] = tmp;

                openList[sortedOpenList[i].ID].sortedIndex = i;
                openList[sortedOpenList[parentIndex].ID].sortedIndex = parentIndex;

                i = parentIndex;
            }
            else
            {
                run = false;
            }
        }
    }

    int BHGetLowest()
    {
        if (sortedOpenList.Count == 1)
        {
            int id = sortedOpenList[0].ID;
            sortedOpenList.RemoveAt(0);
            return id;
        }
        else if (sortedOpenList.Count > 1)
        {
            int id = sortedOpenList[0].ID;

            // Moves the last entry to the root and sifts it down. It swaps with the smaller child
            // until neither child is smaller, updating sortedIndex on both sides of each swap.
            sortedOpenList[0] = sortedOpenList[sortedOpenList.Count - 1];
            sortedOpenList.RemoveAt(sortedOpenList.Count - 1);
            openList[sortedOpenList[0].ID].sortedIndex = 0;

            int current_index = 0;
            bool run = true;
            while (run)
            {
                int left_index = current_index * 2 + 1;
                int right_index = current_index * 2 + 2;

                int swap = -1;

                if (left_index < sortedOpenList.Count)
                {
                    swap = left_index;
                }
                else
                {
                    break;
                }

                if (right_index < sortedOpenList.Count && sortedOpenList[right_index].Fv < sortedOpenList[left_index].Fv)
                {
                    swap = right_index;
                }

                if (sortedOpenList[current_index].Fv > sortedOpenList[swap].Fv)
                {
                    NodeSearch tmp = sortedOpenList[current_index];
                    sortedOpenList[current_index] = sortedOpenList[swap];
                    sortedOpenList[swap] = tmp;

                    openList[sortedOpenList[current_index].ID].sortedIndex = current_index;
                    openList[sortedOpenList[swap].ID].sortedIndex = swap;

                    current_index = swap;
                }
                else
                {
                    break;
                }
            }

            return id;
        }
        else
        {
            // Returns -1 on an empty heap. TryFindPath checks the count before calling.
            return -1;
        }
    }
}
