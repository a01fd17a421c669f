/*
 * Turns three circle events into follow-up notifications. The constructor subscribes a handler to
 * each event, and Destroy removes those same subscriptions. Each handler publishes a fixed
 * sequence of notifications through BaseNotifications. The created-joined-or-selected handler also
 * sends the circle's topics. The shared host list comes from BaseValues.
 */
using PAClientShared;
using Prism.Events;
using Prism.Navigation;
using System.Collections.Generic;

namespace ClientWPF.Base
{
    /// <summary>
    /// Turns circle-selection events into the chain of follow-up notifications that the views rely
    /// on.
    /// </summary>
    public class BaseReloadView : IDestructible
    {
        /// <summary>
        /// Kept so that Destroy can unsubscribe the same handlers the constructor added.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        public void Destroy()
        {
            _eventAggregator.GetEvent<CreatedOrJoinOrSelectedCircleEvent>().Unsubscribe(CreatedOrJoinOrSelectedCircle);
            _eventAggregator.GetEvent<CircleCreatedOrJoinedEvent>().Unsubscribe(CircleCreatedOrJoined);
            _eventAggregator.GetEvent<CirclesReloadEvent>().Unsubscribe(CirclesReload);
        }

        public BaseReloadView(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // Each Subscribe here has a matching Unsubscribe in Destroy, so a new event needs
            // both.
            _eventAggregator.GetEvent<CreatedOrJoinOrSelectedCircleEvent>().Subscribe(CreatedOrJoinOrSelectedCircle);
            _eventAggregator.GetEvent<CircleCreatedOrJoinedEvent>().Subscribe(CircleCreatedOrJoined);
            _eventAggregator.GetEvent<CirclesReloadEvent>().Subscribe(CirclesReload);
        }

        /// <summary>
        /// Publishes created/joined, then selected, then reload with all hosts, then
        /// change-selected, then the circle's topics, in that order.
        /// </summary>
        private void CreatedOrJoinOrSelectedCircle(PrivAppHost host)
        {
            BaseNotifications.PublishCircleCreatedOrJoined(host);
            BaseNotifications.PublishCirclesSelected(host);
            // BaseValues.ListHosts is read at publish time, so the reload carries every host and
            // not just the selected one.
            BaseNotifications.PublishCirclesReload(BaseValues.ListHosts);
            BaseNotifications.PublishCirclesChangeSelected(host);
            // The circle model is built from the host only for this topic notification.
            BaseNotifications.PublishPopulateTopic(BaseCircle.GetCircleFromAppHost(host));
        }

        private void CircleCreatedOrJoined(PrivAppHost host)
        {
            BaseNotifications.PublishShowThreadTab();
            BaseNotifications.PublishCirclesSelected(host);
            BaseNotifications.PublishCirclesReload(BaseValues.ListHosts);
        }

        private void CirclesReload(List<PrivAppHost> listHost)
        {
            // Forwards the received list unchanged as an update-circle-list notification.
            BaseNotifications.PublishUpdateCircleList(listHost);
        }
    }
}
