/*
 * Reads save files from a file store and splits each into a fixed text header, a version number,
 * an optional timestamp and the remaining text contents. SaveGameLoader checks the header byte by
 * byte. On any mismatch, or when the file is shorter than the header, it throws
 * InvalidHeaderException, whose message dumps the bytes in hex. The parsed parts come back as a
 * SaveGameFile, while LoadLog keeps a running trace of how far the last Load got.
 */
using System;
using System.Globalization;
using System.Net;
using System.Text;

namespace ZenriVik.Storage
{
    public class InvalidHeaderException : Exception
    {
        public InvalidHeaderException(byte[] headerBytes, byte[] saveFileBytes) : base(GetMessage(headerBytes, saveFileBytes))
        {
        }

        /// <summary>
        /// Chooses the message: a file shorter than the header gets a length report, otherwise the
        /// expected and actual leading bytes are shown in hex.
        /// </summary>
        private static string GetMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            // The save file is too small for header to be valid in this case
            if (headerBytes.Length > saveFileBytes.Length)
                return GetHeaderTooSmallMessage(headerBytes, saveFileBytes);
            return GetInvalidHeaderMessage(headerBytes, saveFileBytes);
        }

        private static string GetHeaderTooSmallMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Save file is too small: Header alone has ");
            builder.Append(headerBytes.Length); builder.Append(" bytes, save file has ");
            builder.Append(saveFileBytes.Length); builder.Append(" bytes ");
            // The separator starts as an opening parenthesis and then becomes a space, so bytes 0a
            // and ff print as (0a ff); an empty file prints only the closing parenthesis.
            char separator = '(';
            for (int i = 0; i < saveFileBytes.Length; i++)
            {
                builder.Append(separator);
                builder.AppendFormat("{0:x2}", saveFileBytes[i]);
                separator = ' ';
            }
            builder.Append(')');
            return builder.ToString();
        }

        private static string GetInvalidHeaderMessage(byte[] headerBytes, byte[] saveFileBytes)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("Save file header is invalid: Header should be ");
            char separator = '(';
            for (int i = 0; i < headerBytes.Length; i++)
            {
                builder.Append(separator);
                builder.AppendFormat("{0:x2}", headerBytes[i]);
                separator = ' ';
            }
            builder.Append(") but save file start is ");
            separator = '(';
            // Reads only the first header-length bytes of the file, which GetMessage guarantees
            // exist by sending shorter files to the other message.
            for (int i = 0; i < headerBytes.Length; i++)
            {
                builder.Append(separator);
                builder.AppendFormat("{0:x2}", saveFileBytes[i]);
                separator = ' ';
            }
            builder.Append(')');
            return builder.ToString();
        }
    }

    public class SaveGameFile
    {
        public string Filename;
        public int Version;
        public string Contents;
        public long Size;
        public DateTime Timestamp;
    }

    public class SaveGameLoader
    {
        public string LoadLog { get; private set; }

        /// <summary>
        /// Timestamp format; its UTF-8 length of 17 bytes is how many bytes Load reads for the
        /// timestamp slot.
        /// </summary>
        private const string c_timeFormat = "ddMMyyyy-HH:mm:ss";

        private string m_header;
        private byte[] m_headerBytes;
        private Engine.Storage.IFileStore m_store;
        private byte[] m_saveTimeBytes;

        public SaveGameLoader(Engine.Storage.IFileStore store, string header)
        {
            m_store = store;
            m_header = header;
            m_headerBytes = Encoding.UTF8.GetBytes(m_header);
            m_saveTimeBytes = Encoding.UTF8.GetBytes(c_timeFormat);
        }

        public bool Exists(string fileName)
        {
            return m_store.FileExists(fileName);
        }

        public SaveGameFile Load(string fileName)
        {
            // LoadLog is reset and then extended step by step, so after a throw it shows the last
            // stage reached.
            LoadLog = "Begin";
            if (!m_store.FileExists(fileName))
                throw new Exception("Trying to load save file but file does not exist");

            LoadLog += "-Exists";
            long size = m_store.GetFileSize(fileName);
            LoadLog += "-S"+size;
            byte[] saveFileBytes = new byte[size];
            // The read count is only logged; parsing below works on the full buffer sized from
            // GetFileSize.
            int amountRead = m_store.FileRead(fileName, saveFileBytes, size);
            LoadLog += "-R"+amountRead;
            if (m_headerBytes.Length > saveFileBytes.Length)
                throw new InvalidHeaderException(m_headerBytes, saveFileBytes);
            for (int i = 0; i < m_headerBytes.Length; i++)
            {
                if (m_headerBytes[i] != saveFileBytes[i])
                    throw new InvalidHeaderException(m_headerBytes, saveFileBytes);
            }
            LoadLog += "-" + Convert.ToBase64String(saveFileBytes);
            // The four bytes right after the header hold the version in network (big-endian)
            // order, which NetworkToHostOrder turns into a host int, e.g. bytes 00 00 00 03 give
            // 3; fewer than four bytes there make BitConverter throw.
            int netVersion = BitConverter.ToInt32(saveFileBytes, m_headerBytes.Length);
            int version = IPAddress.NetworkToHostOrder(netVersion);
            // The timestamp slot is read even for files without one, so fewer than 17 bytes after
            // the version make GetString throw.
            var timestampString = Encoding.UTF8.GetString(saveFileBytes, m_headerBytes.Length+4, m_saveTimeBytes.Length);
            DateTime timestamp;
            var hasProperTimestamp = DateTime.TryParseExact(timestampString, c_timeFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out timestamp);
            // Without a parsable timestamp, the contents start right after the version, so the
            // slot's bytes stay part of the contents and Timestamp keeps DateTime's default.
            var headerLength = m_headerBytes.Length + 4 + (hasProperTimestamp ? m_saveTimeBytes.Length : 0);
            string contents = Encoding.UTF8.GetString(saveFileBytes, headerLength, saveFileBytes.Length-headerLength); 

            return new SaveGameFile()
            {
                Filename = fileName,
                Version = version,
                Contents = contents,
                Size = size,
                Timestamp = timestamp
            };
        }
    }
}
