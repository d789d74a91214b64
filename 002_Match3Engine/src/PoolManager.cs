/*
 * Singleton host for Unity object pools; each pool gets its own child GameObject under the
 * manager.
 */
using UnityEngine;
using Match3Engine.Core;
using Match3Engine.Core.Background;
using Match3Engine.Core.Match3;
using Match3Engine.Core.Match3.BoardObject;
using Match3Engine.Tool;

public class PoolManager : MonoSingleton<PoolManager>
{
    /// <summary>
    /// Returns the live instance; otherwise it defers to CreateInstance with createIfAbsent set to
    /// false.
    /// </summary>
    public static PoolManager GetInstance()
    {
        if (MonoSingleton<PoolManager>.HasInstance)
        {
            return MonoSingleton<PoolManager>.Instance;
        }
        else
        {
            return MonoSingleton<PoolManager>.CreateInstance(createIfAbsent: false);
        }
    }

    protected override void Init()
    {
        base.Init();
    }
    
    private void InitPool<T>(string poolName, System.Func<string, T> objGenerator, out UnityPool<T> targetPool, bool activePool)
        where T : UnityEngine.Object, IUnityPoolable
    {
        // The named child groups each pool's objects under the manager, and activePool is passed
        // through unchanged.
        GameObject poolParent = new GameObject(poolName);
        poolParent.transform.SetParent(transform);
        targetPool = new UnityPool<T>(objGenerator, poolParent.transform, activePool);
    }

    public void Precache()
    {
    }
}
