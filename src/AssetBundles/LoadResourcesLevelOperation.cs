/*
 * Starts a scene load through SceneManager on the first Update and reports completion from the
 * returned AsyncOperation. As a LoadOperation it can be yielded from a coroutine, which keeps
 * waiting while IsDone is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.AssetBundles
{
    public class LoadResourcesLevelOperation : LoadOperation
    {
        protected string           m_LevelName;
        protected bool             m_IsAdditive;
        protected string           m_DownloadingError;
        protected AsyncOperation   m_Request;

        public LoadResourcesLevelOperation(string levelName, bool isAdditive)
        {
            m_LevelName  = levelName;
            m_IsAdditive = isAdditive;
        }

        public override bool Update()
        {
            // Once a request exists, later calls return false without starting the scene load
            // again.
            if (m_Request != null)
                return false;

            if (m_IsAdditive)
                m_Request = SceneManager.LoadSceneAsync(m_LevelName, LoadSceneMode.Additive);
            else
                m_Request = SceneManager.LoadSceneAsync(m_LevelName);
            return true;
        }

        public override bool IsDone()
        {
            // Return if meeting downloading error.
            // m_DownloadingError might come from the dependency downloading.
            if (m_Request == null && m_DownloadingError != null)
            {
                Debug.LogError (m_DownloadingError);
                return true;
            }

            // Stays false until Update has created the request and that request reports it is
            // done.
            return m_Request != null && m_Request.isDone;
        }
    }
}
