/*
 * Checks how display-area updates reach observers. The update monitor hands each update to the
 * observers added to it. An updated-observer calls back only for names registered with it. A
 * grouped observer calls back once every expected area has had an update that matches its widget
 * type and variant and is not awaiting content. The grouped case runs through the harness, so real
 * create notifications produce the updates.
 */
using System.Collections.Generic;
using Ace.Core.Notifications;
using Ace.Layout.DisplayAreas;
using Ace.Layout.DisplayAreas.Management;
using Ace.Layout.DisplayAreas.Management.Observers;
using Xunit;

namespace Ace.Layout.Tests
{
    public class ObserverTests
    {
        [Fact]
        public void MonitorTellsEachObserverOnceUntilItIsRemoved()
        {
            DisplayAreaUpdateMonitor monitor = new DisplayAreaUpdateMonitor();
            UpdateRecorder first = new UpdateRecorder();
            UpdateRecorder second = new UpdateRecorder();
            monitor.Add(first);
            // Adding the same observer twice must not make it hear each update twice, as its
            // single recorded "page active" shows.
            monitor.Add(first);
            monitor.Add(second);

            monitor.DisplayAreaUpdated(ServiceHarness.State("page"));
            // After removal, first hears nothing more, so only second records the menu update.
            monitor.Remove(first);
            monitor.DisplayAreaUpdated(ServiceHarness.State("menu"));

            Assert.Equal(new[] { "page active" }, first.Heard);
            Assert.Equal(new[] { "page active", "menu active" }, second.Heard);
        }

        [Fact]
        public void UpdatedObserverCallsBackForRegisteredAreasOnly()
        {
            DisplayAreaUpdateMonitor monitor = new DisplayAreaUpdateMonitor();
            DisplayAreaUpdatedObserver observer = new DisplayAreaUpdatedObserver();
            List<string> calledBack = new List<string>();
            // The callback runs only for areas registered on the observer, so the page update
            // below is passed by.
            observer.OnDisplayAreaUpdated = state => calledBack.Add(state.AreaName);
            observer.RegisterDisplayArea("menu");
            monitor.Add(observer);

            monitor.DisplayAreaUpdated(ServiceHarness.State("page"));
            monitor.DisplayAreaUpdated(ServiceHarness.State("menu"));

            Assert.Equal(new[] { "menu" }, calledBack);
        }

        [Fact]
        public void GroupedObserverCallsBackOnceWhenTheServiceHasCreatedEveryExpectedArea()
        {
            ServiceHarness harness = new ServiceHarness();
            harness.Add(ServiceHarness.State("page"));
            harness.Add(ServiceHarness.State("header", "Header", "wide"));
            GroupedDisplayAreaChangeObserver observer = new GroupedDisplayAreaChangeObserver(harness.Proxy);
            // The expectation for page uses the harness default type and variant, so it matches
            // the stored page state.
            observer.RegisterDisplayArea(new ExpectedDisplayAreaState("page", "Widget", "v1"));
            observer.RegisterDisplayArea(new ExpectedDisplayAreaState("header", "Header", "wide"));
            List<string[]> calledBack = new List<string[]>();
            observer.OnAllDisplayAreasUpdated = calledBack.Add;
            harness.Monitor.Add(observer);

            harness.Send(ServiceNotificationTypes.CREATE_DISPLAY_AREA, "page");
            // Only page has been created, so the group is not complete yet.
            Assert.Empty(calledBack);
            harness.Send(ServiceNotificationTypes.CREATE_DISPLAY_AREA, "header");
            // This header update comes after the group is already complete, and the single
            // callback entry shows the observer does not fire a second time.
            harness.Send(ServiceNotificationTypes.CREATE_OR_REUSE_AND_SET_DISPLAY_AREA, "header");

            // The callback gets the expected area names in the order they were registered.
            Assert.Equal(new[] { "page", "header" }, Assert.Single(calledBack));
        }

        [Fact]
        public void UpdateAwaitingContentOrWithAnotherWidgetDoesNotMeetAGroupedExpectation()
        {
            DisplayAreaUpdateMonitor monitor = new DisplayAreaUpdateMonitor();
            // A bare proxy is enough here because updates go straight to the monitor, not through
            // the service.
            GroupedDisplayAreaChangeObserver observer = new GroupedDisplayAreaChangeObserver(new DisplayAreasProxy());
            observer.RegisterDisplayArea(new ExpectedDisplayAreaState("page", "Widget", "v1"));
            int calledBack = 0;
            observer.OnAllDisplayAreasUpdated = names => calledBack++;
            monitor.Add(observer);
            DisplayAreaState awaiting = ServiceHarness.State("page");
            awaiting.AwaitingContent = true;

            // None of these three updates counts: the first still awaits content, the second has
            // another widget type and the third has another variant.
            monitor.DisplayAreaUpdated(awaiting);
            monitor.DisplayAreaUpdated(ServiceHarness.State("page", "Other", "v1"));
            monitor.DisplayAreaUpdated(ServiceHarness.State("page", "Widget", "v2"));
            Assert.Equal(0, calledBack);

            // A state with type "Widget", variant "v1" and no pending content completes the
            // one-area group.
            monitor.DisplayAreaUpdated(ServiceHarness.State("page"));
            Assert.Equal(1, calledBack);
        }
    }
}
