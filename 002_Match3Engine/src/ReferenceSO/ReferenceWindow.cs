using UnityEngine;

namespace ReferenceSO
{
    /// <summary>
    /// Ссылка на окно
    /// </summary>
    public abstract class ReferenceWindow : BaseReference<UIBaseWindow>
    {
    }
}
