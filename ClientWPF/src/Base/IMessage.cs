/*
 * Contract for showing long, clickable, error and short alerts, and for supplying a base path.
 */
using System;

namespace ClientWPF.Base
{
    public interface IMessage
    {
        void LongAlert(String message);
        void LongAlertWithClick(String message, String clickId);
        void LongAlertError(String message);
        void ShortAlert(String message);
        string GetBasePath();
    }
}
