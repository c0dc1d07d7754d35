using System;

namespace SolroLin.Mobile
{
    /// <summary>
    /// Carries a sign-in request or an error to the login form: the page to sign in on, the
    /// message and the exception.
    /// </summary>
    public class ErrorEventArgs : EventArgs
    {
        public string AuthenticationUrl { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }
    }
}
