/*
 * Builds inventory matrices from fixed layout strings, one character per cell, through a lazily
 * created single instance. initialize must run before GetMap, because ItemFromChar reads
 * spriteDict and the random emitter that it sets up. GetMap picks a string by exact name, and
 * MakeMapFromString checks its length and walks it row by row. ItemFromChar then turns each
 * character into a potion, key, lock, stone, random item or blank. Names that are not listed throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace AlembicTest
{
    // I deal with loading maps
    class MapRegister
    {
        /// <summary>
        /// Cells are read left to right and then row by row; any character that ItemFromChar does
        /// not list, such as a space, becomes a blank item.
        /// </summary>
        static private string DEFAULT_MAP_STRING = 
            "BPXXXPBPBPYPBPBPBYBPBPBPYPBPBPBXBPBPBPYPBPBPBYBPBPBBYBBPYYYXYYYOOOXOOOYYYXYYYPBBYBBPBPBYBPBPBPYPBPBPBXBPBPBPYPBPBPBYBPBBBPYPBB              ";
        static private string GREENBLUE_MAP_STRING =
            "GBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGBGB              ";
        static private string RANDOM_MAP_STRING =
            "RORRGOBYORPOOYYGOOYRPPYYBBRYRPGRPBGBYRBBRRGGYGGBYRBOYGPYOOBGORBRYYBBRGYOPRYRBYBYORGGGRGBBYGORPRGYPOBRBGBYBPBPORGPRPPBYRYGGBBPR              ";
        static private string STAGE_1_STRING =
            "OPORROGYORPOOYYGOOYRPPYYBYRYRPGOGPGBYRBPRYGROGPBYRBOYGPYOOPPORBRYYBBRGBOPRYRBYBYORGOGRGBBYGORPRGYPOBRBGBYBPBPOGPPRPPBGRRYYYYGB              ";
        static private string STAGE_2_STRING =
            "GPOROPGYORPROYSGOOOBSPRYBYRPRPRORPRBYGSGYBGGRRRGGYRBYBRYROPPPORYBYBYBYBYBYBYBSGRORGSSRBBBRSOSRYRSOOSYSYSOBPRPRPBPRBPBRPRGYOYGR              ";
        static private string STAGE_3_STRING =
            "RGBBBGRYGYOYGOBGOROGBRRYOYRRPGYBYGPOGPYPGORBRMRBRYYRORYYPPYYYPPBBGBGBBBYBYBYBRGBYBGRYGYOYGOBGOROGBRRYOYRRPGYBYGPOGPYPGORGYOYGR              ";
        static private string STAGE_5_STRING =
            "BBGGGRRBMYYYMRYYGBGYYBRBRBRBYBYBYBYBPBRBPBGYGYGYGYYGBGYYBRBRBRBYBYBYBYBRORORBGYGYGYGYYGBGYYBRBRBRBYBYBYBYBRPRPRBGYGYGYGRRBGBRR              ";
        static private string STAGE_6_STRING =
            "BBOXGBRBOYYYRBOYGBRYOBRPRBRBYPRBYBGPRYRBGBRYGYGYGYYPGGYYBRBRBRBYBYBYBYBRORORBGYGYGYGYYGBGYYPPBYBOOOOYBYPPBRBYBRBGYGBGYGBOBPBOB              ";
        static private string STAGE_7_STRING =
            "OPORROGBPXPXGPPRPPBGRXYYBYRXRPGOGPGBYXBXRYYORPOOYYGROYRPGROGPBYRXOYGXYBOPRYRBYBYXRGOOOPPORBRYYBPRGGXGBBXGORPRGYPOBRBGBYRYYBYGB              ";
        static private string STAGE_8_STRING =
            "YYGBGYYBRBRBRBYBYBYBYBPBRBPBGYGYGYGBRBRBRBGYGYGYGYY!X!YYBRXXXRBYBXXXBYBB!X!RRORYYYGOBRPRPRBYYGBGYYGYGYGYGRRBGBRRYBGBGBYXRORORX              ";
        static private string STAGE_9_STRING =
            "RGBXBGRYGYXYGOPBYBYBPOGPRPGOPGYYYGPBGORGBPRXXRXXRYXRYRXYPXYGYXPBXGBGXBYXXXXXOBXYRYXBXXXBXXXXOXRXOXXGXYXGXXXXBXXXXOGXOGXXXXMXXX              ";
        static private string STAGE_10_STRING =
            "OPORKORBBYBBRYYORPOOYYGROYRPGROGPBYBPBPBGPRBOYGBYXXRPRYBLXBRGYOXXPPORBPPBRPGRBYYBYRBRPGOGPGRYYBPRGORPRGYPOBRBGBYRYYBYGBBRPRGYP              ";
        static private string STAGE_11_STRING =
            "ORPKGYPOBRKGBYYORKOOYPRPXBYRYGOXYRPRORXGOBPYYXBRYRPXLXBGYOPXYRBBYRBBRRRBOYGPYOOBGORBRYPBBRGGGYGGBYYXYORXGXLXBXLXBXBPOXGYGGBBPR              ";

        static private MapRegister instance = null;
        private Dictionary<string, MySpriteMap> spriteDict;
        private RandomPotionEmitter randomEmitter;

        private MapRegister() {
        }

        /// <summary>
        /// The instance is created on the first call, and every later call returns that same
        /// instance.
        /// </summary>
        public static MapRegister Instance() {
            if (instance == null)
            {
                instance = new MapRegister();
            }
            return instance;
        }

        /// <summary>
        /// Must run before GetMap; it also creates the emitter that fills '?' cells.
        /// </summary>
        public void initialize(Dictionary<string, MySpriteMap> spriteDict)
        {
            this.spriteDict = spriteDict;
            this.randomEmitter = new RandomPotionEmitter(spriteDict);
        }

        /** 
         * @param name the name of the map we seek.  Currently have made it up as
         *              I went along
         */
        internal InventoryMatrix GetMap(string mapName)
        {
            // The names are compared exactly and are case-sensitive. "stage4" returns the same
            // layout as "random".
            if (mapName == "default")
            {
                return MakeMapFromString(DEFAULT_MAP_STRING);
            }
            if (mapName == "greenblue")
            {
                return MakeMapFromString(GREENBLUE_MAP_STRING);
            }
            if (mapName == "random")
            {
                return MakeMapFromString(RANDOM_MAP_STRING);
            }
            if (mapName == "stage1")
            {
                return MakeMapFromString(STAGE_1_STRING);
            }
            if (mapName == "stage2")
            {
                return MakeMapFromString(STAGE_2_STRING);
            }
            if (mapName == "stage3")
            {
                return MakeMapFromString(STAGE_3_STRING);
            }
            if (mapName == "stage4")
            {
                return MakeMapFromString(RANDOM_MAP_STRING);
            }
            if (mapName == "stage5")
            {
                return MakeMapFromString(STAGE_5_STRING);
            }
            if (mapName == "stage6")
            {
                return MakeMapFromString(STAGE_6_STRING);
            }
            if (mapName == "stage7")
            {
                return MakeMapFromString(STAGE_7_STRING);
            }
            if (mapName == "stage8")
            {
                return MakeMapFromString(STAGE_8_STRING);
            }
            if (mapName == "stage9")
            {
                return MakeMapFromString(STAGE_9_STRING);
            }
            if (mapName == "stage10")
            {
                return MakeMapFromString(STAGE_10_STRING);
            }
            if (mapName == "stage11")
            {
                return MakeMapFromString(STAGE_11_STRING);
            }
            throw new NotImplementedException();
        }

        private InventoryMatrix MakeMapFromString(string mapString)
        {
            // The string must fill exactly NO_OF_VIRTUAL_ROWS rows of NO_OF_COLUMNS cells;
            // otherwise it throws before any item is created.
            if (mapString.Length != InventoryMatrix.NO_OF_VIRTUAL_ROWS * InventoryMatrix.NO_OF_COLUMNS)
              throw new ArgumentOutOfRangeException();
            InventoryMatrix im = new InventoryMatrix(null);
            // Row numbering starts at NO_OF_VIRTUAL_ROWS rather than zero, so the first character
            // goes to column 0 of that row.
            int yCurrent = InventoryMatrix.NO_OF_VIRTUAL_ROWS;
            int xCurrent = 0;
            foreach (char c in mapString)
            {
                // The same column and row go both to the item itself and to its slot in the
                // matrix.
                im.AddItemAt(ItemFromChar(c, xCurrent, yCurrent), new Vector2(xCurrent, yCurrent));
                xCurrent++;
                // Wraps at the end of each row; with 8 columns, for example, the ninth character
                // would go to column 0 of the next row.
                if (xCurrent == InventoryMatrix.NO_OF_COLUMNS)
                {
                    xCurrent = 0;
                    yCurrent++;
                }
            }
            return im;
        }

        private InventoryItem ItemFromChar(char c, int col, int row)
        {
            switch (c)
            {
                // R, B and Y make primary potions and G, P and O make secondary ones, all from the
                // "potions" sheet; K, L and X use the "items" sheet instead.
                case 'R':
                    return new PrimaryPotion(null, ItemCombiner.COLOR_RED, spriteDict["potions"], col, row);
                case 'B':
                    return new PrimaryPotion(null, ItemCombiner.COLOR_BLUE, spriteDict["potions"], col, row);
                case 'Y':
                    return new PrimaryPotion(null, ItemCombiner.COLOR_YELLOW, spriteDict["potions"], col, row);
                case 'G':
                    return new SecondaryPotion(null, ItemCombiner.COLOR_GREEN, spriteDict["potions"], col, row);
                case 'P':
                    return new SecondaryPotion(null, ItemCombiner.COLOR_PURPLE, spriteDict["potions"], col, row);
                case 'O':
                    return new SecondaryPotion(null, ItemCombiner.COLOR_ORANGE, spriteDict["potions"], col, row);
                case 'S':
                    return new SludgePotion(null, ItemCombiner.COLOR_SLUDGE, spriteDict["potions"], col, row);
                case 'M':
                    return new MiraclePotion(null, ItemCombiner.COLOR_MIRACLE, spriteDict["potions"], col, row);
                case '!':
                    return new BombPotion(null, ItemCombiner.COLOR_BOMB, spriteDict["potions"], col, row);
                case 'K':
                    return new Key(null, ItemCombiner.COLOR_KEY, spriteDict["items"], col, row);
                case 'L':
                    return new Lock(null, ItemCombiner.COLOR_LOCK, spriteDict["items"], col, row);
                case 'X':
                    return new Stone(null, ItemCombiner.COLOR_STONE, spriteDict["items"], col, row);
                // A '?' cell takes whatever item the random emitter produces for that position.
                case '?':
                    return randomEmitter.CreateItem(col, row, null);
                // Unlisted characters, spaces included, give a blank cell, so a stray character
                // never throws here.
                default:
                    return new BlankItem(null, col, row);
            }
        }

        /// <summary>
        /// Covers only the six primary and secondary colors and sludge. Items of any other color,
        /// such as keys, locks, stones, miracle or bomb potions, all map to '!'.
        /// </summary>
        private char CharFromItem(InventoryItem it)
        {
            if (it.color == ItemCombiner.COLOR_RED)
                return 'R';
            if (it.color == ItemCombiner.COLOR_BLUE)
                return 'B';
            if (it.color == ItemCombiner.COLOR_YELLOW)
                return 'Y';
            if (it.color == ItemCombiner.COLOR_GREEN)
                return 'G';
            if (it.color == ItemCombiner.COLOR_PURPLE)
                return 'P';
            if (it.color == ItemCombiner.COLOR_ORANGE)
                return 'O';
            if (it.color == ItemCombiner.COLOR_SLUDGE)
                return  'S';
            else return '!';
        }
    }
}
