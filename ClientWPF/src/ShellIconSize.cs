/*
 * Two icon sizes with explicit unsigned values that differ only in their lowest bit.
 */
namespace ClientWPF
{
    public enum ShellIconSize : uint
    {
        SmallIcon = 0x000000101,
        LargeIcon = 0x000000100,
    }
}
