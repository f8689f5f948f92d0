/*
 * Exposes player options as typed properties over the single option record in TableManager's
 * optiondataTable, converting between enum, bool and stored int forms. It also picks a display
 * resolution. Awake records the device screen size once, and DynamicResolution matches the height
 * against resolutionTable rows. SetResolutionByIndex applies the chosen height with the recorded
 * aspect ratio and then saves the option table through OnChangeOption.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{    
    public class OptionMgr : Singleton<OptionMgr>
    {
        public EInputType ControlType
        {
            // Stored as an int. Reading casts it back to EInputType with no range check, so any
            // stored number yields an enum value.
            get { return (EInputType)Singleton<TableManager>.instance.optiondataTable.Data.ControlType; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.ControlType = (int)value; }
    }

        public bool Vibrate
        {
            // Booleans are stored as 1 or 0, and any non-zero stored value reads as true.
            get { return Singleton<TableManager>.instance.optiondataTable.Data.Vibrate != 0; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.Vibrate = value ? 1 : 0; }
        }

        public bool Inverse
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.Inverse != 0; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.Inverse = value ? 1 : 0; }
        }

        public int MusicVolume
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.MusicVolume; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.MusicVolume = value; }
        }

        public int MusicVolumeMin
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.MusicVolumeMin; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.MusicVolumeMin = value; }
        }

        public int MusicVolumeMax
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.MusicVolumeMax; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.MusicVolumeMax = value; }
        }

        public int SoundVolume
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.SoundVolume; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.SoundVolume = value; }
        }

        public int SoundVolumeMin
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.SoundVolumeMin; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.SoundVolumeMin = value; }
        }

        public int SoundVolumeMax
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.SoundVolumeMax; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.SoundVolumeMax = value; }
        }

        public int VerticalSensitivity
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.VerticalSensitivity; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.VerticalSensitivity = value; }
        }

        public int HorizontalSensitivity
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.HorizontalSensitivity; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.HorizontalSensitivity = value; }
        }

        public int LanguageIndex
        {
            get { return Singleton<TableManager>.instance.optiondataTable.Data.LanguageIndex; }
            set { Singleton<TableManager>.instance.optiondataTable.Data.LanguageIndex = value; }
        }

        public string LanguageUIKey
        {
            get
            {
                // Indexes 2, 3 and 4 map to their own prefixes and every other index maps to
                // "ui_". For example, index 3 gives "uijpn_", and index 0 or 1 gives "ui_".
                if (Singleton<OptionMgr>.instance.LanguageIndex == 2)
                    return "uieng_";
                if (Singleton<OptionMgr>.instance.LanguageIndex == 3)
                    return "uijpn_";
                if (Singleton<OptionMgr>.instance.LanguageIndex == 4)
                    return "uicha_";

                return "ui_";
            }
        }

        public bool FirstOptionData
        {
            // Backed by a field on the table object itself rather than by its option record.
            get { return Singleton<TableManager>.instance.optiondataTable._firstOptionData; }
            set { Singleton<TableManager>.instance.optiondataTable._firstOptionData = value; }
        }

        /// <summary>
        /// Static, so the first capture survives across instances; a value of 0 means the size has
        /// not been captured yet.
        /// </summary>
        static int displayW = 0;
        static int displayH;

        protected void Awake()
        {
            // Only the first captured size is kept. After SetResolution changes Screen.width and
            // Screen.height, scaling still starts from the first recorded size.
            if (displayW == 0)
                displayW = Screen.width; /// 단말기(전체) 해상도 Width

            if (displayH == 0)
                displayH = Screen.height; /// 단말기(전체) 해상도 Height
        }

        public void DynamicResolution()
        {
            int setIndex = 0;
            List<ResolutionData> pResolutionDatas = Singleton<TableManager>.instance.resolutionTable.GetAllTable();

            for (int i = 0, iMax = pResolutionDatas.Count; i < iMax; i++)
            {
                // The lower bound is exclusive and the upper bound inclusive, and when ranges
                // overlap the last matching row wins. For example, displayH 1440 matches a row
                // with min 1080 and max 1440.
                if (pResolutionDatas[i].deviceResolutionMin < displayH && displayH <= pResolutionDatas[i].deviceResolutionMax)
                {
                        setIndex = pResolutionDatas[i].index;
                }
            }

            // 없으면 이상한 해상도 이므로.
            if( setIndex == 0 )
            {
                // Row index 0 doubles as "not found", so a row whose index is 0 can never be
                // chosen here.
                Debug.LogError("DynamicResolution - Error");
                return;
            }

            SetResolutionByIndex(setIndex);
        }

        public void SetResolutionByIndex(int index)
        {
            ResolutionData data = Singleton<TableManager>.instance.resolutionTable.GetData(index);
            // An unknown index leaves both the resolution and the saved options untouched.
            if (data == null)
                return;

            SetResolution(data.modifiedResolution);

            OnChangeOption();
        }

        /// <summary>
        /// Scales the width by h/displayH, multiplying before the integer division: a 2960x1440
        /// device at h 1080 gives 2960*1080/1440 = 2220. The result is always fullscreen. Needs
        /// displayH from Awake, because the division throws while it is still 0.
        /// </summary>
        void SetResolution(int h)
        {
            // 배율 유지(w / h = w' / h')
            Screen.SetResolution(((displayW * h / displayH)), h, true);
        }

        public void OnChangeOption()
        {
            // Writes the whole option table, so every property change made so far is saved
            // together.
            Singleton<TableManager>.instance.optiondataTable.SaveJSon();
        }
        
    }
}
