// Stand-in for the licence server behind Google's licence check (LVL): an outside service, not
// rebuilt. It always answers that the application is not licensed.
using System;

namespace LicenseServer
{
    public enum Response
    {
        Licensed,
        NotLicensed,
        Retry,
    }

    public static class LicenseChecker
    {
        public static void CheckAccess(Action<Response> callback)
        {
            if (callback != null)
            {
                callback(Response.NotLicensed);
            }
        }
    }
}
