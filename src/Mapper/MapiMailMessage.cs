using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Mapper
{
    // A mail message handed to the system's mail client through Simple MAPI (MAPISendMail in MAPI32.DLL),
    // which opens it in its compose window with the files attached.
    public class MapiMailMessage
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int ulReserved;
            public string lpszSubject;
            public string lpszNoteText;
            public string lpszMessageType;
            public string lpszDateReceived;
            public string lpszConversationID;
            public int flFlags;
            public IntPtr lpOriginator;
            public int nRecipCount;
            public IntPtr lpRecips;
            public int nFileCount;
            public IntPtr lpFiles;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int ulReserved;
            public int flFlags;
            public int nPosition;
            public string lpszPathName;
            public string lpszFileName;
            public IntPtr lpFileType;
        }

        [DllImport("MAPI32.DLL")]
        private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

        private string subject;
        private string body;

        public List<string> Files = new List<string>();

        public MapiMailMessage(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        // Returns the MAPI result: 0 when sent, 1 when the user cancelled, above 1 on failure.
        public int ShowDialog()
        {
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = Marshal.AllocHGlobal(size * Files.Count);
            for (int i = 0; i < Files.Count; i++)
            {
                MapiFileDesc file = new MapiFileDesc();
                file.nPosition = -1;
                file.lpszPathName = Files[i];
                file.lpszFileName = Path.GetFileName(Files[i]);
                Marshal.StructureToPtr(file, files + i * size, false);
            }
            MapiMessage message = new MapiMessage();
            message.lpszSubject = subject;
            message.lpszNoteText = body;
            message.nFileCount = Files.Count;
            message.lpFiles = files;
            int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            for (int i = 0; i < Files.Count; i++)
            {
                Marshal.DestroyStructure(files + i * size, typeof(MapiFileDesc));
            }
            Marshal.FreeHGlobal(files);
            return result;
        }
    }
}
