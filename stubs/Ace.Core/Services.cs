// Stand-in for the framework's services: the service base class, service configurations, the registry of
// service names and ids, and a small host. The host holds proxies by name, registers services, routes each
// sent notification by name to the handlers that asked for it, and disposes a service it removes.
using System;
using System.Collections.Generic;
using Ace.Core.Notifications;
using Ace.Library.Build.CompilerServices.Attributes;

namespace Ace.Core.Services
{
    /// <summary>
    /// Holds disposables and disposes them together.
    /// </summary>
    public class DisposableContainer : IDisposable
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public void Register(IDisposable disposable)
        {
            disposables.Add(disposable);
        }

        /// <summary>
        /// Disposes one disposable now and forgets it.
        /// </summary>
        public void DisposeOf(IDisposable disposable)
        {
            if (disposable == null)
            {
                return;
            }

            disposables.Remove(disposable);
            disposable.Dispose();
        }

        public void Dispose()
        {
            IDisposable[] held = disposables.ToArray();
            disposables.Clear();
            foreach (IDisposable disposable in held)
            {
                disposable.Dispose();
            }
        }
    }

    public abstract class BaseService : IDisposable
    {
        private readonly Dictionary<string, Action<INotification>> notificationMap = new Dictionary<string, Action<INotification>>();
        private readonly DisposableContainer disposableContainer = new DisposableContainer();
        private ServiceHost host;

        /// <param name="serviceName">The service's name; the host registers a service under its configuration's name.</param>
        /// <param name="data">The framework's start data; the stand-in has no use for it.</param>
        protected BaseService(string serviceName, object data)
        {
        }

        /// <summary>
        /// Whatever is registered here is disposed with the service.
        /// </summary>
        protected DisposableContainer DisposableContainer
        {
            get { return disposableContainer; }
        }

        internal Dictionary<string, Action<INotification>> NotificationMap
        {
            get { return notificationMap; }
        }

        internal ServiceHost Host
        {
            set { host = value; }
        }

        /// <summary>
        /// Called by the host once the service's notification map is in place.
        /// </summary>
        public virtual void OnRegister()
        {
        }

        public virtual void Dispose()
        {
            disposableContainer.Dispose();
        }

        /// <summary>
        /// Called by the host when it registers the service; the service adds its handlers here.
        /// </summary>
        protected internal virtual void SetNotificationMap()
        {
            notificationMap.Clear();
        }

        protected void AddNotification(string notificationName, Action<INotification> handler)
        {
            notificationMap[notificationName] = handler;
        }

        protected void SendNotification(string notificationName, object body, string type)
        {
            host.SendNotification(notificationName, body, type);
        }

        protected object RetrieveProxy(string proxyName)
        {
            return host.RetrieveProxy(proxyName);
        }

        protected void DisposeOf(IDisposable disposable)
        {
            disposableContainer.DisposeOf(disposable);
        }
    }

    public abstract class ServiceConfiguration
    {
        private readonly string serviceName;

        /// <summary>
        /// The RegisterType id of the service that this configuration registers.
        /// </summary>
        protected internal string serviceType;

        protected ServiceConfiguration(string serviceName, string serviceType)
        {
            this.serviceName = serviceName;
            this.serviceType = serviceType;
        }

        protected internal virtual string ServiceName
        {
            get { return serviceName; }
        }
    }

    public static class ServiceProviderRegistry
    {
        public static class DisplayAreaManagementService
        {
            public const string NAME = "DisplayAreaManagementService";

            public const string TYPE_ID = "2mJ4Hn";
        }
    }

    public class ServiceHost
    {
        private readonly Dictionary<string, object> proxies = new Dictionary<string, object>();
        private readonly Dictionary<string, BaseService> services = new Dictionary<string, BaseService>();
        private readonly Dictionary<string, List<Action<INotification>>> handlers = new Dictionary<string, List<Action<INotification>>>();

        public void RegisterProxy(string proxyName, object proxy)
        {
            proxies[proxyName] = proxy;
        }

        public object RetrieveProxy(string proxyName)
        {
            object proxy;
            return proxyName != null && proxies.TryGetValue(proxyName, out proxy) ? proxy : null;
        }

        /// <summary>
        /// Registers the service under the configuration's name, once its RegisterType id is the
        /// configuration's serviceType: first its notification map, then OnRegister.
        /// </summary>
        public void RegisterService(ServiceConfiguration configuration, BaseService service)
        {
            RegisterTypeAttribute registerType = (RegisterTypeAttribute)Attribute.GetCustomAttribute(service.GetType(), typeof(RegisterTypeAttribute));
            if (registerType == null || registerType.Id != configuration.serviceType)
            {
                throw new ArgumentException(service.GetType().Name + " is not of the type " + configuration.serviceType + " that its configuration names.");
            }

            services[configuration.ServiceName] = service;
            service.Host = this;
            service.SetNotificationMap();
            foreach (KeyValuePair<string, Action<INotification>> entry in service.NotificationMap)
            {
                AddNotification(entry.Key, entry.Value);
            }

            service.OnRegister();
        }

        /// <summary>
        /// Stops routing notifications to the service and disposes it.
        /// </summary>
        public void RemoveService(string serviceName)
        {
            BaseService service;
            if (!services.TryGetValue(serviceName, out service))
            {
                return;
            }

            services.Remove(serviceName);
            foreach (KeyValuePair<string, Action<INotification>> entry in service.NotificationMap)
            {
                handlers[entry.Key].Remove(entry.Value);
            }

            service.Dispose();
        }

        /// <summary>
        /// Asks for the notifications of that name.
        /// </summary>
        public void AddNotification(string notificationName, Action<INotification> handler)
        {
            if (!handlers.ContainsKey(notificationName))
            {
                handlers[notificationName] = new List<Action<INotification>>();
            }

            handlers[notificationName].Add(handler);
        }

        public void SendNotification(string notificationName, object body, string type)
        {
            List<Action<INotification>> named;
            if (!handlers.TryGetValue(notificationName, out named))
            {
                return;
            }

            INotification notification = new Notification(notificationName, body, type);
            foreach (Action<INotification> handler in named.ToArray())
            {
                handler(notification);
            }
        }
    }
}
