using ClientWPF.Base;
using ClientWPF.Models;
using MessagesPCL;
using PAClientShared;
using Prism.Events;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Notifications.Wpf;

namespace ClientWPF
{
    /// <summary>
    /// Drives one circle join at a time through static state: the job, the stage and the timer are
    /// shared by every caller.
    /// </summary>
    public static class BaseCircle
    {
        private static InviteRequestJob m_ravJobDetails = null;

        /// <summary>
        /// Never cleared in the shown code, so CheckCircleJoinStatus always goes on past this test.
        /// </summary>
        private static bool TimerEnabled = true;

        const int CHECK_CIRCLE_EXIST_POLLING_MS = 5 * 1000;

        // used for initial state where we wait it check often for failure, can tune
        const int FAST_CHECK_INTERVAL_MS = 2 * 1000;

        // used once we've found contact, just wating for tedious confirmations
        const int SLOW_CHECK_INTERVAL_MS = 5 * 1000;

        /// <summary>
        /// Written from the timer callback, the background send task and CheckIfCircleExists with
        /// no lock, so a reader may see a stage that is one step old.
        /// </summary>
        private static JoinCircleProcessStatus m_joinProcessState { get; set; } = JoinCircleProcessStatus.JCPS_RAV_NOT_STARTED;
        static DateTime m_timeJoinStarted = DateTime.MinValue;

        private static PortableTimer m_jobCheckTimer = null;
        
        static IPALog m_log = null;
        private static IPALog log { get { if (m_log == null) m_log = Logging.GetClassLogger(""); return m_log; } }

        // for simulating long background tasks, ignored on release builds
        private static List<int> MOCK_STEP_WAIT = new List<int> { 3, 8, 13, 28 };
        /// <summary>
        /// MOCK_WORK_PROGRESS is a const false, so this counter and MOCK_STEP_WAIT are never used
        /// on any path.
        /// </summary>
        private static int simulatedWaitForWork = 0;
        const bool MOCK_WORK_PROGRESS = false;

        /// <summary>
        /// Looks only at the first running host. When its file map reports the first sync done, the
        /// join jumps straight to the final stage and skips steps 2 to 4.
        /// </summary>
        public static void CheckIfCircleExists(Object state)
        {
            log.InfoFormat("{0} #2546 is about to check", EH.MethodName());

            try
            {
                // With no running host nothing changes, and the next call tries again.
                if (ClientShared.Instance.GetRunningHostCount() > 0)
                {
                    FileSyncStatus fileMapStatus = ClientShared.Instance.GetPrivAppHosts()[0].FileMapManager.GetFileSyncStats();

                    // Check for any sync complete so that this works even if service package upgrading is in use
                    if (fileMapStatus.SyncState.HasFlag(FileSyncState.FS_SYNC_1_COMPLETE))
                    {
                        m_joinProcessState = JoinCircleProcessStatus.JCPS_FIRST_PVM_SYNC_COMPLETE;
                    }
                    else
                    {
                        log.InfoFormat("{0} not switching yet because SyncState is {1}", EH.MethodName(), fileMapStatus.SyncState.ToString());
                    }
                }

            }
            catch (Exception eX)
            {
                EH.StdLogException(log, eX);
            }
        }

        //---------------------------------------------------------------------------------

