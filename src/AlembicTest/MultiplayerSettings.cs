/*
 * Holds the multiplayer option lists and the selected index into each. Map display names and
 * register keys follow the same order as the map list, and each stone-cost label sits beside its
 * cost.
 */
namespace AlembicTest
{
    class MultiplayerSettings
    {

       public string[] mapNames = new string[]{"Happiness", "Workshop", "Chaos","Miracle","Shadax","Morbius"};
       public InventoryMatrix[] maps = new InventoryMatrix[] 
       { 
            MapRegister.Instance().GetMap("default"),
            MapRegister.Instance().GetMap("stage2"), 
           MapRegister.Instance().GetMap("random"),
           MapRegister.Instance().GetMap("stage3"),
           MapRegister.Instance().GetMap("stage4"),
           MapRegister.Instance().GetMap("stage5"),

       };
       public string[] realMapNames = new string[]{"default", "stage2", "random", "stage3", "stage4","stage5" };
       /// <summary>
       /// Index 2 selects "Chaos", which is the "random" map.
       /// </summary>
       public int currentMap = 2;



       public string[] stonecostsstrings = new string[] { "     5", "    10", "    25", "    50", "   100", "   250", "   500", "disable" };
       public int[] stonecosts = new int[]{5,10,25,50,100,250,500, 999999999};
       /// <summary>
       /// Index 2 selects a stone cost of 25.
       /// </summary>
       public int stoneCostCurrent = 2;
    }
}
