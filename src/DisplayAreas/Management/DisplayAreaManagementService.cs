using System;
using System.Collections.Generic;
using Ace.Core.Lifetime;
using Ace.Core.Notifications;
using Ace.Core.Services;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Logging;
using Ace.Variants;
using Ace.Widgets.Presentation;
using Ace.Widgets.Variants;

namespace Ace.Layout.DisplayAreas.Management
{
    /// <summary>
    /// Takes ownership/handling of DisplayAreas, including caching a DisplayArea's widget, destroying a DisplayArea, etc..
    /// </summary>
    [RegisterType("2mJ4Hn")]
    public class DisplayAreaManagementService : BaseService
    {
        #region Data Members

        /// <summary>
        /// Prefix used for auto generated display area names.
        /// </summary>
        private const string AUTO_GENERATED_DISPLAY_AREA_PREFIX = "root.";

        /// <summary>
        /// The widget variant factory used to assemble display areas.
        /// </summary>
        private readonly WidgetVariantLifetimeManagerBuilder widgetVariantLifetimeManagerBuilder;

        /// <summary>
        /// Holds DisplayAreaState information.
        /// </summary>
        private DisplayAreasProxy displayAreasProxy;

        /// <summary>
        /// Stores a key that is a display area name, and associated value is a lifetime manager key. This is useful for
        /// re-using managers for display areas with the same name.
        /// </summary>
        private readonly Dictionary<string, string> displayAreaToManagerKey;

        /// <summary>
        /// Maps a widget container key to a pending display area. This type is used to handle the following condition:
        /// > A display area is created before its widget container has been registered, so display area service needs to
        ///   defer the widget creation until the WidgetContainer has registered itself. 
        /// </summary>
        private readonly Dictionary<string, string> widgetContainerToDisplayAreaKeyMap;
        
        /// <summary>
        /// ILogger implementation.
        /// </summary>
        private readonly ILogger displayAreaManagementServiceLogger;

        /// <summary>
        /// Notifies DisplayAreaManagement additions and removals to objects that observe this class.
        /// </summary>
        private readonly IDisplayAreaUpdateMonitor displayUpdateMonitor;

        /// <summary>
        /// Monitors registered WidgetContainers.
        /// </summary>
        private readonly IWidgetContainerMonitor widgetContainerMonitor;

        /// <summary>
        /// Holds lifetime managers. For DisplayAreas, the keys of their states will be used for the key
        /// This object is disposable, disposing it will dispose all lifetime managers it contains.
        /// </summary>
        private readonly LifetimeManagerDictionary widgetLifetimeManagers;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayAreaManagementService"/> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="displayAreaUpdateMonitor">The display area update monitor.</param>
        /// <param name="widgetContainerMonitor">The WidgetContainer monitor instance.</param>
        public DisplayAreaManagementService(
            ILogger logger, 
            IDisplayAreaUpdateMonitor displayAreaUpdateMonitor, 
            IWidgetContainerMonitor widgetContainerMonitor) : base(ServiceProviderRegistry.DisplayAreaManagementService.NAME, null)
        {
            displayAreaManagementServiceLogger = logger;
            displayUpdateMonitor = displayAreaUpdateMonitor;
            this.widgetContainerMonitor = widgetContainerMonitor;
            
            widgetLifetimeManagers = new LifetimeManagerDictionary();
            displayAreaToManagerKey = new Dictionary<string, string>();
            widgetContainerToDisplayAreaKeyMap = new Dictionary<string, string>();
            // The dictionary is registered with the disposable container, so disposing the service
            // also disposes every lifetime manager it still holds.
            DisposableContainer.Register(widgetLifetimeManagers);
            // The builder gets the same container, so whatever it registers there is released
            // together with this service.
            widgetVariantLifetimeManagerBuilder = new WidgetVariantLifetimeManagerBuilder(DisposableContainer);
        }

        #endregion

        #region Public Methods

        /// <see cref="IService"/>
        public override void OnRegister()
        {
            base.OnRegister();
            // The proxy is only available once the service is registered, so any handler that
            // reads display area state depends on OnRegister having run first.
            displayAreasProxy = (DisplayAreasProxy)RetrieveProxy(DisplayAreasProxy.NAME);
            // This subscription is removed in Dispose; without that, the monitor would keep
            // calling into a disposed service.
            widgetContainerMonitor.WidgetContainerRegistered += HandleWidgetContainerRegistered;
        }

