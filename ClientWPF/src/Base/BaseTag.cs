/*
 * Loads, displays and edits the user tags of one object on the circle host found by AppID. Reading
 * Tags fetches the host's user tags once and caches them in _tags. TagsString formats them for
 * display. AddTag and RemoveTag change the cached list, then write the whole list back with
 * SetUserTags under TopicID.
 */
using ClientWPF.Models;
using PAClientShared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ClientWPF.Base
{
    public class BaseTag
    {
        #region Properties
        public string AppID { get; set; }
        public string ObjectID { get; set; }
        public string TopicID { get; set; }
        private List<string> _tags;
        public float FontSize { get; set; }
        public string FontFamily { get; set; }
        public List<string> Tags => GetTags();
        public string TagsString => GetTagsString();
        #endregion

        #region Builder
        /// <summary>
        /// Stores the identifiers only; the host is not contacted until Tags is read.
        /// </summary>
        public BaseTag(string appID, string topicID, string objectID)
        {
            TopicID = topicID;
            ObjectID = objectID;
            AppID = appID;
        }
        #endregion

        #region Functions
        private string GetTagsString()
        {
            var tagsString = "";
            foreach (var tag in Tags)
            {
                // Tags starting with "<C!", such as role tags, are hidden. Example: work,
                // <C!role!!Owner!C>, urgent gives "#work #urgent".
                if (!tag.StartsWith("<C!"))
                {
                    tagsString += $" #{tag}";
                }
            }
            // Trim removes the space added before the first tag. With no visible tags the result
            // is "".
            return tagsString.Trim();
        }

        private List<string> GetTags()
        {
            // Only a null _tags triggers a load, so an empty list that was loaded stays cached and
            // the host is not queried again. A failed load is not cached and is tried again.
            var tags = _tags;
            if (tags == null)
            {
                tags = new List<string>();
                try
                {
                    PrivAppHost host = BaseCircle.GetPrivappHostFromAppID(AppID);
                    if (host != null)
                    {
                        // Blank or whitespace-only tags are skipped. A null host produces an empty
                        // list, and that empty list is cached.
                        foreach (string userTag in host.GetUserTags(ObjectID).Where(item => item.Trim().Length > 0))
                        {
                            tags.Add(userTag);
                        }
                    }
                    _tags = tags;
                }
                catch (Exception ex)
                {
                    EH.StdLogException(Logging.GetClassLogger("App"), ex);
                }
            }
            return tags;
        }

        public bool RemoveTag(string tag)
        {
            var result = false;
            PrivAppHost host = BaseCircle.GetPrivappHostFromAppID(AppID);
            if (host == null)
            {
                return result;
            }

            try
            {
                // Removes only the first matching entry. The cached list keeps the change even
                // when the save fails.
                Tags.Remove(tag);
                // Tags that could not be loaded are not saved over the host's tags.
                result = _tags != null && host.SetUserTags(TopicID, ObjectID, Tags.ToArray()) != null;
            }
            catch (Exception ex)
            {
                Logging.GetClassLogger("App").Error(EH.MethodName() + " - " + ex.Message);
                EH.StdLogException(Logging.GetClassLogger("App"), ex);
                return result;
            }
            return result;
        }

        public bool AddTag(string tag)
        {
            var result = false;
            var host = BaseCircle.GetPrivappHostFromAppID(AppID);
            if (host == null)
            {
                return result;
            }

            try
            {
                // There is no duplicate check, so adding an existing tag stores it twice. As with
                // removal, the cached list keeps the added tag when SetUserTags returns null.
                Tags.Add(tag);
                // Tags that could not be loaded are not saved over the host's tags.
                result = _tags != null && host.SetUserTags(TopicID, ObjectID, Tags.ToArray()) != null;
            }
            catch (Exception ex)
            {
                Logging.GetClassLogger("App").Error(EH.MethodName() + " - " + ex.Message);
                EH.StdLogException(Logging.GetClassLogger("App"), ex);
                return result;
            }
            return result;
        }
        #endregion
    }
}
