/*
 * Paints a cable and network test display onto a supplied Graphics, with every coordinate offset
 * by the shared X and Y fields. display_wires draws each conductor from a top point down to its
 * bottom slot at Y+103. display_shorts overlays red links between wires that Split_wire ties
 * together and labels the affected pairs. The Init_*_screen methods draw fixed text screens inside
 * the same 320 by 240 area. None of the methods clears the area first, so whatever is drawn later
 * lies on top, and all of them rely on the form's pens, brushes, fonts, images and rectangles
 * being ready beforehand.
 */
namespace NetProwler
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Text;
    using System.Windows.Forms;
    using Font = System.Drawing.Font;
    using SolidBrush = System.Drawing.SolidBrush;
    
    public partial class MainForm : Form
    {
        /// <summary>
        /// Draws up to nine conductors as lines ending at row Y+103 over the Bposx slots. A nonzero
        /// x_val entry gives the top end's x offset at row Y+60. A zero entry makes the line start
        /// at the slot's Mposx point at row Y+70, with a small ellipse there as a loose end. The
        /// x_val index that feeds each slot depends on Voice_mode, and Wire_Type swaps the orange
        /// and dark green colours.
        /// </summary>
        private void display_wires(ref Graphics graphicsObj)
		{
            // Any nonzero value among x_val[0] to x_val[7] counts as a detected far end; x_val[8]
            // plays no part in this test.
            if (x_val[0] != 0 | x_val[1] != 0 | x_val[2] != 0 | x_val[3] != 0 | x_val[4] != 0 | x_val[5] != 0 | x_val[6] != 0 | x_val[7] != 0)
            {
                Display_top_conductors(ref graphicsObj);
            }
            else
            {
                // With all eight values zero, only the No_Remote text in the current Language
                // appears in the upper area, but the wires below are still drawn, each from its
                // Mposx fallback point.
                graphicsObj.DrawString(No_Remote[Language], myFont, myBrushBlack, X + 10, Y + 40);
            }
            // Bottom slot 1 takes its start from x_val[1] in Voice_mode and from x_val[0]
            // otherwise.
            if (Voice_mode)
            {
                if (x_val[1] != 0)
                {
                    // The white pen is drawn after the dark green one along the identical segment,
                    // so it lies on top of it.
                    graphicsObj.DrawLine(myPenDarkGreen, X + x_val[1], Y + 60, X + Bposx[1], Y + 103);
                    graphicsObj.DrawLine(myPenWhite, X + x_val[1], Y + 60, X + Bposx[1], Y + 103);
                }
                else {
                    // The fallback ellipse spans Mposx - 5 to Mposx + 5 and rows 67 to 71, so it
                    // is centred on the line's start point at row 69.
                    graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[1], Y + 70, X + Bposx[1], Y + 103);
                    graphicsObj.DrawLine(myPenWhite, X + Mposx[1], Y + 70, X + Bposx[1], Y + 103);
                    graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[1] - 5, Y + 67, 10, 4);
                }
            }
            else {
                if (x_val[0] != 0)
                {
                    // Wire_Type set gives slots 1 and 2 orange and slots 3 and 6 dark green, the
                    // reverse of the default colouring.
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.DrawLine(myPenOrange, X + x_val[0], Y + 60, X + Bposx[1], Y + 103);
                    else
                        graphicsObj.DrawLine(myPenDarkGreen, X + x_val[0], Y + 60, X + Bposx[1], Y + 103);
                    graphicsObj.DrawLine(myPenWhite, X + x_val[0], Y + 60, X + Bposx[1], Y + 103);

                }
                else {
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.DrawLine(myPenOrange, X + Mposx[1], Y + 70, X + Bposx[1], Y + 103);
                    else
                        graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[1], Y + 70, X + Bposx[1], Y + 103);
                    graphicsObj.DrawLine(myPenWhite, X + Mposx[1], Y + 70, X + Bposx[1], Y + 103);
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.FillEllipse(myBrushOrange, X + Mposx[1] - 5, Y + 67, 10, 4);
                    else
                        graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[1] - 5, Y + 67, 10, 4);
                }
            }
            // Bottom slot 2 takes x_val[6] in Voice_mode and x_val[1] otherwise, and it never gets
            // a white overlay.
            if (Voice_mode)
            {
                if (x_val[6] != 0)
                    graphicsObj.DrawLine(myPenDarkGreen, X + x_val[6], Y + 60, X + Bposx[2], Y + 103);
                else {
                    graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[2], Y + 70, X + Bposx[2], Y + 103);
                    graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[2] - 5, Y + 67, 10, 4);
                }
            }
            else {
                if (x_val[1] != 0)
                {
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.DrawLine(myPenOrange, X + x_val[1], Y + 60, X + Bposx[2], Y + 103);
                    else
                        graphicsObj.DrawLine(myPenDarkGreen, X + x_val[1], Y + 60, X + Bposx[2], Y + 103);
                }
                else {
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.DrawLine(myPenOrange, X + Mposx[2], Y + 70, X + Bposx[2], Y + 103);
                    else
                        graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[2], Y + 70, X + Bposx[2], Y + 103);
                    if (Wire_Type == true && Voice_mode == false)
                        graphicsObj.FillEllipse(myBrushOrange, X + Mposx[2] - 5, Y + 67, 10, 4);
                    else
                        graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[2] - 5, Y + 67, 10, 4);
                }
            }
            // Slot 3 is fed by x_val[2] with a white overlay, and its colour is always the
            // opposite of the one slots 1 and 2 get.
            if (x_val[2] != 0)
            {
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.DrawLine(myPenDarkGreen, X + x_val[2], Y + 60, X + Bposx[3], Y + 103);
                else
                    graphicsObj.DrawLine(myPenOrange, X + x_val[2], Y + 60, X + Bposx[3], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + x_val[2], Y + 60, X + Bposx[3], Y + 103);
            }
            else {
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[3], Y + 70, X + Bposx[3], Y + 103);
                else
                    graphicsObj.DrawLine(myPenOrange, X + Mposx[3], Y + 70, X + Bposx[3], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + Mposx[3], Y + 70, X + Bposx[3], Y + 103);
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[3] - 5, Y + 67, 10, 4);
                else
                    graphicsObj.FillEllipse(myBrushOrange, X + Mposx[3] - 5, Y + 67, 10, 4);
            }
            // Slot 6 is fed by x_val[5], not by x_val[3], because x_val[3] and x_val[4] feed slots
            // 4 and 5 below. Slots 3 and 6 therefore share one colour.
            if (x_val[5] != 0)
            {
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.DrawLine(myPenDarkGreen, X + x_val[5], Y + 60, X + Bposx[6], Y + 103);
                else
                    graphicsObj.DrawLine(myPenOrange, X + x_val[5], Y + 60, X + Bposx[6], Y + 103);
            }
            else {
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.DrawLine(myPenDarkGreen, X + Mposx[6], Y + 70, X + Bposx[6], Y + 103);
                else
                    graphicsObj.DrawLine(myPenOrange, X + Mposx[6], Y + 70, X + Bposx[6], Y + 103);
                if (Wire_Type == true && Voice_mode == false)
                    graphicsObj.FillEllipse(myBrushDarkGreen, X + Mposx[6] - 5, Y + 67, 10, 4);
                else
                    graphicsObj.FillEllipse(myBrushOrange, X + Mposx[6] - 5, Y + 67, 10, 4);
            }
            // Slots 4 and 5 are dark blue in every mode; only slot 5 gets the white overlay.
            if (x_val[3] != 0)
            {
                graphicsObj.DrawLine(myPenDarkBlue, X + x_val[3], Y + 60, X + Bposx[4], Y + 103);
            }
            else {
                graphicsObj.DrawLine(myPenDarkBlue, X + Mposx[4], Y + 70, X + Bposx[4], Y + 103);
                graphicsObj.FillEllipse(myBrushDarkBlue, X + Mposx[4] - 5, Y + 67, 10, 4);
            }

            if (x_val[4] != 0)
            {
                graphicsObj.DrawLine(myPenDarkBlue, X + x_val[4], Y + 60, X + Bposx[5], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + x_val[4], Y + 60, X + Bposx[5], Y + 103);
            }
            else {
                graphicsObj.DrawLine(myPenDarkBlue, X + Mposx[5], Y + 70, X + Bposx[5], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + Mposx[5], Y + 70, X + Bposx[5], Y + 103);
                graphicsObj.FillEllipse(myBrushDarkBlue, X + Mposx[5] - 5, Y + 67, 10, 4);
            }

            // Slots 7 and 8 are skipped entirely in Voice_mode, with neither line nor ellipse.
            // Outside that mode x_val[6] feeds slot 7, whereas in voice mode the same value went
            // to slot 2.
            if (x_val[6] != 0 && Voice_mode == false)
            {
                graphicsObj.DrawLine(myPenBrown, X + x_val[6], Y + 60, X + Bposx[7], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + x_val[6], Y + 60, X + Bposx[7], Y + 103);
            }
            else if (Voice_mode == false)
            {
                graphicsObj.DrawLine(myPenBrown, X + Mposx[7], Y + 70, X + Bposx[7], Y + 103);
                graphicsObj.DrawLine(myPenWhite, X + Mposx[7], Y + 70, X + Bposx[7], Y + 103);
                graphicsObj.FillEllipse(myBrushBrown, X + Mposx[7] - 5, Y + 67, 10, 4);
            }

            // Slot 8 is the plain partner of slot 7 and gets no white overlay.
            if (x_val[7] != 0 && Voice_mode == false)
            {
                graphicsObj.DrawLine(myPenBrown, X + x_val[7], Y + 60, X + Bposx[8], Y + 103);
            }
            else if (Voice_mode == false)
            {
                graphicsObj.DrawLine(myPenBrown, X + Mposx[8], Y + 70, X + Bposx[8], Y + 103);
                graphicsObj.FillEllipse(myBrushBrown, X + Mposx[8] - 5, Y + 67, 10, 4);
            }

            // Slot 9 is drawn only when x_val[8] is nonzero, so unlike the other slots a zero
            // value draws nothing. Bit 0 picks the loose-end form at Mposx[9]; otherwise the line
            // starts at posx[9] rather than at an x_val offset. For example, x_val[8] = 3 has bit
            // 0 set and draws the ellipse form, while x_val[8] = 2 starts at posx[9].
            if (x_val[8] != 0)
            {
                if ((x_val[8] & 1) != 0)
                {
                    graphicsObj.DrawLine(myPenBlack, X + Mposx[9], Y + 70, X + Bposx[9], Y + 103);
                    graphicsObj.FillEllipse(myBrushBlack, X + Mposx[9] - 5, Y + 67, 10, 4);
                }
                else
                {
                    graphicsObj.DrawLine(myPenBlack, X + posx[9], Y + 60, X + Bposx[9], Y + 103);
                }

            }
        }
        
        /// <summary>
        /// Marks short-circuited wires when Wshort is set. A first pass gives each group of linked
        /// wires a level, and a second pass draws each wire's red link at its level's row and
        /// offset. Pair labels for the bits of pair_short follow at the right edge. Split_wire[i]
        /// holds the 1-based number of the wire that wire i is tied to, and zero means none.
        /// </summary>
        private void display_shorts(ref Graphics graphicsObj)
		{
            byte pcount = 0;
            byte pcount1 = 0;
            int spos = 4;
            int group = 1;
            // tt gives the x shift and txt the row for levels 1 to 4 (indices 0 to 3). Level 1
            // sits at row 105 with no shift, and level 4 sits at row 75 shifted by 21, so separate
            // groups stack upward and sideways instead of overlapping.
            int[] tt = { 0, 6, 13, 21 };
            int[] txt = { 105, 95, 85, 75 };
            // sgroup maps a wire index to its level, with zero meaning not yet grouped; only
            // entries 0 to 8 are used.
            int[] sgroup = new int[10];
            // Nothing is drawn, not even the header, unless Wshort is true.
            if (Wshort == true)
            {
                DisplayString1 = String.Format("{0} {1}",Short[Language],Detect[Language]);
                graphicsObj.DrawString(DisplayString1, myFont, myBrushRed, X + 90, Y + 9);
                // Wires are visited in index order, so the lowest-indexed wire of each group opens
                // it and earns the highest level still free.
                for (pcount = 0; pcount < 9; pcount++)
                {
                    if (Split_wire[pcount] != 0)
                    {
                        if (sgroup[pcount] == 0)
                        {
                            sgroup[pcount] = spos;
                            // spos drops once per group, so the nine wires' at most four groups
                            // get levels 4 to 1.
                            spos--;
                        }
                        // group holds the level of this wire, whether it has just opened that
                        // level or was pulled in earlier by another wire.
                        group = sgroup[pcount];
                        // Only wires still at zero are tested, so a wire keeps the first level it
                        // receives.
                        for (pcount1 = 0; pcount1 < 9; pcount1++)
                        {
                            if (sgroup[pcount1] == 0)
                            {
                                // Unassigned wires join this group if they point back at wire
                                // pcount + 1 or share its target. For example, with Split_wire[0]
                                // = 2 and Split_wire[1] = 1, both wires get level 4 and are drawn
                                // at row 75, offset 21. spos then drops to 3.
                                if ((Split_wire[pcount1] == pcount + 1) || (Split_wire[pcount1] == Split_wire[pcount]))
                                    sgroup[pcount1] = group;
                            }
                        }
                    }
                }

                // From here spos is reused as the 0-based index into tt and txt. Because those
                // arrays hold four entries, a wire's level must lie between 1 and 4. The red line
                // runs horizontally at the level's row from Sposx[i + 1] to Sposx[Split_wire[i]],
                // so Sposx is indexed by 1-based wire numbers.
                if (Split_wire[0] != 0)
                {
                    spos = sgroup[0] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[1] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[0]] + tt[spos], Y + txt[spos]);
                    // Each 8 by 8 dot spans x - 3 to x + 5 and y - 5 to y + 3, so it sits within a
                    // pixel of the line's end point.
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[1] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[0]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                // Two wires that point at each other share a level, so their common link is drawn
                // twice along the same row, once from each end.
                if (Split_wire[1] != 0)
                {
                    spos = sgroup[1] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[2] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[1]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[2] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[1]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                if (Split_wire[2] != 0)
                {
                    spos = sgroup[2] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[3] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[2]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[3] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[2]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                if (Split_wire[3] != 0)
                {
                    spos = sgroup[3] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[4] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[3]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[4] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[3]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                // Each later block overwrites spos with its own level before use, so the level
                // carries nothing from one wire to the next.
                if (Split_wire[4] != 0)
                {
                    spos = sgroup[4] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[5] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[4]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[5] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[4]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    spos++;
                }

                if (Split_wire[5] != 0)
                {
                    spos = sgroup[5] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[6] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[5]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[6] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[5]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                if (Split_wire[6] != 0)
                {
                    spos = sgroup[6] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[7] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[6]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[7] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[6]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                if (Split_wire[7] != 0)
                {
                    spos = sgroup[7] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[8] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[7]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[8] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[7]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                // Wire index 8 starts from Sposx[9], the highest origin used.
                if (Split_wire[8] != 0)
                {
                    spos = sgroup[8] - 1;
                    graphicsObj.DrawLine(myPenthinRed, X + Sposx[9] + tt[spos], Y + txt[spos], X + Sposx[Split_wire[8]] + tt[spos], Y + txt[spos]);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[9] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                    graphicsObj.FillEllipse(myBrushRed, X + Sposx[Split_wire[8]] + tt[spos] - 3, Y + txt[spos] - 5, 8, 8);
                }

                // Each pair label appears only when its pair_short bit is set and at least one of
                // the pair's two wires also has a Split_wire target. Labels go at X+270, in rows
                // 20 pixels apart starting at Y+136.
                if (Voice_mode == true)
                {
                    // In Voice_mode the first pair is wires 1 and 6, the same two conductors
                    // display_wires routes to slots 1 and 2 in that mode.
                    if ((pair_short & SHORT1) != 0)
                    {
                        if (Wshort == true && (Split_wire[1] != 0 | Split_wire[6] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 136);
                    }
                    // The second and third pairs check the same wires in both modes.
                    if ((pair_short & SHORT2) != 0)
                    {
                        if (Wshort == true && (Split_wire[2] != 0 | Split_wire[5] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 156);
                    }
                    if ((pair_short & SHORT3) != 0)
                    {
                        if (Wshort == true && (Split_wire[3] != 0 | Split_wire[4] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 176);
                    }
                }
                else //Data mode
                {
                    // In data mode the first pair is wires 0 and 1, matching display_wires' data
                    // mode routing.
                    if ((pair_short & SHORT1) != 0)
                    {
                        if (Wshort == true && (Split_wire[0] != 0 | Split_wire[1] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 136);
                    }
                    if ((pair_short & SHORT2) != 0)
                    {
                        if (Wshort == true && (Split_wire[2] != 0 | Split_wire[5] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 156);
                    }
                    if ((pair_short & SHORT3) != 0)
                    {
                        if (Wshort == true && (Split_wire[3] != 0 | Split_wire[4] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 176);
                    }
                    // Only data mode has a fourth row, at Y+196, which covers wires 6 and 7, the
                    // pair that is absent in voice mode.
                    if ((pair_short & SHORT4) != 0)
                    {
                        if (Wshort == true && (Split_wire[6] != 0 | Split_wire[7] != 0))
                            graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 196);
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws the DHCP result screen with labels at x 10 and values at x 170, in rows 20 pixels
        /// apart from Y+50. Every value is a literal string and nothing is read from the form's
        /// state, so each call draws the same screen.
        /// </summary>
        private void Init_DHCP_screen(ref Graphics graphicsObj)
		{
            // The divider under the title row spans the full 320-pixel width at Y+37.
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle5);
            graphicsObj.DrawString("DHCP", myFont, myBrushBlack, X + 100, Y + 9);
            graphicsObj.DrawString("DHCP Configured", myFont, myBrushBlack, X + 10, Y + 50);
            graphicsObj.DrawString("Got IP address", myFont, myBrushBlack, X + 10, Y + 70);
            graphicsObj.DrawString("Got Netmask", myFont, myBrushBlack, X + 10, Y + 90);
            graphicsObj.DrawString("Got DNS server", myFont, myBrushBlack, X + 10, Y + 110);
            graphicsObj.DrawString("Got Default router", myFont, myBrushBlack, X + 10, Y + 130);
            graphicsObj.DrawString("Lease expires in ", myFont, myBrushBlack, X + 10, Y + 150);
            graphicsObj.DrawString("192.168.1.128", myFont, myBrushBlack, X + 170, Y + 70);
            graphicsObj.DrawString("255.255.255.0", myFont, myBrushBlack, X + 170, Y + 90);
            graphicsObj.DrawString("192.168.1.22", myFont, myBrushBlack, X + 170, Y + 110);
            graphicsObj.DrawString("192.168.1.1", myFont, myBrushBlack, X + 170, Y + 130);
            graphicsObj.DrawString("24.0 hours", myFont, myBrushBlack, X + 170, Y + 150);
            // The bottom bar is 320 by 24 at Y+216, ending at Y+240. The myPen2 lines below split
            // it into four 80-pixel cells: DHCP, LLDP and CDP fill the first three, and
            // LinkBlinkWhite is drawn at its own rectangle.
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString("DHCP", myFont, myBrushWhite, X + 22, Y + 219);
            graphicsObj.DrawString("LLDP", myFont, myBrushWhite, X + 105, Y + 219);
            graphicsObj.DrawString("CDP", myFont, myBrushWhite, X + 187, Y + 219);
            graphicsObj.DrawImageUnscaledAndClipped(LinkBlinkWhite, LinkBlinkWhiteRectangle);
            // These separators are drawn after the bar and its text, so they lie on top of both.
            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);
        }
        
        /// <summary>
        /// Uses the same frame and bottom bar as the DHCP screen, with CDP labels at x 10 and
        /// values at x 80 in myFont2.
        /// </summary>
        private void Init_CDP_screen(ref Graphics graphicsObj)
		{
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle5);
            graphicsObj.DrawString("CDP Search", myFont, myBrushBlack, X + 100, Y + 9);
            graphicsObj.DrawString("Port-ID:", myFont2, myBrushBlack, X + 10, Y + 50);
            graphicsObj.DrawString("gi3", myFont2, myBrushBlack, X + 80, Y + 50);

            graphicsObj.DrawString("Name:", myFont2, myBrushBlack, X + 10, Y + 70);
            graphicsObj.DrawString("switch8c7dc4", myFont2, myBrushBlack, X + 80, Y + 70);

            graphicsObj.DrawString("Device ID:", myFont2, myBrushBlack, X + 10, Y + 90);
            graphicsObj.DrawString("PSZ18171N3Q/00e16D", myFont2, myBrushBlack, X + 80, Y + 90);

            graphicsObj.DrawString("VLAN ID:", myFont2, myBrushBlack, X + 10, Y + 110);
            graphicsObj.DrawString("1", myFont2, myBrushBlack, X + 80, Y + 110);

            // The lines at rows 130 and 150 run from x 10 with no separate label, so they overlap
            // the value column.
            graphicsObj.DrawString("Cisco SG300-10MPP (PID:SG300-10MPP-K9)-VSD", myFont2, myBrushBlack, X + 10, Y + 130);

            graphicsObj.DrawString("Capability: Router, L2 Switch, IGMP snooping", myFont2, myBrushBlack, X + 10, Y + 150);

            graphicsObj.DrawString("IP address:", myFont2, myBrushBlack, X + 10, Y + 170);
            graphicsObj.DrawString("192.168.1.123", myFont2, myBrushBlack, X + 80, Y + 170);
            // The second address sits under the first one at row 190 and has no label of its own.
            graphicsObj.DrawString("fe80::2e1:6dff:fe8c:7dc4", myFont2, myBrushBlack, X + 80, Y + 190);
                
            // The bottom bar, its labels and its three separators are the same as on the DHCP
            // screen.
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString("DHCP", myFont, myBrushWhite, X + 22, Y + 219);
            graphicsObj.DrawString("LLDP", myFont, myBrushWhite, X + 105, Y + 219);
            graphicsObj.DrawString("CDP", myFont, myBrushWhite, X + 187, Y + 219);
            graphicsObj.DrawImageUnscaledAndClipped(LinkBlinkWhite, LinkBlinkWhiteRectangle);

            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);
        }
        
        /// <summary>
        /// Uses the same frame, but each row is a single literal string that holds both label and
        /// value: eight rows from Y+50 to Y+190 in myFont2.
        /// </summary>
        private void Init_LLDP_screen(ref Graphics graphicsObj)
		{
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle5);
            graphicsObj.DrawString("LLDP Search", myFont, myBrushBlack, X + 100, Y + 9);
            graphicsObj.DrawString("Interface Name: gi7", myFont2, myBrushBlack, X + 10, Y + 50);
            graphicsObj.DrawString("Name: switch8c7dc4", myFont2, myBrushBlack, X + 10, Y + 70);
            graphicsObj.DrawString("Port Description: gigabitethernet7", myFont2, myBrushBlack, X + 10, Y + 90);
            graphicsObj.DrawString("Enabled: [Bridge, Router]", myFont2, myBrushBlack, X + 10, Y + 110);
            graphicsObj.DrawString("SG300-10MPP 10-Port Gigabit PoE Managed Switch", myFont2, myBrushBlack, X + 10, Y + 130);
            graphicsObj.DrawString("Port vlan id (PVID): 1", myFont2, myBrushBlack, X + 10, Y + 150);
            graphicsObj.DrawString("MAU type: 100BASETX fdx", myFont2, myBrushBlack, X + 10, Y + 170);
            graphicsObj.DrawString("IP Address: 192.168.1.123", myFont2, myBrushBlack, X + 10, Y + 190);
            // The bottom bar is the same as on the DHCP and CDP screens, including the
            // LinkBlinkWhite image.
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString("DHCP", myFont, myBrushWhite, X + 22, Y + 219);
            graphicsObj.DrawString("LLDP", myFont, myBrushWhite, X + 105, Y + 219);
            graphicsObj.DrawString("CDP", myFont, myBrushWhite, X + 187, Y + 219);
            graphicsObj.DrawImageUnscaledAndClipped(LinkBlinkWhite, LinkBlinkWhiteRectangle);
            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);
        }
        
        /// <summary>
        /// The port screen's IPv6 form puts IPV6 in black in the title at X+60 and IPV4 in white in
        /// the fourth bar cell, the reverse of Init_Port_screen. Its rows are drawn out of vertical
        /// order (70, 130, 150, then 90 and 110), and only the address at row 110 uses myFont2.
        /// </summary>
        private void Init_Port_screen6(ref Graphics graphicsObj)
		{
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle5);
            graphicsObj.DrawString("Router Advertisement Test", myFont, myBrushDarkBlue, X + 40, Y + 70);
            graphicsObj.DrawString("DNS URL Test", myFont, myBrushDarkBlue, X + 40, Y + 130);
            graphicsObj.DrawString("Port Interface Name: gi4", myFont, myBrushDarkBlue, X + 40, Y + 150);
            graphicsObj.DrawString("fe80::12f4:9aff:fe01:f", myFont, myBrushDarkBlue, X + 40, Y + 90);
            graphicsObj.DrawString("2001:db8:0:1:12f4:9aff:fe01:f", myFont2, myBrushDarkBlue, X + 40, Y + 110);
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString("DHCP", myFont, myBrushWhite, X + 22, Y + 219);
            graphicsObj.DrawString("LLDP", myFont, myBrushWhite, X + 105, Y + 219);
            graphicsObj.DrawString("CDP", myFont, myBrushWhite, X + 187, Y + 219);
            // IPV4 fills the fourth bar cell, where the other screens draw LinkBlinkWhite; this
            // screen never draws that image.
            graphicsObj.DrawString("IPV4", myFont, myBrushWhite, X + 263, Y + 219);
            graphicsObj.DrawString("IPV6", myFont, myBrushBlack, X + 60, Y + 9);
            // Five more check marks go at their own rectangles, in addition to
            // SmallCheckMarkRectangle5 drawn above. Init_Port_screen draws the same five.
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle1);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle3);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle4);
            // The separators are drawn last, over the bar and its four labels.
            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);

        }
        
        /// <summary>
        /// The IPv4 form of the port screen has four test labels at rows 70 to 130 and the
        /// interface name at 150, with two value strings at x 190 beside the DNS rows. It has no
        /// LinkBlinkWhite image.
        /// </summary>
        private void Init_Port_screen(ref Graphics graphicsObj)
		{
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle5);
            graphicsObj.DrawString("Router IP Test", myFont, myBrushDarkBlue, X + 40, Y + 70);
            graphicsObj.DrawString("Router Ping Test", myFont, myBrushDarkBlue, X + 40, Y + 90);
            graphicsObj.DrawString("DNS local Test", myFont, myBrushDarkBlue, X + 40, Y + 110);
            graphicsObj.DrawString("DNS URL Test", myFont, myBrushDarkBlue, X + 40, Y + 130);
            graphicsObj.DrawString("Port Interface Name: gi4", myFont, myBrushDarkBlue, X + 40, Y + 150);
            graphicsObj.DrawString("127.0.0.1", myFont, myBrushDarkBlue, X + 190, Y + 110);
            graphicsObj.DrawString("203.0.113.124", myFont, myBrushDarkBlue, X + 190, Y + 130);
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString("DHCP", myFont, myBrushWhite, X + 22, Y + 219);
            graphicsObj.DrawString("LLDP", myFont, myBrushWhite, X + 105, Y + 219);
            graphicsObj.DrawString("CDP", myFont, myBrushWhite, X + 187, Y + 219);
            // The title and the fourth bar cell swap relative to Init_Port_screen6: IPV4 is the
            // title in black, and IPV6 sits in the bar in white at X+263.
            graphicsObj.DrawString("IPV4", myFont, myBrushBlack, X + 60, Y + 9);
            graphicsObj.DrawString("IPV6", myFont, myBrushWhite, X + 263, Y + 219);
            // The check marks match the IPv6 screen's in count and placement.
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle1);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle3);
            graphicsObj.DrawImageUnscaledAndClipped(SmallCheckMark, SmallCheckMarkRectangle4);
            // The cell separators match the other screens, so all five screens share the same
            // 80-pixel cells in the bottom bar.
            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);

        }
    }
}
