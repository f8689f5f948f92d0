/*
 * Test component that subscribes to WWWHelper on Start and issues a GET with request id 100. When
 * a reply arrives without error, it maps each element of the JSON "item" array to a WebItem.
 */
using UnityEngine;
using LitJson;

namespace TELRATO
{
	public class WebItem
	{
		public string name { get; set; }
		public string url { get; set; }
		public int price { get; set; }

		public string ItemToString()
		{
			return string.Format("Item [name={0}, url={1}, price={2}]", name, url, price);
		}
	}


	public class WebTest: MonoBehaviour 
	{

		string url = "http://items.example/demo/unity/items/item.json";

		void Start ()
		{
			WWWHelper helper = Singleton<WWWHelper>.instance;
			helper.OnHttpRequest += OnHttpRequest;
			helper.get (100, url);
		}

		/// <summary>
		/// The id is not checked, so any request finished through WWWHelper while subscribed lands
		/// here. Each element is turned back into JSON text and mapped with
		/// JsonMapper.ToObject&lt;WebItem&gt;.
		/// </summary>
		void OnHttpRequest(int id, WWW www)
		{
			if (www.error != null)
				return;
			
			string text = www.text;
			JsonData items = JsonMapper.ToObject(text);
			JsonData itemDatas = items["item"];
			int len = itemDatas.Count;

			for(int i=0; i<len; ++i)
			{
				string jsonData = itemDatas[i].ToJson();
				WebItem items1 = JsonMapper.ToObject<WebItem>(jsonData);
			}
		}
	}
}
