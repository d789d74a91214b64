/*
 * Moves a character along a waypoint path. MoveToTarget records speed, final facing and a delete
 * flag, then queues a request with the pathfinder, which fills Path and raises OnFindPath.
 * SetList, subscribed while enabled, then smooths the path, sets the side offset and records the
 * final point. Each Update eases rotation and calls MoveMethod, which steps toward Path[0] and
 * drops points as they are reached. A node waypoint with an inAnimation halts the agent and hands
 * off to CharacterAnimatorController until its wait flag clears. When Path empties, AgentStop
 * turns to the requested facing or schedules removal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CharacterSystem;

public class MovementController : MonoBehaviour
{
  [Serializable]
  public class ExtraSpeedMovement
  {
    public bool useExtraSpeedMovement;
    public bool active;
    public float speedMultiply = 5f;
    public Renderer[] renderers = new Renderer[] { };

    public void Update()
    {
      if (!useExtraSpeedMovement)
        return;
      // active ends true only if every renderer is visible, or if there are none. Example: speed
      // 5, speedMultiply 5, one renderer off-screen gives 25.
      active = true;
      for (var i = 0; i < renderers.Length; i++)
      {
        active &= renderers[i].isVisible;
      }
    }

    public float GetSpeed(float speed)
    {
      return active || !useExtraSpeedMovement ? speed : speed * speedMultiply;
    }
  }

  private const string FORWARD = "forward";
  public bool IsMoving;
  /// <summary>
  /// Filled in place by the pathfinder; Path[0] is always the point being approached.
  /// </summary>
  public List<IWaypoint> Path = new List<IWaypoint>(64);
  public float moveSpeed = 5.0f;

  public float rotateSpeed = 5.0f;
  public float offset = 0.2f;
  /// <summary>
  /// The smoothing loop runs this value plus one times, because of the post-decrement test: 1 gives
  /// two passes.
  /// </summary>
  public int smoothPathIterations = 1;
  public ExtraSpeedMovement extraSpeedMovement;
  public WaypointPathfinder pathfinder;
  public bool ignoreLockedWaypoints;
  public bool oldRotation;

  protected Vector3 relativeOffset;
  protected Transform _transform;
  protected Vector3 lastPosition;
  /// <summary>
  /// Final facing applied by AgentStop; -1 leaves the rotation unchanged.
  /// </summary>
  protected int _agentDirection;
  protected float _currentSpeed;
  protected float _deltarotationSpeed = 1.0f;
  protected bool _isRotate;
  protected Quaternion _newRotation;
  protected bool _deleteAfter;
  private string _lastTargetPointName;

  public event Action OnCantFindPath;

  public event Action<bool> OnFindPath;

  private void Awake()
  {
    _transform = transform;
  }

  private CharacterSystem.BaseCharacter character;

  public CharacterSystem.BaseCharacter baseCharacter
  {
    get { return this.character; }
  }

  private CharacterAnimatorController animatorController;

  private void Start()
  {
    character = this.GetComponent<CharacterSystem.BaseCharacter>();
    animatorController = character.AnimController;
  }

  void OnEnable()
  {
    // The pathfinder receives this event by ref in FindPath, so path results reach SetList only
    // while the component is enabled.
    OnFindPath += SetList;
  }

  void OnDisable()
  {
    OnFindPath -= SetList;
  }

  private void Update()
  {
    extraSpeedMovement.Update();
    if (_isRotate)
    {
      _transform.rotation = Quaternion.Lerp(_transform.rotation, _newRotation,
          rotateSpeed * _deltarotationSpeed * Time.deltaTime);
      var baseAngle = Quaternion.Angle(transform.rotation, _newRotation);
      // delta is a threshold in degrees (0.005) below which rotation counts as finished.
      if (baseAngle <= delta)
      {
        _isRotate = false;
      }
    }
    if (Path.Count > 0)
    {
      MoveMethod();
    }
    else if (IsMoving)
    {
      AgentStop();
    }
  }

  public void SetIgnoreWaypoints(bool value)
  {
    ignoreLockedWaypoints = value;
  }

  public void Stop()
  {
    if (IsMoving)
    {
      AgentStop();
      // lastPosition is the final path point recorded in SetList. This variant needs a pathfinder,
      // while the two below check for null.
      pathfinder.UnlockPoint(lastPosition);
    }
  }

  public void StopAndUnlockPoint()
  {
    if (IsMoving)
    {
      AgentStop();
    }

    if (pathfinder != null)
      pathfinder.UnlockPoint(lastPosition);
  }

  public void ForceStop()
  {
    Path.Clear();
    AgentStop();

    if (pathfinder != null)
      pathfinder.UnlockPoint(lastPosition);
  }

  public void ResetMovement()
  {
    Path.Clear();
  }

  private void AgentStop()
  {
    IsMoving = false;
    _currentSpeed = 0;
    animationTrigger = false;
    // A pending delete skips the final facing and defers RemoveCharacter to the end of the frame.
    if (_deleteAfter)
    {
      _deleteAfter = false;
      InvokeHelper.Invoke(RemoveCharacter, new WaitForEndOfFrame());
      return;
    }
    SetDirection(_agentDirection);
  }

  public void RemoveCharacter()
  {
    var name = character.characterName;
    var another = GameController.Instance.GetCharacterByName(name);

    // A character known to GameController by this name is removed through it; otherwise the
    // GameObject is destroyed directly.
    if (another != null)
    {
      GameController.Instance.RemoveCharacterFromScene(name);
    }
    else
    {
      Destroy(gameObject);
    }
  }

  public void SetDirection(int direction)
  {
    if (direction == -1)
      return;
    var angle = GetAngleFromDirection(direction);
    _newRotation = Quaternion.Euler(0, angle, 0);
    _isRotate = true;
  }

  public void SetDirectionImmediate(int direction)
  {
    if (direction == -1)
      return;
    var angle = GetAngleFromDirection(direction);
    _transform.rotation = Quaternion.Euler(0, angle, 0);

  }

  public float GetCurrentSpeed()
  {
    // Reports 0 while a node animation runs, so the animator's forward value drops to idle.
    if (IsMoving && !animationTrigger)
      return _currentSpeed;
    return 0;
  }

  public void FindPath(Vector3 startPosition, Vector3 endPosition, bool ignoreLocked = false)
  {
    // Locked waypoints are ignored if either the argument or ignoreLockedWaypoints is true.
    // Example: (false, field true) gives true.
    pathfinder.InsertInQueue(startPosition, endPosition, Path, ref OnFindPath, !ignoreLocked ? ignoreLockedWaypoints:ignoreLocked);
  }

  protected virtual void SetList(bool successful)
  {
    if (!successful)
    {
      EventHelper.SafeCall(OnCantFindPath);
      return;
    }
    // A successful search with an empty path stops the agent where it stands.
    if (Path.Count > 0)
    {
      IsMoving = true;
      CalculateOffset();
      MakePathSmooth();
      lastPosition = Path[Path.Count - 1].position;
    }
    else
    {
      AgentStop();
    }
  }

  /// <summary>
  /// Each pass replaces every segment's start point with points at 25% and 75% along it. Example:
  /// [A,B] becomes [q0,q1,B], so the end point stays exact. A segment leading into an animated node
  /// is skipped along with the node's own outgoing segment, so such nodes keep their exact
  /// position.
  /// </summary>
  public virtual void MakePathSmooth()
  {
    var i = smoothPathIterations;
    while (i-- >= 0)
    {
      for (int x = 0; x < Path.Count - 1; x++)
      {
        Vector3 p0 = Path[x].position;
        if (Path[x + 1].waypointType == WaypointType.Node)
        {
          var d0 = (WaypointData) Path[x + 1];
          if (!string.IsNullOrEmpty(d0.inAnimation))
          {
            x++;
            continue;
          }
        }
        Vector3 p1 = Path[x + 1].position;

        Vector3 q0 = Vector3.Lerp(p0, p1, 0.25f);
        Vector3 q1 = Vector3.Lerp(p0, p1, 0.75f);

        Path.Insert(x + 1, new Waypoint(q0));
        Path.Insert(x + 2, new Waypoint(q1));
        Path.RemoveAt(x);
        x++;
      }
    }
  }

  public void OnDrawGizmosSelected()
  {
    if (Path == null)
    {
      return;
    }
    Gizmos.color = Color.green;
    for (var i = 0; i < Path.Count - 1; i++)
    {
      Gizmos.DrawSphere(Path[i].position, 0.25f);
      Gizmos.DrawLine(Path[i].position, Path[i + 1].position);
    }
  }

  public void SetSpeed(float speed)
  {
    _currentSpeed = speed;
  }

  public void MoveToTarget(Vector3 target, float speed, int directionAfter = -1, bool deleteObj = false, bool ignoreLocked = false)
  {
    _deleteAfter = deleteObj;
    _currentSpeed = speed;
    _agentDirection = directionAfter;
    FindPath(_transform.position, target, ignoreLocked);
  }

  public void MoveToTarget(string target, float speed, int directionAfter = -1, bool deleteObj = false, bool ignoreLocked = false)
  {
    _lastTargetPointName = target;
    var targetPos = pathfinder.GetNamedPoint(target);
    MoveToTarget(targetPos, speed, directionAfter, deleteObj, ignoreLocked);
  }

  protected virtual void MoveMethod()
  {
    var currentPoint = _transform.position;
    
    if (Path.Count > 0)
    {
      var current = Path[0];
      // On the last point next equals current, so there is nothing ahead to blend the facing
      // toward.
      var next = Path.Count == 1 ? Path[0] : Path[1];

      IsMoving = true;
      var pos1 = current.position;
      var pos2 = next.position; //to next node

      if (next.waypointType == WaypointType.Node)
      {
        var node = ((WaypointData) next);
        if (!string.IsNullOrEmpty(node.inAnimation))
        {
          // The next point's height is flattened to the current one, so the look direction stays
          // level before an animated node.
          pos2.y = pos1.y;
        }
      }
      var fix = false;
      if (current.waypointType == WaypointType.Node)
      {
        var node = ((WaypointData) current);
        if (!string.IsNullOrEmpty(node.inAnimation))
        {
          fix = true;
        }
      }
      if (fix)
      {
        // Only the local copy of the position is changed, which affects direction and distance but
        // not the transform.
        currentPoint.y = pos1.y;
      }

      // The side offset is skipped on the final point so the agent stops exactly on the target.
      var noOffset = Path.Count == 1;
      if(!noOffset)
      {
        pos1 += relativeOffset;
        pos2 += relativeOffset;
      }
      
      var agentDirection = pos1 - currentPoint;
      agentDirection.y = 0;
      if (agentDirection != Vector3.zero)
      {
        var magnitude = agentDirection.magnitude*2;

        // Lerp clamps t to 0..1. At 0.5 units or more from pos1 the agent faces pos1; at 0.25
        // units, t = 0.5 and it faces the midpoint of pos1 and pos2.
        if (!oldRotation)
          agentDirection = Vector3.Lerp(pos2, pos1, magnitude) - currentPoint;
        var newRotation = Quaternion.LookRotation(agentDirection);
        _newRotation = newRotation;
        _isRotate = true;
      }

      if (fix)
      {
        _isRotate = false;
        var node = ((WaypointData)current);
        animatorController.Animator.SetFloat(FORWARD, 0);
        // The node animation starts only once: animationTrigger blocks restarts, and the early
        // return stops movement this frame.
        if (!animatorController.isWaitEndAnimation && !animationTrigger)
        {
          animationTrigger = true;
          _isRotate = false;
          animatorController.isWaitEndAnimation = true;
          animatorController.PlayAnimation(node.inAnimation, node.playTime, (int)node.animationPlayType);

          return;
        }
      }
      if (!fix)
      {
        if (animatorController.IsCanMove())
          _transform.position =
                     Vector3.MoveTowards(currentPoint, pos1, extraSpeedMovement.GetSpeed(_currentSpeed) * Time.deltaTime);
      }

      if (fix)
      {
        // The animated node is removed only after the animator clears isWaitEndAnimation.
        if (animationTrigger)
          if (animatorController.isWaitEndAnimation == false)
          {
            animationTrigger = false;
            Path.RemoveAt(0);
          }
      }
      else if (Vector3.Distance(currentPoint, pos1) < 0.15f)
      {
        // Runs before RemoveAt, so Path[0] is the point just reached and Path[1] the next target;
        // the offset then matches the segment being entered.
        CalculateOffset();
        Path.RemoveAt(0);
      }



      if ((currentPoint - pos1).sqrMagnitude > 1)
      {
        _deltarotationSpeed = 2;
      }
      else
      {
        _deltarotationSpeed = 1;
      }
    }
  }

  protected void CalculateOffset()
  {
    // With one point or none left there is no segment, so no side offset applies.
    if (Path.Count <= 1)
    {
      relativeOffset = Vector3.zero;
      return;
    }
    var rightNormal = Path[0].position - Path[1].position;
    // The offset is perpendicular to the segment, on the horizontal plane. Example:
    // Path[0]-Path[1] = (0,0,-1) with offset 0.2 gives (0.2,0,0).
    relativeOffset = Vector3.Cross(rightNormal, Vector3.up).normalized * offset;
  }

  public static float GetAngleFromDirection(int direction)
  {
    float angle;
    // Steps of 45°; 4 gives 360, the same heading as the default 0 used for values outside 0..7.
    switch (direction)
    {
      case 0:
        angle = 180;
        break;
      case 1:
        angle = 225;
        break;
      case 2:
        angle = 270;
        break;
      case 3:
        angle = 315;
        break;
      case 4:
        angle = 360;
        break;
      case 5:
        angle = 45;
        break;
      case 6:
        angle = 90;
        break;
      case 7:
        angle = 135;
        break;
      default:
        angle = 0;
        break;
    }
    return angle;
  }

  public string GetLastTargetPointName()
  {
    return _lastTargetPointName;
  }

  /// <summary>
  /// Set when a node animation is started, and cleared once its wait ends and the node is removed.
  /// </summary>
  private bool animationTrigger;
  private float delta = 0.005f;
}