        /// <summary>
        /// Handles the WidgetContainerRegistered event. Creates the pending DisplayArea if one exists.
        /// </summary>
        /// <param name="widgetContainerKey">The widget container key.</param>
        private void HandleWidgetContainerRegistered(string widgetContainerKey)
        {
            CreatePendingDisplayArea(widgetContainerKey);
        }

        /// <summary>
        /// Creates the pending display area. Checks widgetContainerToDisplayAreaKeyMap first for the existence of the key
        /// >  A display area is created before its widget container is has registered, so display area service needs to
        ///   defer the widget creation until the WidgetContainer has registered itself. 
        /// </summary>
        /// <param name="widgetContainerKey">The widget container key.</param>
        private void CreatePendingDisplayArea(string widgetContainerKey)
        {
            if (!widgetContainerToDisplayAreaKeyMap.ContainsKey(widgetContainerKey))
            {
                return;
            }

            // The area is created before its map entry is removed. If the container is still
            // unknown at that point, the creation call stores this same key again, and the Remove
            // that follows deletes it.
            CreateOrReuseDisplayArea(widgetContainerToDisplayAreaKeyMap[widgetContainerKey]);
            widgetContainerToDisplayAreaKeyMap.Remove(widgetContainerKey);
        }

        /// <summary>
        /// Unregisters from WidgetContainer registrations and disposes the service.
        /// </summary>
        public override void Dispose()
        {
            widgetContainerMonitor.WidgetContainerRegistered -= HandleWidgetContainerRegistered;
            base.Dispose();
        }

        #endregion

        #region Protected Methods

