/*
 * Keeps the list of circle images in step with the circle data store. The list is built once in
 * the constructor, then rebuilt whenever the circle list or circle images are announced as
 * changed. Picking an entry makes its host current and announces the selection.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using PAClientShared;
using Prism.Events;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ClientWPF.ViewModels.Circle
{
    public class CircleListImagesViewModel : BindableBase
    {
        ObservableCollection<CircleModel> _circles;
        public ObservableCollection<CircleModel> Circles
        {
            get => _circles;
            set => SetProperty(ref _circles, value);
        }

        public CircleListImagesViewModel(IEventAggregator eventAggregator)
        {
            // Fills the list at construction, before any event arrives.
            Reload(null);
            // Both events pass a host list, but Reload ignores it and reads the data store
            // instead.
            eventAggregator.GetEvent<UpdateCircleListEvent>().Subscribe(Reload);
            eventAggregator.GetEvent<UpdateCircleListImagesEvent>().Subscribe(Reload);
        }

        /// <summary>
        /// The circles as the data store lists them, replaced on the UI thread.
        /// </summary>
        protected void Reload(List<PrivAppHost> hosts)
        {
            // Runs through the dispatcher because the events may be published off the UI thread; a
            // new collection replaces the old one rather than being edited in place.
            Application.Current.Dispatcher.Invoke(() => Circles = new ObservableCollection<CircleModel>(BaseValues.CircleDataStore.AllListLicenseCirclesForView));
        }

        /// <summary>
        /// Null when the list's selection is cleared, which selects nothing.
        /// </summary>
        public void CircleChangedFromList(CircleModel circleModel)
        {
            if (circleModel == null) return;

            // The host becomes current before the announcement, so subscribers see it as
            // BaseValues.CurrentHost.
            BaseValues.SetCurrentHost(circleModel.Host);
            BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(circleModel.Host);
        }
    }
}
