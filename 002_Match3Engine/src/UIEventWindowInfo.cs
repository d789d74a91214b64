/*
 * Holds editor-set settings for an event window and resolves its part windows by id through
 * UIMainController.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UIEventWindowInfo
{
    [SerializeField]
    protected string m_WindowId;
    [SerializeField]
    protected string m_RootId;
    [SerializeField]
    protected bool m_AutoOpen;
    [SerializeField]
    protected bool m_AutoClose;
    [SerializeField]
    protected List<string> m_PartsNameIds;
    [SerializeField]
    protected bool m_Active = true;

    protected List<UIEventWindow> m_Windows = new List<UIEventWindow>();

    public string WindowId { get { return m_WindowId; } }
    public string RootId { get { return m_RootId; } }
    public bool Active { get { return m_Active; } }
    public bool AutoOpen { get { return m_AutoOpen; } }
    public bool AutoClose { get { return m_AutoClose; } }
    /// <summary>
    /// Each read looks up every id in m_PartsNameIds and caches the windows that exist and aren't
    /// cached yet. Ids with no window yet are retried on the next read, and cached windows stay
    /// listed even if they are later removed from the controller.
    /// </summary>
    public List<UIEventWindow> Windows
    {
        get
        {
            for (int i = 0; i < m_PartsNameIds.Count; i ++)
            {
                var window = MonoSingleton<UIMainController>.Instance.GetWindow<UIEventWindow>(m_PartsNameIds[i]);
                if (window != null && !m_Windows.Contains(window))
                {
                    m_Windows.Add(window);
                }
            }
            return m_Windows;
        }
    }
}
