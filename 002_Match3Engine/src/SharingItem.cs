/*
 * Serializable share text and image path for one sharing type.
 */
using System;

[Serializable]
public class SharingItem
{
    public SharingManager.SharingType type;

    public string title;
    public string subject;
    public string body;

    public string imagePath;
}
