using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines through the given starter with at most maxRunning at a time; the rest wait in
/// order.
/// </summary>
public class CoroutineQueue
{
    private readonly int _maxRunning;
    private readonly Func<IEnumerator, Coroutine> _starter;
    private readonly Queue<IEnumerator> _waiting = new Queue<IEnumerator>();
    private int _running;

    public CoroutineQueue(int maxRunning, Func<IEnumerator, Coroutine> starter)
    {
        _maxRunning = maxRunning;
        _starter = starter;
    }

    public void Run(IEnumerator routine)
    {
        _waiting.Enqueue(routine);
        StartWaiting();
    }

    private void StartWaiting()
    {
        while (_running < _maxRunning && _waiting.Count > 0)
        {
            _running++;
            _starter(Wrap(_waiting.Dequeue()));
        }
    }

    private IEnumerator Wrap(IEnumerator routine)
    {
        yield return routine;
        _running--;
        StartWaiting();
    }
}
