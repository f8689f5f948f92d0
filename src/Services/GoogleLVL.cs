using System;

namespace TELRATO
{
    /// <summary>
    /// Google licence verification: asks the licence server whether this install is licensed and
    /// hands the answer to the caller.
    /// </summary>
    public class GoogleLVL : TSingleton<GoogleLVL>
    {
        private bool _initialized = false;
        private bool _requesting = false;

        public void Initialize()
        {
            _initialized = true;
            _requesting = false;
        }

        /// <summary>
        /// result is called once with whether the server answered and its answer; a request made
        /// while one is pending is refused as RETRY.
        /// </summary>
        public void RequestLicense(Action<bool, EGoogleLicense> result)
        {
            if (_initialized == false || _requesting)
            {
                if (result != null)
                {
                    result(false, EGoogleLicense.RETRY);
                }
                return;
            }

            _requesting = true;
            LicenseServer.LicenseChecker.CheckAccess((response) =>
            {
                _requesting = false;

                if (result != null)
                {
                    result(true, ToLicense(response));
                }
            });
        }

        private EGoogleLicense ToLicense(LicenseServer.Response response)
        {
            switch (response)
            {
                case LicenseServer.Response.Licensed:
                    return EGoogleLicense.LICENSED;
                case LicenseServer.Response.NotLicensed:
                    return EGoogleLicense.NOT_LICENSED;
                default:
                    return EGoogleLicense.RETRY;
            }
        }
    }
}
