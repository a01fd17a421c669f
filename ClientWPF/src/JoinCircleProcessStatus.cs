namespace ClientWPF
{
    /// <summary>
    /// Steps of joining a circle, numbered from 1, so a default of zero matches no step.
    /// Stages move forward only: send in progress, sent, waiting for host, waiting for first
    /// sync, sync complete. NOT_STARTED is only the initial value.
    /// </summary>
    public enum JoinCircleProcessStatus
    {
        JCPS_RAV_NOT_STARTED = 1,
        JCPS_RAV_SEND_IN_PROGRESS = 2,
        JCPS_RAV_SENT = 3,
        JCPS_WAITING_FOR_HOST = 4,
        JCPS_WAITING_FIRST_PVM_SYNC_COMPLETE = 5,
        JCPS_FIRST_PVM_SYNC_COMPLETE = 6
    }
}
