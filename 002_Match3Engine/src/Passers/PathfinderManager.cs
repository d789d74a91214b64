using System.Collections.Generic;
using UnityEngine;

namespace Passers
{
    /// <summary>
    /// Hands out the waypoint graph of each village zone. A zone's graph is the one whose ZoneId
    /// is the zone's name, taken from the scene's list or else loaded from Navigations.
    /// </summary>
    public class PathfinderManager : MonoSingleton<PathfinderManager>
    {
        /// <summary>
        /// Zone names are the ZoneId of the graphs; the scenes' data names them.
        /// </summary>
        public enum WaypointsZone
        {
        }

        public List<WaypointPathfinder> pathfinders = new List<WaypointPathfinder>();

        public WaypointPathfinder ZonePathfinder(string zoneId)
        {
            WaypointPathfinder pathfinder = pathfinders.Find(x => x != null && x.ZoneId == zoneId);

            if (pathfinder == null)
            {
                pathfinder = ResourceManager.GetResource<WaypointPathfinder>("Navigations", zoneId);

                if (pathfinder == null)
                {
                    Debug.LogErrorFormat("No pathfinder for zone {0}", zoneId);
                    return null;
                }

                pathfinders.Add(pathfinder);
            }

            return pathfinder;
        }
    }
}
