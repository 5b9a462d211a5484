// Stand-in for the framework's widget variant builder. A build makes a lifetime manager that stands for
// the widget: it keeps what it was built with and records what it is told. As in the script runtime,
// a build completes later, not inside Build: CompletePendingBuilds completes the builds requested so far
// on this thread, in order, and hands each manager to its model's OnBuildComplete.
using System;
using System.Collections.Generic;
using Ace.Core.Lifetime;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Variants;

namespace Ace.Widgets.Variants
{
    public class WidgetVariantBuildModel
    {
        public string ParentName { get; set; }

        public string WidgetContainerKey { get; set; }

        public string VariantType { get; set; }

        public string VariantName { get; set; }

        public Dictionary<string, object> WidgetProperties { get; set; }

        public object OperationId { get; set; }

        public VariantBuildCompleteDelegate OnBuildComplete { get; set; }
    }

    public class WidgetVariantLifetimeManagerBuilder
    {
        [ThreadStatic]
        private static Queue<WidgetLifetimeManager> pendingBuilds;

        private readonly DisposableContainer disposableContainer;

        /// <param name="disposableContainer">Every manager built is registered here, so it is disposed with the container.</param>
        public WidgetVariantLifetimeManagerBuilder(DisposableContainer disposableContainer)
        {
            this.disposableContainer = disposableContainer;
        }

        private static Queue<WidgetLifetimeManager> PendingBuilds
        {
            get { return pendingBuilds ?? (pendingBuilds = new Queue<WidgetLifetimeManager>()); }
        }

        public void Build(WidgetVariantBuildModel model)
        {
            WidgetLifetimeManager lifetimeManager = new WidgetLifetimeManager(model);
            disposableContainer.Register(lifetimeManager);
            PendingBuilds.Enqueue(lifetimeManager);
        }

        /// <summary>
        /// Completes the pending builds, those that completing them requests included.
        /// </summary>
        /// <returns>The managers built, in the order the builds were requested.</returns>
        public static WidgetLifetimeManager[] CompletePendingBuilds()
        {
            List<WidgetLifetimeManager> completed = new List<WidgetLifetimeManager>();
            while (PendingBuilds.Count > 0)
            {
                WidgetLifetimeManager lifetimeManager = PendingBuilds.Dequeue();
                completed.Add(lifetimeManager);
                if (lifetimeManager.Model.OnBuildComplete != null)
                {
                    lifetimeManager.Model.OnBuildComplete(lifetimeManager.Model.OperationId, lifetimeManager);
                }
            }

            return completed.ToArray();
        }
    }

    /// <summary>
    /// The lifetime manager of one built widget.
    /// </summary>
    public class WidgetLifetimeManager : ILifetimeManager
    {
        private readonly List<string> calls = new List<string>();
        private bool disposed;

        public WidgetLifetimeManager(WidgetVariantBuildModel model)
        {
            Model = model;
            Properties = model.WidgetProperties;
        }

        /// <summary>
        /// What the widget was built with.
        /// </summary>
        public WidgetVariantBuildModel Model { get; private set; }

        /// <summary>
        /// The widget's properties: those it was built with, until an update replaces them.
        /// </summary>
        public Dictionary<string, object> Properties { get; private set; }

        /// <summary>
        /// What the manager was told, in order: Start, Deactivate, Dispose, or a notification's name.
        /// </summary>
        public string[] Calls
        {
            get { return calls.ToArray(); }
        }

        public void Start()
        {
            calls.Add("Start");
        }

        public void Deactivate()
        {
            calls.Add("Deactivate");
        }

        public void Notify(string name, object body)
        {
            calls.Add(name);
            if (name == ServiceNotificationTypes.UPDATE_DISPLAY_AREA_PROPERTIES)
            {
                Properties = (Dictionary<string, object>)body;
            }
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            calls.Add("Dispose");
        }

        public override string ToString()
        {
            return Model.VariantType + "/" + Model.VariantName + " in " + Model.WidgetContainerKey + " under " + Model.ParentName + ": " + string.Join(", ", calls);
        }
    }
}
