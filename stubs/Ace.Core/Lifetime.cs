// Stand-in for the framework's lifetime managers: what starts, deactivates, notifies and disposes a widget,
// and the dictionary that holds them by key. A null or unknown key does nothing, and Retrieve gives null.
using System;
using System.Collections.Generic;

namespace Ace.Core.Lifetime
{
    public interface ILifetimeManager : IDisposable
    {
        void Start();

        void Deactivate();

        void Notify(string name, object body);
    }

    public class LifetimeManagerDictionary : IDisposable
    {
        private readonly Dictionary<string, ILifetimeManager> lifetimeManagers = new Dictionary<string, ILifetimeManager>();

        public void Register(string key, ILifetimeManager lifetimeManager)
        {
            if (key == null || lifetimeManager == null)
            {
                return;
            }

            lifetimeManagers[key] = lifetimeManager;
        }

        public ILifetimeManager Retrieve(string key)
        {
            ILifetimeManager lifetimeManager;
            return key != null && lifetimeManagers.TryGetValue(key, out lifetimeManager) ? lifetimeManager : null;
        }

        public void Start(string key)
        {
            ILifetimeManager lifetimeManager = Retrieve(key);
            if (lifetimeManager != null)
            {
                lifetimeManager.Start();
            }
        }

        public void Deactivate(string key)
        {
            ILifetimeManager lifetimeManager = Retrieve(key);
            if (lifetimeManager != null)
            {
                lifetimeManager.Deactivate();
            }
        }

        public void Notify(string key, string name, object body)
        {
            ILifetimeManager lifetimeManager = Retrieve(key);
            if (lifetimeManager != null)
            {
                lifetimeManager.Notify(name, body);
            }
        }

        /// <summary>
        /// Disposes the manager held under the key and forgets it.
        /// </summary>
        public void DisposeOf(string key)
        {
            ILifetimeManager lifetimeManager = Retrieve(key);
            if (lifetimeManager == null)
            {
                return;
            }

            lifetimeManagers.Remove(key);
            lifetimeManager.Dispose();
        }

        public void Dispose()
        {
            List<ILifetimeManager> held = new List<ILifetimeManager>(lifetimeManagers.Values);
            lifetimeManagers.Clear();
            foreach (ILifetimeManager lifetimeManager in held)
            {
                lifetimeManager.Dispose();
            }
        }
    }
}
