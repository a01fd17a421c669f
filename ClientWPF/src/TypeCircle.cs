/*
 * Seven circle-related item kinds, numbered 0 to 6, so dashboard is the default value.
 */
namespace ClientWPF
{
    public enum TypeCircle
    {
        dashboard = 0,
        circle = 1,
        create = 2,
        join = 3,
        inviteToCircle = 4,
        syncDevices = 5,
        separator = 6
    }
}
