/*
 * Gives every derived class a logger named after its runtime type.
 */
using PAClientShared;

namespace ClientWPF.Base
{
    public class BaseBase
    {
        protected IPALog log => Logging.GetClassLogger(GetType().Name);
    }
}
