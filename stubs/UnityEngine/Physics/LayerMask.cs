// Stand-in for Unity's engine (UnityEngine): LayerMask and the project's layer table.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers (0 Default, 1 TransparentFX, 2 Ignore Raycast, 4 Water, 5 UI); the project's own
        // layers are not here (they live in its settings), so the names src asks NameToLayer for are given the
        // numbers from 8 on, in order of first appearance in src (files in path order): 8 Terrain, 9 WS UI,
        // 10 WS UI CORVED, 11 UI LOADING, 12 UI Raycast, 13 Boundary, 14 Player, 15 VR UI Radar, 16 VR UI Weapon,
        // 17 VR UI HUD, 18 DamageSphere, 19 Static, 20 EditorSpecific, 21 MissionArea, 22 UnitAlly, 23 UnitEnemy,
        // 24 Trigger, 25 SpecialItem, 26 AntiCollision, 27 VR UI Mission, 28 UI SystemMsg.
        static readonly string[] Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Terrain", "WS UI", "WS UI CORVED", "UI LOADING", "UI Raycast", "Boundary", "Player", "VR UI Radar",
            "VR UI Weapon", "VR UI HUD", "DamageSphere", "Static", "EditorSpecific", "MissionArea", "UnitAlly", "UnitEnemy",
            "Trigger", "SpecialItem", "AntiCollision", "VR UI Mission", "UI SystemMsg", "", "", "",
        };

        int _mask;

        public int value { get { return _mask; } set { _mask = value; } }

        public static implicit operator int(LayerMask mask) => mask._mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { _mask = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < Names.Length; i++)
            {
                if (Names[i] == layerName) return i;
            }
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < Names.Length ? Names[layer] : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
