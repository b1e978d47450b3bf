/*
 * Moves test results between the form and a USB HID tester and turns the stored bytes into list
 * entries, form fields and screen drawing. programBuffer holds fixed-size file slots and
 * ListBuffer holds fixed-size list slots. Each transfer sends a 3-byte command header through
 * WriteToUSB and then sends or receives 64-byte reports, one per segment; the shared fields
 * segment, ReadCount and ListReadMode tell Readhidinput where incoming bytes go.
 * Get_File_Directory must run before File_Numbers or Number_of_files is used, and OnPacket copies
 * one slot into the shared file_data. restore_file_data decodes that record into the form fields
 * that the Setup_*_positions and Display_* drawing helpers read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows;
using iTextSharp.text;
using iTextSharp.text.pdf;

using MyHid = Hid.MyHids;
using Prowler;


namespace NetProwler
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Reads one input report into buffer without storing it anywhere else;
        /// ReadTypeFromNetProwler uses it for a single reply.
        /// </summary>
        void Readhidinput_data()
        {
            byte[] buffer1;
            Boolean status = false;
            int i;

            try
            {
                // Byte 0 of the report is the report ID and the copy below drops it, so buffer[0]
                // holds the first data byte. For a 65-byte report, buffer[0..63] receive bytes
                // 1..64.
                buffer1 = new Byte[MyHid.Capabilities.InputReportByteLength];
                Hid.InputReportViaInterruptTransfer input_reports = new Hid.InputReportViaInterruptTransfer();
                input_reports.Read(hidHandle, readHandle, writeHandle, ref myDeviceDetected, ref buffer1, ref status);
                // When the read fails, buffer keeps its earlier contents. Callers that test buffer
                // afterwards clear it first.
                if (status)
                {
                    for (i = 0; i < (buffer1.Length - 1); i++)
                        buffer[i] = buffer1[i + 1];
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Reads one report and appends its first 64 data bytes to programBuffer or ListBuffer at
        /// ReadCount. The transfer loops call it once per 64-byte segment.
        /// </summary>
        void Readhidinput()
        {
            byte[] buffer1;
            Boolean status = false;
            int i;

            try
            {
                buffer1 = new Byte[MyHid.Capabilities.InputReportByteLength];
                Hid.InputReportViaInterruptTransfer input_reports = new Hid.InputReportViaInterruptTransfer();
                input_reports.Read(hidHandle, readHandle, writeHandle, ref myDeviceDetected, ref buffer1, ref status);
                if (status)
                {
                    for (i = 0; i < (buffer1.Length - 1); i++)
                        buffer[i] = buffer1[i + 1];
                    // ListReadMode is set only by ReadListFromCableProwler, so directory reads
                    // always land in programBuffer. ReadCount advances only when a report was read
                    // successfully.
                    if (!ListReadMode)
                        ReadData(buffer);
                    else
                        ReadDataList(buffer);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With deleteOnly, the user confirms and programBuffer is backed up and zeroed. The
        /// all-zero directory is then sent, so Get_File_Directory finds no valid slot and no list
        /// is written. Finally the backup is put back, so the form still shows the results it held.
        /// Without deleteOnly, the current directory is sent and then every list-type file's list.
        /// </summary>
        private void writeChangesToProwler(Boolean deleteOnly)
        {
            UInt16 i;
            int tindex;
            tindex = 0;
            // WriteToUSB clears myDeviceDetected on a failed write, so the device is searched for
            // again here before the next transfer.
            if (!myDeviceDetected)
            {
                myDeviceDetected = FindTheProwlerHid();
            }
            if (myDeviceDetected)
            {
                byte[] oldBuffer = null;
                if (deleteOnly)
                {
                    if (MessageBox.Show("Are you sure you want to delete test files on unit?\nThis action cannot be undone.", "Clear Test Results", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        // store a backup of in memory data in case user decides not to save test results
                        oldBuffer = new byte[programBuffer.Length];
                        // A full copy is needed because delete_all_files zeroes programBuffer in
                        // place.
                        Array.Copy(programBuffer, 0, oldBuffer, 0, programBuffer.Length);
                    }
                    delete_all_files();
                }
                WriteFileDirectoryToCableProwler();
                // Rebuilds Number_of_files and File_Numbers from the buffer just sent, so the loop
                // sees exactly what the unit now holds.
                Get_File_Directory();
                for (i = 0; i < Number_of_files; i++)
                {
                    // File_Numbers holds slot indexes, not file numbers; slot 3 starts at 3 *
                    // File_size bytes.
                    tindex = File_size * File_Numbers[i];
                    OnPacket(programBuffer, tindex);
                    Data_modes = file_data.mode;
                    // A low-three-bit mode of 4 marks a list file (Display_files labels it List).
                    // For such files Port_Status_capability carries the list number, as
                    // restore_file_data also reads it.
                    if ((file_data.mode & 0x0007) == 4)
                    {
                        Ping_List_number = file_data.Port_Status_capability;
                        WriteListToCableProwler(Ping_List_number);
                    }
                }
                if (deleteOnly)
                {
                    // Puts back the in-memory results after the unit's copy has been cleared.
                    Array.Copy(oldBuffer, 0, programBuffer, 0, programBuffer.Length);
                }
            }
            else
            {
                MessageBox.Show("No Net Prowler Detected");
            }
        }
        /// <summary>
        /// Always passes true, so this button clears the files on the unit rather than uploading
        /// the form's data.
        /// </summary>
        private void WriteToCableProwler_Click(object sender, EventArgs e)
        {
            writeChangesToProwler(true);
        }

        /// <summary>
        /// Reads the whole directory and then each list-type file's list, refreshes the file list,
        /// and calls SaveFile with the user's answer either way.
        /// </summary>
        private void ReadFromCableProwler_Click(object sender, EventArgs e)
        {
            UInt16 i;
            int tindex = 0;
            if (!myDeviceDetected)
            {
                myDeviceDetected = FindTheProwlerHid();
            }
            if (myDeviceDetected)
            {
                ReadFileDirectoryFromCableProwler();
                // The directory just read must be parsed before File_Numbers can be used to find
                // the list files.
                Get_File_Directory();
                for (i = 0; i < Number_of_files; i++)
                {
                    tindex = File_size * File_Numbers[i];
                    OnPacket(programBuffer, tindex);
                    Data_modes = file_data.mode;
                    if ((file_data.mode & 0x0007) == 4)
                    {
                        Ping_List_number = file_data.Port_Status_capability;
                        ReadListFromCableProwler(Ping_List_number);
                    }
                }
                
                this.Display_files();
                // Setting SelectedIndex on an empty list would throw, so the first entry is picked
                // only when one exists.
                if(FileSelectValue.Items.Count != 0)
                    FileSelectValue.SelectedIndex = 0;
                if (MessageBox.Show("Do you want to save imported test results?", "Save Imported Results", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveFile(true);
                }
                else
                {
                    SaveFile(false);
                }

                updateStatusLog("To generate a report with all the results, select all  the test entries.\r\n");
                updateStatusLog("To generate a network discovery list, select a \"List\" test result and File -- > \"Create PDF List\" or \"Create CSV Report.\"\r\n\r\n");
            }
            else
            {
                MessageBox.Show("No Net Prowler Detected");
            }
        }

        /// <summary>
        /// Sends command 0x01 with the buffer size, then programBuffer in 64-byte reports. Buttons
        /// and painting are off during the loop so DoEvents cannot start a second transfer.
        /// </summary>
        void WriteFileDirectoryToCableProwler()
        {

            // Reset so a later read does not route directory bytes into ListBuffer.
            ListReadMode = false;
            
            //disable buttons
            disableButtons();
            //Stop the Prowler Users from Messing with the User Screen
            Paint_enable = false;
            //display a progress bar
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            try
            {
                byte[] local_buffer = new byte[16];

                // first send the write directory command and the maximum address
                local_buffer[0] = 0x01;
                // The size goes high byte first: 0x1234 is sent as 0x12 then 0x34.
                local_buffer[1] = (byte)(programBufferMaxAddress >> 8);
                local_buffer[2] = (byte)(programBufferMaxAddress);
                WriteToUSB(local_buffer);

                byte[] local_buffer2 = new byte[64];
                // segment is a form field, so the list transfers also use it and only one transfer
                // may run at a time.
                for (segment = 0; segment < programBufferMaxAddress; segment += 64)
                {
                    // Each chunk copies a full 64 bytes, so programBuffer must reach the next
                    // multiple of 64 above programBufferMaxAddress.
                    Array.Copy(programBuffer, segment, local_buffer2, 0, 64);
                    // For example, segment 512 of 2048 gives 25 percent.
                    progressBar1.Value = (int)(((double)segment / programBufferMaxAddress) * 100);
                    // Lets the form repaint the progress bar and process messages while this loop
                    // runs on the UI thread.
                    Application.DoEvents();    //Allow propogation

                    WriteToUSB(local_buffer2);
                }
            }
            catch (FormatException)
            {
            }
            //enable buttons
            enableButtons();
           
            //allow user to control dis
            Paint_enable = true;
            //Clear progress Bar
            progressBar1.Visible = false;



            
        }

        /// <summary>
        /// Sends command 0x06 and reads one reply. The first two bytes decide the hardware type: AA
        /// 02 sets hardware_type_C, AA 03 sets hardware_type_E, and anything else clears both.
        /// </summary>
        void ReadTypeFromNetProwler()
        {
            // Cleared first so that a failed read cannot leave an older AA 02 or AA 03 reply to be
            // matched again.
            buffer[0] = 0;
            buffer[1] = 0;
            buffer[2] = 0;
            byte[] local_buffer = new byte[16];

            // first send the Read Address 
            local_buffer[0] = 0x06;
            local_buffer[1] = 0x00;
            local_buffer[2] = 0x02;

            // Detection is retried before the write because WriteToUSB needs a valid writeHandle.
            if (!myDeviceDetected)
            {
                myDeviceDetected = FindTheProwlerHid();
            }
            try
            {
                WriteToUSB(local_buffer);
                ReadCount = 0;

                Readhidinput_data();
            }
            catch (FormatException)
            {
            }

            // Both flags are always assigned, so at most one is true after each call.
            if (buffer[0] == 0xAA && buffer[1] == 0x02)
                hardware_type_C = true;
            else
                hardware_type_C = false;

            if (buffer[0] == 0xAA && buffer[1] == 0x03)
                hardware_type_E = true;
            else
                hardware_type_E = false;

        }

        /// <summary>
        /// Shows the hardware type that ReadTypeFromNetProwler found, C or E, in the status strip.
        /// </summary>
        void updateVersion()
        {
            // When neither flag is set, for example after a failed read, a "?" is shown instead of
            // a letter.
            string type = hardware_type_C ? "C" : (hardware_type_E ? "E" : "?");
            toolStripStatusLabel1.Text = string.Format("{0} {1} {2}", Net_Prowler[Language], type, Detect[Language]);
        }

        /// <summary>
        /// Looks for the unit (myVendorID, product 3) among the HID devices, opens it and shows the
        /// result in the status strip.
        /// </summary>
        bool FindTheProwlerHid()
        {
            myDevicePathName = MyHid.FindDevice(myVendorID, 0x0003);
            // A single opened handle serves as the hid, read and write handle that the report
            // classes are given.
            hidHandle = readHandle = writeHandle = MyHid.Open(myDevicePathName);
            bool found = !hidHandle.IsInvalid;
            toolStripStatusLabel1.Text = found ? Net_Prowler[Language] + " " + Detect[Language] : No_Net_Prowler_Detected[Language];
            return found;
        }

        /// <summary>
        /// Sends one output report: the report ID (0), then the bytes given. A failed write means
        /// the unit is gone, so it is looked for again next time.
        /// </summary>
        void WriteToUSB(byte[] data)
        {
            byte[] outputReportBuffer = new byte[MyHid.Capabilities.OutputReportByteLength];
            // Copies at most report length minus one bytes, so longer data is cut off and shorter
            // data leaves the rest zero. With a 65-byte report, a 16-byte header fills bytes 1..16
            // and a 64-byte chunk fills bytes 1..64; Math.Max keeps the count from going negative
            // for an empty report.
            Array.Copy(data, 0, outputReportBuffer, 1, Math.Max(0, Math.Min(data.Length, outputReportBuffer.Length - 1)));
            Hid.OutputReportViaInterruptTransfer output_report = new Hid.OutputReportViaInterruptTransfer();
            if (!output_report.Write(ref outputReportBuffer, writeHandle))
                myDeviceDetected = false;
        }

        /// <summary>
        /// Sends command 0x03 with the buffer size and then reads one 64-byte report per segment
        /// into programBuffer from offset 0.
        /// </summary>
        void ReadFileDirectoryFromCableProwler()
        {
            int i = 0;
            ListReadMode = false;
            //disable buttons
            disableButtons();
            //Stop the Prowler Users from Messing with the User Screen
            Paint_enable = false;
            //display a progress bar
            progressBar1.Value = 0;
            progressBar1.Visible = true;

            // The whole buffer is zeroed, so slots that are not overwritten lack the valid marker
            // and Get_File_Directory skips them.
            for (i = 0; i < programBuffer.Length; i++)
                programBuffer[i] = 0x00;
            try
            {
                byte[] local_buffer = new byte[16];

                // first send the Read Directory Address and the maximum address
                local_buffer[0] = 0x03;
                local_buffer[1] = (byte)(programBufferMaxAddress >> 8);
                local_buffer[2] = (byte)(programBufferMaxAddress);
                WriteToUSB(local_buffer);
                // ReadData writes from ReadCount, so the directory fills programBuffer from its
                // start.
                ReadCount = 0;

                // Runs once per started 64 bytes: a size of 4096 gives 64 reads.
                for (segment = 0; segment < programBufferMaxAddress; segment += 64)
                {
                    progressBar1.Value = (int)(((double)segment / programBufferMaxAddress) * 100);
                    Application.DoEvents();    //Allow propogation
                    Readhidinput();
                }
            }
            catch (FormatException)
            {
            }
            //enable buttons
            enableButtons();

            //allow user to control dis
            Paint_enable = true;
            //Clear progress Bar
            progressBar1.Visible = false;

        }

        /// <summary>
        /// Sends command 0x04 with the list number, then the MaxListSegments chunks of that list's
        /// ListBuffer slot.
        /// </summary>
        void WriteListToCableProwler(UInt16 list_number)
        {
            ListReadMode = false;

            //display a progress bar
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            try
            {
                byte[] local_buffer = new byte[16];

                // first send the write list number command
                local_buffer[0] = 0x04;
                // The list number goes high byte first, like the directory size.
                local_buffer[1] = (byte)(list_number >> 8);
                local_buffer[2] = (byte)(list_number);
                WriteToUSB(local_buffer);

                byte[] local_buffer2 = new byte[64];
                for (segment = 0; segment < MaxListSegments; segment++)
                {
                    // Each list owns MaxListSegments * 64 bytes. With 108 segments, list 1 chunk 3
                    // starts at 6912 + 192 = 7104.
                    Array.Copy(ListBuffer, list_number * MaxListSegments * 64 + segment * 64, local_buffer2, 0, 64);
                    progressBar1.Value = (int)((((double)segment) / MaxListSegments) * 100);
                    Application.DoEvents();    //Allow propogation

                    WriteToUSB(local_buffer2);
                }
            }
            catch (FormatException)
            {
            }
            //enable buttons
            enableButtons();

            //allow user to control dis
            Paint_enable = true;
            //Clear progress Bar
            progressBar1.Visible = false;
        }

        /// <summary>
        /// Sends command 0x05 with the list number and reads MaxListSegments reports into that
        /// list's slot in ListBuffer.
        /// </summary>
        void ReadListFromCableProwler(UInt16 list_number)
        {
            progressBar1.Value = 0;
            progressBar1.Visible = true;
            try
            {
                byte[] local_buffer = new byte[16];

                // first send the read list number command
                local_buffer[0] = 0x05;
                local_buffer[1] = (byte)(list_number >> 8);
                local_buffer[2] = (byte)(list_number);
                WriteToUSB(local_buffer);
                // Starts ReadCount at the list's slot so that ReadDataList fills that slot only;
                // with 108 segments, list 2 starts at 2 * 108 * 64 = 13824. The cast to UInt32
                // keeps the product in unsigned arithmetic.
                ReadCount = (UInt32)list_number * MaxListSegments * 64;
                // Set after the command is sent and cleared after the loop, so only these reads go
                // to ListBuffer.
                ListReadMode = true;
                for (segment = 0; segment < MaxListSegments; segment++)
                {
                    progressBar1.Value = (int)((((double)segment) / MaxListSegments) * 100);
                    Application.DoEvents();    //Allow propogation
                    Readhidinput();
                }
                ListReadMode = false;
            }
            catch (FormatException)
            {
            }
            //enable buttons
            enableButtons();

            //allow user to control dis
            Paint_enable = true;
            //Clear progress Bar
            progressBar1.Visible = false;
        }

        /// <summary>
        /// Copies exactly 64 bytes from data into programBuffer at ReadCount and advances ReadCount
        /// by 64, so successive reports land back to back.
        /// </summary>
        void ReadData(byte[] data)
        {
            int i;
            for (i = 0; i < (64); i++)
            {


                programBuffer[ReadCount] = data[i];

                ReadCount++;
            }

        }


        /// <summary>
        /// Same as ReadData but fills ListBuffer, starting at the offset that
        /// ReadListFromCableProwler set.
        /// </summary>
        void ReadDataList(byte[] data)
        {
            int i;
            for (i = 0; i < (64); i++)
            {


                ListBuffer[ReadCount] = data[i];

                ReadCount++;
            }

        }




        /// <summary>
        /// Re-enables the same controls that disableButtons turns off; the two lists must stay in
        /// step.
        /// </summary>
        private void enableButtons()
        {
            //enable buttons
            ReadFromCableProwler.Enabled = true;
            WriteToCableProwler.Enabled = true;
            Delete_Test.Enabled = true;
            Delete_All_Tests.Enabled = true;
            Begin_Download.Enabled = true;
            Load_File.Enabled = true;
            exportTestResultsButton.Enabled = true;
            selectAllButton.Enabled = true;
        }

        /// <summary>
        /// Turns off every control that could start another transfer or change the buffers while a
        /// loop with DoEvents runs.
        /// </summary>
        private void disableButtons()
        {
            //disable buttons
            ReadFromCableProwler.Enabled = false;
            WriteToCableProwler.Enabled = false;
            Delete_Test.Enabled = false;
            Delete_All_Tests.Enabled = false;
            Begin_Download.Enabled = false;
            Load_File.Enabled = false;
            exportTestResultsButton.Enabled = false;
            selectAllButton.Enabled = false;
        }
        private void MainForm_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Pins the array so the garbage collector cannot move it while its address is passed to
        /// PtrToStructure, then unpins it. The copied file_type record is left in the shared
        /// file_data field.
        /// </summary>
        private void OnPacket(byte[] packet, int offset)
        {
            GCHandle file_info_array = GCHandle.Alloc(packet, GCHandleType.Pinned);  
            file_data=(file_type)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(packet,offset), typeof(file_type));
            file_info_array.Free();
        }
        /// <summary>
        /// Same pin-and-copy as OnPacket, but for one list entry placed in PingInfoList.
        /// </summary>
        private void OnPacket1(byte[] packet, int offset)
        {
            GCHandle file_info_array = GCHandle.Alloc(packet, GCHandleType.Pinned);
            PingInfoList = (PingInfoListType)Marshal.PtrToStructure(Marshal.UnsafeAddrOfPinnedArrayElement(packet, offset), typeof(PingInfoListType));
            file_info_array.Free();
        }


        /// <summary>
        /// Scans all MAX_FILES slots, collects those holding the valid marker, and fills
        /// File_Numbers with their slot indexes ordered by rising File_Number. Example: slots 0, 1
        /// and 2 holding numbers 7, 3 and 5 give File_Numbers = {1, 2, 0}.
        /// </summary>
        UInt16 Get_File_Directory()
        {
            UInt16 i, j, eflag, tempavail_list, temp_file_number;
            int tindex = 0;
            UInt16[] Directory_List = new UInt16[MAX_FILES];
            UInt16[] File_Number_List = new UInt16[MAX_FILES];
            // Starts at 0xFFFF so the first valid file number is always smaller; the assignment
            // further down sets the same value.
            UInt16 file_order = 0xFFFF;

            tempavail_list = 0;
            eflag = 0;
            j = 0;
            i = 0;
            Number_of_files = 0;
            file_order = 65535;
            for (i = 0; i < MAX_FILES; i++)
            {
                tindex = File_size * i;
                OnPacket(programBuffer, tindex);
                // Only slots carrying this exact marker word count as files; a zeroed slot never
                // matches.
                if ((file_data.valid) == 0x5555AAAE)
                {
                    Directory_List[j] = i;
                    File_Number_List[j] = file_data.File_Number;
                    // Keeps the smallest file number seen; in the example, slot 0 sets order 7,
                    // then slot 1 lowers it to 3 and becomes File_Numbers[0].
                    if (file_data.File_Number < file_order)
                    {
                        file_order = file_data.File_Number;
                        File_Numbers[0] = i;
                    }
                    j++;
                    Number_of_files++;
                }
                else
                {
                    if (tempavail_list != 0)
                    {
                        eflag = i;
                        tempavail_list = 1;
                    }
                }
            }
            // Each pass picks the smallest number above the previous one. In the example, pass 1
            // finds 5 (slot 2) and pass 2 finds 7 (slot 0). Numbers are compared with a strict
            // greater-than.
            for (i = 1; i < Number_of_files; i++)
            {
                j = 0;
                temp_file_number = 0xFFFF;
                for (j = 0; j < Number_of_files; j++)
                {
                    if ((File_Number_List[j] > file_order) && (File_Number_List[j] < temp_file_number))
                    {
                        temp_file_number = File_Number_List[j];
                        File_Numbers[i] = Directory_List[j];
                    }
                }
                file_order = temp_file_number;
            }
            return eflag;
        }

        void Display_List()
        {
            UInt16 i;
            int tindex = 0;
            ListSelectValue.Items.Clear();
            ListSelectValue.Text = " ";
            // Called for its side effect of refreshing Number_of_files and File_Numbers;
            // Ping_List_number itself comes from restore_file_data.
            Get_File_Directory();
            ListSelectValue.Items.Add(string.Format("{0}\t\t\t{1}\t\t{2}",Device_Name[Language],"IP","MAC"));
            // A list slot is 108 * 64 bytes: 246 whole entries; past them lies the next list.
            for (i = 0; i < MaxListSegments * 64 / LIST_ENTRY_SIZE; i++)
            {
                // Entry i of list n starts at n * MaxListSegments * 64 + i * LIST_ENTRY_SIZE bytes
                // into ListBuffer.
                tindex = Ping_List_number * MaxListSegments * 64 + LIST_ENTRY_SIZE * i;
                OnPacket1(ListBuffer, tindex);
                if (!((PingInfoList.ipaddr[0] == 0) && (PingInfoList.ipaddr[1] == 0) && (PingInfoList.ipaddr[2] == 0) && (PingInfoList.ipaddr[3] == 0)))
                {
                    DisplayString1 = string.Format("{0}.{1}.{2}.{3}", PingInfoList.ipaddr[0], PingInfoList.ipaddr[1], PingInfoList.ipaddr[2], PingInfoList.ipaddr[3]);
                    DisplayString2 = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", PingInfoList.macaddr[0], PingInfoList.macaddr[1], PingInfoList.macaddr[2], PingInfoList.macaddr[3], PingInfoList.macaddr[4], PingInfoList.macaddr[5]);
                    DisplayString3 = string.Format("{0}", PingInfoList.Name);
                    // A name shorter than two characters is replaced by two tabs so that the IP
                    // and MAC columns still line up.
                    if (DisplayString3.Length < 2)
                        DisplayString3 = string.Format("\t\t");
                    ListSelectValue.Items.Add(string.Format("{0} \t{1}\t{2}", DisplayString3, DisplayString1, DisplayString2));
                }
            }
        }
        /// <summary>
        /// Fills ListSelectValue like Display_List but with single tabs between columns and no
        /// padding of short names. It does not rebuild the file directory, so Ping_List_number must
        /// already be set.
        /// </summary>
        void Display_List_CSV()
        {
            UInt16 i;
            int tindex = 0;
            ListSelectValue.Items.Clear();
            ListSelectValue.Text = " ";
           // Add Column Header
            ListSelectValue.Items.Add(string.Format("{0}\t{1}\t{2}",Device_Name[Language],"IP","MAC"));
            // A list slot is 108 * 64 bytes: 246 whole entries; past them lies the next list.
            for (i = 0; i < MaxListSegments * 64 / LIST_ENTRY_SIZE; i++)
            {
                tindex = Ping_List_number * MaxListSegments * 64 + LIST_ENTRY_SIZE * i;
                OnPacket1(ListBuffer, tindex);
                if (!((PingInfoList.ipaddr[0] == 0) && (PingInfoList.ipaddr[1] == 0) && (PingInfoList.ipaddr[2] == 0) && (PingInfoList.ipaddr[3] == 0)))
                {
                    DisplayString1 = string.Format("{0}.{1}.{2}.{3}", PingInfoList.ipaddr[0], PingInfoList.ipaddr[1], PingInfoList.ipaddr[2], PingInfoList.ipaddr[3]);
                    DisplayString2 = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", PingInfoList.macaddr[0], PingInfoList.macaddr[1], PingInfoList.macaddr[2], PingInfoList.macaddr[3], PingInfoList.macaddr[4], PingInfoList.macaddr[5]);
                    DisplayString3 = string.Format("{0}", PingInfoList.Name);
                    ListSelectValue.Items.Add(string.Format("{0}\t{1}\t{2}",DisplayString3,DisplayString1,DisplayString2));
                }
            }
        }



        /// <summary>
        /// Refills FileSelectValue with one line per valid file in File_Numbers order. So list
        /// index k matches File_Numbers[k], which delete_file and restore_file_data take as their
        /// file number.
        /// </summary>
        void Display_files()
        {
            UInt16 i;
            int tindex = 0;
            FileSelectValue.Items.Clear();
            FileSelectValue.Text = " ";
            Get_File_Directory();
            for (i = 0; i < Number_of_files; i++)
            {
                tindex = File_size * File_Numbers[i];
                OnPacket(programBuffer, tindex);
                // The low three bits of mode pick the label: 1 Coax, 2 Voice or Data, 3 Network, 4
                // List, and 0 blank spaces.
                switch (file_data.mode & 0x0007)
                {
                    case 0:
                        DisplayString1 = string.Format("      ");
                        break;
                    case 1:
                        DisplayString1 = string.Format("Coax\t");
                        break;
                    case 2:
                        // Bit 0x1000 is the same bit that restore_file_data reads into Voice_mode.
                        if ((file_data.mode & 0x1000) != 0)
                            DisplayString1 = string.Format("{0}\t",Voice[Language]);
                        else
                            DisplayString1 = string.Format("{0}\t",Data[Language]);
                        break;
                    case 3:
                        DisplayString1 = string.Format("{0}\t",Network[Language]);
                        break;
                    case 4:
                        DisplayString1 = string.Format("{0}\t",List[Language]);
                        break;
                }
                FileSelectValue.Items.Add(string.Format("{0}  {1}", DisplayString1, file_data.File_Name));

            }
        }


        /// <summary>
        /// Takes a display index, maps it through File_Numbers to a slot and zeroes that slot. This
        /// clears its valid marker, so the next Get_File_Directory drops it; the unit changes only
        /// when the buffer is written.
        /// </summary>
        void delete_file(byte file_number)
        {
            UInt16 i;
            int tindex = 0;
            tindex = File_size * File_Numbers[file_number];

            for (i = 0; i < File_size; i++)
                programBuffer[tindex + i] = 0;
        }




        /// <summary>
        /// Zeroes only the part of programBuffer that is sent to the unit, up to
        /// programBufferMaxAddress.
        /// </summary>
        void delete_all_files()
        {
            UInt32 i;

            for (i = 0; i < programBufferMaxAddress; i++)
                programBuffer[i] = 0;

        }

        /// <summary>
        /// Loads the file at display index file_number into file_data and spreads its fields into
        /// the form state. List files set the list number and show the list panel; other files
        /// decode the mode bits and copy the measurements.
        /// </summary>
        void restore_file_data(byte file_number)
        {
            UInt16 i;
            int tindex = 0;
            tindex = File_size * File_Numbers[file_number];
            OnPacket(programBuffer, tindex);
            Data_modes = file_data.mode;

            TestName.Text = file_data.File_Name;

            // For list files Port_Status_capability and Port_Status_link carry the list number and
            // ping count, not port status.
            if ((Data_modes & 0x0007) == 4)
            {
                Ping_List_number = file_data.Port_Status_capability;
                Number_of_Pings = file_data.Port_Status_link;
                Display_List();
                panel1.Visible = true;
                ListSelectValue.Visible = true;

            }
            else
            {
                panel1.Visible = false;

                // Only mode 1 sets coax_mode.
                if ((Data_modes & 0x0007) == 1)
                    coax_mode = true;
                else
                    coax_mode = false;
                // Each mode bit below sets one form field: 0x08 Pair_order, 0x10 cable_error, 0x20
                // remote_error, 0x40 remote_found, 0x80 PoE_mode, 0x200 FastLink_Register, 0x400
                // Wire_Type, 0x800 Wshort, 0x1000 Voice_mode, 0x2000 vshort, 0x4000 PoE_Plus and
                // 0x8000 meters.
                if ((Data_modes & 0x0008) != 0)
                {
                    Pair_order = true;
                }
                else
                {
                    Pair_order = false;
                }
                if ((Data_modes & 0x0010) != 0)
                {
                    cable_error = 1;
                }
                else
                {
                    cable_error = 0;
                }
                if ((Data_modes & 0x0020) != 0)
                {
                    remote_error = 1;
                }
                else
                {
                    remote_error = 0;
                }
                if ((Data_modes & 0x0040) != 0)
                {
                    remote_found = true;
                }
                else
                {
                    remote_found = false;
                }

                if ((Data_modes & 0x0080) != 0)
                {
                    PoE_mode = 1;
                }
                else
                {
                    PoE_mode = 0;
                }

                if ((Data_modes & 0x0200) != 0)
                {
                    // The flag is stored as bit 15 of FastLink_Register rather than as a bool.
                    FastLink_Register = 0x8000;
                }
                else
                {
                    FastLink_Register = 0x0000;
                }

                if ((Data_modes & 0x0400) != 0)
                {
                    Wire_Type = true;
                }
                else
                {
                    Wire_Type = false;
                }

                if ((Data_modes & 0x0800) != 0)
                {
                    Wshort = true;
                }
                else
                {
                    Wshort = false;
                }

                if ((Data_modes & 0x1000) != 0)
                {
                    Voice_mode = true;
                }
                else
                {
                    Voice_mode = false;
                }

                if ((Data_modes & 0x2000) != 0)
                {
                    vshort = true;
                }
                else
                {
                    vshort = false;
                }

                if ((Data_modes & 0x4000) != 0)
                {
                    PoE_Plus = true;
                }
                else
                {
                    PoE_Plus = false;
                }

                if ((Data_modes & 0x8000) != 0)
                {
                    meters = true;
                }
                else
                {
                    meters = false;
                }

                // Copies nine entries of each array; the form's x_val and Split_wire must hold at
                // least nine.
                for (i = 0; i < 9; i++)
                    x_val[i] = file_data.x_val[i];
                for (i = 0; i < 9; i++)
                    Split_wire[i] = file_data.Split_wire[i];

                pair_short = file_data.pair_short;
                // Bit 7 of pair_short carries the crossover flag and is then masked off. For
                // example, 0x83 gives crossover true and pair_short 3.
                if ((pair_short & 128) != 0)
                    crossover = true;
                else
                    crossover = false;
                pair_short &= 0x7F;

                pair1_length = file_data.pair1_length;
                pair2_length = file_data.pair2_length;
                pair3_length = file_data.pair3_length;
                pair4_length = file_data.pair4_length;
                // Only mode 2 stores into RJ45_NVP; every other non-list mode, coax included,
                // stores into Coax_NVP.
                if ((Data_modes & 0x0007) == 2)
                    RJ45_NVP = file_data.NVP;
                else
                    Coax_NVP = file_data.NVP;
                ID_found = file_data.ID_found;
                Port_Status_capability = file_data.Port_Status_capability;
                Port_Status_link = file_data.Port_Status_link;
                Enet_volts_min = file_data.Enet_volts_min;
                Enet_volts_high = file_data.Enet_volts_high;
                Enet_volts_Amps = file_data.Enet_volts_Amps;






            }
        }

        /// <summary>
        /// Loads one fixed set of x offsets into posx, Rposx, Bposx and Mposx, ten entries each.
        /// Sposx, Tposx and Twposx are not touched.
        /// </summary>
        void Setup_split_wire_positions()
        {
            posx[0] = 0;
            posx[1] = 57;
            posx[2] = 42;
            posx[3] = 92;
            posx[4] = 77;
            posx[5] = 127;
            posx[6] = 112;
            posx[7] = 162;
            posx[8] = 147;
            posx[9] = 182;
            Rposx[0] = 0;
            Rposx[1] = 42;
            Rposx[2] = 57;
            Rposx[3] = 77;
            Rposx[4] = 92;
            Rposx[5] = 112;
            Rposx[6] = 127;
            Rposx[7] = 147;
            Rposx[8] = 162;
            Rposx[9] = 182;
            Bposx[0] = 0;
            Bposx[1] = 10;
            Bposx[2] = 25;
            Bposx[3] = 45;
            Bposx[4] = 60;
            Bposx[5] = 80;
            Bposx[6] = 95;
            Bposx[7] = 115;
            Bposx[8] = 130;
            Bposx[9] = 150;
            Mposx[0] = 0;
            Mposx[1] = 35;
            Mposx[2] = 50;
            Mposx[3] = 70;
            Mposx[4] = 105;
            Mposx[5] = 120;
            Mposx[6] = 85;
            Mposx[7] = 140;
            Mposx[8] = 155;
            Mposx[9] = 182;
        }
        /// <summary>
        /// Picks x offset tables from Pair_order and Voice_mode, so it must run after
        /// restore_file_data has set both fields. The Pair_order tables place entries 4 to 6 in a
        /// different order from the plain ones.
        /// </summary>
        void Setup_wire_positions()
        {
            if (Pair_order)
            {
                posx[0] = 0;
                posx[1] = 57;
                posx[2] = 42;
                posx[3] = 92;
                posx[4] = 127;
                posx[5] = 112;
                posx[6] = 77;
                posx[7] = 162;
                posx[8] = 147;
                posx[9] = 182;
                Rposx[0] = 0;
                Rposx[1] = 42;
                Rposx[2] = 57;
                Rposx[3] = 77;
                Rposx[4] = 112;
                Rposx[5] = 127;
                Rposx[6] = 92;
                Rposx[7] = 147;
                Rposx[8] = 162;
                Rposx[9] = 182;
                Bposx[0] = 0;
                Bposx[1] = 10;
                Bposx[2] = 25;
                Bposx[3] = 45;
                Bposx[4] = 80;
                Bposx[5] = 95;
                Bposx[6] = 60;
                Bposx[7] = 115;
                Bposx[8] = 130;
                Bposx[9] = 150;
                // Within the Pair_order branch, Voice_mode changes only Sposx: entries 0, 1, 8 and
                // 9 become 0 and the rest shift.
                if (Voice_mode)
                {
                    Sposx[0] = 0;
                    Sposx[1] = 0;
                    Sposx[2] = 10;
                    Sposx[3] = 45;
                    Sposx[4] = 80;
                    Sposx[5] = 95;
                    Sposx[6] = 60;
                    Sposx[7] = 25;
                    Sposx[8] = 0;
                    Sposx[9] = 0;
                }
                else
                {
                    Sposx[0] = 0;
                    Sposx[1] = 10;
                    Sposx[2] = 25;
                    Sposx[3] = 45;
                    Sposx[4] = 80;
                    Sposx[5] = 95;
                    Sposx[6] = 60;
                    Sposx[7] = 115;
                    Sposx[8] = 130;
                    Sposx[9] = 150;
                }
                Mposx[0] = 0;
                Mposx[1] = 35;
                Mposx[2] = 50;
                Mposx[3] = 70;
                Mposx[4] = 105;
                Mposx[5] = 120;
                Mposx[6] = 85;
                Mposx[7] = 140;
                Mposx[8] = 155;
                Mposx[9] = 175;
                // Tposx and Twposx hold nine entries. Each Twposx entry from index 1 is its Tposx
                // entry plus 10; for example, Tposx[4] = 200 gives Twposx[4] = 210.
                Tposx[0] = 0;
                Tposx[1] = 80;
                Tposx[2] = 110;
                Tposx[3] = 140;
                Tposx[4] = 200;
                Tposx[5] = 230;
                Tposx[6] = 170;
                Tposx[7] = 260;
                Tposx[8] = 290;
                Twposx[0] = 0;
                Twposx[1] = 90;
                Twposx[2] = 120;
                Twposx[3] = 150;
                Twposx[4] = 210;
                Twposx[5] = 240;
                Twposx[6] = 180;
                Twposx[7] = 270;
                Twposx[8] = 300;
            }
            else
            {
                // This Voice_mode branch sets no Tposx or Twposx values, so those keep what an
                // earlier call left in them.
                if (Voice_mode)
                {
                    posx[0] = 0;
                    posx[1] = 57;
                    posx[2] = 42;
                    posx[3] = 87;
                    posx[4] = 72;
                    posx[5] = 117;
                    posx[6] = 102;
                    posx[7] = 147;
                    posx[8] = 132;
                    posx[9] = 162;
                    Rposx[0] = 0;
                    Rposx[1] = 42;
                    Rposx[2] = 117;
                    Rposx[3] = 57;
                    Rposx[4] = 72;
                    Rposx[5] = 87;
                    Rposx[6] = 102;
                    Rposx[7] = 132;
                    Rposx[8] = 147;
                    Rposx[9] = 162;
                    Bposx[0] = 0;
                    Bposx[1] = 10;
                    Bposx[2] = 85;
                    Bposx[3] = 25;
                    Bposx[4] = 40;
                    Bposx[5] = 55;
                    Bposx[6] = 70;
                    Bposx[7] = 100;
                    Bposx[8] = 115;
                    Bposx[9] = 130;
                    Sposx[0] = 0;
                    Sposx[1] = 0;
                    Sposx[2] = 10;
                    Sposx[3] = 25;
                    Sposx[4] = 40;
                    Sposx[5] = 55;
                    Sposx[6] = 70;
                    Sposx[7] = 85;
                    Sposx[8] = 100;
                    Sposx[9] = 115;
                    Mposx[0] = 0;
                    Mposx[1] = 35;
                    Mposx[2] = 110;
                    Mposx[3] = 50;
                    Mposx[4] = 65;
                    Mposx[5] = 80;
                    Mposx[6] = 95;
                    Mposx[7] = 125;
                    Mposx[8] = 140;
                    Mposx[9] = 155;
                }
                else
                {
                    posx[0] = 0;
                    posx[1] = 57;
                    posx[2] = 42;
                    posx[3] = 87;
                    posx[4] = 72;
                    posx[5] = 117;
                    posx[6] = 102;
                    posx[7] = 147;
                    posx[8] = 132;
                    posx[9] = 162;
                    Rposx[0] = 0;
                    Rposx[1] = 42;
                    Rposx[2] = 57;
                    Rposx[3] = 72;
                    Rposx[4] = 87;
                    Rposx[5] = 102;
                    Rposx[6] = 117;
                    Rposx[7] = 132;
                    Rposx[8] = 147;
                    Rposx[9] = 162;
                    Bposx[0] = 0;
                    Bposx[1] = 10;
                    Bposx[2] = 25;
                    Bposx[3] = 40;
                    Bposx[4] = 55;
                    Bposx[5] = 70;
                    Bposx[6] = 85;
                    Bposx[7] = 100;
                    Bposx[8] = 115;
                    Bposx[9] = 130;
                    Sposx[0] = 0;
                    Sposx[1] = 10;
                    Sposx[2] = 25;
                    Sposx[3] = 40;
                    Sposx[4] = 55;
                    Sposx[5] = 70;
                    Sposx[6] = 85;
                    Sposx[7] = 100;
                    Sposx[8] = 115;
                    Sposx[9] = 130;
                    Mposx[0] = 0;
                    Mposx[1] = 35;
                    Mposx[2] = 50;
                    Mposx[3] = 65;
                    Mposx[4] = 80;
                    Mposx[5] = 95;
                    Mposx[6] = 110;
                    Mposx[7] = 125;
                    Mposx[8] = 140;
                    Mposx[9] = 155;
                    Tposx[0] = 0;
                    Tposx[1] = 80;
                    Tposx[2] = 110;
                    Tposx[3] = 140;
                    Tposx[4] = 170;
                    Tposx[5] = 200;
                    Tposx[6] = 230;
                    Tposx[7] = 260;
                    Tposx[8] = 290;
                    Twposx[0] = 0;
                    Twposx[1] = 90;
                    Twposx[2] = 120;
                    Twposx[3] = 150;
                    Twposx[4] = 180;
                    Twposx[5] = 210;
                    Twposx[6] = 240;
                    Twposx[7] = 270;
                    Twposx[8] = 300;
                }
            }
        }
        /// <summary>
        /// Draws the fixed parts of the coax screen at origin X, Y: the images, the two divider
        /// lines, the VOP value and the bottom button bar.
        /// </summary>
        void Init_coax_screen(ref Graphics graphicsObj)
        {
            graphicsObj.DrawImageUnscaledAndClipped(CoaxBlack, CoaxBlackRectangle);
            graphicsObj.DrawLine(myPen1, X, Y + 134, X + 320, Y + 134);
            graphicsObj.DrawLine(myPen1, X, Y + 37, X + 320, Y + 37);
            graphicsObj.DrawImageUnscaledAndClipped(CoaxMedium, CoaxMediumRectangle);
            graphicsObj.DrawString("Coax", myFont, myBrushOrange, X + 5, Y + 136);
            // The format puts the VOP label first and the value second; for example, a Coax_NVP of
            // 0.66 prints as 66.0 %.
            DisplayString1 = string.Format("{1} {0:f1} %", Coax_NVP * 100, VOP[Language]);
            graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X + 215, Y + 111);
            graphicsObj.DrawImageUnscaledAndClipped(BlueUPdownArrows, UPdownArrowsRectangle);
            // The bottom bar is 320 by 24 pixels, split into four 80-pixel cells by the lines
            // drawn at X + 80, 160 and 240.
            graphicsObj.FillRectangle(myBrushDarkRoyalBlue, X, Y + 216, 320, 24);
            graphicsObj.DrawImageUnscaledAndClipped(PhoneWhite, PhoneWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(ToneWhite, ToneWhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(Loopwhite, LoopwhiteRectangle);
            graphicsObj.DrawImageUnscaledAndClipped(SaveYellow, SaveYellowRectangle);
            graphicsObj.DrawLine(myPen2, X + 80, Y + 216, X + 80, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 160, Y + 216, X + 160, Y + 240);
            graphicsObj.DrawLine(myPen2, X + 240, Y + 216, X + 240, Y + 240);
        }
        /// <summary>
        /// An ID of 0 draws an empty string, so nothing shows at that spot.
        /// </summary>
        void Display_id(byte ID_found, ref Graphics graphicsObj)
        {
            if (ID_found == 0)
                DisplayString1 = string.Format("");
            else
                DisplayString1 = string.Format("ID- {0}", ID_found);
            graphicsObj.DrawString(DisplayString1, myFont, myBrushBlack, X + 180, Y + 90);
        }
        /// <summary>
        /// Draws the short mark and label only when the SHORT1 bit is set in pair_short, which
        /// restore_file_data has already masked to its low seven bits.
        /// </summary>
        void display_coax_short(ref Graphics graphicsObj)
        {
            if ((pair_short & SHORT1) != 0) //pair short
            {
                graphicsObj.DrawLine(myPenRed, X + 96, Y + 59, X + 100, Y + 62);
                graphicsObj.DrawString(Short[Language], myFont, myBrushRed, X + 270, Y + 136);
            }
        }
        void Display_Bad(ref Graphics graphicsObj)
        {
            graphicsObj.DrawImageUnscaledAndClipped(Xmark, FailRectangle);
            graphicsObj.DrawString(FAIL[Language], myFont, myBrushRed, X + 180, Y + 70);
        }




        /// <summary>
        /// Clears the middle area first so the warning is not drawn over an earlier result.
        /// </summary>
        void Display_Warning(ref Graphics graphicsObj)
        {

            clear_middle_screen(ref graphicsObj);

            graphicsObj.DrawImageUnscaledAndClipped(Warning, WarningRectangle);
            graphicsObj.DrawString("Voltage Detected", myFont, myBrushRed, X + 90, Y + 9);

        }




        /// <summary>
        /// A green check needs remote_found for twisted pair, or a nonzero ID_found for coax.
        /// Otherwise an orange check with the PASS text is drawn. crossover only swaps the green
        /// label to Xover.
        /// </summary>
        void Display_Good(ref Graphics graphicsObj)
        {
            if ((!coax_mode && remote_found) || (coax_mode && (ID_found != 0)))
            {
                graphicsObj.DrawImageUnscaledAndClipped(checkmark, PassRectangle);
                if (crossover)
                {
                    graphicsObj.DrawString("Xover", myFont, myBrushDarkGreen, X + 180, Y + 70);
                }
                else
                    graphicsObj.DrawString(PASS[Language], myFont, myBrushDarkGreen, X + 180, Y + 70);
            }
            else
            {
                graphicsObj.DrawImageUnscaledAndClipped(checkmarkorange, PassRectangle);
                graphicsObj.DrawString(PASS[Language], myFont, myBrushOrange, X + 180, Y + 70);
            }
        }


    }
}
