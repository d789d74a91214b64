/// <summary>
/// Heap entry pairing a node ID with its cost. Each constructor fills only one of F and Fv, and the
/// other stays 0.
/// </summary>
public class NodeSearch : System.IComparable<NodeSearch>
{
    private int id;

    /// <summary>
    /// F value of node
    /// </summary>
    public int F;

    /// <summary>
    /// Float cost used by the waypoint heap; CompareTo and SortOnFvalue compare only the int F, so
    /// they do not order waypoint entries.
    /// </summary>
    public float Fv;

    /// <summary>
    /// Initializes a new instance of the <see cref="NodeSearch"/> class.
    /// </summary>
    /// <param name="i">The id of node.</param>
    /// <param name="f">The F value of node.</param>
    public NodeSearch(int i, int f)
    {
        id = i;
        F = f;
    }

    public NodeSearch(int i, float f)
    {
        id = i;
        Fv = f;
    }

    /// <summary>
    /// Gets or sets the ID value.
    /// </summary>
    /// <value>The ID value.</value>
    public int ID
    {
        get
        {
            return id;
        }
        private set
        {
            id = value;
        }
    }

    public int CompareTo(NodeSearch b)
    {
        return this.F.CompareTo(b.F);
    }
}

/// <summary>
/// Ascending order by the integer F.
/// </summary>
public class SortOnFvalue : System.Collections.Generic.IComparer<NodeSearch>
{
    public int Compare(NodeSearch a, NodeSearch b)
    {
        if (a.F > b.F)
        {
            return 1;
        }
        else if (a.F < b.F)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
