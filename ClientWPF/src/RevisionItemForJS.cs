/*
 * Serializable record of one revision's counts and display strings. Every field starts at zero or
 * an empty string, so none is null unless set that way.
 */
using System;
using MessagesPCL;
using PAClientShared;

namespace ClientWPF
{
    [Serializable]
    public class RevisionItemForJS
    {
        public int RevisionNumber = 0;
        public int IssuesNotResolved = 0;
        public int IssuesResolved = 0;
        public int TotalIssues = 0;
        public int TotalNumberOfComments = 0;

        public string FmapID = String.Empty;
        public string RevisionDate = String.Empty;
        public string RevisionAuthor = String.Empty;
        public string RevisionFileName = String.Empty;
        public string RevisionComment = String.Empty;
        public string FileSizeFriendly = String.Empty;



        public RevisionItemForJS()
        {

        }
    }
}
