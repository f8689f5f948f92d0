/*
 * Checks and requests Android runtime permissions through the Gvr permissions requester.
 * CheckPermission maps an enum value to a permission name and reports whether it is granted.
 * RequestPermissions first removes permissions that are already granted and stops if none are
 * left. Otherwise it requests the rest and passes the results, as a name-to-granted dictionary, to
 * the callback.
 */
#define LOG_CRITICAL

using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
public class PerMissionManager : PrefabSingleton<PerMissionManager> {

    public enum EPermission
    {
        None                = -1,
        READ_EXTERNAL_STORAGE    ,       
            Count,
    }

    /// <summary>
    /// Indexed by EPermission values, so entries must stay in enum order.
    /// </summary>
    private static string[] permissionNames = new string[] {      "android.permission.READ_EXTERNAL_STORAGE"};
    private static List<GvrPermissionsRequester.PermissionStatus> permissionList = new List<GvrPermissionsRequester.PermissionStatus>();

    /// <summary>
    /// Creates the instance on first access, under a lock, so concurrent callers get the same
    /// object.
    /// </summary>
    public static PerMissionManager instance {
        get {
            lock (_lock) {
                if (_Instance == null) {     // 없으면
                    _Instance = InstanceHelper("Common/PermissionManager");
                }
                return _Instance;
            }
        }
    }  


    // 권한 확인
    public bool CheckPermission ( EPermission permission=  EPermission.None )
    {
        // Stays false when there is no requester or the check throws.
        bool    bIsGranted = false;
        try {
            var requester = GvrPermissionsRequester.Instance;
            if ( requester != null )
            {
                bIsGranted = requester.IsPermissionGranted(permissionNames[(int)permission]);
            } else
            {
                bIsGranted = false;
            }
        }
        catch (Exception e) {
            Debug.LogError( "IsPermissionGranted Error" );
            Debug.LogException ( e );
        }

        return bIsGranted;
    }

    // 모든 권한 요청
    public void RequestPermissions( Action<Dictionary<string, bool>> callBackFunction )
    {
        var requester = GvrPermissionsRequester.Instance;
        if (requester == null)
        {
            return;
        }

        // Works on a copy, so removing entries leaves the static name table unchanged.
        List<string>    requestList = new List<string>(permissionNames);

        try
        {
            // After RemoveAt, stepping i and n back makes the next name, now at the same index,
            // get checked. With two granted names, both are removed.
            for (int i = 0, n = requestList.Count; i < n; i++)
            {
                var permissionName = requestList[i];
                if ( requester.IsPermissionGranted(permissionName ) )
                {
                    requestList.RemoveAt(i);
                    i--;
                    n--;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("IsPermissionGranted Error");
            Debug.LogException(e);
        }

        // If everything is already granted, the callback is never invoked.
        if (requestList.Count == 0)
        {
            return;
        }

        string[] requestPermissions = requestList.ToArray();
        for ( int n = 0, rpLen = requestPermissions.Length; n < rpLen; n++)
        {
            var permissionName = requestPermissions[n];
            if ( requester.ShouldShowRational(permissionName ) )
            {
            }
        }


        requester.RequestPermissions(requestPermissions, (permissionResults) =>
        {
            Dictionary<string, bool> dicts = new Dictionary<string, bool> ();
            // 요청 응답이 오면 배열 비우고 다시 채운...다
            permissionList.Clear ();
            permissionList.AddRange (permissionResults);

            string log = string.Empty;
            for (int i = 0, n = permissionList.Count; i < n; i++)
            {
                log += permissionList[i].Name + ": " + (permissionList[i].Granted ? "Granted" : "Denied") + "\n";
                // Dictionary.Add throws if the same permission name appears twice in the results.
                dicts.Add (permissionList[i].Name, permissionList[i].Granted);
            }

            // 요청에 대한 후속 조치가 필요하다
            if (callBackFunction != null)
            {
                callBackFunction (dicts);
            }
        });
    }

}
}
