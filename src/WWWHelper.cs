using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace TELRATO
{
	/**
 * class WWW에 기반을 둔 간단한 헬퍼 클래스.
 * Singleton에 기반을 둠.
 */
	public class WWWHelper : Singleton<WWWHelper>
	{
		/// <summary>
		/// Request id counter; ids are given by the caller of get and post.
		/// </summary>
		private int requestId = 0;

		/** 이벤트 핸들링 딜리게이트. */
		public delegate void HttpRequestDelegate(int id, WWW www);
		public event WWWHelper.HttpRequestDelegate OnHttpRequest;

		/**
	 * protected constructor로 외부에서 인스턴스 생성을 막음.
	 */
		protected WWWHelper()
		{
		}

		/**
	 * GET 방식의 비동기 통신 옵션으로 실행.
	 */
		public void get(int id, string url)
		{
			WWW www = new WWW(url);
			StartCoroutine(WaitForRequest(id, www));
		}

		/**
	 * POST 방식의 비동기 통신 옵션으로 실행.
	 */
		public void post(int id, string url, string data)
		{
			// Only one POST may be in flight. While the flag is set, later posts are dropped with
			// no callback, and the flag is cleared outside this class.
			if (CNetMgr.instance.isSendMessage)
				return;

			CNetMgr.instance.isSendMessage = true;

			WWW www = new WWW (url, System.Text.Encoding.UTF8.GetBytes (data));
			StartCoroutine (WaitForRequest (id, www));
		}

		/**
	 * POST 방식의 비동기 통신 옵션으로 실행.
	 */
		public void post(int id, string url, IDictionary<string, string> data)
		{
			if (CNetMgr.instance.isSendMessage)
				return;

			CNetMgr.instance.isSendMessage = true;

			WWWForm wwwForm = new WWWForm();
			foreach (KeyValuePair<string, string> item in data)
			{
				wwwForm.AddField(item.Key, item.Value);
			}

			WWW www = new WWW(url, wwwForm);
			StartCoroutine(WaitForRequest(id, www));

		}

		/**
	 * 요청을 보내고 기다리는 코루틴.
	 */
		private IEnumerator WaitForRequest(int id, WWW www)
		{
			yield return www;

			if (OnHttpRequest != null)
			{
				// All subscribers get every response, so they tell requests apart by id.
				OnHttpRequest(id, www);
			}

			// Disposed after the handlers return, so handlers must not keep the WWW for later use.
			www.Dispose();
		}
	}
}
