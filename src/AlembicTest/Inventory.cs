/*
 * Holds one player's grid of items and runs its game each frame. UpdateController moves a cursor
 * and starts swaps, and Update advances the items, clears matched potion sets with combo scoring
 * and tracks death; Draw renders the grid, items and overlays. Rows with an index below
 * noOfVirtualRows are staging rows placed above the visible grid by convertCoords. The
 * lockedMoving flag is set when a swap starts and is cleared only once every item reports stable;
 * while set, it blocks both further swaps and match detection. After a set number of swaps, new
 * items are dropped into the gaps.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;

namespace AlembicTest {
    class Inventory {
        public int noOfRows { get {
            return InventoryMatrix.NO_OF_ROWS;
        } }
        /// <summary>
        /// Rows with an index below this are staging rows, drawn at negative y relative to offset.
        /// </summary>
        public int noOfVirtualRows { get {
            return InventoryMatrix.NO_OF_VIRTUAL_ROWS;
            } }
        public int noOfColumns { get {
            return InventoryMatrix.NO_OF_COLUMNS;
            } }
        private InventoryMatrix matrix;
        PlayerIndex playerIndex;
        /// <summary>
        /// Cursor cell, with X as the column and Y as the row; selectedIndex2 is the neighbour it
        /// swaps with.
        /// </summary>
        Vector2 selectedIndex;
        Vector2 selectedIndex2;
        /// <summary>
        /// moveDelay drops by DELTA_T on each UpdateController call, not by elapsed time. A move
        /// reloads it to 100, and it must go below zero, so the cursor steps at most once every six
        /// calls.
        /// </summary>
        private static int MOVE_DELAY_TIME = 100;
        public Vector2 offset;
        /// <summary>
        /// After a swap, no new swap starts until mixDelay, counted down in elapsed game time, is
        /// negative.
        /// </summary>
        private static int MIX_DELAY_TIME_MS = 500;
        private TimeSpan mixDelay = TimeSpan.Zero;
        private int moveDelay = MOVE_DELAY_TIME;
        private static int DELTA_T = 20;
        public Dictionary<string, MySpriteMap> spriteDict {
            get {
                return _spriteDict;
            }
        }
        public Dictionary<string, SpriteFont> fontDict {
            get {
                return _fontDict;
            }
        }
        public int width {
            get {
                // Neighbouring squares share a one-pixel border, so each cell adds sprite_width −
                // 1 plus one closing pixel: 16-pixel squares over 6 columns give 15 × 6 + 1 = 91.
                return (spriteDict["square"].sprite_width-1)*noOfColumns+1;
            }
        }
        public int height {
            get {
                // The height spans noOfVirtualRows rows, the same count overlayMatrixWithGray uses
                // for its rectangle.
                return (spriteDict["square"].sprite_height-1)*noOfVirtualRows+1;
            }
        }
        IControlDevice controlDevice;
        public ItemCombiner combiner;
        public static int NO_OF_MOVES_BEFORE_DROP=4;
        /// <summary>
        /// Counts swaps down to the next drop of new items.
        /// </summary>
        private int movesLeft = NO_OF_MOVES_BEFORE_DROP;
        private TimeSpan comboTime = TimeSpan.Zero;
        public CoinCollector coinCollector;
        private Dictionary<string, MySpriteMap> _spriteDict;
        private Dictionary<string, SpriteFont> _fontDict;
        public List<DisappearingText> disappearingTexts = new List<DisappearingText>();
        public List<AnimatedSprite> auxAnimations = new List<AnimatedSprite>();
        public int currentCombo = 1;
        /// <summary>
        /// Clears that happen within this many milliseconds of the previous clear keep raising the
        /// combo.
        /// </summary>
        private int COMBO_DELTA_T_MS = DisappearingBehavior.TIME_UNTIL_DISAPPEAR_MS+500;
        Random random;
        FlashingRows flashingRows;
        /// <summary>
        /// Game time of the last clear; another set may clear only ADJOINING_TIME_DELAY_MS later.
        /// </summary>
        TimeSpan lastAdjoiningTime = new TimeSpan(0);
        int ADJOINING_TIME_DELAY_MS=100;
        public bool hasDied = false;
        private static int SWITCH_SCREEN_DELAY_MS = 3000;
        private MovesLeftAnimation movesLeftAnimation;
        public bool timeToSwitchScreen = false;
        TimeSpan switchScreenTime = TimeSpan.Zero;
        public Dictionary<string, SoundEffect> soundDict;
        ItemEmitter dropEmitter;
        private static int MAX_ITEMS_DROPPED=100;
        private static int MIN_ITEMS_DROPPED=11;
        /// <summary>
        /// Set when a swap starts and cleared in Update once all items are stable.
        /// </summary>
        bool lockedMoving = false;
        /// <summary>
        /// selectButtonDown colours the selection box. selectButtonReleased makes the first frame
        /// of a press only select, so a swap needs the button still held on a later frame.
        /// </summary>
        bool selectButtonDown = false;
        bool selectButtonReleased = true;
        public MultiplayerStats stat;
        public Inventory(
            IControlDevice controlDevice, 
            List<MyOverlayComponent> overlay,
            PlayerIndex playerIndex,
            Dictionary<string, MySpriteMap> SpriteDict, 
            Dictionary<string, SpriteFont> FontDict, 
            Dictionary<string, SoundEffect> SoundDict,
            Vector2 offset,
            CoinCollector coinCollector,
            ItemEmitter dropEmitter,
            bool enableMiracle,
            bool enableBomb,
            MultiplayerStats stat) {
            this.playerIndex = playerIndex;
            this.offset = offset;
            this.coinCollector = coinCollector;
            this._spriteDict = SpriteDict;
            this._fontDict = FontDict;
            this.soundDict = SoundDict;
            this.controlDevice = controlDevice;
            this.dropEmitter = dropEmitter;
            this.stat=stat;
            this.matrix=new InventoryMatrix(this);
            this.random=new System.Random(2);
            combiner = new ItemCombiner(this, new System.Random(),
                enableMiracle,
                enableBomb);
            flashingRows = new FlashingRows(this, noOfVirtualRows, noOfVirtualRows+1);
            // The cursor starts in column 3 of the bottom row.
            selectedIndex = new Vector2(3,noOfRows-1);
            lockedMoving = false;
            
            // The moves-left walker has its blue pixels turned into the player's colour and its
            // red pixels into orange, and the item sheet is greyed the same way.
            MySpriteMap guyset = spriteDict["shadax"].Clone();
            ColorTools.MapColor(guyset, Color.Blue, ColorTools.GetColorForPlayer(AlembicGame.playerIndexes[controlDevice.playerIndex]));
            ColorTools.MapColor(guyset, Color.Red, Color.Orange);
            MySpriteMap itemsCopy = spriteDict["items"].Clone();
            ColorTools.MapColor(itemsCopy, Color.Blue, Color.DarkGray);
            ColorTools.MapColor(itemsCopy, Color.Red, Color.Gray);
            movesLeftAnimation = new MovesLeftAnimation(guyset,
                itemsCopy,
                convertCoords(new Vector2(noOfColumns, noOfVirtualRows)));
            movesLeftAnimation.state = MovesLeftAnimation.MovesLeftState.WALKING;
            overlay.Add(movesLeftAnimation);
        }
        internal void AddItemToMatrix(InventoryItem item, Vector2 position)
        {
            matrix.AddItemAt(item, position);
        }
        
        public void AddItem(InventoryItem item, Vector2 position) {
            AddItemToMatrix(item, position);
        }
        
        public InventoryItem GetItemAt(Vector2 position) {
            return matrix.GetItemAt(position);
        }
        
        public Vector2 convertCoords(Vector2 selectedIndex) {
            // Both axes step by square size minus one, and rows are shifted so that row
            // noOfVirtualRows sits at offset.Y. With 16-pixel squares, column 2 of row
            // noOfVirtualRows + 1 lands at (offset.X + 30, offset.Y + 15).
            return new Vector2(
                offset.X+selectedIndex.X*(spriteDict["square"].sprite_width-1),
                offset.Y+(selectedIndex.Y-noOfVirtualRows)*(spriteDict["square"].sprite_height-1));
        }
        
        /// <summary>
        /// Backgrounds come first, then items, cursor, effects and texts; the death wash comes last
        /// so it covers all of them.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch) {
            flashingRows.Draw(spriteBatch);
            drawGrid(spriteBatch);
            drawItems(spriteBatch);
            drawSelectionBox(spriteBatch);
            drawAuxAnimations(spriteBatch);
            drawTexts(spriteBatch);
            
            if (hasDied) {
                // The loss is recorded into stat each time a dead board is drawn.
                stat.win = false;
                overlayMatrixWithGray(spriteBatch);
            }
        }
        private void overlayMatrixWithGray(SpriteBatch spriteBatch) {
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            MySpriteMap tmpSprite = spriteDict["square"];
            // The square sheet's second frame row is stretched over the whole grid and drawn at
            // half-alpha gray.
            spriteBatch.Draw(tmpSprite.texture2D, new Rectangle(
                (int)offset.X,
                (int)offset.Y,
                (tmpSprite.sprite_width-1)*(noOfColumns-0)+1,
                (tmpSprite.sprite_height-1)*(noOfVirtualRows-0)+1),
                new Rectangle(0, tmpSprite.sprite_height, tmpSprite.sprite_width,
                    tmpSprite.sprite_height),
                Color.Gray*0.5f);
            spriteBatch.End();
        }
        private void drawAuxAnimations(SpriteBatch spriteBatch) {
            foreach (AnimatedSprite line in auxAnimations) {
                line.Draw(spriteBatch);
            }
        }
        private void drawTexts(SpriteBatch spriteBatch) {
            foreach (DisappearingText line in disappearingTexts) {
                line.Draw(spriteBatch);
            }
        }
        private void drawItems(SpriteBatch spriteBatch) {
                // Every cell is drawn, staging rows included, from bottom-right to top-left.
                for (int i = noOfRows - 1; i >=0 ; i--) {
                    for (int j = noOfColumns - 1 ; j >= 0; j--) {
                        GetItemAt(new Vector2(j, i)).Draw(spriteBatch);
                    }
                }
        }
        private void drawSquareAt(SpriteBatch spriteBatch, Vector2 position, Color color, bool filled) {
                // When filled is false the source rectangle is one full frame; when it is true the
                // source width is zero.
                int i = filled?0:1;
                Vector2 pos = convertCoords(position);
                MySpriteMap tmpSprite = spriteDict["square"];
                spriteBatch.Begin(SpriteSortMode.BackToFront,
                        BlendState.NonPremultiplied);
                spriteBatch.Draw(tmpSprite.texture2D, new Rectangle(
                    (int) (pos.X),
                    (int) (pos.Y),
                    tmpSprite.sprite_width,
                    tmpSprite.sprite_height),
                    new Rectangle(0, 0, i * tmpSprite.sprite_width,
                        tmpSprite.sprite_height),
                    color);
                spriteBatch.End();
        }
        private void drawSelectionBox(SpriteBatch spriteBatch) {
            MySpriteMap tmpSprite = spriteDict["square"];
            Vector2 selectedPosition = convertCoords(selectedIndex);
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
            // The box is one pixel larger on each side so it frames the cell's outline; it is
            // white while select is held and yellow otherwise.
            spriteBatch.Draw(tmpSprite.texture2D, new Rectangle(
                        (int) (selectedPosition.X - 1),
                        (int) (selectedPosition.Y - 1),
                        tmpSprite.sprite_width + 2,
                        tmpSprite.sprite_height + 2),
                        new Rectangle(0, 0, tmpSprite.sprite_width, tmpSprite.sprite_height),
                        selectButtonDown?Color.White:Color.Yellow);
            spriteBatch.End();
        }
        private void drawGrid(SpriteBatch spriteBatch) {
            overlayMatrixWithGray(spriteBatch);
                // Outlines are drawn only for visible rows; staging rows get just the gray wash.
                for (int i = noOfRows-1; i >= noOfVirtualRows; i--) {
                    for (int j = noOfColumns-1; j >= 0; j--) {
                        drawSquareAt(spriteBatch, new Vector2(j, i), Color.LightGray, false);
                    }
                }
        }
        /// <summary>
        /// Order matters here: items move before the death check, and matching runs only while
        /// unlocked and alive. The combo timer and warning flash follow, and the unlock comes last,
        /// so a swap stays locked until every item has settled.
        /// </summary>
        internal void Update(GameTime gameTime)
        {
            if (!hasDied)
            {
                flashingRows.Update(gameTime);
            }
            updateItems(gameTime);
            // A settled item in the lowest staging row means the stack has overflowed the visible
            // grid.
            if (matrix.nonFallingItemsInRow(noOfVirtualRows-1))
            {
                hasDied = true;
                if (movesLeftAnimation.state == MovesLeftAnimation.MovesLeftState.WALKING)
                {
                    movesLeftAnimation.state = MovesLeftAnimation.MovesLeftState.DYING;
                }
            }
            updateAuxAnimations(gameTime);
            updateTexts(gameTime);
            if (!lockedMoving && !hasDied)
            {
                findDisappearingItems(gameTime);
            }
            // Each clear reloads comboTime, so the combo resets to 1 only after a full window
            // passes with no clear.
            if (comboTime.CompareTo(TimeSpan.Zero) < 0)
            {
                currentCombo = 1;
            }
            else
            {
                comboTime -= gameTime.ElapsedGameTime;
            }
            // Flashing starts while a settled item sits in the second visible row and stops once
            // none does.
            if (matrix.nonFallingItemsInRow(noOfVirtualRows + 1))
            {
                if (!flashingRows.isFlashing())
                {
                    flashingRows.StartFlashing();
                }
            }
            else
            {
                flashingRows.StopFlashing();
            }
            if (ItemsAreStable()) {
                lockedMoving = false;
                if (hasDied) {
                    // switchScreenTime grows only on frames where everything is stable, so the
                    // 3000 ms delay counts settled time only.
                    if (switchScreenTime > new TimeSpan(0,0,0,0,SWITCH_SCREEN_DELAY_MS)) {
                        timeToSwitchScreen = true;
                    }
                    else {
                        switchScreenTime+=gameTime.ElapsedGameTime;
                    }
                }
            }
        }
        private bool ItemsAreStable() {
            for (int i = noOfRows - 1; i >= 0; i--) {
                for (int j = noOfColumns - 1; j >= 0; j--) {
                    InventoryItem item = GetItemAt(new Vector2(j, i));
                    // Returns false at the first unstable cell found.
                    if (! item.updateBehavior.IsStable()) {
                        return false;
                    }
                }
            }
            return true;
        }
        private bool PotionsAreStable()
        {
            for (int i = noOfRows - 1; i >= 0; i--)
            {
                for (int j = noOfColumns - 1; j >= 0; j--)
                {
                    InventoryItem item = GetItemAt(new Vector2(j, i));
                    // Only potions count here, so other items still moving do not hold back
                    // matching.
                    if (item is Potion && !item.updateBehavior.IsStable())
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        private void updateAuxAnimations(GameTime gameTime) {
            // Trashed entries are removed before the update, so an entry trashed during an update
            // is dropped on the next call.
            auxAnimations.RemoveAll(delegate(AnimatedSprite item) { return item.isTrashed; });  
            foreach (AnimatedSprite auxAnimation in auxAnimations) {
                auxAnimation.Update(gameTime);
            }
        }
        private void updateTexts(GameTime gameTime) {
            disappearingTexts.RemoveAll(delegate(DisappearingText item) { return item.isTrashed; });
            foreach (DisappearingText auxAnimation in disappearingTexts) {
                auxAnimation.Update(gameTime);
            }
        }
        private void findDisappearingItems(GameTime gameTime) {
            List<List<Potion>> foundTeams = matrix.findAllAdjoiningSets();
            if (PotionsAreStable()) {
                foreach (List<Potion> team in foundTeams) {
                    int totalMultiplier = 0;
                        
                    // A set clears only if it has at least the first potion's setSize members and
                    // the delay has passed. Because lastAdjoiningTime is set to the current time
                    // inside the loop, at most one set clears per call.
                    if (team.Count>=team[0].setSize &&
                        gameTime.TotalGameTime-lastAdjoiningTime >
                            new TimeSpan(0, 0, 0, 0, ADJOINING_TIME_DELAY_MS)) {
                        foreach (Potion item in team) {
                            List<InventoryItem> adjoiningItems = matrix.getAllOrthoAdjacent(item.position);
                            foreach (InventoryItem otherItem in adjoiningItems) {
                                // Bombs orthogonally next to any potion in the set are cleared
                                // too, each adding a combo step. The DisappearingBehavior check
                                // stops a bomb that touches several potions from being counted
                                // twice.
                                if (otherItem is BombPotion && !(otherItem.updateBehavior is DisappearingBehavior)) {
                                    otherItem.updateBehavior = new DisappearingBehavior(gameTime, currentCombo);
                                    currentCombo++;
                                    disappearingTexts.Insert(0, new DisappearingText("+1combo",
                                        convertCoords(otherItem.position)-new Vector2(20,0),
                                        fontDict["smalltext"],
                                        Color.Yellow, soundDict["sellbomb"], 0));
                                    stat.bombsSold++;
                                }
                            }
                        }
                        foreach (Potion item in team) {
                            // Every potion in the set gets the same combo level, so
                            // totalMultiplier is the set size times currentCombo: 4 potions at
                            // combo 3 give 12.
                            item.updateBehavior = new DisappearingBehavior(gameTime, currentCombo);
                            lastAdjoiningTime = gameTime.TotalGameTime;
                            totalMultiplier += currentCombo;
                        }
                        if (currentCombo>1) {
                            stat.maxCombo = Math.Max(stat.maxCombo, currentCombo);
                            disappearingTexts.Add(new DisappearingText("x"+currentCombo,
                                convertCoords(team[0].position), fontDict["combofont"],
                                team[0].color*2, soundDict["combo"],
                                (float) (Math.Min((float)currentCombo/10 - 1, 1))));
                        }
                        // The next clear within the combo window scores one level higher.
                        currentCombo++;
                        stat.biggestSell = Math.Max(totalMultiplier,stat.biggestSell);
                        comboTime=new TimeSpan(0,0,0,0,COMBO_DELTA_T_MS);
                    }
                }
            }
        }
        private void updateItems(GameTime gameTime) {
            // The coin collector is updated first, then every cell, staging rows included.
            coinCollector.Update(gameTime);
            for (int i = noOfRows - 1; i >= 0; i--) {
                for (int j = noOfColumns - 1; j >= 0; j--) {
                    InventoryItem item = GetItemAt(new Vector2(j, i));
                    item.Update(gameTime);
                }
            }
        }
        /// <summary>
        /// With select up, the directions move the cursor. The first frame of a select press only
        /// marks the selection. Holding select on later frames while pressing a direction swaps the
        /// selected item with that neighbour.
        /// </summary>
        public void UpdateController(GameTime gameTime) {
            
            if (controlDevice.IsSelectButtonUp()) {
                selectButtonDown = false;
                selectButtonReleased = true;
                if (moveDelay<0) {
                    if (controlDevice.IsRightButtonDown()) {
                        // Right wins over left and down over up, but one horizontal and one
                        // vertical step can happen in the same call.
                        selectedIndex.X = Math.Min(selectedIndex.X+1, noOfColumns-1);
                        moveDelay = MOVE_DELAY_TIME;
                    }
                    else if (controlDevice.IsLeftButtonDown()) {
                        selectedIndex.X = Math.Max(selectedIndex.X-1, 0);
                        moveDelay = MOVE_DELAY_TIME;
                    }
                    if (controlDevice.IsDownButtonDown()) {
                        selectedIndex.Y = Math.Min(noOfRows-1, selectedIndex.Y+1);
                        moveDelay = MOVE_DELAY_TIME;
                    }
                    else if (controlDevice.IsUpButtonDown() && isSomethingAbove((int)selectedIndex.Y)) {
                        if (selectedIndex.Y > noOfVirtualRows) {
                            selectedIndex.Y = selectedIndex.Y-1;
                        }
                        moveDelay = MOVE_DELAY_TIME;
                    }
                }
            }
            else if (controlDevice.IsSelectButtonDown()){
                {
                    if (selectButtonReleased)
                    {
                        selectButtonReleased = false;
                        AlembicGame.Log("selected "+GetItemAt(selectedIndex).ToString());
                        selectButtonDown = true;
                    }
                    else if (!lockedMoving && mixDelay< TimeSpan.Zero)
                    {
                        if (controlDevice.IsRightButtonDown() ||
                            controlDevice.IsLeftButtonDown() ||
                            controlDevice.IsDownButtonDown() ||
                            controlDevice.IsUpButtonDown())
                        {
                            // The target is one step in the first pressed direction, clamped to
                            // the grid. At an edge the target equals the source, which the
                            // equality check below rejects.
                            selectedIndex2 = new Vector2(selectedIndex.X, selectedIndex.Y);
                            if (controlDevice.IsRightButtonDown())
                            {
                                selectedIndex2.X = Math.Min(selectedIndex.X + 1, noOfColumns - 1);
                            }
                            else if (controlDevice.IsLeftButtonDown())
                            {
                                selectedIndex2.X = Math.Max(selectedIndex.X - 1, 0);
                            }
                            else if (controlDevice.IsDownButtonDown())
                            {
                                selectedIndex2.Y = Math.Min(noOfRows - 1, selectedIndex.Y + 1);
                            }
                            else if (controlDevice.IsUpButtonDown())
                            {
                                // Swaps cannot reach staging rows.
                                selectedIndex2.Y = Math.Max(noOfVirtualRows, selectedIndex.Y - 1);
                            }
                            InventoryItem item1 = GetItemAt(selectedIndex2);
                            InventoryItem item2 = GetItemAt(selectedIndex);
                            // item2 is the selected item and moves into item1's cell.
                            if (item2.canMoveInto(item1) &&
                                item2.updateBehavior.canMove() &&
                                item1.updateBehavior.canBeMovedInto() &&
                                !selectedIndex.Equals(selectedIndex2))
                            {
                                AlembicGame.Log("initiating move " + GetItemAt(selectedIndex).ToString() + " to " + GetItemAt(selectedIndex2).ToString());
                                lockMoving();

                                // The moving item keeps its old behaviour inside MoveBehavior, and
                                // the target is locked; lockMoving holds off further swaps and
                                // matching until Update sees all items stable.
                                item2.updateBehavior = new MoveBehavior(selectedIndex2, selectedIndex, item2.updateBehavior);
                                AlembicGame.Log("setting the behavior of " + item1.ToString() + " to locked behavior");
                                item1.updateBehavior = new LockedBehavior(item1.updateBehavior);
                                mixDelay = new TimeSpan(0, 0, 0, 0, MIX_DELAY_TIME_MS);
                                // Each swap counts down movesLeft. At one left the walker jumps;
                                // at zero the counter reloads and items drop.
                                movesLeft--;
                                if (movesLeft == 0) {
                                    movesLeft = NO_OF_MOVES_BEFORE_DROP;
                                    movesLeftAnimation.state = MovesLeftAnimation.MovesLeftState.DETONATE;
                                    // This is the empty fraction of the visible cells. With 60
                                    // cells and 45 filled it is 0.25, so 0.25 × 89 = 22.25 becomes
                                    // 22 items; a full board gives 0, raised to 11.
                                    double percentToDelta = 1 - (double)matrix.NoOfItemsInReal() / (double)((noOfRows - noOfVirtualRows) * noOfColumns);
                                    DropNewItems((int)Math.Max(percentToDelta * (MAX_ITEMS_DROPPED - MIN_ITEMS_DROPPED), MIN_ITEMS_DROPPED), dropEmitter, true);
                                }
                                    else if (movesLeft==1)
                                {
                                        movesLeftAnimation.state = MovesLeftAnimation.MovesLeftState.JUMPING;
                                }
                            }
                        }
                    }
                }
            }
            // mixDelay drops by elapsed game time, while moveDelay drops by the fixed DELTA_T on
            // every call.
            mixDelay = mixDelay - gameTime.ElapsedGameTime;
            moveDelay-=DELTA_T;
        }
        private bool isSomethingAbove(int row) {
            for (int x = 0; x < noOfColumns; x++) {
                // Checks the row just above the given row.
                if (!(GetItemAt(new Vector2(x,row-1)) is BlankItem)) {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// First pass: scans from the bottom row upward and left to right, filling the first count
        /// blank cells with new items and noting the topmost row used. Each new item is then moved
        /// upward by the same amount and its old cell reset to blank. From the top, the shift is
        /// minRow, so the topmost new row lands at row 0. Otherwise the topmost row lands at
        /// noOfVirtualRows − 4.
        /// </summary>
        internal void FillGapsWithItems(int count, ItemEmitter emitter, bool fromtop) {
            int filledItemsCount = 0;
            int minRow=noOfRows-1;
            int maxRow = 0;
            List<InventoryItem> newItemsList = new List<InventoryItem>();
            for (int i = noOfRows-1; i >=0 && filledItemsCount<count;  i--) {
                for (int j = 0; j < noOfColumns && filledItemsCount<count; j++) {
                    if (GetItemAt(new Vector2(j,i)) is BlankItem) {
                        InventoryItem item = emitter.CreateItem(j,i, this);
                        AddItem(item, new Vector2(j, i));
                        newItemsList.Add(item);
                        filledItemsCount++;
                        minRow = Math.Min(minRow, i);
                        maxRow = Math.Max(maxRow, i);
                    }
                }
            }
            int itemsLeftNotPlaced = 0;
            if (fromtop) {
                foreach (InventoryItem newItem in newItemsList) {
                    AddItem(new BlankItem(this, (int) newItem.position.X, (int) newItem.position.Y), newItem.position);
                    newItem.position -= new Vector2(0, minRow);
                    if (GetItemAt(newItem.position) is BlankItem) {
                        AddItem(newItem, newItem.position);
                    } else {
                        // A shifted item whose target cell is occupied is dropped and counted, and
                        // replaced below.
                        itemsLeftNotPlaced++;
                    }
                }
            }
            else {
                foreach (InventoryItem newItem in newItemsList) {
                    AddItem(new BlankItem(this, (int) newItem.position.X, (int) newItem.position.Y), newItem.position);
                    newItem.position -= new Vector2(0, minRow+4-noOfVirtualRows);
                    if (GetItemAt(newItem.position) is BlankItem) {
                        AddItem(newItem, newItem.position);
                    } else {
                        itemsLeftNotPlaced++;
                    }
                }
            }
            if (itemsLeftNotPlaced!=0) {
                Console.WriteLine("havnt placed all");
                // Items that could not be placed are made again from the emitter in blank cells,
                // scanning from row noOfVirtualRows − 3 upward.
                for (int i = noOfVirtualRows - 3; i >=0 && itemsLeftNotPlaced>0;  i--) {
                    for (int j = 0; j < noOfColumns && itemsLeftNotPlaced >0; j++) {
                        if (GetItemAt(new Vector2(j,i)) is BlankItem) {
                            InventoryItem item = emitter.CreateItem(j,i, this);
                            AddItem(item, new Vector2(j, i));
                            itemsLeftNotPlaced--;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills a fresh matrix with the matrix's own no-combo filler, then copies its rows from
        /// noOfVirtualRows + 2 down to the bottom into this grid. Each row moves up by
        /// noOfVirtualRows + 2, so the first copied row lands at row 0.
        /// </summary>
        internal void FillWithRandomNoCombos() {
            InventoryMatrix newMatrix = new InventoryMatrix(this);
            newMatrix.FillWithRandomNoCombos(dropEmitter, new RandomPotionOrStoneEmitter(spriteDict));
                for (int i = noOfRows-1; i > noOfVirtualRows+1;  i--) {
                for (int j = noOfColumns-1; j >= 0; j--) {
                    InventoryItem item = newMatrix.GetItemAt(new Vector2(j, i));
                    item.position = new Vector2(j, i-noOfVirtualRows-2);
                    AddItem(item, item.position);
                }
            }
        }
        
        void DropNewItems(int amount, ItemEmitter emitter, bool fromtop) {
            FillGapsWithItems(amount, emitter, fromtop);
        }
        internal void spawnCoins(int amount, Vector2 pos) {
            // Zero or negative amounts do nothing; otherwise a twinkle is placed on the cell, the
            // score rises and the collector gets the twinkle along with the coins.
            if (amount>0) {
                TwinkleAnimation glow = new TwinkleAnimation(spriteDict["twinkle"], offSetBySpriteDim(pos,spriteDict["twinkle"]), Color.White);
                auxAnimations.Add(glow);
                stat.totalScore+=amount;
                coinCollector.spawnCoins(amount, pos, glow);
            }
        }
        internal void AddExplosionAnimation(Vector2 pos) {
            soundDict["explosion"].Play(AlembicGame.SE_SOUND_LEVEL, 0,0);
            auxAnimations.Add(new Explosion(spriteDict["explosion"], offSetBySpriteDim(pos, spriteDict["explosion"]), Color.White));
        }
        internal void AddShatterAnimation(Vector2 pos) {
            auxAnimations.Add(new Shattering(spriteDict["shatter"], offSetBySpriteDim(pos, spriteDict["shatter"]), Color.White));
        }
        internal Vector2 offSetBySpriteDim(Vector2 pos, MySpriteMap sprite) {
            // Centres a sprite of another size on a grid square, using the floor of half the size
            // difference, and shifts it one pixel down: a 24-pixel sprite on a 16-pixel square
            // lands at (pos.X − 4, pos.Y − 3).
            return new Vector2(pos.X+(int) Math.Floor((float) (spriteDict["square"].sprite_width-sprite.sprite_width)/2), pos.Y+(int) Math.Floor((float) (spriteDict["square"].sprite_height-sprite.sprite_height)/2)+1);
        }
        public List<InventoryItem> GetAllAdjacent(Vector2 index) {
            return matrix.GetAllAdjacent(index);
        }

        internal List<InventoryItem> getAdjacentAndBigCross(Vector2 toIndex)
        {
            return matrix.GetAdjacentAndBigCross(toIndex);
        }
        /// <summary>
        /// Copies the map's visible rows into rows 0 and up, shifted up by noOfVirtualRows. Each
        /// item's invRef is pointed at this inventory.
        /// </summary>
        internal void setMap(InventoryMatrix map) {
            for (int i = noOfRows-1; i >noOfVirtualRows-1 ;  i--) {
                for (int j = noOfColumns-1; j >= 0; j--) {
                    InventoryItem item = map.GetItemAt(new Vector2(j,i));
                    item.position = new Vector2(j, i-noOfVirtualRows);
                    item.invRef = this;
                    AddItem(item, item.position);
                }
            }
        }

        internal void DropStones(int amount)
        {
            if (amount>0) {
                AlembicGame.Log("bought "+amount+" stones");
                // Stones are dropped with the non-top shift.
                DropNewItems(amount, new StoneEmitter(), false);
            }
        }
        public void unlockMoving() {
            lockedMoving = false;
        }
        public void lockMoving() {
            lockedMoving = true;
        }
    }
}
