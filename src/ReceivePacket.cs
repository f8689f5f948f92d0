/*
 * Base for response handlers: GetCode names the command a subclass handles, and OnCommand
 * processes the parsed JSON for it. CommonJsonToData fills shared state from a data array; only
 * the User and Weapon types do anything.
 */
using LitJson;
using TELRATO;

namespace TELRATO
{
    public abstract class ReceivePacket
    {
        public abstract EPACKET GetCode();
        public abstract void OnCommand(int ret, JsonData jsonData);


        public virtual void CommonJsonToData(ELoadDataType type, JsonData Data)
        {
            switch (type)
            {
                case ELoadDataType.User:
                    {
                        // Each element creates dollar and gold money and replaces User.Data. With
                        // two elements, money is created twice per type and the second element's
                        // level and exp remain.
                        for (int i = 0, cnt = Data.Count; i < cnt; ++i)
                        {
                            UserElem Elem = new UserElem();

                            Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, Utility.GetInt(Data[i], "dollar"));
                            // Keys are case-sensitive and differ in style ("dollar" vs "Gold",
                            // "Level", "Exp"), so they must match the payload exactly.
                            Singleton<ItemManager>.instance.CreateMoney(EItemType.Gold, Utility.GetInt(Data[i], "Gold"));

                            Elem.level = Utility.GetInt(Data[i], "Level");
                            Elem.exp = Utility.GetInt(Data[i], "Exp");

                            Singleton<UserData>.instance.User.Data = Elem;
                        }
                    }
                    break;

                case ELoadDataType.Mission:
                    break;

                case ELoadDataType.Unit:
                    break;

                case ELoadDataType.Weapon:
                    {
                        if (Data == null) return;

                        for (int i = 0; i < Data.Count; i++)
                        {
                            long serial_number = Utility.GetLong(Data[i], "itemSN");
                            int itemIndex = Utility.GetInt(Data[i], "itemIndex");
                            int podGroupIndex = Utility.GetInt(Data[i], "PodGroupIndex");
                            int UnitIndex = Utility.GetInt(Data[i], "UnitIndex");

                            // Each weapon entry is created as an item and then also recorded in
                            // the inventory under the same serial number and unit index.
                            Singleton<ItemManager>.instance.CreateItem(EItemType.Weapon, 1, serial_number, UnitIndex, itemIndex, 0);
                            Singleton<InventoryManager>.instance.UpdateWeaponData(itemIndex, podGroupIndex, serial_number, UnitIndex);
                        }
                    }
                    break;

                case ELoadDataType.Module:
                    break;
            }
        }
    }
}
