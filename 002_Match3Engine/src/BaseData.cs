/*
 * Base for save sections; Update and Apply both default to doing nothing.
 */
using UnityEngine;

public abstract class BaseData
{
    public virtual void Update()
    {
    }

    public virtual void Apply()
    {
    }
}
