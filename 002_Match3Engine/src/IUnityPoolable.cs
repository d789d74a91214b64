/*
 * The gameObject member matches Component.gameObject, so a MonoBehaviour satisfies it through
 * inheritance.
 */
using System;
using UnityEngine;

public interface IUnityPoolable : IPoolable
{
    Action DespawnAction { get; set; }
    GameObject gameObject { get; }
}
