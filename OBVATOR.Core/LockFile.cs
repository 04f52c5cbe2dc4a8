/*
 * Keeps a file path for exclusive use by holding it open for writing with no sharing, so a second
 * opener fails until it is released. Lock turns directory and IO errors into LockFailedException,
 * and TryLock reports the same failure as false with a log entry. Unlock closes the stream, then
 * deletes the file and ignores delete errors; Dispose and the finalizer both call Unlock.
 */
using System;
using System.IO;
using log4net;

namespace OBVATOR.Core
{
    public class LockFailedException : ApplicationException
    {
        public LockFailedException(string message,Exception innerException):base(message,innerException)
        {}
    }
    public class LockFile : IDisposable
    {
        private readonly string _filePath;
        private FileStream _lockFile;
        private ILog _log;

        public LockFile(string filePath,ILog log)
        {
            _filePath = filePath;
            _log = log;
        }

        public void Lock()
        {
            // Repeat calls while the lock is held return at once and do not reopen the file.
            if (_lockFile!=null) return;
            try
            {
                _lockFile = File.Open(_filePath, FileMode.OpenOrCreate, FileAccess.Write,FileShare.None);
            }
            catch (DirectoryNotFoundException e)
            {
                // DirectoryNotFoundException derives from IOException, so this catch must come
                // before the general one.
                throw new LockFailedException("Kan inte hitta katalogen.\r\n" + e.Message, e);
            }
            catch (IOException e)
            {
                throw new LockFailedException("Kan inte skapa låsfilen. OBVATOR kan bara köras av en användare i taget mot samma Edison katalog.\r\n"+e.Message,e);
            }
        }

        public bool TryLock()
        {
            try
            {
                Lock();
                return true;
            }
            catch (LockFailedException e)
            {
                if (_log!=null)
                    _log.Info("Fel med låsfil",e);
                // Only LockFailedException is caught; other errors from File.Open, such as
                // UnauthorizedAccessException, still propagate.
                return false;
            }
        }

        public void Unlock()
        {
            if (_lockFile!=null)
            {
                // The stream is closed first because the unshared handle would block the delete.
                _lockFile.Dispose();
                _lockFile = null;
                try
                {
                    File.Delete(_filePath);
                }
                catch(Exception)
                {}
            }
        }
        public void Dispose()
        {
            Unlock();
            GC.SuppressFinalize(this);
        }

        ~LockFile()
        {
            Dispose();
        }
    }
}
