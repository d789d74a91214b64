using UnityEngine;

/// <summary>
/// An object of a building transition with the values it started from, so the scriptable
/// animations can reset it and tween from there.
/// </summary>
public class CachedGameObject
{
    public GameObject gameObject;

    public Vector3 startPosition;

    public Vector3 startRotation;

    public Vector3 startScale;

    public Color startColor;

    public SpriteRenderer spriteRenderer;

    public ParticleSystem particleSystem;
}
