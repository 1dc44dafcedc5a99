/*
 * Applies an update from removable storage on a background thread, either by unpacking one package
 * of concatenated records or by copying a whole update folder tree under a fixed destination root.
 * UpdateSystem stores the source and disk, resets UpdateResults and starts a thread on
 * ParseUpdateDirectory or ParseUpdateFile. Both workers call StartMonitor first, count their work,
 * then publish progress through FileProgress and FileLength. On every exit they set updating false
 * and UpdateComplete true under ProgressMutex before calling StopMonitor. Another thread polls
 * GetUpdateProgress, CurrentFile, UpdateResults and UpdateComplete meanwhile, and because all
 * state is static a second UpdateSystem call before UpdateComplete would overwrite fields the
 * running thread uses.
 */
using System;
using System.Text;
using System.IO;
using System.Threading;

namespace M3060_Update_Application
{
    /// <summary>
    /// Holds no instance state; every member is static, so all callers share a single update at a
    /// time.
    /// </summary>
    public class USB_CF_Update
    {
        // File Type Constants
        private const int FILE_TYPE_SCRIPT = 1;
        /// <summary>
        /// Codes returned by GetFileType for a header's type name; any other name yields -1, which
        /// ParseUpdateFile skips without writing or flagging.
        /// </summary>
        private const int FILE_TYPE_APPLICATION = 2;
        private const int FILE_TYPE_OS = 3;
        private const int FILE_TYPE_BOOTLOADER = 4;
        private const int FILE_TYPE_BITMAP = 5;
        private const int FILE_TYPE_FPGA = 6;

        // Constants
        private const int FILE_BUFFER_SIZE = 131072;

        // Error Codes
        public const int ERROR_CODE_NO_ERROR = 0;
        /// <summary>
        /// Error codes are distinct bits that failure paths OR into UpdateResults.ErrorCode, so
        /// several can be set at once; a package holding both a CONFIG and a BOOTLOADER record ends
        /// with 8 | 4 = 12.
        /// </summary>
        public const int ERROR_CODE_READ_ERROR = 1;
        public const int ERROR_CODE_WRITE_ERROR = 2;
        public const int ERROR_CODE_LOLO_UPDATE_INCOMPLETE = 4;
        public const int ERROR_CODE_SCRIPT_UPDATE_INCOMPLETE = 8;
    
        // Private Members
        private static bool started = false;
        /// <summary>
        /// True only while a worker has set FileLength and is transferring; GetUpdateProgress
        /// reports 0 while it is false.
        /// </summary>
        private static bool updating = false;
        /// <summary>
        /// Byte offset in the package where the current record's CR LF '[' starts.
        /// </summary>
        private static long SeekPosition;
        /// <summary>
        /// Package size in bytes in package mode, or the number of files in directory mode;
        /// FileProgress uses the same unit, so their ratio is a percentage either way.
        /// </summary>
        private static long FileLength;
        private static long FileProgress;
        /// <summary>
        /// Either the package path or, in directory mode, the root folder to copy.
        /// </summary>
        private static string UpdateFile;
        private static string DiskName;
        /// <summary>
        /// Written under ProgressMutex with the header's file name in package mode or the source
        /// path in directory mode.
        /// </summary>
        public static string CurrentFile;
        /// <summary>
        /// Created by StartMonitor and closed and set to null by StopMonitor, so every WaitOne on
        /// it must fall between those two calls.
        /// </summary>
        private static Mutex ProgressMutex;
        /// <summary>
        /// Serializes StopMonitor with GetUpdateProgress so the mutex is never closed while a poll
        /// is waiting on or holding it.
        /// </summary>
        private static object MonitorLock = new object();

        // Public Members
        public static bool UpdateComplete = false;

        // Error Code Struct Def
        public struct UPDATE_RESULTS
        {
            /// <summary>
            /// In package mode NumFilesUpdated counts only records actually written (APPLICATION,
            /// OS, BITMAP, FPGA), so it can stay below NumFilesTotal on success; in directory mode
            /// it is also the index of the next file to copy.
            /// </summary>
            public int ErrorCode;
            public int NumFilesTotal;
            public int NumFilesUpdated;
        }
        // Magic Number
        public const string M3060_UPDATE_DIRECTORY_NAME = "M3060 Update";
        // Errors
        public static UPDATE_RESULTS UpdateResults;