        public static void AttemptJoinCircle(string invitationId, string authorizationCode)
        {
            using (MethodLoggerX.Log(string.Format("AttemptJoinCircle-{0}", EH.MethodName())))
            {
                // Pushes back the background invite checker so that it does not process the same
                // invite job while this join polls it.
                ClientShared.Instance.DeferBackgroundCheckInviteJobForOneMinute();

                // Set before the timer starts, so the first tick sees SEND_IN_PROGRESS and does
                // nothing until the send returns.
                m_joinProcessState = JoinCircleProcessStatus.JCPS_RAV_SEND_IN_PROGRESS;

                // Now start timer up to check status for immediate results
                m_jobCheckTimer = new PortableTimer(new TimerCallback(CheckCircleJoinStatus), null,
                    FAST_CHECK_INTERVAL_MS, SLOW_CHECK_INTERVAL_MS);
                // Sent on the caller's thread right away, so the UI shows progress before the
                // network call.
                SendCircleJoinStatus("Authentication Request, Sending request...", string.Empty, false);

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // Replaces any earlier job, so only the latest join is followed. The timer
                        // reads this field, and can tick before it is set.
                        m_ravJobDetails = new InviteRequestJob();


                        log.InfoFormat("{0} {1}", EH.MethodName(), invitationId);
                        dtoResult rDTO = ClientShared.Instance.ValidateInvitationAuthCode(invitationId, authorizationCode, false, m_ravJobDetails);
                        if (rDTO.Result)
                        {
                            // Marks when the request went out. Nothing shown reads it yet.
                            m_timeJoinStarted = G.TimeFix.UtcNow; // used to detect slow responses

                            // slower timer once we've hit this stage with the response confirmation;
                            // swapped before the stage moves on, so no tick acting on SENT can swap
                            // it at the same time
                            m_jobCheckTimer.Cancel();
                            m_jobCheckTimer = new PortableTimer(new TimerCallback(CheckCircleJoinStatus), null, SLOW_CHECK_INTERVAL_MS, SLOW_CHECK_INTERVAL_MS);

                            m_joinProcessState = JoinCircleProcessStatus.JCPS_RAV_SENT;
                            SendCircleJoinStatus("Join Authentication\r\nThe authentication request has been submitted.", string.Empty, false);
                        }
                        else
                        {
                            log.InfoFormat("Result DTO is False --> \n {0}", rDTO.MessageText);
                            m_jobCheckTimer.Cancel();

                            // With a caption the text is "caption, message"; otherwise only the
                            // message, with null shown as empty.
                            if (string.IsNullOrEmpty(rDTO.MessageCaption))
                                SendCircleJoinStatus(rDTO.MessageText ?? "", string.Empty, true);
                            else
                                SendCircleJoinStatus(rDTO.MessageCaption + ", " + rDTO.MessageText, string.Empty, true);
                        }


                    }
                    catch (Exception eX)
                    {
                        EH.StdLogException(log, eX);
                        m_jobCheckTimer.Cancel();
                        // Every failure, network or not, ends as an error status, so the join form
                        // always gets an answer.
                        SendCircleJoinStatus("Error: " + eX.Message, string.Empty, true);
                    }
                });
            }
        }
        public static void CheckCircleJoinStatus(Object state)
        {
            using (MethodLoggerX.Log(""))
            {
                // This flag is never cleared, so the test always passes.
                if (!TimerEnabled)
                    return;

                // A no-wait mutex: a tick that overlaps one still running is skipped and logged,
                // not queued.
                using (PaMutex pam = new PaMutex(EH.MethodName(), PaConstants.Threading.MUTEX_NO_WAIT, true))
                {
                    log.InfoFormat("{0} status is {1}", EH.MethodName(), m_joinProcessState);

                    if (pam.OwnsMutex)
                    {
                        switch (m_joinProcessState)
                        {
                            // Waiting on the background send, which moves the stage on itself.
                            case JoinCircleProcessStatus.JCPS_RAV_SEND_IN_PROGRESS:
                                break;
                            case JoinCircleProcessStatus.JCPS_RAV_SENT:
                                Step2CheckCircleJoinStatusWaitForRav();
                                break;
                            case JoinCircleProcessStatus.JCPS_WAITING_FOR_HOST:
                                Step3CheckCircleJoinStatusWaitForHost();
                                break;
                            case JoinCircleProcessStatus.JCPS_WAITING_FIRST_PVM_SYNC_COMPLETE:
                                Step4CheckCircleJoinStatusPvmSyncComplete();
                                break;
                            case JoinCircleProcessStatus.JCPS_FIRST_PVM_SYNC_COMPLETE:
                                // Stopped first so no later tick repeats the host setup and its
                                // notices.
                                m_jobCheckTimer.Cancel();
                                var host = ClientShared.Instance.GetPrivappHostByID(m_ravJobDetails.NewAppId);
                                if (host != null)
                                {
                                    m_jobCheckTimer.Cancel();
                                    BaseValues.SetCurrentHost(host);
                                    BaseListeners.SetupPVPeerEventHandlers(host);
                                    BaseValues.SetListHosts();
                                    // The notices are sent 3 s after host setup and on a pool
                                    // thread, so any subscriber that updates the UI must marshal
                                    // to it.
                                    Task.Delay(3000).ContinueWith(t =>
                                    {
                                        // Onboarding gets three separate notices; the normal view
                                        // gets one combined notice. Both end with a change of
                                        // default master profile.
                                        if (BaseValues.IsShowingOnboarding)
                                        {
                                            BaseNotifications.PublishCirclesSelected(host);
                                            BaseNotifications.PublishSyncJoinCircleComplete(BaseValues.ListHosts);
                                            BaseNotifications.PublishCircleCreatedOrJoined(host);
                                        }
                                        else
                                        {
                                            BaseNotifications.PublishCreatedOrJoinOrSelectedCircle(host);
                                        }
                                        BaseNotifications.PublishChangeDefaultMasterProfile();
                                    });

                                }

                                break;
                            default:
                                EH.StdLog("Dev mistake - bad m_joinProcessState", log, 70000, null, true, null, ReflectionHelper.PrintNameVal(() => m_joinProcessState));
                                break;
                        }
                    }
                    else
                    {
                        log.WarnFormat("{0} status is {1} but mutex blocked us", EH.MethodName(), m_joinProcessState);
                    }

                }
            }
        }

        /// <summary>
        /// Get the PrivAppHost from the appID
        /// </summary>
        /// <param name="appID"></param>
        /// <returns>Returns the PrivAppHost object, or null</returns>
        public static PrivAppHost GetPrivappHostFromAppID(string appID)
        {
            PrivAppHost host = null;

            try
            {

                // The null test is kept next to IsNullEmpty. Null or empty gives a null host
                // without a lookup.
                if (appID != null && !StringExtension.IsNullEmpty(appID))
                {

                    host = ClientShared.Instance.GetPrivappHostByID(appID);

                }
            }
            catch (Exception eX)
            {
                // Exceptions are logged and give null, so callers cannot tell a failure from an
                // unknown app ID.
                log.Error(eX.Message);
            }

            return host;
        }

        //-------------------------
        // Create Circle Functions
        /// <summary>
        /// Creates a Circle and a Circle first MemberProfile after inputting a name, description using the default CustomerCode and CustomerToken.
        /// </summary>
        /// <param name="name">Name of the circle.</param>
        /// <param name="description">Description of the circle.</param>
        /// <returns>Returns the created AppHost.</returns>
        public static PrivAppHost CreateCircle(string name, string description, string customerCode = null, string customerToken = null)
        {
            PrivAppHost host = null;

            try
            {
                PrivAppHost newPrivAppHost = null;

                // Fallback order: the caller's code and token, used only when both are non-blank
                // after trimming; then the one configured pair, only if exactly one exists; then
                // "PRV1" with an empty token.
                string cusCode = "PRV1";
                string cusToken = "";

                if (customerCode != null && customerCode.Trim().Length > 0 && customerToken != null && customerToken.Trim().Length > 0)
                {
                    cusCode = customerCode;
                    cusToken = customerToken;
                }
                else if (PrivAppConfig.Settings.CodesAndTokens.Count == 1)
                {
                    cusCode = PrivAppConfig.Settings.CodesAndTokens[0].String1;
                    cusToken = PrivAppConfig.Settings.CodesAndTokens[0].String2;
                }
                dtoResult result = PrivAppHost.CreateNewCircle(name, description, PrivAppConfig.DeviceProfileID, cusCode, cusToken, out newPrivAppHost);
                if (result.Result)
                {
                    host = newPrivAppHost;
                    // Selected and listed at once, so callers see the new host, its profile and the
                    // list; the listeners are set up 3 s later on a pool thread.
                    BaseValues.SetCurrentHost(host);
                    BaseValues.SetListHosts();
                    Task.Delay(3000).ContinueWith(t =>
                    {
                        BaseListeners.SetupPVPeerEventHandlers(host);
                    });
                }
                else
                    BaseNotifications.PublishErrorShowMessage(result.MessageText);
            }
            catch (Exception eX)
            {
                log.Error(eX.Message);
            }

            return host;
        }

        internal static string GetImageCircle(PrivAppHost host)
        {
            string imageB64 = null;

            if (host != null)
            {
                // A stored image wins; otherwise an identicon is made from the display name, so
                // the same name always gets the same picture. A null host gives null.
                if (host.Settings.StrValuePairs != null && host.Settings.StrValuePairs.ContainsKey("imageB64"))
                {
                    imageB64 = host.Settings.StrValuePairs["imageB64"];
                }
                else
                {
                    imageB64 = BaseProfile.GetBase64GenerateIdentIcon(host.Settings.DisplayName);
                }
            }

            return imageB64;
        }

        /// <summary>
        /// Sends an invitation
        /// </summary>
        /// <param name="name">Name of the invited person.</param>
        /// <param name="email">Email of the invited person. Can be an empty string.</param>
        /// <param name="cell">Cell of the invited person. Can be an empty string.</param>
        public static void SendInvite(PrivAppHost host, string name, string email, string cell)
        {
            try
            {
                InviteModel model = null;

                dtoInvite inviteDTO = new dtoInvite()
                {
                    CircleID = host.AppID,
                    CircleName = host.Settings.DisplayName,
                    InviteeName = name ?? "",
                    EmailAddress = email ?? "",
                    SMSNumber = cell ?? "",
                    SendEmail = !string.IsNullOrEmpty(email)
                };

                dtoResult result = new dtoResult();

                // The send runs in the background, so the catch below sees only errors made while
                // building the DTO.
                Task.Factory.StartNew(()=>
                {
                    try
                    {
                        result = host.SendInvite(inviteDTO);
                    }
                    catch (Exception ex)
                    {
                        EH.StdLogException(log, ex);
                    }
                }).ContinueWith(x =>
                {
                    if (!result.Result)
                    {
                        BaseNotifications.PublishErrorShowMessage("Invitation could not be sent, please try again");
                        return;
                    }
                    model = InviteModel.FromDtoInvite(inviteDTO);
                    BaseNotifications.PublishCircleGotInviteBack(model);
                });
            }
            catch (Exception eX)
            {
                log.Error(eX.Message);
                BaseNotifications.PublishErrorShowMessage("Invitation could not be sent, please try again");
            }
        }

        /// <summary>
        /// Adds a new device to this member's list of devices. 
        /// </summary>
        /// <param name="host">The circle that this device is being added to.</param>
        /// <param name="userProfile">The profile of the new device.</param>
        public static void AddNewDeviceToCircle(PrivAppHost host, Profile userProfile )
        {
            try
            {
                InviteModel model = null;

                dtoInvite inviteDTO = new dtoInvite()
                {
                    CircleID = host.AppID,
                    CircleName = host.Settings.DisplayName,
                    InviteeName = userProfile.Name,
                    EmailAddress = userProfile.Email ?? string.Empty,
                    SMSNumber = userProfile.Phone ?? string.Empty,
                    SendEmail = false,
                    MasterID = userProfile.ProfileId
                };

                // An invite with no auth code.
                inviteDTO.AuthCode = null;

                dtoResult result = new dtoResult();

                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        result = host.SendInvite(inviteDTO);
                    }
                    catch (Exception ex)
                    {
                        EH.StdLogException(log, ex);
                    }
                }).ContinueWith(x =>
                {
                    if (!result.Result)
                    {
                        BaseNotifications.PublishErrorShowMessage("Invite for adding a new device could not be sent, please try again");
                        return;
                    }
                    model = InviteModel.FromDtoInvite(inviteDTO);
                    BaseNotifications.PublishCircleGotInviteBack(model);
                });
            }
            catch (Exception eX)
            {
                log.Error(eX.Message);
                BaseNotifications.PublishErrorShowMessage("Invite for adding a new device could not be sent, please try again");
            }
        }

        private static void SendCircleErrorWithShowCloseButton(bool trueForJoinForm)
        {
            BaseNotifications.PublishCircleJoinFoundError(trueForJoinForm);
        }

        /// <summary>
        /// With no header the detail is sent alone; otherwise "header\ndetail". A null detail shows
        /// as empty only when there is no header.
        /// </summary>
        private static void SendCircleJoinStatus(string header, string detail, bool error)
        {
            if (StringExtension.IsNullEmpty(header))
                BaseNotifications.PublishCirclesJoining(new CircleJoiningModel(detail ?? "", error));
            else
                BaseNotifications.PublishCirclesJoining(new CircleJoiningModel(header + "\n" + detail, error));
        }

        //---------------------------------------------------------------------------------




        /// <summary>
        /// This is called when the Timer fires while we are waiting on the join response, which may be pending
        /// at a peer field agent offline or busy etc.
        /// </summary>
        private static void Step2CheckCircleJoinStatusWaitForRav()
        {
            // Every exit below either leaves the timer cancelled or starts a new one. The not
            // found, failure and unexpected paths stop polling for good.
            m_jobCheckTimer.Cancel(); // stop the timer while we are working on this, as we are single thread here and don't want reentry.

            ClientShared.Instance.DeferBackgroundCheckInviteJobForOneMinute();

            dtoResult result = new dtoResult();


            // If the invite job is gone (expired, circle deleted), polling stops with an error and
            // a Close button.
            if (!ClientShared.Instance.m_clientBackgroundTasks.m_pendingInviteProcessor.IsValidWaitingInviteJob(m_ravJobDetails.InviteID))
            {
                // invite must have expired or circle deleted or something
                SendCircleJoinStatus("Not Found", $"The pending invitation '{m_ravJobDetails.InviteID}' was not found. Use 'Close' to return to My Circles.", true);
                m_jobCheckTimer.Cancel();
                SendCircleErrorWithShowCloseButton(true);
            }
            else
            {
                // Non-blocking: it returns the current status and fills result with any failure
                // text.
                RAVStatusType status = ClientShared.CheckJoinResponseNoWait(m_ravJobDetails, result);
                if (status == RAVStatusType.PENDING)
                {
                    // keep looping
                    m_jobCheckTimer?.Cancel();
                    m_jobCheckTimer = new PortableTimer(new TimerCallback(CheckCircleJoinStatus), null, SLOW_CHECK_INTERVAL_MS, SLOW_CHECK_INTERVAL_MS);
                    return;
                }
                else if (status == RAVStatusType.FAILURE)
                {
                    SendCircleJoinStatus("Request processed", string.Format("The join request failed: {0}", result.MessageText), true);
                    m_jobCheckTimer.Cancel();
                    SendCircleErrorWithShowCloseButton(true);
                    return;
                }
                else if (status == RAVStatusType.SUCCESS)
                {
                    log.InfoFormat("{0} got RAVStatusType.SUCCESS for circle {1}", EH.MethodName(), m_ravJobDetails.NewAppId);
                    m_joinProcessState = JoinCircleProcessStatus.JCPS_WAITING_FOR_HOST;
                    SendCircleJoinStatus("Success", "The authentication request succeeded.", false);
                    // keep looping but speed it up a lot
                    m_jobCheckTimer?.Cancel();
                    // The host should appear soon, so polling goes back to every 2 s for steps 3
                    // and 4.
                    m_jobCheckTimer = new PortableTimer(new TimerCallback(CheckCircleJoinStatus), null, FAST_CHECK_INTERVAL_MS, FAST_CHECK_INTERVAL_MS);
                    return;
                }
                else
                {
                    EH.StdLog("Unexpected return, programmer error", log, 70000, null, true, null, ReflectionHelper.PrintNameVal(() => status));
                }

                // Reached only after an unexpected status; the known statuses all return above.
                SendCircleJoinStatus("Error", "An unrecoverable error occurred. Use 'Close' to return to My Circles.", true);
                m_jobCheckTimer.Cancel();
                SendCircleErrorWithShowCloseButton(true);

            }



        }

        /// <summary>
        /// Never read or set in the code shown.
        /// </summary>
        static bool Step3ProcessComplete = false;
        /// <summary>
        /// We need to wait for the PrivateMailboxManager to actually see the circle ID newly created when we join. If we try resubmitting the SelectedCircle
        /// before the host is set up to expect the newly created circle, our Ticket[PMTicket] for getting hostname, port number and Mailbox key off the customer Admin server
        /// will fail, and we cannot login to the mailbox. Even if we do give it a correct ticket, it was not created by that customer code, and would be at the wrong host anyway.
        /// We get around by waiting until the Host has been set up, then setting
        /// the SelectedCircle to itself again, which triggers a return to the correct code of the host to probe for mailbox key and free max/max TCP port
        /// </summary>
        private static void Step3CheckCircleJoinStatusWaitForHost()
        {

            log.InfoFormat("{0} checking for existence of circle {1}", EH.MethodName(), m_ravJobDetails.NewAppId);

            // use non-cached result because this is set up inside the HostStart() call on the ClientShared.s_clientHostManager controller

            if (ClientShared.Instance.GetPrivappHostByID(m_ravJobDetails.NewAppId) != null)
            {
                m_joinProcessState = JoinCircleProcessStatus.JCPS_WAITING_FIRST_PVM_SYNC_COMPLETE; // advance to destination stage.
            }
            else
            {
                SendCircleJoinStatus("Authentication Complete", "Starting circle, please wait...", false);
            }
        }

        /// <summary>
        /// This is called when the Timer fires while we are waiting for the first sync of the joined circle to complete.
        /// </summary>
        private static void Step4CheckCircleJoinStatusPvmSyncComplete()
        {



            PrivAppHost host = ClientShared.Instance.GetPrivappHostByID(m_ravJobDetails.NewAppId);
            // use non-cached result because this is set up inside the HostStart() call on the ClientShared.s_clientHostManager controller

            if (host != null)
            {
                // in older code here, we would rarely obtain this ModelState._PvmInitialSyncComplete property even after
                // the state progress message dropped to "Initializing Mailboxes..." - new mechanism for handling non atomic
                // and stateful boolean properties for abort cases now handles this bool as stateless to allow that statemachine to work

                if (host.GetHasCompletedPvmSyncEver() == true)
                {
                    m_joinProcessState = JoinCircleProcessStatus.JCPS_FIRST_PVM_SYNC_COMPLETE;
                    SendCircleJoinStatus("COMPLETED", "Initial sync is complete.", false);
                }
                else
                {
                    FileSyncStatus status = host.FileMapManager.GetFileSyncStats();

                    // Counts are shown only when stats are ready and the count of peer non-user
                    // files is above zero, which rules out a zero denominator.
                    if (SyncStatusForUI.GetSyncStatusForUI(status).SSJS_StatsAvailable == true && status.PeerNonUserAttachmentFileCountTotal > 0)
                    {
                        // Example: PeerFileCountTotal 100, PeerNonUserAttachmentFileCountTotal 40,
                        // PeerFileCountDownloaded 70. Then filesTotalThisSync = 60 (this user's own
                        // files), remaining = 40 - (70 - 60) = 30, and the text shows "10 of 40".
                        // The displayed count is (non-user total - remaining).
                        long filesTotalThisSync = status.PeerFileCountTotal - status.PeerNonUserAttachmentFileCountTotal;
                        long filesThisSyncRemaining = status.PeerNonUserAttachmentFileCountTotal - (status.PeerFileCountDownloaded - filesTotalThisSync);

                        // There is a more general way to do this with a generalized label, but we can optimize this string for this situation, where it is always
                        // a file download. 
                        SendCircleJoinStatus(
                            "Replicating peer data",
                            $"Syncing {status.CurrentDownloadFileSize.GetFriendly()} circle file ({status.PeerNonUserAttachmentFileCountTotal - filesThisSyncRemaining} of {status.PeerNonUserAttachmentFileCountTotal})", false);
                    }
                    else
                    {
                        SendCircleJoinStatus("Replicating peer data", $"Preparing to replicate...", false);
                    }
                }
                return;
            }

            // host being null is a not hihgly expected but entirely plausible corner case
            // This can happen if the client closes the Circle assocation immediately after we obtain file based SyncState.FS_SYNC_1_COMPLETE
            // This call would have also returned SyncStatus.FS_SYNC_1_COMPLETE earlier from the inMemory shadow state
            // So no GetHasCompletedPvmSyncEver() will ever be == true, and the host would be removed under us before this call
            // Our polling interval is longer than this activity normally takes, so we cannot be sure that sequence is the cause
            // See also #1758 which is going to prevent this removal from happening for several more kinds of "erroneous" actions by the user.

            string appIdForLogging = m_ravJobDetails.NewAppId;
            // The timer keeps running and the stage stays, so this is logged again on every tick
            // while the host is missing.
            EH.StdLog("Host is gone. Was it deleted? This can happen if user is removed from circle by peers", log, 70000, null, true, null, ReflectionHelper.PrintNameVal(() => appIdForLogging));





        }









        /// <summary>
        /// One model per host, in the same order. A null list throws.
        /// </summary>
        public static List<CircleModel> GetCirclesFromAppHost(List<PrivAppHost> hosts)
        {
            List<CircleModel> circles = new List<CircleModel>(); 
            foreach (PrivAppHost item in hosts)
            {
                circles.Add(GetCircleFromAppHost(item));
            }
            return circles;
        }

        public static CircleModel GetCircleFromAppHost(PrivAppHost host)
        {
            return new CircleModel(host);
        }

        /// <summary>
        /// Opens the View for creating or joining a circle
        /// </summary>
        /// <param name="typeCircle">The type of the circle to be opened.</param>
        public static void CircleOpenView(TypeCircle typeCircle, IDialogService dialogService)
        {
            // Any other TypeCircle value opens nothing. The dialog result is ignored.
            if (typeCircle == TypeCircle.create)
            {
                dialogService.ShowDialog("NewCircle", null, r => { });
            }
            else if (typeCircle == TypeCircle.join)
            {
                dialogService.ShowDialog("JoinCircle", null, r => { });
            }
        }
    }
}
