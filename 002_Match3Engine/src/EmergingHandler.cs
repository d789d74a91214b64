using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

/// <summary>
/// Обработчик всех всплывающих окон. Позиция окно в очереди зависит от его приоритета. Чем приоритет меньше, тем выше в очереди
/// и тем раньше будет показано окно.
/// </summary>
public class EmergingHandler : MonoSingleton<EmergingHandler>
{
    //Обработчик должен уметь отображать только одно всплывающее окно одновременно.
    private bool _isPlaying;
    
    //Должен запоминать то окно, которое сейчас всплывает. Нужно, чтобы по окончанию всплытия этого окна
    //именно оно вызвало ф-ию OnPlayFinished.
    private IEmerging _currentEmerging;
    
    //Список всех всплывающих окон, которые надо показать игроку.
    private List<IEmerging> _handlers = new List<IEmerging>();

    //Если сцены еще не загружена, то обработчик не сможет показать окно. Пока это значение false, обработчик
    //не будет показывать окна. При загрузке сцены это значение станет true.
    private bool _canPlay; 
    
    private void Awake()
    {
        MonoSingleton<SceneLoader>.Instance.OnLoadingScreenCompleteOnMainScene += AllowPlay;
    }

    private void AllowPlay()
    {
        MonoSingleton<SceneLoader>.Instance.OnLoadingScreenCompleteOnMainScene -= AllowPlay;
        _canPlay = true;

        PlayNext();
    }

    /// <summary>Добавить новое всплывающее окно.</summary>
    /// <param name="handler">Всплылвающее окно, которое нужно добавить в обработку.</param>
    public void Add(IEmerging handler)
    {
        // A handler that is already queued is ignored, so it never plays twice from one queue.
        if (!_handlers.Contains(handler))
        {
            _handlers.Add(handler);
            // Ascending sort on Priority, so index 0 is always the next window to play. Equal
            // priorities keep no guaranteed order, because List.Sort is not stable.
            _handlers.Sort((x, y) => x.Priority.CompareTo(y.Priority));
            if (_canPlay)
            {
                PlayNext();
            }
        }
    }

    private void RemoveAll(IEmerging handler)
    {
        _handlers.RemoveAll(x => x == handler);
    }
    
    private void PlayNext()
    {
        if (_isPlaying)
        {
            return;
        }
        //Проверяем можно ли сейчас показывать всплытие  

        if (!IsEmergingAvailable())
        {
            // StopCoroutine with a fresh enumerator instance does not stop a wait that is already
            // running, so several waits may run at once. The _isPlaying check in PlayNext keeps
            // this to one window at a time.
            StopCoroutine(WaitWhileEmergingAvailable());
            StartCoroutine(WaitWhileEmergingAvailable());
            return;
        }
        
        //Если окно показывать можно, то начинаем его всплытие
        if (_handlers.Count > 0)
        {
            _isPlaying = true;
            _currentEmerging = _handlers[0];
            _handlers[0].Play();
        }
    }

    /// <summary>Функция ожидает, пока условия для показа всплытия будут выполнены.</summary>
    private IEnumerator WaitWhileEmergingAvailable()
    {
        yield return new WaitWhile(() => !IsEmergingAvailable());
        // Waits one more frame after the conditions hold, before trying to play.
        yield return null;
        PlayNext();
        yield return null;
    }
    
    /// <summary>
    /// Переход на следующее окно в списке
    /// </summary>
    public void OnPlayFinished(IEmerging handler)
    {
        // A finish report from a window other than the current one is ignored, so it can neither
        // drop the current window nor start the next one early.
        if (_currentEmerging != handler)
        {
            return;
        }
        RemoveAll(handler);
        _isPlaying = false;
        PlayNext();
    }
    
    private bool IsEmergingAvailable()
    {
        if(MonoSingleton<ActionManager>.Instance.IsRunning)
        {
            return false;
        }
        // Windows show only in ZooScene or while the scene name is empty.
        if(MonoSingleton<SceneLoader>.Instance.CurrentSceneName != "ZooScene"
           && MonoSingleton<SceneLoader>.Instance.CurrentSceneName != string.Empty)
        {
            return false;
        }
        // Windows are held back while more than one UI window is active.
        if (MonoSingleton<UIMainController>.Instance.GetActiveWindowsCount() > 1)
        {
            return false;
        }
        return true;
    }
}
