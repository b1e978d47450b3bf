/*
 * Draws a 320 by 240 pixel tester screen with GDI+, both on the form and on panel1, and handles
 * the saved-test list and image export. MainForm_Paint and Paint_image share one dispatch. Each
 * clears the screen, then picks either the home screen or, by the low three bits of Data_modes,
 * the coax, cable or network test. Each test draws a fixed layout and then the results held in
 * form fields. Most drawing is offset by the shared X and Y origin, and most text is picked from
 * arrays by Language. Handlers that change data restore or delete tests, may reset Data_modes, and
 * then call Refresh so the paint path redraws from the new state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using CyUSB;

namespace NetProwler
{
    public partial class MainForm : Form // this is the touch screen System main form *
    {
             /// <summary>
             /// Draws a fixed discovery table. It has a title bar with an icon and the IPV4 label,
             /// the column heads Name and Address, and six numbered rows. The numbers sit at X+25,
             /// the names at X+50 and the addresses at X+190.
             /// </summary>
             private void Init_Discover_screen(ref Graphics  graphicsObj)
             {

            //  Title region  ********************************************

                 graphicsObj.DrawLine(myPen1, X, Y+37, X+320, Y+37);
                 graphicsObj.DrawImageUnscaledAndClipped(search_network_black, search_network_blackRectangle);
                 graphicsObj.DrawString("IPV4", myFont, myBrushBlack, X+60, Y+9);

            //  Status region *********************************************

                 graphicsObj.DrawString("Name", myFont, myBrushDarkBlue, X+50, Y+40);
                 graphicsObj.DrawString("Address", myFont, myBrushDarkBlue, X+190, Y+40);

                 // Row n sits at Y+50+20n, so row 1 is at Y+70 and row 6 at Y+170. A seventh row
                 // would land at Y+190, where the Select and View labels are drawn.
                 graphicsObj.DrawString("192.168.1.22", myFont, myBrushBlack, X+190, Y+70);
                 graphicsObj.DrawString("192.168.1.107", myFont, myBrushBlack, X+190, Y+90);
                 graphicsObj.DrawString("192.168.1.119", myFont, myBrushBlack, X+190, Y+110);
                 graphicsObj.DrawString("192.168.1.128", myFont, myBrushBlack, X+190, Y+130);
                 graphicsObj.DrawString("192.168.1.205", myFont, myBrushBlack, X+190, Y+150);
                 graphicsObj.DrawString("192.168.1.209", myFont, myBrushBlack, X+190, Y+170);
 
                 graphicsObj.DrawString("1", myFont, myBrushBlack, X+25, Y+70);
                 graphicsObj.DrawString("2", myFont, myBrushBlack, X+25, Y+90);
                 graphicsObj.DrawString("3", myFont, myBrushBlack, X+25, Y+110);
                 graphicsObj.DrawString("4", myFont, myBrushBlack, X+25, Y+130);
                 graphicsObj.DrawString("5", myFont, myBrushBlack, X+25, Y+150);
                 graphicsObj.DrawString("6", myFont, myBrushBlack, X+25, Y+170);

                 graphicsObj.DrawString("OFFICE-PC", myFont, myBrushBlack, X+50, Y+70);
                 graphicsObj.DrawString("LAB-PC", myFont, myBrushBlack, X+50, Y+90);
                 graphicsObj.DrawString("DESK-PC", myFont, myBrushBlack, X+50, Y+110);
                 graphicsObj.DrawString("FRONT-PC", myFont, myBrushBlack, X+50, Y+130);
                 graphicsObj.DrawString("DNS-SERVER", myFont, myBrushBlack, X+50, Y+150);
                 graphicsObj.DrawString("ROUTER", myFont, myBrushBlack, X+50, Y+170);


            // Buttons region  *********************************************

                graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y+216, 320, 24);

                // The bottom bar runs 320 wide and 24 high, from Y+216 to Y+240. The dividers
                // drawn below at X+80, X+160 and X+240 split it into four 80-pixel sections.
                graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle1);
                graphicsObj.DrawImageUnscaledAndClipped(ping_white, ping_whiteRectangle1);
                graphicsObj.DrawImageUnscaledAndClipped(FileOpen, FileOpenRectangle1);
                graphicsObj.DrawImageUnscaledAndClipped(favorite, favoriteRectangle);

                // divider lines
                graphicsObj.DrawLine(myPen2, X+80, Y+216, X+80, Y+240);
                graphicsObj.DrawLine(myPen2, X+160, Y+216, X+160, Y+240);
                graphicsObj.DrawLine(myPen2, X+240, Y+216, X+240, Y+240);


            // title region   **********************************************

                graphicsObj.DrawLine(myPen1, X, Y+37, X+320, Y+37);
                // The arrow images and the Select and View labels at Y+193 sit in the strip just
                // above the bottom bar.
                graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle4);
                graphicsObj.DrawString("Select", myFont, myBrushDarkBlue, X+40, Y+193);
                graphicsObj.DrawString("View", myFont, myBrushDarkBlue, X+150, Y+193);
                graphicsObj.DrawImageUnscaledAndClipped(BlueRightArrow, BlueRightArrowRectangle1);
                graphicsObj.DrawImageUnscaledAndClipped(carriagereturn, carriagereturnRectangle1);
            }

         /// <summary>
         /// Draws the favourites list with the same title bar, bottom bar and dividers as the
         /// discovery screen. It has a single Address column of six entries at X+50. The bar shows
         /// only the ping icon and a List label, which sits in the last 80-pixel section at X+265.
         /// </summary>
         private void Init_Favorite_List_screen(ref Graphics graphicsObj) // menu screen
         {
            //  Title region  ********************************************

                 graphicsObj.DrawLine(myPen1, X, Y+37, X+320, Y+37);
                 graphicsObj.DrawImageUnscaledAndClipped(search_network_black, search_network_blackRectangle);
                 graphicsObj.DrawString("IPV4", myFont, myBrushBlack, X+60, Y+9);

            //  Status region *********************************************

                 graphicsObj.DrawString("Address", myFont, myBrushDarkBlue, X+150, Y+40);

                 // Entries use the same 20-pixel row pitch as the discovery screen, from Y+70 to
                 // Y+170.
                 graphicsObj.DrawString("www.google.com", myFont, myBrushBlack, X+50, Y+70);
                 graphicsObj.DrawString("www.cabletools.example", myFont, myBrushBlack, X+50, Y+90);
                 graphicsObj.DrawString("192.168.001.251", myFont, myBrushBlack, X+50, Y+110);
                 graphicsObj.DrawString("192.168.1.128", myFont, myBrushBlack, X+50, Y+130);
                 graphicsObj.DrawString("192.168.001.002", myFont, myBrushBlack, X+50, Y+150);
                 graphicsObj.DrawString("192.168.001.003", myFont, myBrushBlack, X+50, Y+170);
 

            // Buttons region  *********************************************

                graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y+216, 320, 24);

                graphicsObj.DrawString("List", myFont, myBrushWhite, X+265, Y+220);
                graphicsObj.DrawImageUnscaledAndClipped(ping_white, ping_whiteRectangle1);

                // divider lines
                graphicsObj.DrawLine(myPen2, X+80, Y+216, X+80, Y+240);
                graphicsObj.DrawLine(myPen2, X+160, Y+216, X+160, Y+240);
                graphicsObj.DrawLine(myPen2, X+240, Y+216, X+240, Y+240);


            // title region   **********************************************

                graphicsObj.DrawLine(myPen1, X, Y+37, X+320, Y+37);
                graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle4);
                graphicsObj.DrawString("Select", myFont, myBrushDarkBlue, X+40, Y+193);
                graphicsObj.DrawImageUnscaledAndClipped(BlueRightArrow, BlueRightArrowRectangle1);
         }


         /// <summary>
         /// Draws the fixed frame of the network test. A line at Y+134 splits the upper capability
         /// area, headed by Link_Capability at Y+40, from the lower area. In the lower area, a
         /// vertical line at X+140 separates the connection column on the left from the PoE column
         /// on the right. Display_link, Display_capability and Display_Poe later write into these
         /// areas, so their coordinates must stay in step with the ones here.
         /// </summary>
         private void Init_ntwrk_screen(ref Graphics graphicsObj)
         {
            // title region   **********************************************

                graphicsObj.DrawLine(myPen1, X, Y+134, X+320, Y+134);
                graphicsObj.DrawLine(myPen1, X, Y+37, X+320, Y+37);
                graphicsObj.DrawImageUnscaledAndClipped(NetworkBlack, NetworkBlackRectangle);
                graphicsObj.DrawString("PoE", myFont, myBrushBlack, X+30, Y+9);

                graphicsObj.DrawLine(myPen1, X+140, Y+138, X+140, Y+216);

				// Connected_at and Link_Capability are arrays indexed by Language, so Language
				// must be a valid index into each of them.
				graphicsObj.DrawString(Connected_at[Language], myFont, myBrushDarkBlue, X+5, Y+140);
				graphicsObj.DrawString(Link_Capability[Language], myFont, myBrushDarkBlue, X+5, Y+40);
                graphicsObj.DrawString("PoE", myFont, myBrushDarkBlue, X+145, Y+140);

            // Buttons region  *********************************************

                graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y+216, 320, 24);

                graphicsObj.DrawImageUnscaledAndClipped(Search_network_white, Search_network_whiteRectangle1);
                graphicsObj.DrawImageUnscaledAndClipped(checkport, checkportRectangle);

                graphicsObj.DrawString("PoE", myFont, myBrushWhite, X+172, Y+221);

                // In the third section of the bar, a 14-pixel circle and a line drawn with myPen4
                // form an icon from plain shapes rather than from an image.
                graphicsObj.DrawEllipse(myPen4, X+210, Y+221, 14, 14);
                graphicsObj.DrawLine(myPen4, X+213, Y+223, X+222, Y+234);

                graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle);

                // divider lines
                graphicsObj.DrawLine(myPen2, X+80, Y+216, X+80, Y+240);
                graphicsObj.DrawLine(myPen2, X+160, Y+216, X+160, Y+240);
                graphicsObj.DrawLine(myPen2, X+240, Y+216, X+240, Y+240);
         }



         /// <summary>
         /// Draws the negotiated link state in the left column of the lower area. It draws only
         /// when PORT_STATUS_LINK_GOOD is set in the word; with no link the column stays empty.
         /// Each other flag picks one of two labels: the speed goes at Y+170, and the MDI label,
         /// duplex and optional Rev marker share one line at Y+190.
         /// </summary>
         private void Display_link(ushort Port_Status_link, ref Graphics graphicsObj)
         {

            if ((Port_Status_link & PORT_STATUS_LINK_GOOD) != 0) {

               if ((Port_Status_link & PORT_STAT_SPEED_100MBIT) != 0) {
					graphicsObj.DrawString("100 Base-TX", myFont, myBrushBlack, X+5, Y+170);
				}
               else {
					graphicsObj.DrawString("10 Base-T", myFont, myBrushBlack, X+5, Y+170);
				}

               // Example: a word with link good and, among the other flags, only
               // PORT_STAT_SPEED_100MBIT set draws 100 Base-TX, then MDI-X and HDX.
               if ((Port_Status_link & PORT_MDIX_STATUS) != 0) {
					graphicsObj.DrawString("MDI", myFont, myBrushBlack, X+5, Y+190);
				}
               else {
					graphicsObj.DrawString("MDI-X", myFont, myBrushBlack, X+5, Y+190);
				}

               if ((Port_Status_link & PORT_STAT_FULL_DUPLEX) != 0) {
					graphicsObj.DrawString("FDX", myFont, myBrushBlack, X+60, Y+190);
				}
               else {
					graphicsObj.DrawString("HDX", myFont, myBrushBlack, X+60, Y+190);
				}

               // Rev has no opposite label, so when this bit is clear the place at X+100 stays
               // blank.
               if ((Port_Status_link & PORT_REVERSED_POLARITY) != 0) {
					graphicsObj.DrawString("Rev", myFont, myBrushBlack, X+100, Y+190);
				}

            }
         }


         /// <summary>
         /// Describes what the far end advertised, one row per speed, in the upper area of the
         /// network screen. The 10 and 100 Mbit rows are drawn only when PORT_AUTO_NEG_COMPLETE is
         /// set. Each of those rows turns its full-duplex and half-duplex bits into one of three
         /// labels, and with both bits clear the row stays blank. The gigabit row and the
         /// flow-control label do not depend on auto-negotiation.
         /// </summary>
         private void Display_capability(ushort Port_Status_capability, ref Graphics graphicsObj)
         {

            if ((Port_Status_capability & PORT_AUTO_NEG_COMPLETE) != 0) {

               // Example: with 10BT_FD set and 10BT clear, the first test fails and the second
               // fails because FD is not zero. The third then draws 10Base-T Full Duplex.
               if (((Port_Status_capability & PORT_REMOTE_10BT_FD) != 0)  && ((Port_Status_capability & PORT_REMOTE_10BT) != 0)) {
                     graphicsObj.DrawString("  10Base-T     Full / Half Duplex", myFont, myBrushBlack, X+15, Y+70);
					}
               else if (((Port_Status_capability & PORT_REMOTE_10BT_FD) == 0)  && ((Port_Status_capability & PORT_REMOTE_10BT) != 0)) {
                     graphicsObj.DrawString("  10Base-T     Half Duplex", myFont, myBrushBlack, X+15, Y+70);
					}
               else if (((Port_Status_capability & PORT_REMOTE_10BT_FD) != 0)  && ((Port_Status_capability & PORT_REMOTE_10BT) == 0)) {
                     graphicsObj.DrawString("  10Base-T     Full Duplex", myFont, myBrushBlack, X+15, Y+70);
					}

               if (((Port_Status_capability & PORT_REMOTE_100BTX_FD) != 0) &&  (Port_Status_capability & PORT_REMOTE_100BTX) != 0) {
                     graphicsObj.DrawString("100Base-TX   Full / Half Duplex", myFont, myBrushBlack, X+15, Y+90);
					}
               else if (((Port_Status_capability & PORT_REMOTE_100BTX_FD) == 0)  && ((Port_Status_capability & PORT_REMOTE_100BTX) != 0)) {
                     graphicsObj.DrawString("100Base-TX   Half Duplex", myFont, myBrushBlack, X+15, Y+90);
					}
               else if (((Port_Status_capability & PORT_REMOTE_100BTX_FD) != 0)  && ((Port_Status_capability & PORT_REMOTE_100BTX) == 0)) {
                     graphicsObj.DrawString("100Base-TX   Full Duplex", myFont, myBrushBlack, X+15, Y+90);
					}
            }

               // The gigabit row is read from bit 0x8000 of the FastLink_Register field, not from
               // the parameter. It is drawn at X+5 rather than at X+15 like the rows above.
               if ((FastLink_Register & 0x8000) != 0) {
                     graphicsObj.DrawString("1000Base-T     Full / Half Duplex", myFont, myBrushBlack, X+5, Y+110);
					}

               // Symmetric pause support is shown as the Link_Flow_Control text beside the
               // capability heading, at X+160, Y+40.
               if ((Port_Status_capability & PORT_REMOTE_SYM_PAUSE) != 0)	{
                     graphicsObj.DrawString(Link_Flow_Control[Language], myFont, myBrushBlack, X+160, Y+40);
					}

         }


         /// <summary>
         /// Fills the PoE column of the network screen. For PoE_mode 2 it draws nothing at all. For
         /// 1 it labels the pair set A, for 0 it labels it B, and for any other value it draws the
         /// voltages without a letter. Each voltage is green at 48 V or more and red below. So
         /// 47.96 shows as 48.0 V yet is drawn red, because the test uses the raw value, not the
         /// rounded text.
         /// </summary>
         private void Display_Poe(double Enet_volts_min, double Enet_volts_high, double Enet_volts_Amps, byte PoE_mode, bool PoE_Plus, ref Graphics graphicsObj)
         {
            if ( PoE_mode != 2 )
				{
					DisplayString1 = String.Format("{0:f1} V    ", Enet_volts_min); // Minimum PoE voltage (low load)
					if (Enet_volts_min >= 48)
						{
						graphicsObj.DrawString(DisplayString1, myFont, myBrushDarkGreen, X+150, Y+170);
						}
					else
						{
						graphicsObj.DrawString(DisplayString1, myFont, myBrushRed, X+150, Y+170);
						}
					if (PoE_mode == 1)
						{
						graphicsObj.DrawString("A", myFont, myBrushBlack, X+195, Y+140);
						}
					else if (PoE_mode == 0)
						{
						graphicsObj.DrawString("B", myFont, myBrushBlack, X+195, Y+140);
						}
					// PoE_Plus sets both the power limit text at X+215 and the + marker at X+180.
					// The else branch draws a blank in the marker place.
					if (PoE_Plus)
						{
						graphicsObj.DrawString("25.5W Max ", myFont, myBrushBlack, X+215, Y+140);
						graphicsObj.DrawString("+", myFont, myBrushBlack, X+180, Y+140);
						}
					else
						{
						graphicsObj.DrawString("12.95W Max ", myFont, myBrushBlack, X+215, Y+140);
						graphicsObj.DrawString(" ", myFont, myBrushBlack, X+180, Y+140);
						}
					DisplayString1 = String.Format("{0:f1} V    ", Enet_volts_high);	// Maximum PoE voltage (full load)
					// The full-load reading has the same 48 V threshold, on its own value.
					if (Enet_volts_high >= 48)
						{
						graphicsObj.DrawString(DisplayString1, myFont, myBrushDarkGreen, X+150, Y+190);
						}
					else
						{
						graphicsObj.DrawString(DisplayString1, myFont, myBrushRed, X+150, Y+190);
						}

					// Titles
					DisplayString1 = String.Format("Min {0}", load[Language]);    // minimum voltage
					// The Min and Max titles sit at X+215, on the same rows as the two voltages
					// (Y+170 and Y+190). They take the load word for the current Language.
					graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+215, Y+170);
					DisplayString1 = String.Format("Max {0}", load[Language]);		// maximum voltage
					graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+215, Y+190);
				}
         }


         /// <summary>
         /// Draws the conductor numbers along the top of the wire map at Y+40. Voice_mode gives six
         /// positions; data mode gives eight plus S. In the plain order the labels step every 15
         /// pixels from X+40. Pair_order instead groups the conductors of each pair, with 14 to 17
         /// pixels inside a pair and about 20 between pairs.
         /// </summary>
         private void Display_top_conductors(ref Graphics graphicsObj)
         {
            if (Voice_mode)
            {
               // In voice pair order the sequence 1 6, 2 5, 3 4 starts with the outer conductors
               // and works inward.
               if (Pair_order) {
					graphicsObj.DrawString("1", myFont, myBrushBlack, X+40, Y+40);
					graphicsObj.DrawString("6", myFont, myBrushBlack, X+55, Y+40);
					graphicsObj.DrawString("2", myFont, myBrushBlack, X+75, Y+40);
					graphicsObj.DrawString("5", myFont, myBrushBlack, X+89, Y+40);
					graphicsObj.DrawString("3", myFont, myBrushBlack, X+108, Y+40);
					graphicsObj.DrawString("4", myFont, myBrushBlack, X+125, Y+40);
				   }
               else {
					graphicsObj.DrawString("1", myFont, myBrushBlack, X+40, Y+40);
					graphicsObj.DrawString("2", myFont, myBrushBlack, X+55, Y+40);
					graphicsObj.DrawString("3", myFont, myBrushBlack, X+70, Y+40);
					graphicsObj.DrawString("4", myFont, myBrushBlack, X+85, Y+40);
					graphicsObj.DrawString("5", myFont, myBrushBlack, X+100, Y+40);
					graphicsObj.DrawString("6", myFont, myBrushBlack, X+115, Y+40);
				   }
            }
            else
            {
               // In data pair order the sequence is 1 2, 3 6, 4 5, 7 8, then S at X+180.
               if(Pair_order) {
					graphicsObj.DrawString("1", myFont, myBrushBlack, X+40, Y+40);
					graphicsObj.DrawString("2", myFont, myBrushBlack, X+55, Y+40);
					graphicsObj.DrawString("3", myFont, myBrushBlack, X+75, Y+40);
					graphicsObj.DrawString("6", myFont, myBrushBlack, X+89, Y+40);
					graphicsObj.DrawString("4", myFont, myBrushBlack, X+108, Y+40);
					graphicsObj.DrawString("5", myFont, myBrushBlack, X+125, Y+40);
					graphicsObj.DrawString("7", myFont, myBrushBlack, X+145, Y+40);
					graphicsObj.DrawString("8", myFont, myBrushBlack, X+160, Y+40);
					graphicsObj.DrawString("S", myFont, myBrushBlack, X+180, Y+40);
				   }
               else {
					graphicsObj.DrawString("1", myFont, myBrushBlack, X+40, Y+40);
					graphicsObj.DrawString("2", myFont, myBrushBlack, X+55, Y+40);
					graphicsObj.DrawString("3", myFont, myBrushBlack, X+70, Y+40);
					graphicsObj.DrawString("4", myFont, myBrushBlack, X+85, Y+40);
					graphicsObj.DrawString("5", myFont, myBrushBlack, X+100, Y+40);
					graphicsObj.DrawString("6", myFont, myBrushBlack, X+115, Y+40);
					graphicsObj.DrawString("7", myFont, myBrushBlack, X+130, Y+40);
					graphicsObj.DrawString("8", myFont, myBrushBlack, X+145, Y+40);
					graphicsObj.DrawString("S", myFont, myBrushBlack, X+160, Y+40);
				   }
            }

         }


         /// <summary>
         /// Sets myPenMulti to the colour of one conductor and returns 1 when that wire is a striped
         /// (white) conductor, else 0. The caller must use the pen after this call, because each
         /// call replaces it.
         /// </summary>
         private byte Select_color(byte wire)
         {
                // striped starts at 0, so a wire number that no case matches returns 0 and leaves
                // myPenMulti as it was.
                byte striped = 0;

                if (Voice_mode)
                {
                    // Voice mode switches on wire - 1, so wires 2 to 7 reach cases 1 to 6 and
                    // wires 1 and 8 match nothing. Example: wire 3 gives case 2, an orange pen,
                    // and returns 1.
                    switch (wire - 1)
                    {
                        case 1:
                                myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                striped = 1;
                        break;

                        case 2:
                                myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                striped = 1;
                        break;

                        case 3:
                                myPenMulti = new System.Drawing.Pen(Color.Blue, 4);
                                striped = 0;
                        break;

                        case 4:
                                myPenMulti = new System.Drawing.Pen(Color.Blue, 4);
                                striped = 1;
                        break;

                        case 5:
                                myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                striped = 0;
                        break;

                        case 6:
                                myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                striped = 0;
                        break;

                    }
                }
                else
                {

                    // In data mode the switch is on the wire number itself (1 to 8). Any other
                    // value keeps the previous pen, and the striped flag stays 0.
                    switch (wire)
                    {
                        // Wire_Type swaps orange and dark green for wires 1, 2, 3 and 6. Wires 4
                        // and 5 get blue and wires 7 and 8 get brown either way. With Wire_Type
                        // true, wire 3 gets a dark green pen and returns 1; with it false, the pen
                        // is orange.
                        case 1:
                                if(Wire_Type) myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                else myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                striped = 1;
                        break;

                        case 2:
                                if(Wire_Type) myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                else myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                striped = 0;
                        break;

                        case 3:
                                if(Wire_Type) myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                else myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                striped = 1;
                        break;

                        case 4:
                                myPenMulti = new System.Drawing.Pen(Color.Blue, 4);
                                striped = 0;
                        break;

                        case 5:
                                myPenMulti = new System.Drawing.Pen(Color.Blue, 4);
                                striped = 1;
                        break;

                        case 6:
                                if(Wire_Type) myPenMulti = new System.Drawing.Pen(Color.DarkGreen, 4);
                                else myPenMulti = new System.Drawing.Pen(Color.Orange, 4);
                                striped = 0;
                        break;

                        case 7:
                                myPenMulti = new System.Drawing.Pen(Color.Brown, 4);
                                striped = 1;
                        break;

                        case 8:
                                myPenMulti = new System.Drawing.Pen(Color.Brown, 4);
                                striped = 0;
                        break;
                    }

                }
                
                // Round caps are set on whichever pen is current after the switch, including a pen
                // kept from an earlier call. Every pen set here is 4 pixels wide.
                myPenMulti.EndCap = LineCap.Round; 
                myPenMulti.StartCap = LineCap.Round;
                return striped;
        }


        /// <summary>
        /// Erases the screen area by filling myRectangle with white, then redraws the battery image
        /// so the battery icon comes back on each repaint.
        /// </summary>
        private void Clear_Screen(ref Graphics graphicsObj)
        {
            graphicsObj.FillRectangle(myBrushWhite, myRectangle);
			graphicsObj.DrawImageUnscaledAndClipped(BatteryLevel1, BatteryLevel1Rectangle);
        }

        /// <summary>
        /// Erases only MidRectangle and leaves the rest of the screen as drawn.
        /// </summary>
        private void clear_middle_screen(ref Graphics graphicsObj)
        {
            graphicsObj.FillRectangle(myBrushWhite, MidRectangle);
        }


        /// <summary>
        /// Paint handler for the form; it draws nothing while Paint_enable is false. Otherwise it
        /// clears the screen and shows the home screen when Data_modes is 0. Else it branches on
        /// Data_modes &amp; 7: 1 is coax, 2 the cable test and 3 the network test, while 4 to 7, or
        /// 0 with higher bits set, leave just the cleared screen. Bit 16 marks a fault and bit
        /// 0x100 a split-pair test, so Data_modes 0x112 is a cable test with a fault and split
        /// pairs tested.
        /// </summary>
        private void MainForm_Paint(object sender, PaintEventArgs e)

        {
            // The Graphics object belongs to the paint event and is only valid during this call.
            Graphics graphicsObj = e.Graphics;

         if(Paint_enable)
         {
            Clear_Screen(ref graphicsObj); // must be done in picture buffer, for no flash

            if (Data_modes == 0) Init_home_screen(ref graphicsObj);
            else
            {
            // Setup_wire_positions runs once per paint on every path except the home screen,
            // before any test branch.
            Setup_wire_positions();

            //  Tests  *******************************************
            if ((Data_modes & 7) == 1) //  single coax test /////////////////////////////////////
            {

               Init_coax_screen(ref graphicsObj);

               if(meters)
						{
						// Lengths are held in feet, and the metric path multiplies by 0.3048, so
						// 100 ft shows as 30.5 m. The format puts argument 1, the Length label,
						// before the value, and the feet path adds the ft word as argument 2.
						DisplayString1 = String.Format("{1} = {0:f1} m", pair1_length * 0.3048, Length[Language]);
						}
					else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair1_length, Length[Language], ft[Language]);
               graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+136);

               // A zero pair1_length skips the good or bad verdict; the length line, the ID and
               // the coax short display are still drawn.
               if(pair1_length != 0)
               {
                  if ((Data_modes & 16) != 0) // if a fault is indicated
                  {
                     Display_Bad(ref graphicsObj);
                  }
                  else
                  {
                     Display_Good(ref graphicsObj);
                  }
               }

               Display_id(ID_found, ref graphicsObj);

               display_coax_short(ref graphicsObj);
            }
            ///////////////////////////////////////////////////////////////////////////
            else if ((Data_modes & 7) == 2) // cable test  /////////////////////////////////////
            {
               if (Voice_mode) Init_Voice_screen(ref graphicsObj);
               else Init_cable_screen(ref graphicsObj);

               // With vshort set, only the warning is drawn over the cable layout; the ID,
               // lengths, wire map and verdict are all skipped.
               if (vshort)
               {
                  Display_Warning(ref graphicsObj);
               }
               else
               {

                  Display_id(ID_found, ref graphicsObj);

                  if(meters)
							{
							DisplayString1 = String.Format("{1} = {0:f1} m", pair1_length * 0.3048, Length[Language]);
							}
						else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair1_length, Length[Language], ft[Language]);

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+136);

                  // With no remote and ID_found equal to 1, the second pair shows dashes instead
                  // of a length.
                  if(!remote_found && ID_found == 1)
							{
							DisplayString1 = String.Format("{0} = -------", Length[Language]);
							}
                  else
                  {
							if(meters)
								{
								DisplayString1 = String.Format("{1} = {0:f1} m", pair2_length * 0.3048, Length[Language]);
								}
							else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair2_length,  Length[Language], ft[Language]);
               }

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+156);

						if(meters)
							{
							DisplayString1 = String.Format("{1} = {0:f1} m", pair3_length * 0.3048, Length[Language]);
							}
						else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair3_length, Length[Language], ft[Language]);

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+176);

                  // Voice mode shows three pair lengths at Y+136, Y+156 and Y+176; data mode adds
                  // a fourth at Y+196.
                  if(!Voice_mode)
                  {
							if(meters)
								{
								DisplayString1 = String.Format("{1} = {0:f1} m", pair4_length * 0.3048, Length[Language]);
								}
							else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair4_length, Length[Language], ft[Language]);

							graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+196);
                  }

                  // Display split pairs before wire test or if no remote test
                  if ((Data_modes & 0x100) != 0) // if tested for split pairs
                  {
                     // Whenever split pairs were tested, the split result is shown; without a
                     // remote, the split wire drawing is added.
                     display_splits(ref graphicsObj);
                     if(!remote_found)display_split_wires(ref graphicsObj);
                  }

						// The wire map is drawn unless split pairs were tested with no remote, in
						// which case the split view takes its place.
						if ((Data_modes & 0x100) == 0 || remote_found) // if not tested for split pairs, or if remote is found
                  {

                     Display_bottom_conductors(ref graphicsObj);

                     // Wires and shorts need either a remote or ID_found 0; with an ID but no
                     // remote, the ID_No_Remote text is shown instead.
                     if (remote_found || ID_found == 0) // always show open or short, but show with correct wiring if remote found
                     {
                        display_wires(ref graphicsObj);
                        display_shorts(ref graphicsObj);
                     }
                     else if (ID_found != 0) graphicsObj.DrawString(ID_No_Remote[Language], myFont, myBrushBlack, X+10, Y+40);
                  }

						// The verdict uses the same remote-or-ID_found-0 condition, so an ID
						// without a remote gives no good or bad.
						if (remote_found || ID_found == 0) // always show good or bad, but show with correct wiring if remote found
						{
                  if ((Data_modes & 16) != 0) Display_Bad(ref graphicsObj); // if a fault is indicated
                  else Display_Good(ref graphicsObj);
               }
            }
            }
            ////////////////////////////////////////////////////////////////////////////
            else if ((Data_modes & 7) == 3)   // network test  /////////////////////////////////
				{
				// The network screen is drawn as a fixed frame first, then filled by the three
				// display methods from the port status words and PoE readings.
				Init_ntwrk_screen(ref graphicsObj);

				Display_link(Port_Status_link, ref graphicsObj);
				Display_capability(Port_Status_capability, ref graphicsObj);
				Display_Poe(Enet_volts_min, Enet_volts_high, Enet_volts_Amps, PoE_mode, PoE_Plus, ref graphicsObj);
				}
            ////////////////////////////////////////////////////////////////////////////
         }
      }
	}


      /// <summary>
      /// Draws the same content as the body of MainForm_Paint into any Graphics, but without the
      /// Paint_enable check, so panel1 always gets a full picture. The two bodies must change
      /// together for the form and panel1 to match.
      /// </summary>
      private void Paint_image(ref Graphics graphicsObj)
      {
            Clear_Screen(ref graphicsObj); // must be done in picture buffer, for no flash

            if (Data_modes == 0) Init_home_screen(ref graphicsObj);
            else
            {
            Setup_wire_positions();

            //  Tests  *******************************************
            if ((Data_modes & 7) == 1) //  single coax test /////////////////////////////////////
            {

               Init_coax_screen(ref graphicsObj);

               if(meters)
						{
						DisplayString1 = String.Format("{1} = {0:f1} m", pair1_length * 0.3048, Length[Language]);
						}
					else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair1_length, Length[Language], ft[Language]);
               graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+136);

               if(pair1_length != 0)
               {
                  if ((Data_modes & 16) != 0) // if a fault is indicated
                  {
                     Display_Bad(ref graphicsObj);
                  }
                  else
                  {
                     Display_Good(ref graphicsObj);
                  }
               }

               Display_id(ID_found, ref graphicsObj);

               display_coax_short(ref graphicsObj);
            }
            ///////////////////////////////////////////////////////////////////////////
            else if ((Data_modes & 7) == 2) // cable test  /////////////////////////////////////
            {
               if (Voice_mode) Init_Voice_screen(ref graphicsObj);
               else Init_cable_screen(ref graphicsObj);

               if (vshort)
               {
                  Display_Warning(ref graphicsObj);
               }
               else
               {

                  Display_id(ID_found, ref graphicsObj);

                  if(meters)
							{
							DisplayString1 = String.Format("{1} = {0:f1} m", pair1_length * 0.3048, Length[Language]);
							}
						else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair1_length, Length[Language], ft[Language]);

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+136);

                  if(!remote_found && ID_found == 1)
							{
							DisplayString1 = String.Format("{0} = -------", Length[Language]);
							}
                  else
                  {
							if(meters)
								{
								DisplayString1 = String.Format("{1} = {0:f1} m", pair2_length * 0.3048, Length[Language]);
								}
							else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair2_length,  Length[Language], ft[Language]);
               }

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+156);

						if(meters)
							{
							DisplayString1 = String.Format("{1} = {0:f1} m", pair3_length * 0.3048, Length[Language]);
							}
						else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair3_length, Length[Language], ft[Language]);

                  graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+176);

                  if(!Voice_mode)
                  {
							if(meters)
								{
								DisplayString1 = String.Format("{1} = {0:f1} m", pair4_length * 0.3048, Length[Language]);
								}
							else DisplayString1 = String.Format("{1} = {0:f1} {2}", pair4_length, Length[Language], ft[Language]);

							graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X+105, Y+196);
                  }

                  // Display split pairs before wire test or if no remote test
                  if ((Data_modes & 0x100) != 0) // if tested for split pairs
                  {
                     display_splits(ref graphicsObj);
                     if(!remote_found)display_split_wires(ref graphicsObj);
                  }

						if ((Data_modes & 0x100) == 0 || remote_found) // if not tested for split pairs, or if remote is found
                  {

                     Display_bottom_conductors(ref graphicsObj);

                     if (remote_found || ID_found == 0) // always show open or short, but show with correct wiring if remote found
                     {
                        display_wires(ref graphicsObj);
                        display_shorts(ref graphicsObj);
                     }
                     else if (ID_found != 0) graphicsObj.DrawString(ID_No_Remote[Language], myFont, myBrushBlack, X+10, Y+40);
                  }

						if (remote_found || ID_found == 0) // always show good or bad, but show with correct wiring if remote found
						{
                  if ((Data_modes & 16) != 0) Display_Bad(ref graphicsObj); // if a fault is indicated
                  else Display_Good(ref graphicsObj);
               }
            }
            }
            ////////////////////////////////////////////////////////////////////////////
            else if ((Data_modes & 7) == 3)   // network test  /////////////////////////////////
				{
				Init_ntwrk_screen(ref graphicsObj);

				Display_link(Port_Status_link, ref graphicsObj);
				Display_capability(Port_Status_capability, ref graphicsObj);
				Display_Poe(Enet_volts_min, Enet_volts_high, Enet_volts_Amps, PoE_mode, PoE_Plus, ref graphicsObj);
				}
            ////////////////////////////////////////////////////////////////////////////
         }
      }



      /// <summary>
      /// panel1 lies over the unit screen at (X, Y), so the screen is drawn shifted to its origin.
      /// The exported images are taken from panel1.
      /// </summary>
      private void panel1_Paint(object sender, PaintEventArgs e)
      {
            Graphics graphicsObj = e.Graphics;
            // Example: with X at 10 and Y at 20, a string drawn at X+5, Y+9 lands at 5, 9 on
            // panel1.
            graphicsObj.TranslateTransform(-X, -Y);
            Paint_image(ref graphicsObj);
      }

		/// <summary>
		/// Loads the test picked in the file list and repaints the screen with it.
		/// </summary>
		private void FileSelectValue_SelectedIndexChanged(object sender, EventArgs e)
        {
			// The directory call runs on every selection change, before the selected index is
			// checked or used.
			Get_File_Directory();
			// The selected index is cast to byte, so only the first 256 entries can be addressed.
			// With no test selected (-1) there is nothing to restore.
			if (FileSelectValue.SelectedIndex >= 0) restore_file_data((byte) FileSelectValue.SelectedIndex);
			// Refresh invalidates the form and repaints it at once, so MainForm_Paint shows the
			// restored data.
			this.Refresh();
		}

		/// <summary>
		/// Deletes every test selected in the list, which may be several, then returns the screen
		/// to the home view.
		/// </summary>
		private void Delete_Test_Click_1(object sender, EventArgs e)
		{
			{
				// The buttons stay disabled from here until enableButtons at the end of the block.
				disableButtons();
				Get_File_Directory();
				for (int i = 0; i < FileSelectValue.Items.Count; i++)
				{
					// Scanning from the top, delete_file receives the list position of each item
					// found selected, cast to byte.
					if (FileSelectValue.GetSelected(i)) delete_file((byte) i);
				}
				// The redisplay and reset run only while the list still holds items; if it is
				// empty, the screen and TestName keep their last state.
				if (FileSelectValue.Items.Count != 0)
				{
					Display_files();
					// Data_modes 0 makes the next paint show the home screen.
					Data_modes = 0;
					TestName.Text = "";
					// Setting SelectedIndex raises SelectedIndexChanged when the index actually
					// changes, so a handler on that event can restore the first test after
					// Data_modes was reset.
					if (FileSelectValue.Items.Count != 0) FileSelectValue.SelectedIndex = 0;
					this.Refresh();
				}
				enableButtons();
			}
		}

		/// <summary>
		/// Deletes every stored test, rebuilds the list, clears the test name and repaints the home
		/// screen, with the buttons disabled until the end.
		/// </summary>
		private void Delete_All_Tests_Click(object sender, EventArgs e)
		{
			disableButtons();
			delete_all_files();
			Display_files();
			Data_modes = 0;
			TestName.Text = "";
			this.Refresh();
			enableButtons();
		}

		/// <summary>
		/// Asks for a file name, defaulting to the current test name, and saves the bitmap from
		/// setupBitmap there as a JPEG; cancelling saves nothing.
		/// </summary>
		private void printToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using Bitmap myBitmap = setupBitmap();
			using SaveFileDialog saveImageFileDialog = new SaveFileDialog();
			saveImageFileDialog.Title = "Select output file:";
			saveImageFileDialog.Filter = "JPeg Image|*.jpg";
			saveImageFileDialog.FileName = TestName.Text;
			if (saveImageFileDialog.ShowDialog() == DialogResult.OK)
			{
				// The using declarations dispose the bitmap and the dialog when the method
				// returns, whether or not a file was saved.
				myBitmap.Save(saveImageFileDialog.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
			}
		}

	} // end MainForm
} // end Namespace