        /// <see cref="IService"/>
        protected override void SetNotificationMap()
        {
            base.SetNotificationMap();
            AddNotification(ServiceNotificationTypes.CREATE_DISPLAY_AREA, HandleCreateDisplayAreaNotification);
            AddNotification(ServiceNotificationTypes.DESTROY_DISPLAY_AREA, HandleDestroyDisplayAreaNotification);
            AddNotification(ServiceNotificationTypes.CREATE_OR_REUSE_DISPLAY_AREA, HandleCreateOrReuseNotification);
            AddNotification(ServiceNotificationTypes.CREATE_OR_REUSE_AND_SET_DISPLAY_AREA, HandleCreateOrReuseAndSetNotification);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// React to CreateDisplayAreaNotifications.
        /// </summary>
        /// <param name="notification">The INotification to react to.</param>
        private void HandleCreateDisplayAreaNotification(INotification notification)
        {
            // The notification's Type field carries the display area name, not the kind of
            // notification.
            string displayAreaName = notification.Type;

            if (String.IsNullOrEmpty(displayAreaName))
            {
                return;
            }

            CreateOrReuseDisplayArea(displayAreaName);
        }

        /// <summary>
        /// React to DestroyDisplayAreaNotifications.
        /// </summary>
        /// <param name="notification">The INotification to react to.</param>
        private void HandleDestroyDisplayAreaNotification(INotification notification)
        {
            string displayAreaName = notification.Type;

            if (String.IsNullOrEmpty(displayAreaName))
            {
                return;
            }

            // This notification destroys the area's content and cancels any deferred creation.
            DestroyDisplayArea(displayAreaName);
            RemovePendingDisplayArea(displayAreaName);
        }

        /// <summary>
        /// React to CreateOrReuseDisplayAreaNotifications.
        /// </summary>
        /// <param name="notification">The INotification to react to.</param>
        private void HandleCreateOrReuseNotification(INotification notification)
        {
            string displayAreaName = notification.Type;

            if (String.IsNullOrEmpty(displayAreaName))
            {
                return;
            }

            RecreateDisplayArea(displayAreaName);
        }

        /// <summary>
        /// Removes every pending entry that waits to create the display area.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        private void RemovePendingDisplayArea(string displayAreaName)
        {
            // The keys are copied to an array first, because removing entries from a Dictionary
            // while enumerating its Keys would throw.
            string[] widgetContainerKeys = EnumerableUtils.CastEnumerableOfStringToArray(widgetContainerToDisplayAreaKeyMap.Keys);
            for (int i = 0, iMax = ArrayUtils.GetLength(widgetContainerKeys); i < iMax; i++)
            {
                string widgetContainerKey = widgetContainerKeys[i];
                if (widgetContainerToDisplayAreaKeyMap[widgetContainerKey] == displayAreaName)
                {
                    widgetContainerToDisplayAreaKeyMap.Remove(widgetContainerKey);
                }
            }
        }

        /// <summary>
        /// React to CreateOrReuseAndSetDisplayAreaNotifications.
        /// </summary>
        /// <param name="notification">The INotification to react to.</param>
        private void HandleCreateOrReuseAndSetNotification(INotification notification)
        {
            string displayAreaName = notification.Type;

            if (String.IsNullOrEmpty(displayAreaName))
            {
                return;
            }

            string managerKey = GetManagerKey(displayAreaName);
            Dictionary<string, object> widgetProperties = GetWidgetPropertiesForDisplayAreaName(displayAreaName);
            // A null manager key or null properties are passed straight through; what Notify does
            // with them is left to the lifetime manager dictionary.
            widgetLifetimeManagers.Notify(managerKey, ServiceNotificationTypes.UPDATE_DISPLAY_AREA_PROPERTIES, widgetProperties);
            displayUpdateMonitor.DisplayAreaUpdated(GetDisplayAreaStateForDisplayAreaName(displayAreaName));
        }

        /// <summary>
        /// Gets the lifetime manager key registered for the display area.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        /// <returns>The manager key, or <c>null</c> when none is registered.</returns>
        private string GetManagerKey(string displayAreaName)
        {
            if (!displayAreaToManagerKey.ContainsKey(displayAreaName))
            {
                return null;
            }

            return displayAreaToManagerKey[displayAreaName];
        }

        /// <summary>
        /// Destroys and creates the display area again, then requests the display areas for it.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        private void RecreateDisplayArea(string displayAreaName)
        {
            DestroyExistingAndCreateDisplayArea(displayAreaName);
            // The display areas are requested only after the area has been torn down and rebuilt,
            // so anything that answers sees the new content.
            SendNotification(ServiceNotificationTypes.REQUEST_DISPLAY_AREAS, null, displayAreaName);
        }

        /// <summary>
        /// Destroys the display area.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        private void DestroyDisplayArea(string displayAreaName)
        {
            string managerKey = GetManagerKey(displayAreaName);
            if (managerKey == null)
            {
                return;
            }

            DisplayAreaState displayAreaState = GetDisplayAreaStateForDisplayAreaName(displayAreaName);
            // A persisting area keeps its widget alive in a deactivated state, and its name-to-key
            // link, for later reuse; any other area has its widget disposed and the link dropped,
            // so a later create or reuse builds a new one.
            if (displayAreaState != null && displayAreaState.PersistWidgets)
            {
                widgetLifetimeManagers.Deactivate(managerKey);
            }
            else
            {
                widgetLifetimeManagers.DisposeOf(managerKey);
                displayAreaToManagerKey.Remove(displayAreaName);
            }
        }

        private void DestroyExistingAndCreateDisplayArea(string displayAreaName)
        {
            DestroyDisplayArea(displayAreaName);
            CreateOrReuseDisplayArea(displayAreaName);
        }

        private DisplayAreaState GetDisplayAreaStateForDisplayAreaName(string displayAreaName)
        {
            return displayAreasProxy.GetDisplayAreaState(displayAreaName);
        }

        /// <summary>
        /// Creates or reuses the display area.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        private void CreateOrReuseDisplayArea(string displayAreaName)
        {
            DisplayAreaState displayAreaState = GetDisplayAreaStateForDisplayAreaName(displayAreaName);
            if (displayAreaState == null)
            {
                displayAreaManagementServiceLogger.Warn("AttemptingToCreateWidgetForDisplayArea", "displayAreaNotFound", new object[] { displayAreaName });
                return;
            }

            string widgetContainerKey = displayAreaState.WidgetContainerKey;
            if (!ContainsWidgetContainer(widgetContainerKey))
            {
                // Defer creation of display area and widget until its widget container has registered
                widgetContainerToDisplayAreaKeyMap[widgetContainerKey] = displayAreaName;
                return;
            }

            ILifetimeManager existingLifetimeManager = RetrieveLifetimeManager(displayAreaState);
            if (existingLifetimeManager == null)
            {
                // With no manager to reuse, a widget is built asynchronously, and the
                // build-complete delegate decides what happens to the result.
                CreateDisplayAreaStateWithNewWidget(displayAreaState);
                return;
            }

            RestartExistingWidget(displayAreaState, existingLifetimeManager);
        }

        private bool ContainsWidgetContainer(string widgetContainerKey)
        {
            return widgetContainerMonitor.HasWidgetContainer(widgetContainerKey);
        }

        private ILifetimeManager RetrieveLifetimeManager(DisplayAreaState displayAreaState)
        {
            string managerKey = GetManagerKey(displayAreaState.AreaName);
            return widgetLifetimeManagers.Retrieve(managerKey);
        }

        /// <summary>
        /// Creates the specified displayArea's state and associates it with a new widget
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        private void CreateDisplayAreaStateWithNewWidget(DisplayAreaState displayAreaState)
        {
            if (!CanBuildVariantForDisplayArea(displayAreaState))
            {
                // When the state has no widget type or variant, nothing is built, but the area is
                // still marked active and not awaiting content, so watchers are not left waiting.
                RemoveAwaitingContentStateForDisplayArea(displayAreaState);
                return;
            }

            // The area stays inactive until the build completes, and watchers are told it is
            // updated while it is still awaiting content.
            displayAreasProxy.DeactivateDisplayAreaWithoutNotification(displayAreaState.AreaName);
            displayUpdateMonitor.DisplayAreaUpdated(displayAreaState);

            WidgetVariantBuildModel buildModel = CreateBuildModel(displayAreaState);
            buildModel.OnBuildComplete = CreateOnBuildCompleteDelegate(displayAreaState);
            widgetVariantLifetimeManagerBuilder.Build(buildModel);
        }

        private VariantBuildCompleteDelegate CreateOnBuildCompleteDelegate(DisplayAreaState displayAreaState)
        {
            // The type and variant are captured at request time, so when the build completes they
            // can be compared with the state as it is by then.
            string requestWidgetType = displayAreaState.WidgetType;
            string requestVariantName = displayAreaState.WidgetVariant;

            return delegate(object operationId, ILifetimeManager lifetimeManager)
            {
                // The operation id is the area name, as set in CreateBuildModel.
                string displayAreaName = (string)operationId;
                DisplayAreaState targetDisplayAreaState = GetDisplayAreaStateForDisplayAreaName(displayAreaName);

                // If the state still asks for the same type and variant, the new widget is
                // started. Otherwise the result is stale: it is kept only when the area persists
                // widgets, and is disposed if the area has since disappeared.
                if (ShouldCreateDisplayAreaRuntime(targetDisplayAreaState, requestWidgetType, requestVariantName))
                {
                    RestartExistingWidget(targetDisplayAreaState, lifetimeManager);
                }
                else
                {
                    KeepOrDisposeStaleWidget(targetDisplayAreaState, lifetimeManager);
                }
            };
        }

        private bool CanBuildVariantForDisplayArea(DisplayAreaState displayAreaState)
        {
            return displayAreaState != null &&
                   !String.IsNullOrWhiteSpace(displayAreaState.WidgetType) &&
                   !String.IsNullOrWhiteSpace(displayAreaState.WidgetVariant);
        }

        private WidgetVariantBuildModel CreateBuildModel(DisplayAreaState state)
        {
            WidgetVariantBuildModel buildModel = new WidgetVariantBuildModel();
            buildModel.ParentName = GetParentName(state);
            buildModel.WidgetContainerKey = state.WidgetContainerKey;
            buildModel.VariantType = state.WidgetType;
            buildModel.VariantName = state.WidgetVariant;
            buildModel.WidgetProperties = GetWidgetProperties(state);
            // The area name is used as the operation id so the completion delegate can look up the
            // current state again.
            buildModel.OperationId = state.AreaName;

            return buildModel;
        }

        private bool ShouldCreateDisplayAreaRuntime(DisplayAreaState displayAreaState, string requestWidgetType, string requestVariantName)
        {
            return displayAreaState != null &&
                   displayAreaState.WidgetType == requestWidgetType &&
                   displayAreaState.WidgetVariant == requestVariantName;
        }

        private void KeepOrDisposeStaleWidget(DisplayAreaState displayAreaState, ILifetimeManager lifetimeManager)
        {
            if (displayAreaState != null && displayAreaState.PersistWidgets)
            {
                AddDisplayAreaWidgetLifetimeManager(displayAreaState, lifetimeManager);
            }
            else
            {
                DisposeOf(lifetimeManager);
            }
        }

        /// <summary>
        /// Restarts the existing widget.
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        /// <param name="existingLifetimeManager">The lifetime manager of the widget.</param>
        private void RestartExistingWidget(DisplayAreaState displayAreaState, ILifetimeManager existingLifetimeManager)
        {
            // The manager is registered under the state's Key before Start, because Start looks
            // the manager up by that key.
            string managerKey = displayAreaState.Key;
            AddDisplayAreaWidgetLifetimeManager(displayAreaState, existingLifetimeManager);
            try
            {
                widgetLifetimeManagers.Start(managerKey);
            }
            catch (Exception e)
            {
                displayAreaManagementServiceLogger.Error("UnableToRestartWidgetContainer", "displayAreaNotFound", new object[] { displayAreaState.AreaName, e.Message });
            }
            finally
            {
                // The area is marked as no longer awaiting content even when Start throws, so
                // grouped watchers can still complete.
                RemoveAwaitingContentStateForDisplayArea(displayAreaState);
            }
        }

        /// <summary>
        /// Finish creation of display area by setting its state and updating states.
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        private void RemoveAwaitingContentStateForDisplayArea(DisplayAreaState displayAreaState)
        {
            // This clears AwaitingContent before watchers are notified;
            // GroupedDisplayAreaChangeObserver ignores an update while it is still set.
            displayAreasProxy.ActivateDisplayAreaWithoutNotification(displayAreaState.AreaName);
            displayAreaState.AwaitingContent = false;
            displayUpdateMonitor.DisplayAreaUpdated(displayAreaState);
        }

        /// <summary>
        /// Registers the widget's lifetime manager under the key of the display area state.
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        /// <param name="lifetimeManager">The lifetime manager to register.</param>
        private void AddDisplayAreaWidgetLifetimeManager(DisplayAreaState displayAreaState, ILifetimeManager lifetimeManager)
        {
            string managerKey = displayAreaState.Key;
            displayAreaToManagerKey[displayAreaState.AreaName] = managerKey;

            widgetLifetimeManagers.Register(managerKey, lifetimeManager);
        }

        /// <summary>
        /// The parent name is resolved in this order: the area's own parent widget id, then the
        /// nearest ancestor area that has one, then "root." plus the area name. Example: area "nav"
        /// with no parents gives "root.nav". A cycle in the parent names would recurse without end.
        /// </summary>
        private string GetParentName(DisplayAreaState displayAreaState)
        {
            string parentWidgetId = displayAreaState.ParentWidgetId;
            if (!String.IsNullOrWhiteSpace(parentWidgetId))
            {
                return displayAreaState.ParentWidgetId;
            }

            DisplayAreaState parentDisplayAreaState = GetDisplayAreaStateForDisplayAreaName(displayAreaState.ParentDisplayAreaName);
            if (parentDisplayAreaState != null)
            {
                return GetParentName(parentDisplayAreaState);
            }

            return AUTO_GENERATED_DISPLAY_AREA_PREFIX + displayAreaState.AreaName;
        }

        /// <summary>
        /// Builds a composite dictionary to be used by widgets. Any supplied action properties are copied.
        /// Then the DisplayAreaName is put into the dictionary with a key designated by Strings.DISPLAY_AREA_NAME.
        /// </summary>
        /// <param name="displayAreaState">State of the display area.</param>
        /// <returns>A Dictionary composed of data to be used by widgets</returns>
        private Dictionary<string, object> GetWidgetProperties(DisplayAreaState displayAreaState)
        {
            // The properties are cloned shallowly so that adding the area name below does not
            // change the state's own ActionProperties.
            var widgetProperties = displayAreaState.ActionProperties != null ? DictionaryUtils.ShallowClone(displayAreaState.ActionProperties) : new Dictionary<string, object>();

            widgetProperties[Strings.DISPLAY_AREA_NAME] = displayAreaState.AreaName;

            return widgetProperties;
        }

        /// <summary>
        /// Builds the widget properties for the display area with the given name.
        /// </summary>
        /// <param name="displayAreaName">Name of the display area.</param>
        /// <returns>The widget properties, or <c>null</c> when the display area state is unknown.</returns>
        private Dictionary<string, object> GetWidgetPropertiesForDisplayAreaName(string displayAreaName)
        {
            DisplayAreaState displayAreaState = GetDisplayAreaStateForDisplayAreaName(displayAreaName);
            if (displayAreaState == null)
            {
                return null;
            }

            return GetWidgetProperties(displayAreaState);
        }

        #endregion
    }

    /// <summary>
    /// <see cref="ServiceConfiguration" />
    /// </summary>
    public class DisplayAreaManagementServiceConfiguration : ServiceConfiguration
    {
        /// <see cref="IServiceConfiguration.NAME" />
        public const string NAME = "DisplayAreaManagementService";

        /// <see cref="IServiceConfiguration.serviceType" />
        protected override string ServiceName
        {
            get { return NAME; }
        }

        /// <summary>
        /// <see cref="ServiceConfiguration" />
        /// </summary>
        public DisplayAreaManagementServiceConfiguration() : base(null, null)
        {
            serviceType = ServiceProviderRegistry.DisplayAreaManagementService.TYPE_ID;
        }
    }
}
