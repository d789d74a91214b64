using UnityEngine;

namespace ReferenceSO
{
    /// <summary>
    /// Базовая ссылка
    /// </summary>
    /// <typeparam name="T">UnityEngine.Object</typeparam>
    public abstract class BaseReference<T> : ScriptableObject where T : Object
    {
        /// <summary>
        /// Возвращает объект
        /// </summary>
        /// <returns>T-Source</returns>
        public abstract T GetSource();
    }
}
