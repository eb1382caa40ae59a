/*
 * Per-player counters tied to a controller index. All counters start at zero, and a win flag
 * starts true.
 */
namespace AlembicTest
{
    class MultiplayerStats
    {
        public Microsoft.Xna.Framework.PlayerIndex playerindex;
        

        public int stonesbought;
        
        public int stonesreceived;

        public int totalScore;

        public int maxCombo;
        
        public int bombsSold;
        
        public int biggestSell;
        
        public int mixedNoSludge;
        
        public int mixed;
        
        public int shatteredByMoving;
        
        public int stonesShattered;
        
        public int sludgeShatterdByBomb;
        
        public int itemsShatteredByBomb;
        
        public int miraclesCreated;

        /// <summary>
        /// Starts true, so a player counts as the winner unless other code sets this to false.
        /// </summary>
        public bool win = true;
        

        public MultiplayerStats(Microsoft.Xna.Framework.PlayerIndex index)
        {
            playerindex = index;
           
        }
    }
}