        // Start/Stop Monitor/Set functions
        public static void StartMonitor()
        {
            // A repeat call keeps the existing mutex; this check is not taken under MonitorLock.
            if (!started)
            {
                // Setup Synchronization Assets
                ProgressMutex = new Mutex();
                started = true;
            }
        }
        public static void StopMonitor()
        {
            // Waits for a progress poll that is using the mutex
            lock (MonitorLock)
            {
                // The started check makes a second StopMonitor a no-op after a worker has already
                // shut down.
                if (started)
                {
                    // Close Synchrnization Assets
                    ProgressMutex.Close();
                    // Cleared so the next StartMonitor creates a fresh mutex for the next run.
                    ProgressMutex = null;
                    started = false;
                }
            }
        }
        // Determine the progress of the update
        public static int GetUpdateProgress()
        {
            // Stays 0 when the monitor is not started or no transfer is in progress.
            double progress = 0;

            lock (MonitorLock)
            {
                if (started)
                {
                    // Protect Global Resource
                    ProgressMutex.WaitOne();

                    if (updating)
                    {
                        // Worked example: FileProgress 1044 of FileLength 2000 gives 52.2, which
                        // the int cast truncates to 52; in directory mode 3 of 8 files gives 37.5,
                        // reported as 37.
                        progress = ((double) FileProgress / (double)FileLength) * 100;
                    }
                    // Release Global Resource
                    ProgressMutex.ReleaseMutex();
                }
            }

            return ((int) progress);
        }

        // Get a list of update files
        public static string[] GetUpdateFiles(string Dir)
        {
            string[] Files, Directories, RetVal;

            // A subdirectory failure returns null, which makes CombineStringArrays throw on its
            // Length and lands in this catch, so an error anywhere yields null for the whole tree.
            try
            {
                // Get the update files from this directory
                Files = Directory.GetFiles(Dir, "*.3060");

                // Get all of the directories in the directory specified
                Directories = Directory.GetDirectories(Dir);

                // Recursevly check the sub-directories for '.3060' files
                foreach (string InnerDir in Directories)
                {
                    // Get all of the update files in the sub-directory
                    Files = CombineStringArrays(Files, GetUpdateFiles(InnerDir));
                }

                // Return all '.3060' files in the current directory and sub-directories
                RetVal = Files;
            }
            catch
            {
                // Something went wrong...return null
                RetVal = null;
            }
            return RetVal;
        }
        private static string[] CombineStringArrays(string[] Array1, string[] Array2)
        {
            // Neither array may be null, since both Lengths are read; entries keep their order,
            // Array1 first, so a directory's files precede those of its subdirectories.
            string[] ReturnArray = new string[Array1.Length + Array2.Length];
            int Index = 0;

            foreach (string S in Array1)
            {
                ReturnArray[Index++] = S;
            }

            foreach (string S in Array2)
            {
                ReturnArray[Index++] = S;
            }

            return ReturnArray;
        }

