/*
 * Loads the files the user sees and carries out what they ask of them. Reload gathers the topic
 * IDs, loads their files, and keeps only starred ones for the Starred topic and those whose name
 * contains the filter. It then publishes the count and calls Show, which a derived view overrides
 * to draw. Reload, topic and filter events all lead to Reload on the UI thread. Dropped files pass
 * through a list dialog and then a loading dialog while IsDraggingAndDropping stays true. Act
 * routes page and menu actions to dialogs, navigation or file operations.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Microsoft.Win32;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// The files of the selected topic (of every joined topic for Inbox, All and Starred), the files
    /// dropped on the view, and what each file offers.
    /// </summary>
    public class FileListManagerViewModel : BindableBase
    {
        IDialogService _dialogService;
        IRegionManager _regionManager;
        /// <summary>
        /// Protected so the HTML page can write it back into its filter box. Null or empty means no
        /// filtering.
        /// </summary>
        protected string _filter;

        /// <summary>
        /// True from the moment a drop arrives until AddDragged finishes or the loading dialog
        /// announces itself.
        /// </summary>
        bool _isDraggingAndDropping;
        public bool IsDraggingAndDropping
        {
            get => _isDraggingAndDropping;
            set => SetProperty(ref _isDraggingAndDropping, value);
        }

        List<FileDragged> _listOfFilesDragged;
        public List<FileDragged> ListOfFilesDragged
        {
            get => _listOfFilesDragged;
            set
            {
                _listOfFilesDragged = value;
                // BeginInvoke queues AddDragged on the UI dispatcher and returns at once, so the
                // dialogs open after the caller's handler ends. AddDragged reads the property
                // again when it runs.
                Application.Current.Dispatcher.BeginInvoke(new Action(AddDragged));
            }
        }

        FilesModel _filesModel;
        public FilesModel FilesModel
        {
            get => _filesModel;
            set => SetProperty(ref _filesModel, value);
        }

        /// <summary>
        /// The List branch of Act never touches the file, so null is passed.
        /// </summary>
        public DelegateCommand ListCommand => new DelegateCommand(() => Act("List", null));

        public FileListManagerViewModel(IDialogService dialogService, IEventAggregator eventAggregator, IRegionManager regionManager)
        {
            _dialogService = dialogService;
            _regionManager = regionManager;
            eventAggregator.GetEvent<FileReloadViewEvent>().Subscribe(OnReload);
            eventAggregator.GetEvent<TopicSelectedEvent>().Subscribe(OnTopicSelected);
            eventAggregator.GetEvent<FileFilterEvent>().Subscribe(OnFilter);
            eventAggregator.GetEvent<FileManagerCreatedEvent>().Subscribe(OnFileManagerCreated);
            // Runs inside the base constructor, before a derived class's own fields are set, so an
            // override of Show must cope with missing state.
            Reload();
        }

        /// <summary>
        /// Invoke blocks the publishing thread until Reload has finished on the UI thread.
        /// </summary>
        void OnReload() => Application.Current.Dispatcher.Invoke(Reload);
        void OnTopicSelected(TopicModel topic) => OnReload();
        /// <summary>
        /// The loading dialog announcing itself ends the drop state, since the upload then runs on
        /// its own.
        /// </summary>
        void OnFileManagerCreated(FileLoadingViewModel loading) => IsDraggingAndDropping = false;

        void OnFilter(string filter)
        {
            _filter = filter;
            OnReload();
        }

        void Reload()
        {
            var host = BaseValues.CurrentHost;
            if (host == null) return;
            var topic = BaseValues.CurrentTopic?.Topic;
            // A topic without a TopicID, or no current topic at all, gathers every joined topic's
            // ID. A real topic yields only its own ID.
            var topicIDs = string.IsNullOrEmpty(topic?.TopicID) ? host.GetTopicsUserIsJoinedTo().Select(t => t.PublicSettings.ID) : new[] { topic.TopicID };
            var model = BaseFile.GetFilesModel(host, topicIDs);
            // Matching is ordinal and ignores case. For example, filter "rep" keeps "Report.pdf"
            // but drops "notes.txt". In Starred, unstarred files are dropped as well.
            model.Files = model.Files.Where(f => (topic?.Type != eNums.TypeTopic.Starred || f.IsStarred)
                && (string.IsNullOrEmpty(_filter) || f.Name.IndexOf(_filter, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            FilesModel = model;
            // The badge shows the count after filtering, not the total for the topics.
            BaseNotifications.PublishUpdateFileBadge(model.Files.Count);
            Show();
        }

        /// <summary>
        /// Does nothing here. The page override draws the list.
        /// </summary>
        protected virtual void Show()
        {
        }

        /// <summary>
        /// Files go to a topic, not to Inbox, All or Starred.
        /// </summary>
        string TopicToAddTo()
        {
            string topicID = BaseValues.CurrentTopic?.Topic?.TopicID;
            if (string.IsNullOrEmpty(topicID))
            {
                // The error is shown here so callers only have to test the result before going on.
                BaseNotifications.PublishErrorShowMessage("Select a topic to add files to.");
            }
            return topicID;
        }

        void AddDragged()
        {
            string topicID = TopicToAddTo();
            // Every early exit clears the drop state so the page leaves its dropping mode.
            if (topicID == null || ListOfFilesDragged == null || ListOfFilesDragged.Count == 0)
            {
                IsDraggingAndDropping = false;
                return;
            }
            var parameters = new DialogParameters { { "ListOfFilesDragged", ListOfFilesDragged }, { "TopicID", topicID } };
            // The dialog receives the list and the topic ID under the keys
            // FilesDraggedListViewModel reads.
            _dialogService.ShowDialog(BaseNavigation.Dialogs.ListOfFilesDragged, parameters, r =>
            {
                if (r.Result == ButtonResult.OK)
                {
                    // r.Parameters come from the list dialog's AddCommand: the edited list and the
                    // topic ID, which are the keys the loading dialog reads.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.FileLoadingView, r.Parameters, null);
                }
                // Reached both when the list dialog is accepted and when it is cancelled.
                IsDraggingAndDropping = false;
            });
        }

        /// <summary>
        /// An action of the page or of a file's menu; file is null for those of the whole list.
        /// </summary>
        public void Act(string action, File file)
        {
            // Built once for the dialogs that take the file. For list-level actions it simply
            // carries null.
            var parameters = new DialogParameters { { "File", file } };
            switch (action)
            {
                case "Add files":
                    string topicID = TopicToAddTo();
                    if (topicID != null) _dialogService.ShowDialog(BaseNavigation.Dialogs.FilesEditor, new DialogParameters { { "TopicID", topicID } }, null);
                    break;
                case "Grid":
                case "List":
                    // Grid and List share one branch. The flag records the chosen layout and picks
                    // the view that DashboardRegion navigates to.
                    BaseValues.IsFileList = action == "List";
                    _regionManager.RequestNavigate("DashboardRegion", BaseValues.IsFileList ? BaseNavigation.ThreadTabsRegions.FileListHtmlView : BaseNavigation.Regions.FileGridView, null);
                    break;
                case "Open":
                    BaseFile.OpenFile(file.FileRecordPtr, _dialogService);
                    break;
                case "Star":
                    file.StarredCommand.Execute(null);
                    // Only redraws from the current model without a Reload, so the Starred filter
                    // is not reapplied until the next reload.
                    Show();
                    break;
                case "Revisions":
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.FileListRevisionView, parameters, null);
                    break;
                case "Comments":
                    // Comments is the only dialog followed by a Reload, so what the list shows for
                    // the file is refreshed once it closes.
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.FileCommentsView, parameters, r => Reload());
                    break;
                case "Properties":
                    _dialogService.ShowDialog(BaseNavigation.Dialogs.FilePropertiesView, parameters, null);
                    break;
                case "New revision":
                    AddRevision(file);
                    break;
            }
        }

        /// <summary>
        /// Picks a local file and adds it to the file's topic as a revision of the existing file,
        /// identified by its FileRecordPtr. Failures are logged and shown here, since an async void
        /// method has no caller to receive them.
        /// </summary>
        async void AddRevision(File file)
        {
            var dialog = new OpenFileDialog();
            // Cancelling the picker returns before anything is sent.
            if (dialog.ShowDialog() != true) return;
            try
            {
                // Passes no edited name and an empty description; the last argument ties the
                // upload to the existing record.
                await BaseFile.AddFile(dialog.FileName, file.TopicID, null, "", file.FileRecordPtr);
            }
            catch (Exception ex)
            {
                BaseUtils.LogException(ex);
                BaseNotifications.PublishErrorShowMessage(ex.Message);
            }
        }
    }
}
