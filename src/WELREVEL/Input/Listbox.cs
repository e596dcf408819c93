/*
 * Multi-column, scrollable list control with a title row, a VerticalScrollbar at its right edge,
 * keyboard, gamepad and mouse navigation, and optional sorting by column. Update takes
 * ScrollPosition from the scrollbar, handles sorting input or row input, then writes
 * ScrollPosition back to the scrollbar. Draw clamps ScrollPosition first, so every drawn row index
 * stays inside Items. HoverIndex is the highlighted row and Value the chosen row, both -1 for
 * none; Selection names a row only for the update in which the chosen row is chosen again. Holding
 * the Menu_Shift event enters OrderMode, where direction input sorts instead of moving the
 * highlight.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using WELREVEL.Graphics;

namespace WELREVEL.Input
{
    class Listbox : MenuControl
    {
        /// <summary>
        /// Rows; each ListItem is indexed by column number to get that cell's text.
        /// </summary>
        List<ListItem> Items = new List<ListItem>();
        public ListItem this[int index] { get { return Items[index]; } }

        public int ItemShowed;
        public int ItemHeight;
        /// <summary>
        /// ScrollPosition is the index of the item shown in the top row; it is kept within 0 to
        /// Count - ItemShowed.
        /// </summary>
        public int ScrollPosition; 

        public string[] ColumnTitles;
        /// <summary>
        /// Widths of every column except the last, which takes whatever remains of Width, so
        /// ColumnCount is one more than this array's length.
        /// </summary>
        public int[] ColumnWidths;
        public int TitleRowHeight;

        /// <summary>
        /// -1 means no row; Selection is reset to -1 at the start of each Update.
        /// </summary>
        public int HoverIndex = -1;
        public int Value = -1;
        public int Selection = -1;

        /// <summary>
        /// Number of updates a held up/down event must last before the highlight starts repeating
        /// every update.
        /// </summary>
        const int ButtonDownTime = 20;
        public int UpTimer;
        public int DownTimer;

        public VerticalScrollbar Scrollbar;
        public int Spacing = 2;
        public int ScrollSpeed = 3;

        public Texture2D ItemBackTexture;
        public Texture2D ItemHoverTexture;
        public Texture2D ItemSelectedTexture;
        public Texture2D TitleBackTexture;

        public bool AllowOrder;
        public bool AscOrder;
        public bool OrderMode;
        public bool IsOrdered;
        public int OrderColumn;

        public ListItem HoverItem { get { if (HoverIndex > -1 && HoverIndex < Count) return Items[HoverIndex]; else return null; } }
        public ListItem SelectedItem { get { if (Value > -1 && Value < Count) return Items[Value]; else return null; } }
        public int Count { get { return Items.Count; } }
        public int ColumnCount { get { return ColumnWidths.GetLength(0) + 1; } }

        public Listbox(SpriteFont font, int x, int y, int width, int itemShowed, int itemHeight, int[] columnWidths, Texture2D titleBackTexture, Texture2D listBackTexture, Texture2D itemBackTexture, Texture2D itemHoverTexture, Texture2D itemSelectedTexture)
        {
            ItemBackTexture = itemBackTexture;
            TitleBackTexture = titleBackTexture;
            ItemHoverTexture = itemHoverTexture;
            ItemSelectedTexture = itemSelectedTexture;

            Visible = true;
            TitleRowHeight = 20;
            // Height covers the title row plus the visible rows, e.g. 5 rows of 24 with the
            // 20-pixel title row gives 140.
            PositionSize = new Rectangle(x, y, width, itemShowed * itemHeight + TitleRowHeight);
            ItemShowed = itemShowed;
            ItemHeight = itemHeight;
            Font = font;
            ColumnWidths = columnWidths;
            ColumnTitles = new string[columnWidths.GetLength(0) + 1];
            LockUpDownTab = true;
            LockLeftRightTab = false;
            UpTab = -2;
            DownTab = -2;

            BackTexture = listBackTexture;
            BackColor = Color.White;

            // Bindings are registered only if absent, so listboxes share the same named events.
            if (!Inputs.ContainsEvent("Menu_Up_Down"))
            {
                Inputs.AddEvent("Menu_Up_Down", Keys.W, State.Down);
                Inputs.AddEvent("Menu_Up_Down", Keys.Up, State.Down);
                Inputs.AddEvent("Menu_Up_Down", Buttons.DPadUp, State.Down, PlayerIndex.One);
            }

            if (!Inputs.ContainsEvent("Menu_Down_Down"))
            {
                Inputs.AddEvent("Menu_Down_Down", Keys.S, State.Down);
                Inputs.AddEvent("Menu_Down_Down", Keys.Down, State.Down);
                Inputs.AddEvent("Menu_Down_Down", Buttons.DPadDown, State.Down, PlayerIndex.One);
            }

            if (!Inputs.ContainsEvent("Menu_Shift"))
            {
                Inputs.AddEvent("Menu_Shift", Keys.LeftShift, State.Down);
                Inputs.AddEvent("Menu_Shift", Keys.RightShift, State.Down);
                Inputs.AddEvent("Menu_Shift", Buttons.B, State.Down, PlayerIndex.One);
            }

            // The scrollbar sits just outside the right edge, 15 pixels wide and as tall as the
            // whole control, title row included.
            Scrollbar = new VerticalScrollbar(x + width, y, 15, PositionSize.Height);
        }

        /// <summary>
        /// Pushes ScrollPosition into the scrollbar as a fraction of the scroll range, and sizes
        /// the bar inversely to the number of scroll steps, never below its minimum: with a
        /// 140-pixel area, 10 items and 5 shown, the bar is 140 / 6 = 23 pixels if the minimum is
        /// smaller.
        /// </summary>
        void UpdateScrollbarScroll()
        {
            if (Scrollbar != null)
            {
                Scrollbar.SetIntValue(ScrollPosition, Count - ItemShowed);
                Scrollbar.BarLenght = Math.Max(Scrollbar.BarMinLenght, Scrollbar.BarAreaLenght / Math.Max(Count - ItemShowed + 1, 1));
            }
        }

        public void Add(string[] item)
        {
            Add(new ListItem(item));
        }

        /// <summary>
        /// A list that has been sorted is re-sorted after each addition, using the stored direction
        /// and column.
        /// </summary>
        public void Add(ListItem listItem)
        {
            Items.Add(listItem);

            if (AllowOrder && IsOrdered)
                Order();
        }

        public void Remove()
        {
            RemoveAt(Value);
        }

        /// <summary>
        /// Out-of-range indexes are ignored, so Remove with no chosen row does nothing. Value keeps
        /// pointing at the same item: removing an earlier row shifts it down one, and removing the
        /// chosen row clears it. HoverIndex is only pulled back when it falls past the end.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index > -1 && index < Count)
            {
                Items.RemoveAt(index);
                if (index == Value) Value = -1;
                else if (index < Value) Value--;
                if (HoverIndex > Items.Count - 1) HoverIndex--;
            }
        }

        /// <summary>
        /// Left offset of a column inside the control, the sum of the widths before it; with widths
        /// {100, 50}, column 2 starts at 150. Columns at or past ColumnCount give 0.
        /// </summary>
        public int ColumnXs(int column)
        {
            if (column < ColumnCount)
            {
                int x = 0;
                for (int i = 0; i < column; i++)
                    x += ColumnWidths[i];
                return x;
            }
            else
                return 0;
        }

        /// <summary>
        /// Width of a column; the last one gets Width minus all fixed widths, so with Width 300 and
        /// widths {100, 50} it is 150. Any other index gives 0.
        /// </summary>
        public int ColumnWs(int column)
        {
            if (column < ColumnCount - 1 && column >= 0)
                return ColumnWidths[column];
            else if (column == ColumnCount - 1)
            {
                int x = 0;
                for (int i = 0; i < ColumnCount - 1; i++)
                    x += ColumnWidths[i];
                return Width - x;
            }
            else
                return 0;
        }

        public void LimitScrollPosition() { LimitScrollPosition(false); }

        /// <summary>
        /// The upper bound is applied before the lower, so a list shorter than ItemShowed scrolls
        /// to 0. With limitValue, the view moves just enough to show HoverIndex: with 5 rows shown,
        /// ScrollPosition 0 and HoverIndex 7, ScrollPosition becomes 3.
        /// </summary>
        public void LimitScrollPosition(bool limitValue)
        {
            ScrollPosition = Math.Max(Math.Min(ScrollPosition, Count - ItemShowed), 0);
            if (limitValue)
            {
                if (HoverIndex > -1 && HoverIndex < Count)
                {
                    if (ScrollPosition > HoverIndex)
                        ScrollPosition = HoverIndex;
                    else if (ScrollPosition + ItemShowed - 1 < HoverIndex)
                        ScrollPosition = HoverIndex - ItemShowed + 1;
                }
            }
        }

        public void Swap(int index1, int index2)
        {
            ListItem swapItem = Items[index1];
            Items[index1] = Items[index2];
            Items[index2] = swapItem;
        }

        public void Order() { Order(AscOrder, OrderColumn); }

        /// <summary>
        /// Insertion sort on one column. A forward pass compares neighbours through
        /// Func.RightAlphabetOrder, and each item found out of place for ascOrder is swapped back
        /// step by step until its left neighbour is in order. Calls are ignored unless AllowOrder
        /// is set and the column exists; once a sort runs, IsOrdered makes later Add calls re-sort.
        /// </summary>
        public void Order(bool ascOrder, int column)
        {
            if (AllowOrder && column >= 0 && column < ColumnCount)
            {
                IsOrdered = true;
                for (int i = 0; i < Count - 1; i++)
                {
                    bool rightOrder = !Func.RightAlphabetOrder(Items[i][column], Items[i + 1][column]);
                    if ((ascOrder && rightOrder == true) || (!ascOrder && rightOrder == false))
                    {
                        Swap(i, i + 1);
                        for (int j = i; j > 0; j--)
                        {
                            bool rightOrder2 = !Func.RightAlphabetOrder(Items[j - 1][column], Items[j][column]);
                            if ((ascOrder && !rightOrder2) || (!ascOrder && rightOrder2)) break;
                            Swap(j - 1, j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also drops the sorting state, so items added afterwards are not re-sorted until Order is
        /// called again.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
            HoverIndex = Value = Selection = -1;
            ScrollPosition = 0;
            IsOrdered = false;
            OrderColumn = 0;
            AscOrder = false;
        }

        /// <summary>
        /// Moves the highlight down, wrapping from the last row to the first, and scrolls it into
        /// view.
        /// </summary>
        public void SelectNext()
        {
            HoverIndex++;
            if (HoverIndex > Count - 1) HoverIndex = 0;
            LimitScrollPosition(true);
        }

        /// <summary>
        /// Moves the highlight up, wrapping from the first row to the last; on an empty list it
        /// ends at -1.
        /// </summary>
        public void SelectPrev()
        {
            HoverIndex--;
            if (HoverIndex < 0) HoverIndex = Count - 1;
            LimitScrollPosition(true);
        }

        /// <summary>
        /// Moves the chosen item up one place, keeps Value on it, and scrolls only as far as needed
        /// to keep it visible: with 5 rows shown and ScrollPosition 4, moving to index 3 sets
        /// ScrollPosition to min(max(4, -1), 3) = 3.
        /// </summary>
        public void MoveUp()
        {
            if (Value > 0 && Value < Count)
            {
                Swap(Value, Value - 1);
                Value--;
                ScrollPosition = Math.Min(Math.Max(ScrollPosition, Value - ItemShowed + 1), Value);
                UpdateScrollbarScroll();
            }
        }

        /// <summary>
        /// Mirror of MoveUp; the chosen item must not already be last.
        /// </summary>
        public void MoveDown()
        {
            if (Value > -1 && Value < Count - 1)
            {
                Swap(Value, Value + 1);
                Value++;
                ScrollPosition = Math.Min(Math.Max(ScrollPosition, Value - ItemShowed + 1), Value);
                UpdateScrollbarScroll();
            }
        }

        /// <summary>
        /// Mouse flags and Selection are cleared every update, so they only report what happened in
        /// this one.
        /// </summary>
        public override void Update()
        {
            MouseHover = false;
            MouseDown = false;
            MouseWasUp = false;
            MouseWasDown = false;
            Selection = -1;

            if (Visible && !Locked)
            {
                // The scrollbar is read first, so dragging it overrides the stored position; later
                // wheel and key changes are written back to it by UpdateScrollbarScroll at the
                // end.
                Scrollbar.Update();
                ScrollPosition = Scrollbar.IntValue(Count - ItemShowed);


                // Hover counts only while the pointer is inside and either moves or
                // Inputs.MenuControlMouse is set.
                if (Func.PointInRectangle(Inputs.Pointer, ScreenPositionSize))
                    if (MouseControl.MouseMoving() || Inputs.MenuControlMouse)
                        MouseHover = true;

                if (AllowOrder && Selected)
                {
                    if (Inputs.OnEvent("Menu_Shift"))
                        OrderMode = true;
                    else
                        OrderMode = false;

                    for (int i = 0; i < ColumnCount; i++)
                    {
                        // A released click on a column title sorts by that column: a new column
                        // starts with AscOrder true, while the current column flips direction.
                        if (Func.PointInRectangle(Inputs.Pointer, new Rectangle(ScreenX + ColumnXs(i), ScreenY, ColumnWs(i), TitleRowHeight)) && Inputs.OnEvent("Pointer_WasUp"))
                        {
                            if (i != OrderColumn)
                                AscOrder = true;
                            else
                                AscOrder = Func.Switch(AscOrder);
                            // The assignment inside the call stores the new column before sorting.
                            Order(AscOrder, OrderColumn = i);
                        }
                    }
                }
                else
                    OrderMode = false;


                if (OrderMode)
                {
                    // In OrderMode, left and right only pick the column and reset AscOrder.
                    // Tab_Click flips the direction and sorts, while up and down sort in a fixed
                    // direction without changing AscOrder.
                    if (Inputs.OnEvent("Menu_Left"))
                    {
                        OrderColumn = Math.Max(OrderColumn - 1, 0);
                        AscOrder = false;
                    }
                    else if (Inputs.OnEvent("Menu_Right"))
                    {
                        OrderColumn = Math.Min(OrderColumn + 1, ColumnCount - 1);
                        AscOrder = false;
                    }

                    if (Inputs.OnEvent("Tab_Click"))
                    {
                        AscOrder = Func.Switch(AscOrder);
                        Order(AscOrder, OrderColumn);
                    }
                    if (Inputs.OnEvent("Menu_Up"))
                        Order(false, OrderColumn);
                    else if (Inputs.OnEvent("Menu_Down"))
                        Order(true, OrderColumn);
                }
                else
                {
                    if (Func.PointInRectangle(Inputs.Pointer, ScreenPositionSize))
                    {
                        MouseDown = Inputs.OnEvent("Pointer_Down");
                        MouseWasUp = Inputs.OnEvent("Pointer_WasUp");
                        MouseWasDown = Inputs.OnEvent("Pointer_WasDown");

                        // The wheel moves ScrollSpeed rows in each update where it reports Up or
                        // Down; the result is clamped by LimitScrollPosition below.
                        if (MouseControl.GetState(MouseButton.Scroll) == State.Up)
                            ScrollPosition -= ScrollSpeed;
                        if (MouseControl.GetState(MouseButton.Scroll) == State.Down)
                            ScrollPosition += ScrollSpeed;
                    }

                    if (Selected)
                    {
                        // Activating the highlighted row makes it the chosen one; activating the
                        // row that is already chosen also sets Selection for this update.
                        if (Inputs.OnEvent("Tab_Click"))
                        {
                            MouseWasDown = true;
                            if (HoverIndex == Value)
                                Selection = HoverIndex;
                            Value = HoverIndex;
                        }

                        if (Inputs.OnEvent("Menu_Up_Down"))
                        {
                            // Auto-repeat: the first held update moves at once, then nothing
                            // happens until UpTimer passes ButtonDownTime. With a value of 20, the
                            // second move comes on the 22nd consecutive update and repeats every
                            // update after that.
                            if (UpTimer == 0 || UpTimer > ButtonDownTime)
                                SelectPrev();
                            UpTimer++;
                        }
                        else UpTimer = 0;

                        if (Inputs.OnEvent("Menu_Down_Down"))
                        {
                            if (DownTimer == 0 || DownTimer > ButtonDownTime)
                                SelectNext();
                            DownTimer++;
                        }
                        else DownTimer = 0;
                    }
                    // Clamping here keeps i + ScrollPosition below Count in the row loop.
                    LimitScrollPosition();
                    for (int i = 0; i < Math.Min(Count, ItemShowed); i++)
                    {
                        int index = i + ScrollPosition;
                        // Rows start below the title row; screen row i shows item i +
                        // ScrollPosition.
                        if (Func.PointInRectangle(Inputs.Pointer, new Rectangle(ScreenX, TitleRowHeight + ScreenY + i * ItemHeight, Width, ItemHeight)))
                        {
                            if (MouseHover)
                                HoverIndex = index;
                            if (Inputs.OnEvent("Pointer_WasUp"))
                                HoverIndex = index;
                            // A press chooses the hovered row the same way as Tab_Click.
                            if (Inputs.OnEvent("Pointer_WasDown"))
                            {
                                if (HoverIndex == Value)
                                    Selection = HoverIndex;
                                Value = HoverIndex;
                            }
                        }
                    }
                }
                UpdateScrollbarScroll();
            }
        }

        public override void Draw(Screen screen)
        {
            // Clamped again because Items may have changed since Update, e.g. after RemoveAt.
            LimitScrollPosition();

            if (Visible)
            {
                // Selection highlight drawn from the control bounds through Posi.OffsetRectangle,
                // with the third offset enlarged by half the scrollbar width, in an orange mixed
                // with MP.Color.
                if (Selected)
                    screen.Draw(Screen.Dot, Posi.OffsetRectangle(ScreenPositionSize, new Rectangle(3, 3, 3 + Scrollbar.Width / 2, 3)), Func.MixColors(MP.Color, new Color(255, 150, 0, 255)));

                if (TitleBackTexture != null)
                    screen.Draw(TitleBackTexture, new Rectangle(ScreenX, ScreenY, Width, TitleRowHeight), Color.White);
                for (int i = 0; i < ColumnCount; i++)
                {
                    // In OrderMode, the column picked for sorting gets a translucent yellow
                    // overlay.
                    if (OrderMode && OrderColumn == i)
                        screen.Draw(Screen.Dot, new Rectangle(ScreenX + ColumnXs(i), ScreenY, ColumnWs(i), TitleRowHeight), new Color(255, 255, 0, 100));
                    screen.DrawString(Font, ColumnTitles[i], ScreenPosition + new Vector2(ColumnXs(i) + Spacing, 2), Color.Black);
                }

                for (int i = 0; i < Math.Min(Count, ItemShowed); i++)
                {
                    int index = i + ScrollPosition;
                    // Row backgrounds need both the normal and selected textures; the chosen row
                    // uses the selected one, and the hover overlay shows only while the control is
                    // selected.
                    if (ItemSelectedTexture != null && ItemBackTexture != null)
                        screen.Draw(Value == index ? ItemSelectedTexture : ItemBackTexture, new Rectangle(ScreenX, ScreenY + TitleRowHeight + i * ItemHeight, Width, ItemHeight), Color.White);
                    if (HoverIndex == index && Selected && ItemHoverTexture != null)
                        screen.Draw(ItemHoverTexture, new Rectangle(ScreenX, ScreenY + TitleRowHeight + i * ItemHeight, Width, ItemHeight), Color.White);
                    // Cell text is shortened to fit the column width less Spacing on both sides.
                    for (int j = 0; j < ColumnCount; j++)
                        screen.DrawString(Font, Func.CutStringEnd(Items[index][j], Font, ColumnWs(j) - Spacing * 2), ScreenPosition + new Vector2(ColumnXs(j) + Spacing, TitleRowHeight + ItemHeight * i + 2), Color.Black);
                }

                // When there are fewer items than rows, the empty rows are filled with
                // BackTexture.
                if (BackTexture != null)
                    for (int i = Count; i < ItemShowed; i++)
                        screen.Draw(BackTexture, new Rectangle(ScreenX, ScreenY + TitleRowHeight + i * ItemHeight, Width, ItemHeight), Color.White);

                Scrollbar.Draw(screen);
            }
        }
    }
}
