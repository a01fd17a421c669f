/*
 * Holds the fixed strings the WPF client shows or opens: help and website links, topic list
 * labels, and the tips shown while loading. Each link and label is a read-only property whose
 * getter returns the same literal on every call. Nothing in the class holds state or depends on
 * call order.
 */
using System.Linq;

namespace ClientWPF.Base
{
    /// <summary>
    /// This class holds public strings for the WPF project.
    /// </summary>
    public static class BaseConstants
    {
        #region -------- Constants --------------

        
        //URL's
        public static string WebSitePurchaseLicense { get {
                // Properties prefixed WebSite return link strings. Several of them return an
                // identical value, so changing one string does not change its duplicates.
                return "https://www.vendor.example/purchase-license";
            } }

        public static string WebSiteCreatingCircles
        {
            get {
                return "https://www.vendor.example/how-to-create-new-groups";
            }
        }

        public static string WebSiteInviteMembersToCircle
        {
            get
            {
                return "https://www.vendor.example/invite-members";
            }
        }

        public static string WebSiteLearnMore
        {
            get
            {
                // This property and the next three return strings without a scheme prefix, unlike
                // most other links here. Callers receive them exactly as written.
                return "www.vendor.example/faq";
            }
        }

        public static string WebSiteFAQ
        {
            get
            {
                // Returns the same value as WebSiteLearnMore.
                return "www.vendor.example/faq";
            }
        }

        public static string WebSiteKnowledgebase
        {
            get
            {
                return "www.vendor.example/knowledgebase";
            }
        }

        public static string WebSiteSubmit
        {
            get
            {
                return "www.vendor.example/submit";
            }
        }



        public static string WebSiteCreateCricleLicense
        {
            get
            {
                // The property name and the page it points to differ in wording. Callers should go
                // by the property name.
                return "https://www.vendor.example/help-cannot-codes";
            }
        }     

        public static string WebSiteNeedLicens
        {
            get
            {
                return "https://www.vendor.example/need-a-license";
            }
        }


        public static string WebSiteCircleIntroduction
        {
            get
            {
                return "https://www.vendor.example/introduction";
            }
        }

        public static string WebSiteGettingStarted
        {
            get
            {
                return "https://www.vendor.example/getting-started";
            }
        }

        public static string WebSiteLearnMoreAboutHowToUseThreads { get {
                // The help-article links below each point to one article.
                return "https://help.vendor.example/hc/en-us/articles/360044125152-How-to-Use-Threads";
            } }

        public static string WebSiteLearnMoreAboutHowToUseChatVSThreads
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044125092-Chat-vs-Threads";
            }
        }

        public static string WebSiteLearnMoreAboutHowToUseSearch
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360043962352-Global-Search-";
            }
        }

        public static string WebSiteLearnMoreAboutHowToUseTheFeed
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044127012-How-to-use-Feeds";
            }
        }

        public static string WebSiteInvitingAndAuthenticatingCircleMembers
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360042074072-Invite-Members";
            }
        }

        public static string WebSiteSharingOwnershipOfACircle
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044124972-Sharing-Ownership";
            }
        }

        public static string WebSiteAddingMembersToAPrivateTopic
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044573371-Adding-Members-to-a-Private-Topic";
            }
        }

        public static string WebSitePublicVsPrivateTopics
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044125072-Public-vs-Private-Topics";
            }
        }

        public static string WebSiteJoiningPublicTopics
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360042074492-Managing-Topics";
            }
        }

        public static string WebSiteLearnMoreAboutHowToUseFiles
        {
            get
            {
                return "https://help.vendor.example/hc/en-us/articles/360044573391-How-to-use-Files";
            }
        }

        public static string WebSiteInboxInvitingAndAuthenticatingCircleMembers
        {
            get
            {
                // Same value as WebSiteInvitingAndAuthenticatingCircleMembers. The Inbox variants
                // let the inbox screen be pointed elsewhere without touching the other screen.
                return "https://help.vendor.example/hc/en-us/articles/360042074072-Invite-Members";
            }
        }

        public static string WebSiteInboxSharingOwnershipOfACircle
        {
            get
            {
                // Same value as WebSiteSharingOwnershipOfACircle.
                return "https://help.vendor.example/hc/en-us/articles/360044124972-Sharing-Ownership";
            }
        }



        /// <summary>
        /// Labels prefixed NameTopic are display names for entries in the topic navigation, such as
        /// the inbox, starred items and the archive.
        /// </summary>
        public static string NameTopicInBox
        {
            get
            {
                return "Inbox";
            }
        }


        public static string NameTopicAllTopics
        {
            get
            {
                return "All Joined Topics";
            }
        }

        public static string NameTopicStarred
        {
            get
            {
                return "Starred";
            }
        }

        public static string NameTopicJoinedTopics
        {
            get
            {
                return "Joined Topics";
            }
        }

        public static string NameTopicTopicsNoArrow
        {
            get
            {
                return "Topics";
            }
        }

        public static string NameTopicJoiningTopics
        {
            get
            {
                // The trailing ellipsis is part of the label and is shown as written.
                return "Joining Topics...";
            }
        }

        public static string NameTopicManageTopics
        {
            get
            {
                return "Manage Topics";
            }
        }

        public static string NameTopicAddTopic
        {
            get
            {
                return "Add a Topic";
            }
        }


        public static string NameTopicArchived
        {
            get
            {
                return "Archived";
            }
        }

        /// <summary>
        /// Seventeen loading-screen tips, each starting with "Tip: ". The array reference cannot be
        /// reassigned, but readonly does not stop code from replacing individual entries, so
        /// callers should treat it as read-only.
        /// </summary>
        public static readonly string[] LOADING_TIPS = new string[] {
            "Tip: Switch between Basic and Advanced interfaces by clicking your profile image on the top right corner and selecting the option on the menu",
            "Tip: Press Control + Enter to send the messages and posts",
            "Tip: View My Devices lets you add and manage devices for your profile in each Circle",            
            "Tip: Your Profile is unique to each Circle in order to protect your privacy and security",
            "Tip: The Lounge is the easiest place to start collaborating - just start typing",
            "Tip: To add Files to a post, just tap the paper clip icon on the editor, then drag and drop from any folder on your computer",
            "Tip: To mention a member of your Circle in a post or chat, just type '@' and select their name",
            "Tip: Use Manage Topics to leave topics you do not want to get notifications from anymore. You can join them back any time",
            "Tip: Star important Threads and Files - in the Advanced Interface - so you can easily find them",
            "Tip: The Feed is your central hub for staying on top of all activities, communication and collaboration across all Circle",
            "Tip: Use Threads - in the Advanced Interface - for focused conversations",
            "Tip: Use the Inbox - in the Advanced interface - to view and manage all unread posts across all your Threads",
            "Tip: The Communications Center provides secure chat, voice or video conferences",
            "Tip: Notification Settings lets you control the frequency and types of notifications you receive",
            "Tip: Star important Circles on the Dashboard to add them to the shortcut panel on the left side of your screen",
            "Tip: Search looks across all your Circles -  just start typing and it will immediately start finding and filtering down the matches",
            "Tip: To increase the size of the emojis, simply open the Formatting Menu 'A', select them and increase the font size"

    };

        #endregion
    }
}
