using UnityEngine;
using System.Text;
using System;
using System.IO;
using LitJson;

namespace TELRATO
{
	/// <summary>
	/// One set of option values; Clone makes a shallow copy, which covers every field because all
	/// of them are ints.
	/// </summary>
	public class OptionDataElem
	{
		public int SoundVolumeMin { get; set; }
		public int SoundVolume { get; set; }
		public int SoundVolumeMax { get; set; }

		public int MusicVolumeMin { get; set; }
		public int MusicVolume { get; set; }
		public int MusicVolumeMax { get; set; }

		public int ControlType { get; set; }

		public int HorizontalSensitivity { get; set; }
		public int VerticalSensitivity { get; set; }

		public int Inverse { get; set; }
		
		public int Vibrate { get; set; }

		public int Resolution { get; set; }		//해상도

		public int LanguageIndex { get; set;}

		public OptionDataElem Clone()
		{
			OptionDataElem instance = (OptionDataElem)this.MemberwiseClone();
			return instance;
		}
	}

	/// <summary>
	/// _OrgData holds the bundled defaults and _SaveData the live values; Data exposes _SaveData,
	/// and SaveJSon writes it.
	/// </summary>
	public class OptionDataTable
	{
		private OptionDataElem _OrgData							= new OptionDataElem();		//원래 테이블
		private OptionDataElem _SaveData							= new OptionDataElem();
		public  bool _firstOptionData = false;													//저장된 옵션 파일이 없을 때 true

		private string strResourceName						= "GameOptionSaveData.json";
		public string[] Readfile;

		/// <summary>
		/// Reads the defaults from Resources under StartUp/, for use before the resource manager
		/// can load assets.
		/// </summary>
		public void CreateIntro(string strFileName)
		{
			LoadJson(strFileName, true);
		}

		public void CreateDictionary(string strFileName)
		{
			LoadJson(strFileName, false);
		}

		/// <summary>
		/// Both sensitivities are clamped to 1..5 so a hand-edited save cannot carry an
		/// out-of-range value; the other fields are taken as read.
		/// </summary>
		private void ParseData(string strData, ref OptionDataElem optiondata)
		{
			JsonData jdObject = JsonMapper.ToObject(strData);

			optiondata.SoundVolume = Utility.GetInt(jdObject, "SoundVolume");
			optiondata.SoundVolumeMax = Utility.GetInt(jdObject, "SoundVolumeMax");
			optiondata.SoundVolumeMin = Utility.GetInt(jdObject, "SoundVolumeMin");
			optiondata.MusicVolume = Utility.GetInt(jdObject, "MusicVolume");
			optiondata.MusicVolumeMax = Utility.GetInt(jdObject, "MusicVolumeMax");
			optiondata.MusicVolumeMin = Utility.GetInt(jdObject, "MusicVolumeMin");

			optiondata.HorizontalSensitivity = Utility.GetInt(jdObject, "HorizontalSensitivity");
			optiondata.HorizontalSensitivity = Mathf.Clamp(optiondata.HorizontalSensitivity , 1 , 5);		//1~5 사이값으로 클램핑 , 설정값 에러 방지
			optiondata.VerticalSensitivity = Utility.GetInt(jdObject, "VerticalSensitivity");
			optiondata.VerticalSensitivity = Mathf.Clamp(optiondata.VerticalSensitivity, 1, 5);

			optiondata.ControlType = Utility.GetInt(jdObject, "ControlType");
			optiondata.Inverse = Utility.GetInt(jdObject, "Inverse");
			optiondata.Vibrate = Utility.GetInt(jdObject, "Vibrate");
			optiondata.Resolution = Utility.GetInt(jdObject, "Resolution");
			optiondata.LanguageIndex = Utility.GetInt(jdObject, "LanguageIndex");
		}

		//리소스 폴더와 다른 곳에서 불러올 경우 경로 로드방식이 다르기때문에
		//여기서 조건문을 통해 어디에서 데이터를 불러올지 분리
		private void LoadJson(string strFileName,bool resource)
		{
			TextAsset jsonFile = null;
			//시작 화면에서 JSon 파일 불러오기
			if(resource)
			{
				// The name is prefixed with StartUp/, so the file must sit in that Resources
				// subfolder.
				jsonFile = Resources.Load<TextAsset>("StartUp/" + strFileName);
			}
			//리소스 폴더에서 JSon 파일 불러오기
			else
			{
				jsonFile = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
			}

			if (jsonFile != null)
			{
				try
				{
					ParseData(jsonFile.text, ref _OrgData);
					// The defaults are copied first so that a missing or unreadable save file
					// still leaves usable values in _SaveData.
					_SaveData = _OrgData.Clone();
				}
				catch (Exception e)
				{
					Debug.LogError("OptionDataTable Exception caught: " + e.Message);
				}
			}
			//저장 옵션
			string pfadJsonFile = Utility.PathForDocumentsFile(strResourceName);
			//경로 체크 해서 해당 경로에 파일이 있는지 체크
			if (File.Exists(pfadJsonFile))
			{
				//파일스트림 속성에서 FileAccess -> File 의 내용을 읽을지 쓸지 정한다
				using (FileStream file = new FileStream(pfadJsonFile, FileMode.Open, FileAccess.Read))
				{
					// The file is read line by line and then joined without separators, which
					// still parses because JSON does not rely on newlines.
					using(StreamReader sr = new StreamReader(file))
					{
						//라인 가져옴
						int FileMaxLine = File.ReadAllLines(pfadJsonFile).Length;
						//파일 라인만큼 배열 생성
						Readfile = new string[File.ReadAllLines(pfadJsonFile).Length];
						string line;
						int iLineCnt = 0;
						//파일의 처음부터 끝까지 라인별로 읽어들임, 데이터의 라인과 파일의 라인이 다를 수 있으므로 파일의 라인을 기준으로 읽음
						//Readline에서 끝을 읽을때 null을 반환함으로 || iLineCnt != FileMaxLine는 서로 다른 데이터값일 경우를 위한 예외처리
						while ((line = sr.ReadLine()) != null || iLineCnt != FileMaxLine)
						{
							Readfile[iLineCnt] = line;
							++iLineCnt;
						}
						sr.Close();
					}
					file.Close();
				}
				//Json 파일에 데이터 값 초기화를 위해 사용
				StringBuilder strFile = new StringBuilder();
				for (int i = 0; i < Readfile.Length; i++)
				{
					//Readfile 배열에 있는 값들을 json형태로 만들어 어떤형태인지 체크
					strFile.Append(Readfile[i]);

				}
				try
				{
					//가져온 Json을 통해 데이터들을 저장함
					ParseData(strFile.ToString(), ref _SaveData);
				}
				catch (Exception e)
				{
					Debug.LogError("Option Exception caught: " + e.Message);
				}
				
			}
			else
			{
				//경로에  저장된 파일이 없다 = 처음에 셋팅된다는 의미
				_firstOptionData = true;
			}

			//Json 데이터 저장
			SaveJSon();
		}

     	//Json 파일 최종 저장
		public void SaveJSon()
		{
			// Overwrites the whole save file with pretty-printed _SaveData.
			string pfadJsonFile = Utility.PathForDocumentsFile(strResourceName);
			TextWriter tw = new StreamWriter(pfadJsonFile);

			JsonWriter w = new JsonWriter();
			w.PrettyPrint = true;
			JsonMapper.ToJson(_SaveData, w);

			tw.Write(w.ToString());
			tw.Close();
		}

		public OptionDataElem Data
		{
			get
			{
				return _SaveData;
			}
		}
	}
}
