// Stand-in for the Soomla Traceback SDK's singleton MonoBehaviour base (Soomla.Traceback.Singletons.UnitySingleton),
// which the game's CodeGeneratedSingleton and SoomlaTraceback derive from.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Traceback.Singletons
{
    public abstract class UnitySingleton : BaseBehaviour
    {
        private static readonly Dictionary<Type, UnitySingleton> _instances = new Dictionary<Type, UnitySingleton>();

        protected virtual bool DontDestroySingleton
        {
            get { return false; }
        }

        protected virtual void InitAfterRegisteringAsSingleInstance()
        {
        }

        public static T GetSynchronousCodeGeneratedInstance<T>() where T : UnitySingleton
        {
            UnitySingleton instance;
            if (_instances.TryGetValue(typeof(T), out instance) && instance != null)
            {
                return (T)instance;
            }
            var created = new GameObject(typeof(T).Name).AddComponent<T>();
            _instances[typeof(T)] = created;
            if (created.DontDestroySingleton)
            {
                DontDestroyOnLoad(created.gameObject);
            }
            created.InitAfterRegisteringAsSingleInstance();
            return created;
        }
    }
}
