// Stand-in for the Unity engine: UnityWebRequest.Get over local files (a path or a file:// URI).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public sealed class UnityWebRequestAsyncOperation : YieldInstruction
    {
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;
        internal bool m_Done;

        public bool isDone
        {
            get { return m_Done; }
        }

        /// <summary>The bytes as UTF-8 (a byte order mark stays, as in Unity).</summary>
        public string text
        {
            get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); }
        }
    }

    /// <summary>
    /// Reads a local file when sent, at once: no network here. A missing file gives the error
    /// Unity gives for a file:// URI it cannot open.
    /// </summary>
    public class UnityWebRequest
    {
        readonly string m_LocalPath;
        bool m_Sent;
        string m_Error;
        readonly DownloadHandler m_Download = new DownloadHandler();

        UnityWebRequest(string localPath)
        {
            m_LocalPath = localPath;
        }

        public static UnityWebRequest Get(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            return new UnityWebRequest(uri.IsFile ? uri.LocalPath : null);
        }

        /// <summary>Null on success; set as soon as the request is sent.</summary>
        public string error
        {
            get { return m_Error; }
        }

        /// <summary>True once the request has ended, failed or not.</summary>
        public bool isDone
        {
            get { return m_Download.m_Done; }
        }

        public DownloadHandler downloadHandler
        {
            get { return m_Download; }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            }
            m_Sent = true;
            if (m_LocalPath == null)
            {
                m_Error = "Cannot resolve destination host";
            }
            else if (!File.Exists(m_LocalPath))
            {
                m_Error = "Cannot connect to destination host";
            }
            else
            {
                try
                {
                    m_Download.m_Data = File.ReadAllBytes(m_LocalPath);
                }
                catch (Exception e)
                {
                    m_Error = "Cannot connect to destination host (" + e.Message + ")";
                }
            }
            m_Download.m_Done = true;
            return new UnityWebRequestAsyncOperation();
        }
    }
}
