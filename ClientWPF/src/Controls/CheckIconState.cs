/*
 * Three display states for a check icon, with Null as the zero default.
 */
namespace ClientWPF.Controls
{
    public enum CheckIconState
    {
        Null = 0,
        Uncheked = 1,
        Checked = 2
    }
}
