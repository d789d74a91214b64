/*
 * Holds one share field, which defaults to the string "user".
 */
using UnityEngine;

public class ShareAnalyticsData {
    public string trigBy = "user";
}
