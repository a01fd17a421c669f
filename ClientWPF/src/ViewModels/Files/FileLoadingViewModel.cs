/*
 * Reads the dropped files and the topic ID from the parameters the list dialog returned, then
 * uploads each file in turn while FileName and Progress follow along. Publishing
 * FileManagerCreated first lets the file list leave its drop state. A failed file is logged and
 * reported, and the loop goes on with the next one.
 */
using ClientWPF.Base;
using ClientWPF.Models;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientWPF.ViewModels.Files
{
    /// <summary>
    /// Adds the files to the topic one by one, showing which and how far, then closes.
    /// </summary>
    public class FileLoadingViewModel : DialogViewModel
    {
        double _progress;
        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        string _fileName;
        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        public FileLoadingViewModel()
        {
            Title = "Loading";
        }

        public override async void OnDialogOpened(IDialogParameters parameters)
        {
            var files = parameters.GetValue<List<FileDragged>>("ListOfFilesDragged");
            string topicID = parameters.GetValue<string>("TopicID");
            // Published before any upload, so the file list clears its drop flag as soon as this
            // dialog opens.
            BaseNotifications.PublishFileManagerCreated(this);
            // The window shows before the first file is added.
            await Task.Yield();
            for (int i = 0; i < files.Count; i++)
            {
                FileName = files[i].NameEditabled;
                try
                {
                    // NameOriginal is the path on disk. The edited name and the description, or an
                    // empty one if null, go with it.
                    await BaseFile.AddFile(files[i].NameOriginal, topicID, files[i].NameEditabled, files[i].Description ?? "");
                }
                catch (Exception ex)
                {
                    BaseUtils.LogException(ex);
                    BaseNotifications.PublishErrorShowMessage(FileName + " was not added: " + ex.Message);
                }
                // Progress counts finished files, failed ones included. With 4 files it goes 25,
                // 50, 75, 100.
                Progress = 100.0 * (i + 1) / files.Count;
            }
            // Closes with OK even when some files failed.
            CloseDialog(ButtonResult.OK);
        }
    }
}
