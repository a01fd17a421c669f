using MessagesPCL;
using PAClientShared;

namespace ClientWPF.Base
{
    /// <summary>
    /// A licence (customer code and token) is checked by the circle support service; only a valid
    /// one raises LicenseValidatedEvent.
    /// </summary>
    public static class BaseLicense
    {
        public static dtoResult CheckLicense(string customerCode, string customerToken)
        {
            var check = new dtoCheckCustomerAuthToken { customerID = customerCode, customerAuthToken = customerToken };
            dtoResult result = ClientShared.Call<dtoResult>(ClientShared.CircleSupport(), string.Empty, check);
            if (result.Result)
            {
                BaseNotifications.PublishLicenseValidated();
            }
            return result;
        }
    }
}
