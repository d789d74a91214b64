using System;

using UnityEngine;

/// <summary>
/// Class RectTransformPositions. Container(BASED) the transforms in certain positions in space
/// </summary>
public class UIElementPlacement : MonoBehaviour
{
    /// <summary>
    /// All transforms
    /// </summary>
    public RectTransform[] positions;

    /// <summary>
    /// Gets the position.
    /// </summary>
    /// <param name="i">The i.</param>
    /// <returns>RectTransform.</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public RectTransform GetPosition(int i)
    {
        // Negative indexes are not checked here and throw from the array access.
        if (i < positions.Length)
        {
            RectTransform position = positions[i];
            position.gameObject.SetActive(true);

            return position;
        }

        Debug.LogException(
            new ArgumentOutOfRangeException(
                string.Format("Wrong position index - {0}.", i)));

        // An out-of-range index is logged rather than thrown, and a placeholder transform is
        // returned so callers continue.
        return new RectTransform();
    }
}
