/*
 * Draws the tester's fixed screen layouts (home, voice, cable and two setup pages) plus split-pair
 * markers and wire-map rows onto a Graphics supplied by the caller. Every coordinate is an offset
 * from the form fields X and Y, on an area 320 pixels wide with a rule at Y+37 and a 24-pixel
 * button bar at Y+216. Draw_button_bar_dividers splits that bar into four slots. Voice_mode
 * chooses between six-wire and eight-wire layouts. Split checks compare Split_wire entries against
 * the wire each one is expected to pair with, and the formatted VOP text goes through the shared
 * DisplayString1 field.
 */
using System.Drawing;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.util;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace NetProwler
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Splits the 320-pixel button bar into four 80-pixel slots. It draws vertical lines at
        /// X+80, X+160 and X+240 across the bar's 24-pixel height, so callers must fill the bar
        /// first or the fill will hide the lines.
        /// </summary>
        private void Draw_button_bar_dividers(ref System.Drawing.Graphics graphicsObj)
        {
            for (int position = 80; position <= 240; position += 80)
            {
                graphicsObj.DrawLine(myPen2, X + position, Y + 216, X + position, Y + 240);
            }
        }

        /// <summary>
        /// Lays out the phone-line view. Its three pair labels at Y+136, Y+156 and Y+176 share
        /// those rows with the Split markers that display_splits draws in voice mode.
        /// </summary>
        private void Init_Voice_screen(ref System.Drawing.Graphics graphicsObj)
        {
            graphicsObj.DrawImageUnscaledAndClipped(PhoneBlack, PhoneBlackRectangle);
            graphicsObj.DrawLine(myPen1, X, Y + 134, X + 320, Y + 134);
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawString(Pair_1_6[Language], myFont, myBrushDarkGreen, X + 5, Y + 136);
            graphicsObj.DrawString(Pair_2_5[Language], myFont, myBrushOrange, X + 5, Y + 156);
            graphicsObj.DrawString(Pair_3_4[Language], myFont, myBrushDarkBlue, X + 5, Y + 176);
            // RJ45_NVP is held as a fraction and shown as a percentage with one decimal, so 0.68
            // becomes "68.0 %".
            DisplayString1 = string.Format("{0} {1:f1} %", VOP[Language], RJ45_NVP * 100d);
            graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X + 215, Y + 111);
            graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle);
            // The bar is filled before its icons and dividers so that they are drawn on top of it.
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45white, RJ45whiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(ToneWhite, ToneWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Loopwhite, LoopwhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle);
            Draw_button_bar_dividers(ref graphicsObj);
        }

        /// <summary>
        /// Draws the home menu. The fourth button slot holds a "PoE" text label rather than an
        /// icon, at X+125, which falls inside the second 80-pixel slot.
        /// </summary>
        private void Init_home_screen(ref System.Drawing.Graphics graphicsObj)
        {
            graphicsObj.DrawImageUnscaledAndClipped(HomeBlack, HomeBlackRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(cabletest, cabletestRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(port2switch, port2switchRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SystemInspection, SystemInspectionRectangle);
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(BlueLeftRightArrows, BlueLeftRightArrowsRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(carriagereturn, carriagereturnRectangle);
            graphicsObj.DrawRectangle(myPen3, X + 5, Y + 45, 91, 136);
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawImageUnscaledAndClipped(CableTestWhite, CableTestWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Link, LinkRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Search_network_white, Search_network_whiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SetupWhite, SetupWhiteRectangle);
            Draw_button_bar_dividers(ref graphicsObj);
            graphicsObj.DrawString("PoE", myFont, myBrushWhite, X + 125, Y + 220);
        }

        /// <summary>
        /// Draws the chrome shared by the setup pages: the page indicator text (such as "1/5"),
        /// navigation arrows, instruction text and the button bar. Page-specific rows are drawn by
        /// the caller afterwards.
        /// </summary>
        private void Draw_setup_frame(ref System.Drawing.Graphics graphicsObj, string page)
        {
            graphicsObj.DrawImageUnscaledAndClipped(SetupBlack, SetupBlackRectangle);
            graphicsObj.DrawString(page, myFont, myBrushBlack, X + 25, Y + 9);
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle1);
            graphicsObj.DrawImageUnscaledAndClipped(BlueLeftRightArrows, BlueLeftRightArrowsRectangle1);
            graphicsObj.DrawString(Option[Language], myFont, myBrushDarkBlue, X + 10, Y + 120);
            graphicsObj.DrawString(select[Language], myFont, myBrushDarkBlue, X + 10, Y + 140);
            graphicsObj.DrawString(Change[Language], myFont, myBrushDarkBlue, X + 5, Y + 195);
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawString(defaults[Language], myFont, myBrushWhite, X + 5, Y + 219);
            graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle1);
            graphicsObj.DrawString(Calibrate[Language], myFont, myBrushWhite, X + 163, Y + 219);
            graphicsObj.DrawImageUnscaledAndClipped(FileOpen, FileOpenRectangle);
            Draw_button_bar_dividers(ref graphicsObj);
            graphicsObj.DrawImageUnscaledAndClipped(BlueRightArrow, BlueRightArrowRectangle);
        }

        /// <summary>
        /// First setup page. Name labels go at X+130 and their current values at X+210, one
        /// 20-pixel row apart from Y+50 to Y+190. The numeric values are fixed literals rather than
        /// values read from settings.
        /// </summary>
        private void Init_setup_screen(ref System.Drawing.Graphics graphicsObj)
        {
            Draw_setup_frame(ref graphicsObj, "1/5");
            graphicsObj.DrawString(VOP[Language], myFont, myBrushBlack, X + 130, Y + 50);
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle1);
            graphicsObj.DrawString(VOP[Language], myFont, myBrushBlack, X + 130, Y + 70);
            graphicsObj.DrawImageUnscaledAndClipped(CoaxBlackSmall, CoaxBlackSmallRectangle);
            graphicsObj.DrawString("T568A/B", myFont, myBrushBlack, X + 130, Y + 90);
            graphicsObj.DrawString(Pair_Pin[Language], myFont, myBrushBlack, X + 130, Y + 110);
            graphicsObj.DrawImageUnscaledAndClipped(Ruler, RulerRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Power, PowerRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Clock, ClockRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Clock, ClockRectangle1);
            graphicsObj.DrawImageUnscaledAndClipped(LightBulb, LightBulbRectangle);
            graphicsObj.DrawString(Language_Message[Language], myFont, myBrushBlack, X + 130, Y + 190);
            graphicsObj.DrawString("= 68.0 %", myFont, myBrushBlack, X + 210, Y + 50);
            graphicsObj.DrawString("= 83.5 %", myFont, myBrushBlack, X + 210, Y + 70);
            graphicsObj.DrawString("= T568B", myFont, myBrushBlack, X + 210, Y + 90);
            graphicsObj.DrawString(Pair_Order_Message[Language], myFont, myBrushBlack, X + 210, Y + 110);
            graphicsObj.DrawString(Feet[Language], myFont, myBrushBlack, X + 210, Y + 130);
            graphicsObj.DrawString("= 10.0 Min", myFont, myBrushBlack, X + 210, Y + 150);
            graphicsObj.DrawString("= 02.5 Min", myFont, myBrushBlack, X + 210, Y + 170);
            graphicsObj.DrawString(Language_select[Language], myFont, myBrushBlack, X + 210, Y + 190);
        }

        /// <summary>
        /// Second setup page. The seven values run from Y+50 to Y+170, while the six names start
        /// one row lower at Y+70 and end at Y+170. That leaves the Y+50 value row without a name
        /// from this method.
        /// </summary>
        private void Init_setup_screen1(ref System.Drawing.Graphics graphicsObj)
        {
            Draw_setup_frame(ref graphicsObj, "2/5");
            graphicsObj.DrawImageUnscaledAndClipped(Clock, ClockRectangle2);
            graphicsObj.DrawImageUnscaledAndClipped(ToneBlack, ToneBlackRectangle);

            string[] names = { "PoE Test", "DHCP", "Src Port", "Dst Port", "Vlan ID", "Priority" };
            for (int i = 0; i < names.Length; i++)
            {
                graphicsObj.DrawString(names[i], myFont, myBrushBlack, X + 130, Y + 70 + i * 20);
            }

            string[] values = { "= 15.0 Min", "= On", "= On", "= 14046", "= 14046", "= 0000", "= 0" };
            for (int i = 0; i < values.Length; i++)
            {
                graphicsObj.DrawString(values[i], myFont, myBrushBlack, X + 210, Y + 50 + i * 20);
            }
        }

        /// <summary>
        /// Lays out the eight-wire RJ45 view. Its four pair rows from Y+136 to Y+196 line up with
        /// the four Split marker rows drawn by display_splits in data mode.
        /// </summary>
        private void Init_cable_screen(ref System.Drawing.Graphics graphicsObj)
        {
            graphicsObj.DrawImageUnscaledAndClipped(RJ45Black, RJ45BlackRectangle);
            graphicsObj.DrawLine(myPen1, X, Y + 134, X + 320, Y + 134);
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            // Wire_Type true means T568B, where the pair on pins 1-2 is orange and the pair on 3-6
            // is green. T568A swaps those two colours, and the 4-5 and 7-8 rows stay the same in
            // both.
            graphicsObj.DrawString(Wire_Type ? "T568B" : "T568A", myFont, myBrushBlack, X + 30, Y + 9);
            if (Wire_Type)
            {
                graphicsObj.DrawString(Pair_1_2[Language], myFont, myBrushOrange, X + 5, Y + 136);
                graphicsObj.DrawString(Pair_3_6[Language], myFont, myBrushDarkGreen, X + 5, Y + 156);
            }
            else
            {
                graphicsObj.DrawString(Pair_1_2[Language], myFont, myBrushDarkGreen, X + 5, Y + 136);
                graphicsObj.DrawString(Pair_3_6[Language], myFont, myBrushOrange, X + 5, Y + 156);
            }
            graphicsObj.DrawString(Pair_4_5[Language], myFont, myBrushDarkBlue, X + 5, Y + 176);
            graphicsObj.DrawString(Pair_7_8[Language], myFont, myBrushBrown, X + 5, Y + 196);
            DisplayString1 = string.Format("{0} {1:f1} %", VOP[Language], RJ45_NVP * 100d);
            graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X + 215, Y + 111);
            graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle);
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawImageUnscaledAndClipped(CoaxWhite, CoaxWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(ToneWhite, ToneWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Loopwhite, LoopwhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle);
            Draw_button_bar_dividers(ref graphicsObj);
        }

        /// <summary>
        /// A pair counts as split when either wire's Split_wire entry differs from its expected
        /// partner. When a remote unit was found, both x_val entries must also equal the given
        /// Rposx slots. With no remote, the position check always passes. For example,
        /// Pair_is_split(0, 2, 1, 1, 1, 2) is true if Split_wire[0] != 2 or Split_wire[1] != 1.
        /// </summary>
        private bool Pair_is_split(int firstWire, int firstExpected, int secondWire, int secondExpected, int firstRemote, int secondRemote)
        {
            bool split = Split_wire[firstWire] != firstExpected || Split_wire[secondWire] != secondExpected;
            bool matchesRemote = !remote_found || (x_val[firstWire] == Rposx[firstRemote] && x_val[secondWire] == Rposx[secondRemote]);
            return split && matchesRemote;
        }

        /// <summary>
        /// Marks split pairs with red text at X+260 on the same rows as the pair labels. Voice mode
        /// checks three pairs on rows 136-176, and data mode checks four on rows 136-196.
        /// </summary>
        private void display_splits(ref System.Drawing.Graphics graphicsObj)
        {
            if (Voice_mode)
            {
                // In voice mode Split_wire is read at indices 1 to 6, pairing 1 with 6, 2 with 5
                // and 3 with 4.
                if (Pair_is_split(1, 7, 6, 2, 2, 7))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 136);
                if (Pair_is_split(2, 6, 5, 3, 3, 6))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 156);
                if (Pair_is_split(3, 5, 4, 4, 4, 5))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 176);
            }
            else
            {
                // In data mode Split_wire is read at indices 0 to 7, so each wire n is expected to
                // hold its partner's number, such as index 0 holding 2.
                if (Pair_is_split(0, 2, 1, 1, 1, 2))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 136);
                if (Pair_is_split(2, 6, 5, 3, 3, 6))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 156);
                if (Pair_is_split(3, 5, 4, 4, 4, 5))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 176);
                if (Pair_is_split(6, 8, 7, 7, 7, 8))
                    graphicsObj.DrawString(Split[Language], myFont, myBrushRed, X + 260, Y + 196);
            }
        }

        /// <summary>
        /// Returns 1 when the given one-based wire is out of place and 0 otherwise, including when
        /// the wire number is outside 1-8 (data mode) or 1-6 (voice mode).
        /// </summary>
        private byte split_number_color(int wire)
        {
            byte e = 0;
            if (!Voice_mode)
            {
                int[] expected = { 2, 1, 6, 5, 4, 3, 8, 7 };
                // In data mode, wire 3 looks at Split_wire[2] and expects 6.
                if (wire >= 1 && wire <= 8 && Split_wire[wire - 1] != expected[wire - 1]) e = 1;
            }
            else
            {
                int[] expected = { 7, 6, 5, 4, 3, 2 };
                // In voice mode the index is the wire number itself, not wire-1, which matches the
                // indices 1 to 6 used by display_splits. For example, wire 1 checks Split_wire[1]
                // against 7.
                if (wire >= 1 && wire <= 6 && Split_wire[wire] != expected[wire - 1]) e = 1;
            }
            return e;
        }

        private void display_split_wires(ref System.Drawing.Graphics graphicsObj)
        {
            // Setup_split_wire_positions runs before x_val, Rposx and Bposx are read below.
            Setup_split_wire_positions();
            DisplayString1 = string.Format("{0}        {1}", Pairs_Found[Language], No_Remote[Language]);
            graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X + 10, Y + 38);

            // The offsets put 15 pixels between the two wires of a pair and 20 pixels between
            // pairs, so the numbers are drawn in groups of two.
            int[] offsets = { 0, 15, 35, 50, 70, 85, 105, 120 };
            byte m = Voice_mode ? (byte)6 : (byte)8;
            for (int i = 0; i < m; i++)
            {
                // x_val is one-based in voice mode and zero-based in data mode, so the +1 gives
                // both modes the same one-based wire number for the label and the colour check.
                int wire = Voice_mode ? x_val[i] : x_val[i] + 1;
                DisplayString1 = string.Format("{0}", wire);
                var brush = split_number_color(wire) == 0 ? myBrushBlack : myBrushRed;
                graphicsObj.DrawString(DisplayString1, myFont, brush, X + offsets[i], Y + 110);
            }

            // Rposx and Bposx are read at indices 1 to m, one past the loop counter. Each line
            // runs from the top row at Y+60 to the bottom row at Y+103.
            for (byte e = 0; e < m; e++)
            {
                graphicsObj.DrawLine(myPenMulti, X + Rposx[e + 1], Y + 60, X + Bposx[e + 1], Y + 103);
                if (Select_color((byte)(x_val[e] + 1)) != 0)
                {
                    // When Select_color returns non-zero, the coloured line is drawn over again at
                    // the same coordinates with the white pen.
                    graphicsObj.DrawLine(myPenWhite, X + Rposx[e + 1], Y + 60, X + Bposx[e + 1], Y + 103);
                }
            }
        }

        /// <summary>
        /// Draws the fixed conductor labels on the bottom row at Y+110. Each offsets array has
        /// exactly one entry per label, so the two arrays must be changed together.
        /// </summary>
        private void Display_bottom_conductors(ref System.Drawing.Graphics graphicsObj)
        {
            string[] labels;
            int[] offsets;
            if (Voice_mode)
            {
                // Pair order groups the wires by pair, with 15 pixels inside a pair and 20 between
                // pairs. Sequential order spaces every label evenly by 15 pixels.
                if (Pair_order)
                {
                    labels = new[] { "1", "6", "2", "5", "3", "4" };
                    offsets = new[] { 0, 15, 35, 50, 70, 85 };
                }
                else
                {
                    labels = new[] { "1", "2", "3", "4", "5", "6" };
                    offsets = new[] { 0, 15, 30, 45, 60, 75 };
                }
            }
            else
            {
                if (Pair_order)
                {
                    // Data mode adds a ninth label, "S", after the eight wire numbers.
                    labels = new[] { "1", "2", "3", "6", "4", "5", "7", "8", "S" };
                    offsets = new[] { 0, 15, 35, 50, 70, 85, 105, 120, 140 };
                }
                else
                {
                    labels = new[] { "1", "2", "3", "4", "5", "6", "7", "8", "S" };
                    offsets = new[] { 0, 15, 30, 45, 60, 75, 90, 105, 120 };
                }
            }

            for (int i = 0; i < labels.Length; i++)
            {
                graphicsObj.DrawString(labels[i], myFont, myBrushBlack, X + offsets[i], Y + 110);
            }
        }
    }
}