        // Update System
        public static void UpdateSystem(string File, string Disk)
        {
            Thread UpdateThread;

            // Reset everything
            UpdateComplete = false;
            UpdateFile = File;
            DiskName = Disk;
            UpdateResults.ErrorCode = ERROR_CODE_NO_ERROR;
            UpdateResults.NumFilesTotal = 0;
            UpdateResults.NumFilesUpdated = 0;

            // string.Compare returns 0 only for an exact, case-sensitive match; with Disk "D:\"
            // and File "D:\M3060 Update" the directory copier runs, while any other path,
            // including that one with a trailing separator, is treated as a package.
            if (string.Compare(UpdateFile, Path.Combine(DiskName, M3060_UPDATE_DIRECTORY_NAME)) == 0)
            {
                UpdateThread = new Thread(new ThreadStart(ParseUpdateDirectory));
            }
            else
            {
                UpdateThread = new Thread(new ThreadStart(ParseUpdateFile));
            }
            // Returns at once; the caller learns the outcome by polling UpdateComplete and then
            // reading UpdateResults.
            UpdateThread.Start();
        }
        /// <summary>
        /// Matches the header's type field exactly and case-sensitively; anything else returns -1.
        /// </summary>
        private static int GetFileType(string name)
        {
            if (name.Equals("CONFIG"))
            {
                return FILE_TYPE_SCRIPT;
            }
            else if (name.Equals("APPLICATION"))
            {
                return FILE_TYPE_APPLICATION;
            }
            else if (name.Equals("OS"))
            {
                return FILE_TYPE_OS;
            }
            else if (name.Equals("BOOTLOADER"))
            {
                return FILE_TYPE_BOOTLOADER;
            }
            else if (name.Equals("BITMAP"))
            {
                return FILE_TYPE_BITMAP;
            }
            else if (name.Equals("FPGA"))
            {
                return FILE_TYPE_FPGA;
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Package layout as parsed here: each record starts with bytes CR LF '[', then an ASCII
        /// header TYPE;NAME;SIZE closed by ']', then two more bytes, then SIZE data bytes, with the
        /// next record directly after; the first record must start at offset 0.
        /// </summary>
        public static void ParseUpdateFile()
        {
            // Initialize local variables
            FileStream NewFile;
            FileStream RamCopy;
            bool FileEnd = false;
            // Sized for copy chunks of 128 KiB; header reads fill only its first 128 bytes.
            byte[] FileBuffer = new byte[FILE_BUFFER_SIZE];

            // Initialize update members
            StartMonitor();

            // Protect Global Resource
            ProgressMutex.WaitOne();

            // Get the total number files to process for update
            UpdateResults.NumFilesTotal = GetTotalFiles();
            ProgressMutex.ReleaseMutex();
            // Release Global Resource

            // Make sure there's something to do
            if (UpdateResults.NumFilesTotal <= 0)
            {
                // No files to update...error
                ProgressMutex.WaitOne();

                // GetTotalFiles returns 0 for an empty package and for any open, read or header
                // failure alike, so all of these end here as a read error.
                UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;
                updating = false;
                UpdateComplete = true;


                ProgressMutex.ReleaseMutex();

                StopMonitor();
                return;
            }

            // Open update file for processing
            try
            {
                // FileShare.None keeps other streams off the package while it is being processed.
                NewFile = new FileStream(UpdateFile, FileMode.Open, FileAccess.Read, FileShare.None, FILE_BUFFER_SIZE);
            }
            catch
            {
                // Error opening file
                ProgressMutex.WaitOne();

                UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;
                updating = false;
                UpdateComplete = true;

                ProgressMutex.ReleaseMutex();

                StopMonitor();
                return;
            }
            // The stream is at offset 0, so the first record is read from the package start.
            SeekPosition = 0;

            // Protect Global Resource
            ProgressMutex.WaitOne();

            FileProgress = 0;
            FileLength = NewFile.Length;
            // updating is raised only after FileLength holds the package size, so
            // GetUpdateProgress never divides by an earlier run's length.
            updating = true;

            ProgressMutex.ReleaseMutex();
            // Release Global Resource

            while (!FileEnd)
            {
                int NumRead;
                int NumToRead;
                long i;

                try
                {
                    // Reads the header window at the record start; GetTotalFiles walks the same
                    // records first and returns 0 if a header's ']' is not within its 128-byte
                    // buffer.
                    NumRead = NewFile.Read(FileBuffer, 0, 128);
                }
                catch
                {
                    // Error reading file
                    ProgressMutex.WaitOne();

                    UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                    updating = false;
                    UpdateComplete = true;

                    ProgressMutex.ReleaseMutex();

                    StopMonitor();
                    NewFile.Close();
                    return;
                }

                // Look for new line
                if ((FileBuffer[0] == 0x0D) && (FileBuffer[1] == 0x0A) && (FileBuffer[2] == 0x5B))
                {
                    // Check for valid data
                    int HeaderStart = 2;
                    int HeaderEnd = 2;
                    int EndHeader = 2;
                    int FileType;
                    string FileName;
                    long FileSize;
                    try
                    {
                        // Index 2 holds '[', so HeaderEnd stays 2 until the scan reaches the first
                        // ']'.
                        while (HeaderEnd == 2)
                        {
                            // Look for header end
                            if (FileBuffer[EndHeader] == 0x5D)
                            {
                                HeaderEnd = EndHeader;
                            }
                            EndHeader++;
                        }
                        // The string keeps both brackets, e.g. "[OS;a.bin;1024]".
                        string HeaderString = System.Text.Encoding.ASCII.GetString(FileBuffer, HeaderStart, HeaderEnd - HeaderStart + 1);

                        // parse the header

                        // Parse fields;
                        int NextSemi = HeaderString.IndexOf(';');
                        int NextSemi2 = HeaderString.IndexOf(';', NextSemi + 1);

                        // Trace for "[OS;a.bin;1024]" (length 15): semicolons at 3 and 9 give type
                        // "OS", name "a.bin", and size Substring(10, 15 - 9 - 2 = 4) = "1024",
                        // dropping the closing ']'. A missing semicolon or non-numeric size throws
                        // and is caught below.
                        FileType = GetFileType(HeaderString.Substring(1, NextSemi - 1));
                        FileName = HeaderString.Substring(NextSemi + 1, (NextSemi2 - NextSemi - 1));
                        FileSize = Int64.Parse(HeaderString.Substring(NextSemi2 + 1, (HeaderString.Length - NextSemi2 - 2)));
                    }
                    catch
                    {
                        // Header without an end or with a bad field
                        ProgressMutex.WaitOne();

                        UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                        updating = false;
                        UpdateComplete = true;

                        ProgressMutex.ReleaseMutex();

                        StopMonitor();
                        NewFile.Close();
                        return;
                    }

                    // Update the current file being written
                    ProgressMutex.WaitOne();
                    // Set for every record, including those that are skipped rather than written.
                    CurrentFile = FileName;
                    ProgressMutex.ReleaseMutex();

                    // Process data for header

                    switch (FileType)
                    {
                        // Script records are not applied; only the flag is set, and the data is
                        // passed over by the seek after the switch.
                        case FILE_TYPE_SCRIPT:
                            ProgressMutex.WaitOne();

                            UpdateResults.ErrorCode |= ERROR_CODE_SCRIPT_UPDATE_INCOMPLETE;

                            ProgressMutex.ReleaseMutex();
                            break;
                        // Bootloader records are handled the same way: flagged, not written, and
                        // skipped by the seek.
                        case FILE_TYPE_BOOTLOADER:
                            ProgressMutex.WaitOne();

                            UpdateResults.ErrorCode |= ERROR_CODE_LOLO_UPDATE_INCOMPLETE;

                            ProgressMutex.ReleaseMutex();
                            break;
                        // These four types are written to a file named by the header, taken as
                        // given, so a name that is not rooted resolves against the process working
                        // directory.
                        case FILE_TYPE_APPLICATION:
                        case FILE_TYPE_OS:
                        case FILE_TYPE_BITMAP:
                        case FILE_TYPE_FPGA:

                            // Get the new file
                            try
                            {
                                // Delete the file before creating a new one
                                if (File.Exists(FileName) == true)
                                {
                                    File.Delete(FileName);
                                }

                                RamCopy = File.Create(FileName, FILE_BUFFER_SIZE);
                            }
                            catch
                            {
                                ProgressMutex.WaitOne();

                                UpdateResults.ErrorCode |= ERROR_CODE_WRITE_ERROR;

                                updating = false;
                                UpdateComplete = true;

                                ProgressMutex.ReleaseMutex();

                                StopMonitor();
                                NewFile.Close();
                                return;
                            }

                            // Seek file to valid position
                            try
                            {
                                // Data starts two bytes after ']': with ']' at index 17 it begins
                                // 20 bytes into the record. The header read left the stream 128
                                // bytes past the record start, so this reposition is required.
                                NewFile.Position = SeekPosition + HeaderEnd + 3;
                            }
                            catch
                            {
                                ProgressMutex.WaitOne();

                                UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                                updating = false;
                                UpdateComplete = true;

                                ProgressMutex.ReleaseMutex();

                                StopMonitor();
                                NewFile.Close();
                                RamCopy.Close();
                                return;
                            }

                            // Read/Write all of the data
                            i = FileSize;
                            // Copies in chunks of at most 128 KiB; a 300000-byte record goes as
                            // 131072, 131072 and 37856.
                            while (i > 0)
                            {
                                if (i < FILE_BUFFER_SIZE)
                                {
                                    NumToRead = (int)i;
                                }
                                else
                                {
                                    NumToRead = FILE_BUFFER_SIZE;
                                }

                                try
                                {
                                    NumRead = NewFile.Read(FileBuffer, 0, NumToRead);
                                    // Read returns 0 only at the end of the stream, so a record
                                    // shorter than its header claims becomes a read error rather
                                    // than an endless loop with i never falling.
                                    if (NumRead == 0)
                                    {
                                        // The file ends before the size its header gives
                                        throw new EndOfStreamException();
                                    }
                                }
                                catch
                                {
                                    // Error reading file
                                    ProgressMutex.WaitOne();

                                    UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                                    updating = false;
                                    UpdateComplete = true;

                                    ProgressMutex.ReleaseMutex();

                                    StopMonitor();
                                    NewFile.Close();
                                    RamCopy.Close();
                                    return;
                                }

                                try
                                {
                                    RamCopy.Write(FileBuffer, 0, NumRead);
                                }
                                catch
                                {
                                    // Error writing file
                                    ProgressMutex.WaitOne();

                                    UpdateResults.ErrorCode |= ERROR_CODE_WRITE_ERROR;

                                    updating = false;
                                    UpdateComplete = true;

                                    ProgressMutex.ReleaseMutex();

                                    StopMonitor();
                                    NewFile.Close();
                                    RamCopy.Close();
                                    return;
                                }
                                i -= NumRead;

                                // Added on top of the previous record's end offset so the
                                // percentage moves during large records; it is set exactly to the
                                // next record offset below. The 100 ms pause per chunk limits
                                // copying to about ten chunks, roughly 1.25 MiB, per second.
                                FileProgress += NumRead;

                                // Let other threads do some work
                                Thread.Sleep(100);
                            }

                            // Close the file
                            RamCopy.Close();

                            // Indicate that a file was updated.
                            ProgressMutex.WaitOne();

                            // Only written records count here, so script, bootloader or unknown
                            // records leave NumFilesUpdated below NumFilesTotal.
                            UpdateResults.NumFilesUpdated++;

                            ProgressMutex.ReleaseMutex();

                            break;
                        default:
                            break;
                    }
             
                    // Seek file to valid position
                    SeekPosition = SeekPosition + HeaderEnd + 3 + FileSize;
                    // SeekPosition now holds the next record's offset, start + HeaderEnd + 3 +
                    // FileSize, e.g. 0 + 17 + 3 + 1024 = 1044, and progress snaps to it.
                    FileProgress = SeekPosition;
                    // Reaching or passing the package length ends the walk; otherwise the next
                    // header read starts at the new offset, which is also how skipped record types
                    // are passed over.
                    if (SeekPosition >= FileLength)
                    {
                        FileEnd = true;
                        NewFile.Close();
                    }
                    else
                    {
                        NewFile.Position = SeekPosition;
                    }
                }
                else
                {
                    // No data to read.  Exit.
                    FileEnd = true;
                    NewFile.Close();
                }
            }

            // Protect Global Resource
            ProgressMutex.WaitOne();

            // Normal completion adds no error bit, but flags set for script or bootloader records
            // stay in ErrorCode.
            updating = false;
            UpdateComplete = true;

            ProgressMutex.ReleaseMutex();
            // Release Global Resource

            StopMonitor();
        }
        private static string ConvertSourceFilePathToDest(string FileToConvert)
        {
            int MagicNumberLocation;
            string TempString = FileToConvert;

            // Drops everything up to and including the first occurrence of the update folder name
            // and puts a fixed root prefix in its place, so "D:\M3060 Update\a\b.txt" becomes the
            // prefix followed by "\a\b.txt".
            MagicNumberLocation = (TempString.IndexOf(M3060_UPDATE_DIRECTORY_NAME) + M3060_UPDATE_DIRECTORY_NAME.Length);
            if (MagicNumberLocation >= 0)
            {
                TempString = "ALNEREX_DRV2" + TempString.Substring(MagicNumberLocation);
            }

            return TempString;
        }
        private static void CreateDirectoryPaths(string DestinationPath)
        {
            // Splits on either separator; every part except the last, the file name, is treated as
            // a directory level.
            string[] DirPaths= DestinationPath.Split('\\', '/');
            string BuildString = "";

            if (DirPaths.Length > 1)
            {
                for (int i = 0; i < (DirPaths.Length - 1); i++)
                {
                    // Each built path starts with a backslash, so for "R\a\b.txt" it checks and
                    // creates "\R" and then "\R\a", parents before children.
                    BuildString += "\\" + DirPaths[i];
                    if (!Directory.Exists(BuildString))
                    {
                        Directory.CreateDirectory(BuildString);
                    }
                }
            }
        }
        /// <summary>
        /// Copies every file under UpdateFile to its converted destination, one per loop pass,
        /// using NumFilesUpdated as the list index and FileLength as the file count, so progress is
        /// files copied over files total.
        /// </summary>
        public static void ParseUpdateDirectory()
        {
            bool FilesComplete = false;

            // Setup the Update Routine  
            StartMonitor();

            // Get all of the files in the update directory
            ProgressMutex.WaitOne();
            // Lists files of any extension, recursively; a null result from a failed listing is
            // counted as zero files.
            string[] FilesTotal = GetTotalFilesDirectory(UpdateFile);
            UpdateResults.NumFilesTotal = (FilesTotal == null) ? 0 : FilesTotal.Length;
            ProgressMutex.ReleaseMutex();

            // Make sure there's files to process
            if (UpdateResults.NumFilesTotal <= 0)
            {
                // No files to update...error
                ProgressMutex.WaitOne();

                UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                updating = false;
                UpdateComplete = true;

                ProgressMutex.ReleaseMutex();

                StopMonitor();
                return;
            }

            // Update progress members
            ProgressMutex.WaitOne();
            FileProgress = 0;
            // In this mode the unit is files, so each successful copy adds one to FileProgress.
            FileLength = UpdateResults.NumFilesTotal;
            updating = true;
            ProgressMutex.ReleaseMutex();

            while (!FilesComplete)
            {
                try
                {
                    // Update the current file being written
                    ProgressMutex.WaitOne();
                    // NumFilesUpdated is the index of the next file, so files are copied in list
                    // order and the loop relies on it rising by exactly one per success.
                    CurrentFile = FilesTotal[UpdateResults.NumFilesUpdated];
                    ProgressMutex.ReleaseMutex();

                    // Convert the source path to destination path
                    string DestPath = ConvertSourceFilePathToDest(FilesTotal[UpdateResults.NumFilesUpdated]);

                    // Check to see if the directory is in place...create otherwise
                    CreateDirectoryPaths(DestPath);

                    // Copy the file
                    File.Copy(FilesTotal[UpdateResults.NumFilesUpdated], ConvertSourceFilePathToDest(FilesTotal[UpdateResults.NumFilesUpdated]), true);

                    // Indicate that a file was updated.
                    ProgressMutex.WaitOne();
                    UpdateResults.NumFilesUpdated++;
                    FileProgress++;
                    ProgressMutex.ReleaseMutex();
                }
                catch
                {
                    ProgressMutex.WaitOne();
                    
                    // Any failure here, whether creating directories, converting paths or copying,
                    // including a failed write, is reported as READ_ERROR.
                    UpdateResults.ErrorCode |= ERROR_CODE_READ_ERROR;

                    updating = false;
                    UpdateComplete = true;

                    ProgressMutex.ReleaseMutex();

                    StopMonitor();
                    return;
                }

                // NumFilesTotal was checked above to be positive, so at least one copy runs before
                // this test can end the loop.
                if (UpdateResults.NumFilesUpdated == UpdateResults.NumFilesTotal)
                {
                    FilesComplete = true;
                }
            }

            // Protect Global Resource
            ProgressMutex.WaitOne();
            updating = false;
            UpdateComplete = true;
            ProgressMutex.ReleaseMutex();
            // Release Global Resource
            
            StopMonitor();
        }
        /// <summary>
        /// Walks the package with the same record layout as ParseUpdateFile and counts records of
        /// every type, returning 0 on any open, read or header failure.
        /// </summary>
        public static int GetTotalFiles()
        {
            // Initialize local variables
            FileStream NewFile;
            bool FileEnd = false;
            // Only 128 bytes, so a header whose ']' is not in them makes the scan index past the
            // end; that exception is caught and the count becomes 0.
            byte[] FileBuffer = new byte[128];

            int HeaderStart;
            int HeaderEnd;
            int EndHeader;
            string HeaderString;

            int NextSemi;
            int NextSemi2;
            long FileSize;

            long TotalFileSize;
            long CurrentSize;

            int TotalFiles;

            // Open update file for processing
            try
            {
                NewFile = new FileStream(UpdateFile, FileMode.Open, FileAccess.Read, FileShare.None, FILE_BUFFER_SIZE);
            }
            catch
            {
                // Error opening file
                return (0);
            }

            CurrentSize = 0;

            TotalFileSize = NewFile.Length;

            TotalFiles = 0;
            while (!FileEnd)
            {
                int NumRead;

                try
                {
                    NumRead = NewFile.Read(FileBuffer, 0, 128);
                }
                catch
                {
                    // Error reading file
                    NewFile.Close();
                    return (0);
                }

                // Look for new line
                if ((FileBuffer[0] == 0x0D) && (FileBuffer[1] == 0x0A) && (FileBuffer[2] == 0x5B))
                {
                    // Check for valid data
                    HeaderStart = 2;
                    HeaderEnd = 2;
                    EndHeader = 2;
                    try
                    {
                        while (HeaderEnd == 2)
                        {
                            // Look for header end
                            if (FileBuffer[EndHeader] == 0x5D)
                            {
                                HeaderEnd = EndHeader;
                            }
                            EndHeader++;
                        }
                        HeaderString = System.Text.Encoding.ASCII.GetString(FileBuffer, HeaderStart, HeaderEnd - HeaderStart + 1);

                        // parse the header
                        // Parse fields;
                        NextSemi = HeaderString.IndexOf(';');
                        NextSemi2 = HeaderString.IndexOf(';', NextSemi + 1);

                        int FileType = GetFileType(HeaderString.Substring(1, NextSemi - 1));
                        string FileName = HeaderString.Substring(NextSemi + 1, (NextSemi2 - NextSemi - 1));
                        FileSize = Int64.Parse(HeaderString.Substring(NextSemi2 + 1, (HeaderString.Length - NextSemi2 - 2)));
                    }
                    catch
                    {
                        // Header without an end or with a bad field
                        NewFile.Close();
                        return (0);
                    }

                    TotalFiles++;
                    // Same offset arithmetic as ParseUpdateFile, so the next header is read at
                    // exactly the offset the copy loop will later seek to.
                    CurrentSize = CurrentSize + HeaderEnd + 3 + FileSize;

                    // Seek file to valid position
                    if (CurrentSize >= TotalFileSize)
                    {
                        FileEnd = true;
                        NewFile.Close();
                    }
                    else
                    {
                        NewFile.Position = CurrentSize;
                    }
                }
                else
                {
                    // No data to read.  Exit.
                    FileEnd = true;
                    NewFile.Close();
                }
            }
            return (TotalFiles);
        }
        /// <summary>
        /// Collects files of any extension, depth-first, a directory's own files before those of
        /// its subdirectories; a null from any subdirectory makes CombineStringArrays throw, caught
        /// here, so the whole result is null.
        /// </summary>
        public static string[] GetTotalFilesDirectory(string RootDirectory)
        {
            string[] Files;
            string[] Directories;
            string[] ReturnFiles;
     
            try
            {
                // Read all of the files in the directory
                Files = Directory.GetFiles(RootDirectory, "*.*");

                // Read all of the directories in the directory
                Directories = Directory.GetDirectories(RootDirectory);

                // Recursively process all of the sub-directories
                foreach (string Dir in Directories)
                {
                    // Get all of the files
                    Files = CombineStringArrays(Files, GetTotalFilesDirectory(Dir));
                }

                ReturnFiles = Files;
            }
            catch
            {
                // Something went wrong
                ReturnFiles = null ;
            }
            return ReturnFiles;
        }
    }
}
