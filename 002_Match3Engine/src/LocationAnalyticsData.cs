/*
 * Holds two location records, one restored and one opened, each created non-null with every new
 * instance.
 */
using UnityEngine;

public class LocationAnalyticsData {
    public TrackLocationData restoredLocation = new TrackLocationData();
    public TrackLocationData openedLocation = new TrackLocationData();
}
