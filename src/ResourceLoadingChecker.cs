/*
 * On button press, shows how many asset bundle operations are in progress and names the asset of
 * each one that is a LoadResourcesOperationFull; other kinds are counted but not named.
 */
using UnityEngine;
using TELRATO.AssetBundles;

public class ResourceLoadingChecker : MonoBehaviour {
    string strList = string.Empty;

    private void OnGUI() {
        if(GUI.Button(new Rect(0.0f, 0.0f, 100.0f, 50.0f), "진행중인 리소스를 확인합니다")) {
            strList = "현재 " + Manager.m_InProgressOperations.Count + "개 입니다. ";
            for(int i = 0; i < Manager.m_InProgressOperations.Count; ++i) {
                LoadResourcesOperationFull temp = Manager.m_InProgressOperations[i] as LoadResourcesOperationFull;
                if (null != temp) {
                    strList += temp.m_AssetName + "/";
                }
            }
        }
        GUI.Label(new Rect(0.0f, 50.0f, 500.0f, 500.0f), strList);
    }
}
