// Stand-in for Google VR (Android runtime permissions, GvrPermissionsRequester): there is no Android here, so no permission is granted.
using System;

public class GvrPermissionsRequester
{
    public class PermissionStatus
    {
        public PermissionStatus(string name, bool granted)
        {
            Name = name;
            Granted = granted;
        }

        public string Name { get; private set; }
        public bool Granted { get; private set; }
    }

    public static GvrPermissionsRequester Instance { get; } = new GvrPermissionsRequester();

    public bool IsPermissionGranted(string permission)
    {
        return false;
    }

    public bool ShouldShowRational(string permission)
    {
        return false;
    }

    // Answers at once, each permission refused, as no one is there to grant it.
    public void RequestPermissions(string[] permissions, Action<PermissionStatus[]> callback)
    {
        PermissionStatus[] results = new PermissionStatus[permissions.Length];
        for (int i = 0; i < permissions.Length; i++)
        {
            results[i] = new PermissionStatus(permissions[i], IsPermissionGranted(permissions[i]));
        }
        callback(results);
    }
}
