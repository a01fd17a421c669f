namespace ClientWPF.Models
{
    /// <summary>
    /// A step of a circle join as shown to the user.
    /// </summary>
    public class CircleJoiningModel
    {
        public string Text { get; set; }
        public bool IsError { get; set; }

        public CircleJoiningModel(string text, bool isError)
        {
            Text = text;
            IsError = isError;
        }
    }
}
