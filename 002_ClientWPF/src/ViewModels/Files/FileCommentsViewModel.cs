namespace ClientWPF.ViewModels.Files
{
    public class FileCommentsViewModel : DialogViewModel
    {
        public string CommentText { get; set; }

        public FileCommentsViewModel()
        {
            Title = "Comments";
        }
    }
}
