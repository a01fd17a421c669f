using MessagesPCL;
using Newtonsoft.Json;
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
            IPAWebService ws = AzureCommsStandard.WebServiceForPlatform.GetCircleSupportWS();
            ws.SetURI("https://" + PrivAppConfig.Settings.CloudWebsiteHost_v3 + "/CircleSupport.asmx");
            var check = new dtoCheckCustomerAuthToken { customerID = customerCode, customerAuthToken = customerToken };
            dtoResult result = JsonConvert.DeserializeObject<dtoResult>(ws.DoWebStuff(string.Empty, JsonConvert.SerializeObject(check)));
            if (result.Result)
            {
                BaseNotifications.PublishLicenseValidated();
            }
            return result;
        }
    }
}
