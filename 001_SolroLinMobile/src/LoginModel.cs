/*
 * Plain data holder for the login screen; every property is a settable auto-property with no
 * validation or logic of its own.
 */
namespace SolroLin.Mobile
{
    public class LoginModel
    {
        public LoginModel()
        {
        }

        public bool ExceptionOccured { get; set; }
        public string ExceptionMessage { get; set; }
        public string VerifierCode { get; set; }
        public string AuthorizationURL { get; set; }
        public bool RetryAuthentication { get; set; }
        public bool Refresh { get; set; }
    }
}
