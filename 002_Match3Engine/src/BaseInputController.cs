using UnityEngine;

/// <summary>
/// Camera input read each step by a concrete controller: pan directions and zoom.
/// </summary>
public class BaseInputController : MonoBehaviour
{
    public bool MovingDown { get; protected set; }

    public bool MovingUp { get; protected set; }

    public bool MovingRight { get; protected set; }

    public bool MovingLeft { get; protected set; }

    public bool ZoomIn { get; protected set; }

    public bool ZoomOut { get; protected set; }
}
