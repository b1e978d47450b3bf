/*
 * Runs the form's firmware update, print, report, results-file, language and throughput-receive
 * actions. A firmware update starts when a .cyacd file is chosen, which also fills comm_data. The
 * connected unit is then told to enter update mode, and Waiting_for_bootloader lets the USB attach
 * handler start Do_Update when the bootloader appears. Reports work by restoring each selected
 * test with restore_file_data and reading the form's state or a rendered capture back out. For
 * throughput tests, OnDataReceived reads commands from the control socket and starts the TCP or
 * UDP receive loops, which re-arm themselves while packets are still expected.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CyUSB;
using System.Net;
using System.Net.Sockets;
using System.Linq;

using iTextSharp.text;
using iTextSharp.text.pdf;


namespace NetProwler
{
    public partial class MainForm : Form
    {
        /*
		* Print image
		* 
		*/
        private void printFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // setupBitmap runs before the dialog opens, and the bitmap it returns is disposed at
            // once because nothing here keeps it.
            this.setupBitmap().Dispose();
            PrintDialog printDialog1 = new PrintDialog();
            printDialog1.Document = printDocument1;
            DialogResult result = printDialog1.ShowDialog();

            // Print runs only when the user accepts the dialog, so a cancel prints nothing.
            if (result == DialogResult.OK)
            {
              printDocument1.Print();
            }
        }

        /// <summary>
        /// Enlarges the 320 x 240 memoryImage into a 1200 dpi bitmap and places that bitmap on the
        /// page at a fixed offset and size.
        /// </summary>
        private void printDocument1_PrintPage_1(Object sender, PrintPageEventArgs e)
        {
            int memory_image_width = 320;
            int memory_image_heigth = 240;
            float scale_factor = 0;
            float x_scale = 0, y_scale = 0;

            // These are integer divisions whose results are stored as floats: 3840 / 320 = 12 and
            // 2880 / 240 = 12. Both divide evenly, so no fraction is lost.
            x_scale = 3840 / memory_image_width;
            y_scale = 2880 / memory_image_heigth;

            // The smaller of the two factors is kept so that the picture keeps its aspect ratio.
            // Here both are 12, so either one gives the same result.
            if (y_scale < x_scale)
                scale_factor = y_scale;
            else
                scale_factor = x_scale;
            // 320 x 12 = 3840 and 240 x 12 = 2880 pixels, which is 3.2 x 2.4 inches at 1200 dpi.
            int new_width = (int)(memory_image_width * scale_factor);
            int new_height = (int)(memory_image_heigth * scale_factor);
            using Bitmap print_bitmap = new Bitmap(new_width, new_height);
            // The bitmap is marked 1200 dpi, 3.2 x 2.4 inches.
            print_bitmap.SetResolution(1200, 1200);

            using Graphics graphics = Graphics.FromImage(print_bitmap);
            // Bicubic interpolation smooths the twelvefold enlargement so that the printed pixels
            // do not appear as hard blocks.
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // Draws whatever memoryImage holds at this moment, stretched to fill the whole bitmap.
            // get_next_image also replaces memoryImage.
            graphics.DrawImage(memoryImage, 0, 0, new_width, new_height);
            // Draws at offset 100,100 in page units (hundredths of an inch), so the image sits one
            // inch from the top-left corner, and 320 x 240 of them wide and high: 3.2 x 2.4 inches.
            e.Graphics.DrawImage(print_bitmap, 100, 100, 320, 240);
        }

        /// <summary>
        /// Opens the product web site with the system's default handler.
        /// </summary>
        private void webSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = "http://www.pridelio.com/";

            try
            {
                // Any failure to launch is caught and shown to the user as a message, instead of
                // ending the handler with an exception.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Begins a firmware update along one of three paths. If the unit is connected, it is told
        /// to enter update mode, and the USB attach handler then starts Do_Update. If a bootloader
        /// is already attached, Do_Update runs at once. Otherwise a message tells the user which
        /// driver is missing or that no unit was found.
        /// </summary>
        private void Begin_Download_Click_1(object sender, EventArgs e)
        {
            // The hardware check is made only while a unit is connected, and it returns before the
            // buttons are disabled. A mismatch therefore leaves the form as it was and shows a
            // message box.
            if (myDeviceDetected)
            {
                if (!matchesHardwareVersion(true))
                {
                    return;
                }
            }

            // The buttons stay disabled for the whole attempt. Every exit below re-enables them,
            // except the path that waits for the bootloader, where Do_Update re-enables them when
            // it finishes.
            disableButtons();
            if (Cyacd_found == true)
            {
                if (myDeviceDetected == false)
                {
                    // Detection is tried once more here in case the unit was plugged in after the
                    // last check.
                    myDeviceDetected = FindTheProwlerHid();
                }

                if (myDeviceDetected)
                {
                    Byte[] paket = new Byte[16];  //
                    paket[0] = 2;  //command to enable update mode
                    // After this command the unit leaves its normal mode, and the bootloader
                    // should appear as a new USB device.
                    WriteToUSB(paket);
                    textBox_StatusLog.Text += Please_wait[Language];
                    textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                    textBox_StatusLog.ScrollToCaret();
                    // While this flag is set, usbHIDDevices_DeviceAttached starts Do_Update as
                    // soon as the bootloader device appears.
                    Waiting_for_bootloader = true;

                    // The vendor ID is written in uppercase hexadecimal without padding. For
                    // example, a value of 1234 gives "4D2".
                    string vid = myVendorID.ToString("X");
                    // PID_0004 is the product ID under which the bootloader is looked up in
                    // GetBootloaderHidDevice.
                    string myInstance = "VID_"+vid+"&PID_0004";

                    // Without the bootloader driver, the flag is cleared again so that a later
                    // attach does not start an update, and the buttons are handed back.
                    if (!isDriverInstalled(myInstance))
                    {
                        Console.WriteLine("no bootloader driver found");
                        Waiting_for_bootloader = false;
                        enableButtons();
                        MessageBox.Show("Please wait for PSOC Bootloader drivers to install.");
                    }
                }
                else  // the NP is not detected.  Check if driver is installed so you can give the correct error message
                {
                    string vid = myVendorID.ToString("X");
                    // PID_0003 is the instance checked for the unit's own driver. A missing driver
                    // explains why detection failed.
                    string myInstance = "VID_" + vid + "&PID_0003";

                    if (!isDriverInstalled(myInstance))
                    {
                        Console.WriteLine("no np driver found");
                        enableButtons();
                        MessageBox.Show("Please wait for Net Prowler drivers to install.");
                    }
                    else if (GetBootloaderHidDevice())
                    {
                        // GetBootloaderHidDevice has just set the flag, so it is cleared here so
                        // that attach events during programming do not start Do_Update a second
                        // time.
                        Waiting_for_bootloader = false; //don't keep checking USB connect for the bootloader
                        Do_Update(); //just go update, no need to enter update mode
                    }
                    else
                    {
                        // The bootloader driver is checked as well, so the user gets either a
                        // wait-for-driver message or a plain no-unit message.
                        vid = myVendorID.ToString("X");
                        myInstance = "VID_" + vid + "&PID_0004";

                        if (!isDriverInstalled(myInstance))
                        {
                            Console.WriteLine("no bootloader driver found");
                            Waiting_for_bootloader = false;
                            MessageBox.Show("Please wait for PSOC Bootloader drivers to install.");
                        }
                        else
                        {
                            MessageBox.Show(No_Net_Prowler_Detected[Language]);
                        }
                        enableButtons();
                    }
                }
            }
            else
            {
                // Without a chosen .cyacd file there is nothing to program. The buttons come back
                // on at once.
                MessageBox.Show("No programming file chosen");
                enableButtons();
            }
        }

        /// <summary>
        /// Looks up the bootloader in usbHIDDevices by vendor and product ID. As side effects it
        /// stores the device in BootloaderHIDDevice, updates the status label and sets
        /// Waiting_for_bootloader. Callers that do not want an automatic update must clear that
        /// flag afterwards.
        /// </summary>
        public Boolean GetBootloaderHidDevice()
        {
            Boolean b_Ret = false;

            try
            {
                // A missing device gives null through the as cast rather than an exception, and
                // leads to the false result below.
                BootloaderHIDDevice = usbHIDDevices[10198, 4] as CyHidDevice;
                if (BootloaderHIDDevice != null)
                {
                    b_Ret = true;
                    toolStripStatusLabel1.Text = "Net Prowler Bootloader Attached";
                    Waiting_for_bootloader = true;
                }
                else
                {
                    b_Ret = false;
                }
                return b_Ret;
            }
            catch
            {
                // Any exception from the lookup is reported as a message and counts as no
                // bootloader found.
                MessageBox.Show(Net_Prowler_not_connected_or_not_in_update_mode[Language]);
                return b_Ret;
            }
        }

        private void usbHIDDevices_DeviceRemoved(object sender, EventArgs e)
        {
            // The label changes only while the normal unit is not detected, so it is not
            // overwritten when a device other than the bootloader is removed.
            if (!myDeviceDetected) toolStripStatusLabel1.Text = Net_Prowler_Bootloader_removed[Language];
        }

        /// <summary>
        /// Runs on every USB attach. A bootloader attach continues a pending update. Any other
        /// attach tries to detect the unit and then refreshes its hardware type and version.
        /// </summary>
        private void usbHIDDevices_DeviceAttached(object sender, EventArgs e)
        {
            BootloaderHIDDevice = usbHIDDevices[10198, 4] as CyHidDevice;
            if (BootloaderHIDDevice != null)
            {
                toolStripStatusLabel1.Text = Net_Prowler_Bootloader_Attached[Language];
                // Do_Update clears Waiting_for_bootloader when it ends, so one request leads to
                // only one programming run.
                if (Waiting_for_bootloader == true) Do_Update();

            }
            else
            {
                if (!myDeviceDetected)
                {
                    Console.WriteLine("usb attached, detect device");
                    myDeviceDetected = FindTheProwlerHid();

                }

                if (myDeviceDetected)
                {
                    // The hardware type is read here so that matchesHardwareVersion has current
                    // values before the next download.
                    ReadTypeFromNetProwler();
                    updateVersion();
                }
                else
                {
                    Console.WriteLine("usb device attached : BootloaderHIDDevice is NULL");
                }

            }

        }

        /// <summary>
        /// Fills comm_data with the callbacks and the transfer size that
        /// Bootloader_Utils.CyBtldr_Program uses to talk to the device, 64 bytes per transfer.
        /// Load_File_Click calls it before any file can be programmed. It always returns true.
        /// </summary>
        private bool setupCOM()
        {
            comm_data.OpenConnection = OpenConnection;
            comm_data.CloseConnection = CloseConnection;
            comm_data.ReadData = ReadData;
            comm_data.WriteData = WriteData;
            comm_data.MaxTransferSize = 64;

            return true;
        }

        private void Load_File_Click(object sender, EventArgs e)
        {
            disableButtons();
            // The file dialog is shared with the results-file handler, so its title, name and
            // filter are set again each time.
            openFileDialog1.Title = "Open CYACD File";
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = "cyacd file|*.cyacd";
            setupCOM();
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Chosen_File_Cyacd = openFileDialog1.FileName;
                textBox1.Text = Path.GetFileName(Chosen_File_Cyacd);

                // One line of the file is left out of the count, and the progress step covers the
                // rest. For example, a file of 201 lines gives 200 lines and a step of 0.5 percent
                // per line.
                lines = File.ReadAllLines(Chosen_File_Cyacd).Length - 1;
                progressBarStepSize = 100.0 / (double)(lines);
                Cyacd_found = true;

                // The chosen path is stored in the settings so that it can be offered again later.
                NetProwler.Properties.Settings.Default.DefaultProgramFileName = Chosen_File_Cyacd;
                NetProwler.Properties.Settings.Default.Save();

                // With a unit connected, a mismatch is written only to the status log, without a
                // message box. Begin_Download_Click_1 repeats the check with a message.
                if (myDeviceDetected)
                {
                    ReadTypeFromNetProwler();
                    matchesHardwareVersion(false);
                }

            }

            // Runs on a cancel as well, so the buttons are always handed back.
            enableButtons();

        }

        /// <summary>
        /// Tells whether the chosen .cyacd fits the hardware type that ReadTypeFromNetProwler found.
        /// A file's type is the last letter of its name before ".cyacd" (C or E). A mismatch is
        /// shown in a message with showMessage and written to the status log without.
        /// </summary>
        private bool matchesHardwareVersion(bool showMessage)
        {
            // With no file chosen there is nothing to compare, so this counts as a match.
            // Begin_Download_Click_1 then reaches its own no-file message.
            if (!Cyacd_found) return true;
            string name = Path.GetFileNameWithoutExtension(Chosen_File_Cyacd).ToUpperInvariant();
            // For example, "FW_E.cyacd" upper-cases to "FW_E" and matches only when
            // hardware_type_E is set. A name that ends in any letter other than C or E never
            // matches.
            if ((name.EndsWith("C") && hardware_type_C) || (name.EndsWith("E") && hardware_type_E)) return true;
            if (showMessage) MessageBox.Show(Firmware_missmatch_with_Net_Prowler_type[Language]);
            else updateStatusLog(Firmware_missmatch_with_Net_Prowler_type[Language]);
            return false;
        }

        /// <summary>
        /// Programs the chosen file through the bootloader found by GetBootloaderHidDevice. It
        /// reports success or the kind of failure in the status log and in message boxes. On every
        /// path it clears Waiting_for_bootloader, except on a missing file, and re-enables the
        /// buttons.
        /// </summary>
        public void Do_Update()
        {
            ReturnCodes status = ReturnCodes.CYRET_SUCCESS;
            progressBarProgress = 0;
            // CyBtldr_Program calls this delegate as it goes. ProgressUpdate advances the bar, and
            // progressBarProgress is reset to 0 above before each run.
            Bootloader_Utils.CyBtldr_ProgressUpdate progressUpdateDelegate = new Bootloader_Utils.CyBtldr_ProgressUpdate(ProgressUpdate);

            if (Cyacd_found == true)
            {
                // The bootloader is looked up again, because it may have been removed since the
                // attach event.
                if (GetBootloaderHidDevice())
                {
                    DateTime thisTime = DateTime.Now;
                    String timeString = thisTime.ToString();

                    textBox_StatusLog.Text += Net_Prowler_Update_Started_at[Language] + timeString + "\r\n";
                    textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                    textBox_StatusLog.ScrollToCaret();
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;
                    // The form is refreshed before programming starts, so the reset progress bar
                    // is on screen before the long call below.
                    this.Refresh();
                    // Paint_enable stays false while programming runs and is set back on both
                    // outcomes below.
                    Paint_enable = false;
                    // Programming runs to completion before this returns, using the callbacks that
                    // setupCOM placed in comm_data.
                    status = (ReturnCodes)Bootloader_Utils.CyBtldr_Program(Chosen_File_Cyacd, ref comm_data, progressUpdateDelegate);
                    thisTime = DateTime.Now;
                    if (status == ReturnCodes.CYRET_SUCCESS)
                    {
                        timeString = thisTime.ToString();
                        textBox_StatusLog.Text += Net_Prowler_Update_Success_Finished_at[Language] + timeString + "\r\n";
                        textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                        textBox_StatusLog.ScrollToCaret();
                        progressBar1.Visible = false;
                        Paint_enable = true;
                    }
                    else
                    {
                        // Any status with bit 0x2000 set is handled as a communication error. For
                        // example, 0x2001 & 0x2000 gives 0x2000, so it takes this branch.
                        if (0x2000 == ((int)status & 0x2000))
                        {
                            textBox_StatusLog.Text += It_may_be_necessary[Language];
                            textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                            textBox_StatusLog.ScrollToCaret();
                            MessageBox.Show(Program_failed_Communication_Error[Language]);
                        }
                        else if (status == ReturnCodes.CYRET_ERR_DEVICE ||
                                 status == ReturnCodes.CYRET_ERR_ROW)
                        {
                            textBox_StatusLog.Text += Firmware_missmatch_with_Net_Prowler_type[Language];
                            textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                            textBox_StatusLog.ScrollToCaret();
                            MessageBox.Show(Firmware_missmatch_with_Net_Prowler_type[Language]);
                        }
                        else
                        {
                            textBox_StatusLog.Text += It_may_be_necessary[Language];
                            textBox_StatusLog.SelectionStart = textBox_StatusLog.Text.Length;
                            textBox_StatusLog.ScrollToCaret();
                            // Appending the status to a string writes the enum member's name, or
                            // the plain number for a code the enum does not name.
                            MessageBox.Show(Program_failed[Language] + status + "");
                        }
                        progressBarProgress = 0;
                        progressBar1.Value = 0;
                        progressBar1.Visible = false;
                        this.Refresh();
                        Paint_enable = true;
                    }

                }
                else
                {
                    MessageBox.Show(Net_Prowler_not_connected_or_not_in_update_mode[Language]);
                }
                // Cleared after both success and failure, so a later bootloader attach does not
                // start another run on its own.
                Waiting_for_bootloader = false;
            }
            else
            {
                MessageBox.Show(No_programming_file_chosen[Language]);
            }
            // This is the point where the buttons disabled in Begin_Download_Click_1 come back on.
            enableButtons();
        }

        /*****************************************************************************************
         * get_next_image()
         * Renders the next stored test for the PDF printout. 
         * The function projects the image from the screen to the desired size. 
         * The output is stored in the temporary image "temp.jpg".
         * 
         * 
         **************************************************************************/
        private void get_next_image(byte file)
        {
            int image_width = 320;
            int image_height = 240;
            float scale_factor = 0;
            float x_scale = 0, y_scale = 0;

            // Integer divisions: 960 / 320 = 3 and 720 / 240 = 3, so the image becomes 960 x 720.
            x_scale = 960 / image_width;
            y_scale = 720 / image_height;

            if (y_scale < x_scale)
                scale_factor = y_scale;
            else
                scale_factor = x_scale;
            int new_width = (int)(image_width * scale_factor);
            int new_height = (int)(image_height * scale_factor);

            // The form's fields are switched to the chosen test, so the panel draws that test's
            // screen.
            restore_file_data(file);
            
            // The low three bits of Data_modes equal to 4 mark a list test, the same test SaveCSV
            // uses. Only then is the list shown in the capture.
            if ((Data_modes & 0x07) == 0x04)
            {
                ListSelectValue.Visible = true;
            }
            else
            {
                ListSelectValue.Visible = false;
            }

            using Bitmap screenImage = new Bitmap(this.panel1.Bounds.Width, this.panel1.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);


            // Invalidate and DoEvents let the form repaint with the restored data before the panel
            // is captured.
            this.Invalidate();
            System.Windows.Forms.Application.DoEvents();

            // Only this 320 x 240 corner is captured, even though the bitmap has the full size of
            // the panel.
            System.Drawing.Rectangle captureRectangle = new System.Drawing.Rectangle(0, 0, 320, 240);
            this.panel1.DrawToBitmap(screenImage, captureRectangle);
            // The list is drawn on its own too: Mono's DrawToBitmap leaves out child controls.
            if (ListSelectValue.Visible) ListSelectValue.DrawToBitmap(screenImage, ListSelectValue.Bounds);

     
            using Graphics graphics = Graphics.FromImage(screenImage);

            // Frames the top and both sides, from y = 1 down to y = 217. The bottom of the capture
            // is left without a line.
            graphics.DrawLine(myPen5, 1, 1, 319, 1);
            graphics.DrawLine(myPen5, 1, 1, 1, 217);
            graphics.DrawLine(myPen5, 319, 1, 319, 217);

            // The previous memoryImage is disposed before it is replaced. The print handler later
            // draws this new capture.
            memoryImage?.Dispose();
            // The clone holds just the capture rectangle, 320 x 240, and outlives screenImage,
            // which is disposed at the end of the method.
            memoryImage = screenImage.Clone(captureRectangle, screenImage.PixelFormat);

            using Bitmap newMemoryImage = new Bitmap(new_width, new_height);
            // The same 1200 dpi mark as the printed image. The PDF code below scales the image to
            // a fixed size in points anyway.
            newMemoryImage.SetResolution(1200, 1200);

            using Graphics newGraphics = Graphics.FromImage(newMemoryImage);
            newGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            newGraphics.DrawImage(memoryImage, 0, 0, new_width, new_height);

            // The relative name resolves against the current directory, and
            // savePDFToolStripMenuItem_Click reads it back through Path.GetFullPath the same way.
            // Each call overwrites the previous capture.
            newMemoryImage.Save("temp.jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }

        /// <summary>
        /// Builds a Letter-size PDF with no margins from the selected tests. There are three images
        /// per row and four rows per page, so twelve images per page, each with its test name as a
        /// caption. At the end the file is opened, and the selected test is restored on screen.
        /// </summary>
        private void savePDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
           
            int i;
            
            float caption_gap, ypos, image_x, tmp_xpos;
            
            SaveFileDialog save_pdf = new SaveFileDialog();
            
            save_pdf.Title = "Select Pdf output file:";
            
            save_pdf.Filter = "PDF|*.Pdf";
            
            save_pdf.FileName = "Test Results.Pdf";

            if (save_pdf.ShowDialog() == DialogResult.OK)
            {
                // The count is checked only after the dialog, so an empty list, or one with no
                // test selected, returns with no file created: a PDF needs at least one page.
                if (FileSelectValue.Items.Count == 0 || FileSelectValue.SelectedIndex < 0)
                {
                    return;
                }

                // The second of waiting between two DoEvents lets the form finish repainting after
                // the dialog closes, before the first capture is taken.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1000);
                System.Windows.Forms.Application.DoEvents();
                
                Document document = new Document(PageSize.Letter, 0, 0, 0, 0);

                
                // FileMode.Create replaces any existing file of that name. The stream is closed
                // along with the document by document.Close below.
                PdfWriter writer = PdfWriter.GetInstance(document, new
                           FileStream(save_pdf.FileName, FileMode.Create));
                
                document.Open();


                // Images are placed absolutely with image_x and ypos. Captions are flowing
                // paragraphs, moved sideways by tmp_xpos and down by caption_gap.
                image_x = 10;
                tmp_xpos = 10;

                ypos = 160;
                caption_gap = 20;

                int image_count = 0;



                // Items are visited in list order, and only the selected ones are placed.
                // image_count counts only placed images.
                for (i = 0; i < FileSelectValue.Items.Count; i++)
                {
                    if (FileSelectValue.GetSelected(i))
                    {


                        // After three images the next row begins. Captions flow on from the
                        // previous caption line, not from the top of the page, so the gaps of 195,
                        // 190 and 190 roughly follow the steps between image rows: 160 to 355, 355
                        // to 545, and 545 to 735.
                        if (image_count == 3)
                        {
                            image_x = 10;
                            tmp_xpos = 10;
                            
                            ypos = 355;
                            caption_gap = 195;
                        }
                        else if (image_count == 6)
                        {
                            
                            image_x = 10;
                            tmp_xpos = 10;

                            ypos = 545;
                            caption_gap = 190;
                        }
                        else if (image_count == 9)
                        {
                          
                            image_x = 10;
                            tmp_xpos = 10;

                            ypos = 735;
                            caption_gap = 190;
                        }
                        else if (image_count == 12)
                        {
                            // The thirteenth image on a page moves to a new page with the first
                            // row's values, so layout starts over from the top.
                            document.NewPage();
                            image_count = 0;    //restart counting
                            
                            image_x = 10;
                            tmp_xpos = 10;
                            ypos = 160;
                            caption_gap = 20;
                        }

  						// This renders the test to temp.jpg and also loads it onto the form, so
  						// TestName below holds this test's name.
  						get_next_image((byte)i);

                        iTextSharp.text.Image gif = iTextSharp.text.Image.GetInstance(Path.GetFullPath("temp.jpg"));
                        // The 960 x 720 image is limited by width when fitted into 180 x 270
                        // points: 180 / 960 = 0.1875, and 720 x 0.1875 = 135. Each image is
                        // therefore 180 x 135 points.
                        gif.ScaleToFit(180f, 270f);
                        // SetAbsolutePosition takes x then y from the bottom. Here image_x is the
                        // horizontal column (10, 215, 420) and ypos is converted to a bottom-up y.
                        // For example, row 1 on Letter (792 pt) gives 792 - 160 = 632.
                        gif.SetAbsolutePosition(image_x, document.PageSize.Height - ypos);
                        document.Add(gif);


                        Paragraph text = new Paragraph(TestName.Text);
                        // For the first text in a row, caption_gap is the vertical gap that pushes the
                        // caption down under that row. After one caption it is set to 0, so later
                        // captions in the row only move sideways through tmp_xpos.
                        text.SpacingBefore = caption_gap;
                        text.IndentationLeft = tmp_xpos;
                        // Zero leading keeps each caption from adding line height of its own, so
                        // only SpacingBefore moves the text down the page.
                        text.SetLeading(0.0f, 0.0f);


                        document.Add(text);

                        // Columns are 205 points apart: 10, 215 and 420. The last image ends at
                        // 600, within the 612-point width of Letter.
                        image_x += 205;
                        tmp_xpos += 205;
                        // The row's later captions add no vertical space, so they line up beside
                        // the first one.
                        caption_gap = 0f;
                        image_count += 1;
                       
                    }
                }
                // Closing the document writes out the finished PDF. Only after this can it be
                // opened.
                document.Close(); 

                try
                {
                    // Opens the finished file with the system's default viewer.
                    Process.Start(save_pdf.FileName);
                }
                catch (Exception ex)
                {
                    // As in the Help menu: where the system has no opener, its message is shown.
                    MessageBox.Show(ex.Message);
                }
                // get_next_image left the last exported test loaded, so the test selected in the
                // list is loaded again for the screen.
                restore_file_data((byte)FileSelectValue.SelectedIndex);
                Paint_enable = true;
            }

        }


        /// <summary>
        /// Opening the top-level File menu needs no action of its own here.
        /// </summary>
        private void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /*
         * Results files: programBufferMaxAddress bytes of programBuffer (the directory), then all
         * of ListBuffer (the network lists), as the unit keeps them.
         */
        private const string ResultsFileFilter = "Results File|*.dat|All Files|*.*";

        /// <summary>
        /// Loads a results file into programBuffer and ListBuffer, then shows its tests and selects
        /// the first one.
        /// </summary>
        private void openFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            openFileDialog1.Title = Open_File[Language];
            openFileDialog1.FileName = "";
            openFileDialog1.Filter = ResultsFileFilter;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                FileInputBuffer = File.ReadAllBytes(openFileDialog1.FileName);
                // Both buffers are cleared first, so a short file leaves zeros after its data
                // instead of parts of the previous results.
                Array.Clear(programBuffer, 0, programBuffer.Length);
                Array.Clear(ListBuffer, 0, ListBuffer.Length);
                // Fills the directory with up to programBufferMaxAddress bytes, or fewer when the
                // file is shorter.
                Array.Copy(FileInputBuffer, programBuffer, Math.Min(FileInputBuffer.Length, programBufferMaxAddress));
                // Only the bytes after the directory go into ListBuffer, and they are clipped to
                // its length. For example, a file 10 bytes longer than the directory fills the
                // first 10 bytes of ListBuffer, and any bytes beyond the buffer's length are
                // ignored.
                if (FileInputBuffer.Length > programBufferMaxAddress)
                    Array.Copy(FileInputBuffer, programBufferMaxAddress, ListBuffer, 0, Math.Min(FileInputBuffer.Length - programBufferMaxAddress, ListBuffer.Length));
                // The data just loaded matches the file on disk, so closing the program should not
                // ask to save it.
                Changed = false;
                Display_files();
                // Selecting index 0 shows the first test, and an empty file leaves nothing
                // selected.
                if (FileSelectValue.Items.Count != 0)
                    FileSelectValue.SelectedIndex = 0;
            }
        }

        private void saveFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFile(true);
        }

        /// <summary>
        /// With askFileName, asks for a file name, writes the results file there and clears
        /// Changed. Without it, the results are only marked as not saved, so that closing the
        /// program asks again.
        /// </summary>
        private void SaveFile(bool askFileName)
        {
            // Changed is set before the dialog, so a cancelled dialog still leaves the results
            // marked as not saved.
            Changed = true;
            if (!askFileName) return;
            saveFileDialog1.Title = Save_File[Language];
            saveFileDialog1.Filter = ResultsFileFilter;
            saveFileDialog1.FileName = "Test Results.dat";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                using (FileStream results = new FileStream(saveFileDialog1.FileName, FileMode.Create))
                {
                    // Writes the same layout that openFileToolStripMenuItem_Click reads: the
                    // directory first, then the whole of ListBuffer.
                    results.Write(programBuffer, 0, programBufferMaxAddress);
                    results.Write(ListBuffer, 0, ListBuffer.Length);
                }
                Changed = false;
            }
        }

        /*
		 * Help Manual
		 * 
		 */

        private void manualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Specify the path here, pointing to the download file

              string path = "http://www.pridelio.com/downloads/net-prowler-user-manual-140502.pdf";

            // As with the web site, a failure to open the manual is shown as a message instead of
            // being thrown.
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The window title is translated, while the product name and version come from the
            // assembly.
            MessageBox.Show(Application.ProductName + " " + Application.ProductVersion, About[Language]);
        }


        /*
* Create csv file with log contents
* 
* 
*/

        private void createCSVReportToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The menu item only hands the work to SaveCSV.
            SaveCSV();
        }

        /// <summary>
        /// Writes the selected tests, one row each: name, type as the test list names it, the
        /// verdict and the lengths their screens show. A list test gives a row per device instead,
        /// from Display_List_CSV.
        /// </summary>
        private void SaveCSV()
        {
            SaveFileDialog save_csv = new SaveFileDialog();
            save_csv.Title = Create_CSV_Report[Language];
            save_csv.Filter = "CSV|*.csv";
            save_csv.FileName = "Test Results.csv";
            // The dialog comes first. An empty test list then returns without creating the file,
            // and a list with nothing selected gives an empty file.
            if ((save_csv.ShowDialog() != DialogResult.OK) || (FileSelectValue.Items.Count == 0))
                return;
            // Quotes each field in CSV style: the text is trimmed, inner quotes are doubled, and
            // the whole is wrapped in quotes. For example, 6" cable becomes "6"" cable". Commas
            // inside a field then stay in one column.
            Func<string, string> field = text => "\"" + text.Trim().Replace("\"", "\"\"") + "\"";
            using (StreamWriter csv = new StreamWriter(save_csv.FileName))
            {
                for (int i = 0; i < FileSelectValue.Items.Count; i++)
                {
                    if (!FileSelectValue.GetSelected(i)) continue;
                    // Loads test i into the form's fields, so Data_modes, the lengths and the
                    // flags below describe this test.
                    restore_file_data((byte)i);
                    // The type column is the list item's text up to its first tab.
                    string row = field(TestName.Text) + "," + field(FileSelectValue.Items[i].ToString().Split('\t')[0]);
                    if ((Data_modes & 7) == 4)
                    {
                        Display_List_CSV();
                        // The first entry of the list is left out. Each later entry's
                        // tab-separated parts become quoted columns after the test's name and
                        // type.
                        foreach (object device in ListSelectValue.Items.Cast<object>().Skip(1))
                            csv.WriteLine(row + "," + string.Join(",", device.ToString().Split('\t').Select(field)));
                        // A list test produces no summary row of its own.
                        continue;
                    }
                    // The verdict and the lengths are those MainForm_Paint draws for the test.
                    bool cable = (Data_modes & 7) == 2 && !vshort;
                    // A verdict is given for mode 1 with a nonzero first length. It is also given
                    // for a cable test that found a remote unit or has ID_found equal to 0.
                    bool verdict = ((Data_modes & 7) == 1 && pair1_length != 0) || (cable && (remote_found || ID_found == 0));
                    if (verdict) row += "," + field((Data_modes & 16) != 0 ? FAIL[Language] : PASS[Language]);
                    else row += ",";
                    // Mode 1 has one length, any other test that is not a cable test has none,
                    // voice mode has three pairs, and a data cable has four.
                    float[] lengths = (Data_modes & 7) == 1 ? new[] { pair1_length } : !cable ? new float[0]
                        : Voice_mode ? new[] { pair1_length, pair2_length, pair3_length } : new[] { pair1_length, pair2_length, pair3_length, pair4_length };
                    for (int pair = 0; pair < lengths.Length; pair++)
                    {
                        // The second pair shows dashes, not a length, when no remote unit was
                        // found and ID_found is 1.
                        if (pair == 1 && !remote_found && ID_found == 1) row += "," + field("-------");
                        else if (meters) row += "," + field(string.Format("{0:f1} m", lengths[pair] * 0.3048));
                        else row += "," + field(string.Format("{0:f1} {1}", lengths[pair], ft[Language]));
                    }
                    csv.WriteLine(row);
                }
            }
            // Loads the selected test again so that the screen matches the list once the report is
            // written.
            if (FileSelectValue.SelectedIndex >= 0) restore_file_data((byte)FileSelectValue.SelectedIndex);
        }

        /*
* Set Language(0) and refresh all labels
*****/


        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Index 0 selects the first entry in every text table. The choice is saved in the
            // settings so that it lasts until it is changed.
            Language = 0;
            Refresh_Language();
            NetProwler.Properties.Settings.Default.Language = Language;
            NetProwler.Properties.Settings.Default.Save();
        }



        /*
		 * Refresh menu language
		 * 
		 * */
        private void Refresh_Language()
        {

            groupBox1.Text = Net_Prowler[Language];
            label3.Text = Test_Name[Language];
            FirmwareUpdateTab.Text = Firmware_Update_text[Language];
            buttonConnect.Text = Connect[Language];
            buttonStart.Text = start_text[Language];
            label11.Text = Delay_ms[Language];
            label10.Text = Data_Size_KB[Language];
            // The results title follows whichever transport is checked, as the two CheckedChanged
            // handlers do.
            if (tcp.Checked) result.Text = Results_for_TCP[Language];
            else result.Text = Results_for_UDP[Language];

            label9.Text = Network_Tester_IP_Address[Language];

            ThrouputTab.Text = Throuput_text[Language];
            label2.Text = Test_Results[Language];
            label4.Text = Status_Log[Language];
            ReadFromCableProwler.Text = Read_Net_Prowler[Language];
            WriteToCableProwler.Text = Write_Net_Prowler[Language];
            Delete_Test.Text = Delete_Selected_Tests[Language];
            Delete_All_Tests.Text = DeleteAllTests[Language];
            Load_File.Text = LoadFile[Language];
            Begin_Download.Text = BeginDownload[Language];


            this.Text = Net_Prowler_Controller[Language];
            helpToolStripMenuItem.Text = Help[Language];
            fileToolStripMenuItem.Text = File_menu[Language];
            aboutToolStripMenuItem.Text = About[Language];
            languageToolStripMenuItem.Text = Language_Message[Language];
            openFileToolStripMenuItem.Text = Open_File[Language];
            saveFileToolStripMenuItem.Text = Save_File[Language];
            printToolStripMenuItem.Text = Save_image[Language];
            printFileToolStripMenuItem.Text = Print_image[Language];
            savePDFToolStripMenuItem.Text = Create_Report_Pdf[Language];
            createCSVReportToolStripMenuItem.Text = Create_CSV_Report[Language];
        }


        /*
* Set Spanish(1), refresh all tabs
*
**/

        private void españolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works the same way as the English item, with index 1.
            Language = 1;
            Refresh_Language();
            NetProwler.Properties.Settings.Default.Language = Language;
            NetProwler.Properties.Settings.Default.Save();

        }


        /*
* Set French(2), refresh all tabs
*
**/

        private void françaisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works the same way as the English item, with index 2.
            Language = 2;
            Refresh_Language();
            NetProwler.Properties.Settings.Default.Language = Language;
            NetProwler.Properties.Settings.Default.Save();

        }


        /*
* Set German(3), refresh all tabs
*
**/

        private void deutschToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works the same way as the English item, with index 3.
            Language = 3;
            Refresh_Language();
            NetProwler.Properties.Settings.Default.Language = Language;
            NetProwler.Properties.Settings.Default.Save();

        }

        /*
        * Set Italian(4), refresh all tabs
        *
        **/

        private void italianoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Works the same way as the English item, with index 4.
            Language = 4;
            Refresh_Language();
            NetProwler.Properties.Settings.Default.Language = Language;
            NetProwler.Properties.Settings.Default.Save();

        }

        /// <summary>
        /// Arms one asynchronous receive on the control socket into a fresh SocketPacket buffer.
        /// OnDataReceived calls this again when it finishes, which keeps a loop going until the
        /// socket is set to null or closed.
        /// </summary>
        public void WaitForData()
        {
            if (m_clientSocket != null)
            {
                try
                {

                    // The callback delegate is made once and reused. The shutdown methods reset it
                    // to null together with the socket.
                    if (m_pfnCallBack == null)
                    {
                        m_pfnCallBack = new AsyncCallback(OnDataReceived);
                    }
                    SocketPacket theSocPkt = new SocketPacket();
                    theSocPkt.thisSocket = m_clientSocket;
                    // Start listening to the data asynchronously
                    m_result = m_clientSocket.BeginReceive(theSocPkt.dataBuffer,
                                                            0, theSocPkt.dataBuffer.Length,
                                                            SocketFlags.None,
                                                            m_pfnCallBack,
                                                            theSocPkt);
                }
                catch (ObjectDisposedException)
                {
                    // A socket closed during shutdown is only logged to the debugger, with no
                    // message box.
                    System.Diagnostics.Debugger.Log(0, "1", "\nControl: Socket has been closed\n");
                }
                catch (SocketException se)
                {
                    MessageBox.Show(se.Message);
                }
            }
        }

        /// <summary>
        /// Like WaitForData, but for the data socket, with OnDataTCPReceived as the callback that
        /// calls this again.
        /// </summary>
        public void WaitForTCPData()
        {
            if (dataSock != null)
            {
                try
                {

                    if (dataSock_pfnCallBack == null)
                    {
                        dataSock_pfnCallBack = new AsyncCallback(OnDataTCPReceived);
                    }
                    SocketPacket theSocPkt = new SocketPacket();
                    theSocPkt.thisSocket = dataSock;
                    // Start listening to the data asynchronously
                    dataSock_result = dataSock.BeginReceive(theSocPkt.dataBuffer,
                                                            0, theSocPkt.dataBuffer.Length,
                                                            SocketFlags.None,
                                                            dataSock_pfnCallBack,
                                                            theSocPkt);
                }
                catch (ObjectDisposedException)
                {
                    System.Diagnostics.Debugger.Log(0, "1", "\nOnDataTCPReceived: Socket has been closed\n");
                }
                catch (SocketException se)
                {
                    MessageBox.Show(se.Message);
                }
            }
        }

        /// <summary>
        /// Like WaitForData, but for serverSocket, whose callback OnDataUDPReceived calls this
        /// again.
        /// </summary>
        public void WaitForUDPData()
        {
            if (serverSocket != null)
            {
                try
                {

                    if (serverSocket_pfnCallBack == null)
                    {
                        serverSocket_pfnCallBack = new AsyncCallback(OnDataUDPReceived);
                    }
                    SocketPacket theSocPkt = new SocketPacket();
                    theSocPkt.thisSocket = serverSocket;
                    // Start listening to the data asynchronously
                    serverSocket_result = serverSocket.BeginReceive(theSocPkt.dataBuffer,
                                                            0, theSocPkt.dataBuffer.Length,
                                                            SocketFlags.None,
                                                            serverSocket_pfnCallBack,
                                                           theSocPkt);
                }
                catch (ObjectDisposedException)
                {
                    System.Diagnostics.Debugger.Log(0, "1", "\nOnDataUDPReceived: Socket has been closed\n");
                }
                catch (SocketException se)
                {
                    MessageBox.Show(se.Message);
                }
            }
        }


        /// <summary>
        /// Runs for each completed read on the data socket. It counts the bytes received and, while
        /// the test continues, reports progress and starts the next read.
        /// </summary>
        public void OnDataTCPReceived(IAsyncResult asyn)
        {
            try
            {
                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                int iRx = theSockId.thisSocket.EndReceive(asyn);

                // Only the latest read is kept in RX_PKT. The received data serves only to be
                // counted.
                Array.Copy(theSockId.dataBuffer, 0, RX_PKT, 0, iRx);

                // TCP is a stream: a read may hold part of a packet, so the bytes really received
                // are counted, and Packet_count is the number of whole packets among them.
                Transfer_size += iRx;
                // Integer division. For example, with a packetSize of 1024, 3000 bytes received so
                // far gives 2 whole packets.
                Packet_count = Transfer_size / packetSize;

                // The next receive is armed only while packets are still expected, the test is
                // running and the tester has not closed the connection (a read of 0 bytes).
                if ((iRx > 0) && (Packet_count < pktCount) && (throughput == true))
                {
                    // updateRXData is given the whole-packet count, which is compared with
                    // pktCount set in receiveTCPData.
                    updateRXData(Packet_count);
                    WaitForTCPData();
                }

            }
            catch (ObjectDisposedException)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataTCPReceived: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                // Closing the socket ends a pending receive; Mono reports that as interrupted.
                if (se.SocketErrorCode != SocketError.Interrupted) MessageBox.Show(se.Message);
            }
        }


        /// <summary>
        /// Runs for each datagram on serverSocket. Every datagram counts as one whole packet of
        /// packetSize bytes, whatever iRx is.
        /// </summary>
        public void OnDataUDPReceived(IAsyncResult asyn)
        {
            try
            {

                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                int iRx = theSockId.thisSocket.EndReceive(asyn);

                Array.Copy(theSockId.dataBuffer, 0, RX_PKT, 0, iRx);

                // The total grows by packetSize, not by iRx, so the size reported is packets times
                // packetSize.
                Transfer_size += packetSize;
                Packet_count += 1;

                // The loop ends when pktCount datagrams have arrived or the test is over. Unlike
                // TCP, a read of 0 bytes does not stop it.
                if ((Packet_count < pktCount) && (throughput == true))
                {
                    updateRXData(Packet_count);
                    WaitForUDPData();
                }

            }
            catch (ObjectDisposedException)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nOnDataUDPReceived: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                // Closing the socket ends a pending receive; Mono reports that as interrupted.
                if (se.SocketErrorCode != SocketError.Interrupted) MessageBox.Show(se.Message);
            }
        }





        /// <summary>
        /// Reads one command from the control socket and acts on its first byte, then arms the next
        /// receive. The commands start sending, report the partner's results, begin receiving and
        /// end a run, while isAbort suppresses the run commands.
        /// </summary>
        public void OnDataReceived(IAsyncResult asyn)
        {
            try
            {

                SocketPacket theSockId = (SocketPacket)asyn.AsyncState;
                int iRx = theSockId.thisSocket.EndReceive(asyn);
                // 0 bytes: the tester has closed the connection. There is no command to take, and
                // no further receive is armed.
                if (iRx == 0) return;
                Array.Copy(theSockId.dataBuffer, 0, RX_PKT, 0, iRx);

                switch (RX_PKT[0])
                {
                    case (byte)ProwlerDefines.CMD_QUERY_POT:
                        if (!throughput)
                        {
                            // The pot reading is taken only outside a throughput run. BitConverter
                            // reads in the machine's byte order.
                            potMonitor = BitConverter.ToInt16(RX_PKT, 1);
                        }
                        break;

                    case (byte)ProwlerDefines.CMD_MANUAL_THRPUT_START:
                        if (!isAbort)
                        {
                            // The size comes as a 16-bit value at offset 1. Setting throughput
                            // makes this side send, using the selected transport.
                            PacketSize = BitConverter.ToInt16(RX_PKT, 1);
                            throughput = true;
                            if (transport_type == TCP)
                            {
                                sendTCPData();
                            }
                            else
                            {
                                sendUDPData();
                            }
                        }
                        break;

                    case (byte)ProwlerDefines.CMD_MANUAL_THRPUT_INFO:
                        if (!isAbort)
                        {
                            // A 32-bit size at offset 1 and a 16-bit value at offset 7, divided by
                            // ten. For example, 125 is passed on as 12.5.
                            int rxDataSize = BitConverter.ToInt32(RX_PKT, 1);
                            int duration = BitConverter.ToInt16(RX_PKT, 7);
                            updateRXInfo(rxDataSize, duration / 10.0f);
                            sendThroughputInfoAck();
                        }
                        break;

                    case (byte)ProwlerDefines.CMD_MANUAL_THRPUT_BEGIN:
                        if (!isAbort)
                        {

                            // This callback runs outside the UI thread, so the progress controls
                            // are reset through Invoke.
                            this.Invoke((MethodInvoker)delegate
                            {
                                //UI-Code (e.g.: Show text in TextBox)
                                rxProgressBar.Value = 0;
                                rxProgressBar.Visible = true;
                                rxPercent.Text = "";
                                rxPercent.Visible = false;
                            });


                            // The acknowledgement is sent first, and then the receive loop for the
                            // selected transport is armed. That loop resets the counters and
                            // startTime.
                            sendThroughputStartAck();
                            if (transport_type == TCP)
                            {
                                receiveTCPData();
                            }
                            else
                            {
                                receiveUDPData();
                            }
                        }
                        break;

                    case (byte)ProwlerDefines.CMD_MANUAL_THRPUT_END:
                        if (!isAbort)
                        {
                            if (transport_type == UDP)
                            { //udp

                            }
                            else
                            {//tcp
                                // Only TCP has a connection to close. For UDP the socket is left
                                // as it is.
                                Shutdown_Data_Socket();
                            }

                            float duration = DateTimeHelperClass.CurrentUnixTimeMillis() - startTime;
                            // Milliseconds since startTime are converted to seconds. For example,
                            // 2500 becomes 2.5.
                            duration /= 1000;
                            updateTXInfo(Transfer_size, duration);

                            // Clearing throughput stops both receive loops from arming further
                            // reads.
                            throughput = false;
                            sendThroughputStopAck();
                        }
                        break;

                    // These acknowledgements need no action from this side.
                    case (byte)ProwlerDefines.CMD_WIFI_READY_FOR_THRPUT_INFO:
                        break;

                    case (byte)ProwlerDefines.CMD_THRPUT_INFO_RECEIVED:
                        break;

                    case (byte)ProwlerDefines.CMD_THRPUT_PKT_RECEIVED:
                        break;

                    case (byte)ProwlerDefines.CMD_THRPUT_END_RECEIVED:
                        break;

                    default:
                        break;
                }


            }
            catch (ObjectDisposedException)
            {
                System.Diagnostics.Debugger.Log(0, "1", "\nControl: Socket has been closed\n");
            }
            catch (SocketException se)
            {
                // Closing the socket ends a pending receive; Mono reports that as interrupted.
                if (se.SocketErrorCode != SocketError.Interrupted) MessageBox.Show(se.Message);
            }

            // Reached after a command or after a caught exception, but not after a read of 0
            // bytes. If the control socket has been set to null, WaitForData does nothing.
            WaitForData();

        }


        /// <summary>
        /// Connects the control socket to the entered address and port, or disconnects both
        /// sockets. The button stays disabled while it works, so a second click cannot start a
        /// second attempt.
        /// </summary>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
            buttonConnect.Enabled = false;
            // Decided by connectStatus, not by the button text, which Refresh_Language translates.
            if (!connectStatus)
            {
                if (dstIpAddresst.Text == "" || dstPort.Text == "")
                {
                    MessageBox.Show("IP Address and Port Number are required to connect to the Server\n");
                    buttonConnect.Enabled = true;
                    return;
                }
                try
                {
                    // Parse the entered IP address
                    IPAddress ip = IPAddress.Parse(dstIpAddresst.Text);
                    // Ports run from 0 to 65535. Text that is not such a number, like an address
                    // that does not parse, is reported by the handler below.
                    int iPortNo = System.Convert.ToUInt16(dstPort.Text);
                    // Create the socket instance
                    m_clientSocket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                    // Get the remote IP address
                    IPEndPoint ipEnd = new IPEndPoint(ip, iPortNo);
                    // Connect to the remote host
                    m_clientSocket.Connect(ipEnd);

                    // The address fields stay locked while connected, because the socket was made
                    // from the values they held.
                    dstIpAddresst.Enabled = false;
                    dstPort.Enabled = false;
                    buttonStart.Enabled = true;
                    buttonConnect.Text = "Disconnect";
                    connectStatus = true;
                    //Watch for data
                    WaitForData();
                }
                catch (SocketException se)
                {
                    string str;
                    str = "\nConnection failed, is the server running?\n" + se.Message;
                    MessageBox.Show(str);
                }
                catch (Exception fe) when (fe is FormatException || fe is OverflowException)
                {
                    // Bad address or port text is passed to HandleException with the form and
                    // method name.
                    HandleException(this.Name + ":" + System.Reflection.MethodInfo.GetCurrentMethod(), fe);
                }
            }
            else
            {
                dstIpAddresst.Enabled = true;
                dstPort.Enabled = true;
                buttonStart.Enabled = false;
                buttonConnect.Text = "Connect";
                connectStatus = false;

                // The control socket is closed first, then the data socket. Each shutdown method
                // skips a socket that is already null.
                Shutdown_Control_Socket();
                Shutdown_Data_Socket();
            }
            buttonConnect.Enabled = true;
        }

        /// <summary>
        /// Shuts down and closes the control socket, waiting in steps of 100 ms while Connected
        /// still reports true. It then clears the socket and its callback, so the next WaitForData
        /// creates a fresh delegate.
        /// </summary>
        private void Shutdown_Control_Socket()
        {
            try
            {
                if (m_clientSocket != null)
                {
                    m_clientSocket.Shutdown(SocketShutdown.Both);
                    m_clientSocket.Close();
                    while (m_clientSocket.Connected)
                    {
                        Thread.Sleep(100);
                    }
                    m_clientSocket = null;
                    m_pfnCallBack = null;

                }
            }
            catch (SocketException se)
            {
                // As for the data socket: a dropped connection is still closed.
                m_clientSocket.Close();
                m_clientSocket = null;
                string str = "\nControl socket shutdown failed\n" + se.Message;
                MessageBox.Show(str);
            }
        }

        /// <summary>
        /// Does the same for the TCP data socket used during a throughput run.
        /// </summary>
        private void Shutdown_Data_Socket()
        {
            try
            {
                if (dataSock != null)
                {
                    dataSock.Shutdown(SocketShutdown.Both);
                    dataSock.Close();
                    while (dataSock.Connected)
                    {
                        Thread.Sleep(100);
                    }
                    dataSock = null;
                    dataSock_pfnCallBack = null;
                }
            }
            catch (SocketException se)
            {
                // Shutdown fails on a connection the tester has dropped; the socket is still closed.
                dataSock.Close();
                dataSock = null;
                string str = "\nData socket shutdown failed\n" + se.Message;
                MessageBox.Show(str);
            }
        }

        /// <summary>
        /// Does the same for serverSocket. Unlike the other two, a failure here leaves the field
        /// set.
        /// </summary>
        private void Shutdown_Sever_Socket()
        {
            try
            {
                if (serverSocket != null)
                {
                    serverSocket.Shutdown(SocketShutdown.Both);
                    serverSocket.Close();
                    while (serverSocket.Connected)
                    {
                        Thread.Sleep(100);
                    }
                    serverSocket = null;
                    serverSocket_pfnCallBack = null;
                }
            }
            catch (SocketException se)
            {
                string str = "\nSever socket shutdown failed\n" + se.Message;
                MessageBox.Show(str);
            }
        }

        /// <summary>
        /// Returns the first address listed for this host's name, or an empty string when the list
        /// is empty.
        /// </summary>
        private string GetIP()
        {
            string HostName = Dns.GetHostName();
            IPHostEntry IpEntry = Dns.GetHostByName(HostName);
            String IpAddress = "";

            foreach (IPAddress ip in IpEntry.AddressList)
            {
                IpAddress = ip.ToString();
                // The return inside the loop means only the first address is ever used.
                return IpAddress;
            }

            return IpAddress;
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the choice changes, and only the one now
        /// checked acts. Earlier results are cleared because they belong to the other transport.
        /// </summary>
        private void tcp_CheckedChanged(object sender, EventArgs e)
        {
            if (tcp.Checked)
            {
                result.Text = Results_for_TCP[Language];
                rxInfoSize.Text = "";
                txInfoSize.Text = "";
                rxInfoDuration.Text = "";
                txInfoDuration.Text = "";
                rxInfoThroughput.Text = "";
                txInfoThroughput.Text = "";
                // transport_type decides which send and receive paths OnDataReceived uses.
                transport_type = TCP;
            }
        }

        private void udp_CheckedChanged(object sender, EventArgs e)
        {
            if (udp.Checked)
            {
                result.Text = Results_for_UDP[Language];
                rxInfoSize.Text = "";
                txInfoSize.Text = "";
                rxInfoDuration.Text = "";
                txInfoDuration.Text = "";
                rxInfoThroughput.Text = "";
                txInfoThroughput.Text = "";
                // Selects the UDP paths for the next run.
                transport_type = UDP;
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // A run is going on from start() until stop() enables the transport choice again;
            // the button text is not used, as Refresh_Language translates it.
            if (udp.Enabled)
            {
                start();
            }
            else
            {
                abort();
            }
        }

        /// <summary>
        /// Starts the TCP receive side of a run: it stamps startTime, clears the counters and arms
        /// the first read.
        /// </summary>
        public void receiveTCPData()
        {
            try
            {
                startTime = DateTimeHelperClass.CurrentUnixTimeMillis();
                Transfer_size = 0;
                Packet_count = 0;
                // This is integer arithmetic on the size in kilobytes, plus one. For example, 100
                // KB with 1024-byte packets gives 102400 / 1024 + 1 = 101, and with 1000-byte
                // packets gives 102 + 1 = 103.
                pktCount = (totalDataSize * 1024) / packetSize + 1;

                WaitForTCPData();
            }
            catch (Exception e)
            {
                // Failures are written only to the console. Any run state left behind stays as it
                // is.
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);

            }
        }

        /// <summary>
        /// Starts the UDP receive side the same way, with every datagram counted as one packet
        /// toward pktCount.
        /// </summary>
        public void receiveUDPData()
        {
            try
            {
                startTime = DateTimeHelperClass.CurrentUnixTimeMillis();
                Transfer_size = 0;
                Packet_count = 0;
                pktCount = (totalDataSize * 1024) / packetSize + 1;

                WaitForUDPData();

            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                Console.Write(e.StackTrace);

            }
        }
    }




}
