/*
 * Wraps the application's isolated storage to open, create and delete files and directories, and
 * reports each result as a bool rather than an exception. The shared state is a single protected
 * stream. Every method that touches the store, including the FileExists query, first calls
 * CloseStream, so at most one file is open at a time. A stream a caller got through Filestream is
 * closed by the next such call. Only IsolatedStorageException is caught and written to the debug
 * output; other exceptions reach the caller.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Diagnostics;


namespace Object2d
{
    public class FileManagerPhone
    {
        /// <summary>
        /// Holds the stream from the last successful OpenFile or CreateFile. It is null after
        /// CloseStream or after a failed attempt.
        /// </summary>
        protected IsolatedStorageFileStream filestream;

        public FileManagerPhone() {}
        /// <summary>
        /// Opens the file, and creates it when it is missing.
        /// </summary>
        public bool OpenFile(string fileName)
        {
            return this.OpenFile(fileName, true);
        }

        /// <summary>
        /// Returns true only when a stream was obtained and the file exists afterwards. With create
        /// false, a missing file is left uncreated and the result is false.
        /// </summary>
        public bool OpenFile(string fileName, bool create)
        {
            bool retValue = false;
            // Releases any previous stream first. filestream is therefore null here and stays null
            // if the open below throws, which makes the success check false.
            CloseStream();
            // Retrieve the user's isolated store
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            // If the file exists in the store, open it
            if (file.FileExists(fileName))
            {
                try
                {
                    filestream = file.OpenFile(fileName, FileMode.Open);
                }
                catch (IsolatedStorageException ex)
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->OpenFile(string fileName, bool overwrite) ] Open File Error: {0}", ex.Message));
                }
                retValue = ((filestream != null) && (file.FileExists(fileName)));
            }
            else // otherwise, create it if it's permitted
            {
                if (create)
                {
                    // Creation is refused only when the store reports no free space at all; any
                    // positive amount lets it try.
                    if (file.AvailableFreeSpace > 0)
                    {
                        try
                        {
                            filestream = file.CreateFile(fileName);
                        }
                        catch (IsolatedStorageException ex)
                        {
                            Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->OpenFile(string fileName, bool overwrite) ] Create File Error: {0}", ex.Message));
                        }
                        retValue = ((filestream != null) && (file.FileExists(fileName)));
                    }
                    else
                    {
                        Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->OpenFile(string fileName, bool overwrite) ] Insufficient disk space! Cannot create file."));
                    }
                }
                else
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->OpenFile(string fileName, bool overwrite) ] File: {0}; Already exists. Cannot create file. Set \"create\" to true to override this.", fileName));
                }
            }

            return retValue;
        }

        /// <summary>
        /// Creates the file only when it does not exist yet.
        /// </summary>
        public bool CreateFile(string fileName)
        {
            return this.CreateFile(fileName, false);
        }

        /// <summary>
        /// With overwrite true, an existing file is replaced through
        /// IsolatedStorageFile.CreateFile. The new stream is left open in filestream for the caller
        /// to write through.
        /// </summary>
        public bool CreateFile(string fileName, bool overwrite)
        {
            bool retValue = false;
            CloseStream(); // If a stream is open, close it
            // Retrieve the user's isolated store area
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            // If the file exists, only create it if it's permitted
            if (!file.FileExists(fileName) || overwrite)
            {
                if (file.AvailableFreeSpace > 0)
                {
                    try
                    {
                        filestream = file.CreateFile(fileName);
                    }
                    catch (IsolatedStorageException ex)
                    {
                        Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->CreateFile(string fileName, bool overwrite) ] Create File Error: {0}", ex.Message));
                    }
                    // Success needs both a stream and the file being visible in the store.
                    retValue = ((filestream != null) && (file.FileExists(fileName)));
                }
                else
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->CreateFile(string fileName, bool overwrite) ] Insufficient disk space! Cannot create file."));
                }
            }
            else
            {
                Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->CreateFile(string fileName, bool overwrite) ] File: {0}; Already exists. Cannot create file. Set \"overwrite\" to true to override this.", fileName));
            }

            return retValue;
        }

        /// <summary>
        /// Closes the current stream as a side effect, so checking existence while still using
        /// Filestream ends that stream.
        /// </summary>
        public bool FileExists(string fileName)
        {
            CloseStream();
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            return file.FileExists(fileName);
        }

        /// <summary>
        /// Returns true only when the file existed and is gone after the delete. A missing file
        /// gives false and a debug message.
        /// </summary>
        public bool DeleteFile(string fileName)
        {
            bool retValue = false;
            CloseStream();
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            if (file.FileExists(fileName))
            {
                try
                {
                    file.DeleteFile(fileName);
                }
                catch (IsolatedStorageException ex)
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->DeleteFile(string fileName) ] Delete File Error: {0}", ex.Message));
                }
                // Rechecks the store instead of assuming the call worked, so a caught failure
                // yields false.
                retValue = !file.FileExists(fileName);
            }
            else
            {
                Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->DeleteFile(string fileName) ] File: {0}; Does not exist. Cannot delete file.", fileName));
            }

            return retValue;
        }

        /// <summary>
        /// Returns true only when this call created the directory. A directory that already exists
        /// gives false, logged as a notification rather than an error.
        /// </summary>
        public bool CreateDirectory(string dirName)
        {
            bool retValue = false;
            CloseStream(); // If a stream is open, close it
            // Retrieve the user's isolated store area
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            // Only create the directory if it does not exist yet
            if (!file.DirectoryExists(dirName))
            {
                if (file.AvailableFreeSpace > 0)
                {
                    try
                    {
                        file.CreateDirectory(dirName);
                    }
                    catch (IsolatedStorageException ex)
                    {
                        Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->CreateDirectory(string fileName) ] Create Directory Error: {0}", ex.Message));
                    }
                    retValue = file.DirectoryExists(dirName);
                }
                else
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->CreateDirectory(string fileName) ] Insufficient disk space! Cannot create directory."));
                }
            }
            else
            {
                Debug.WriteLine(String.Format("#### Notification #### - No need to create directory {0}; It already exists.", dirName));
            }

            return retValue;
        }

        /// <summary>
        /// Works like DeleteFile for directories: the result is whether the directory is gone
        /// afterwards, and false when it never existed. A non-empty directory makes DeleteDirectory
        /// throw IsolatedStorageException, which is logged and gives false.
        /// </summary>
        public bool DeleteDirectory(string dirName)
        {
            bool retValue = false;
            CloseStream();
            IsolatedStorageFile file = IsolatedStorageFile.GetUserStoreForApplication();
            if (file.DirectoryExists(dirName))
            {
                try
                {
                    file.DeleteDirectory(dirName);
                }
                catch (IsolatedStorageException ex)
                {
                    Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->DeleteDirectory(string dirName) ] Delete Directory Error: {0}", ex.Message));
                }
                retValue = !file.DirectoryExists(dirName);
            }
            else
            {
                Debug.WriteLine(String.Format("#### Error! #### - [ FileManagerPhone->DeleteDirectory(string dirName) ] Directory: {0}; Does not exist. Cannot delete directory.", dirName));
            }

            return retValue;
        }

        /// <summary>
        /// Clearing the field after Close makes repeated calls do nothing. It also lets the success
        /// checks treat null as failure.
        /// </summary>
        public void CloseStream()
        {
            if (filestream != null)
            {
                filestream.Close();
                filestream = null;
            }
        }

        /// <summary>
        /// Exposes the open stream without handing over ownership. The stream stays usable only
        /// until the next method here calls CloseStream.
        /// </summary>
        public IsolatedStorageFileStream Filestream
        {
            get { return filestream; }
        }
    }
}
