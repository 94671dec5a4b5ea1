using System;
using System.IO;
using System.Runtime.InteropServices;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.Core.Configuration.Transport
{
    /// <summary>
    /// Mails the report zip through the mail program's Simple MAPI: to the Recipient option, with
    /// the Subject option, the report's type and severity and the ticket number as its subject.
    /// </summary>
    public class MapiTransport : ITransport
    {
        private const int MapiTo = 1;
        private const int MapiLogonUI = 0x1;
        private const int MapiDialog = 0x8;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiMessage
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
        private struct MapiRecipDesc
        {
            public int ulReserved;
            public int ulRecipClass;
            public string lpszName;
            public string lpszAddress;
            public int ulEIDSize;
            public IntPtr lpEntryID;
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

        [DllImport("mapi32.dll", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr uiParam, ref MapiMessage message, int flags, int reserved);

        public Options Options { get; set; }

        private string Recipient
        {
            get { return Options.GetGeneralOption("Recipient", "recipient"); }
        }

        public bool CanSend(Suite suite)
        {
            return !string.IsNullOrEmpty(Recipient) && File.Exists(suite.ZipFile);
        }

        public void Send(Suite suite, string zipFile, string email, string type, string severity, string ticketId)
        {
            IntPtr recipients = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
            IntPtr files = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
            Marshal.StructureToPtr(new MapiRecipDesc { ulRecipClass = MapiTo, lpszName = Recipient, lpszAddress = "SMTP:" + Recipient }, recipients, false);
            Marshal.StructureToPtr(new MapiFileDesc { nPosition = -1, lpszPathName = zipFile, lpszFileName = Path.GetFileName(zipFile) }, files, false);
            var message = new MapiMessage
            {
                lpszSubject = string.Format("{0}: {1}, {2} {3}", Options.GetGeneralOption("Subject", "subject"), type, severity, ticketId).TrimEnd(),
                lpszNoteText = string.Format("E-mail: {0}\r\nReport type: {1}\r\nSeverity: {2}\r\nTicket number: {3}", email, type, severity, ticketId),
                nRecipCount = 1,
                lpRecips = recipients,
                nFileCount = 1,
                lpFiles = files
            };
            try
            {
                int result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, ref message, MapiLogonUI | MapiDialog, 0);
                if (result != 0)
                    Services.Communications.Error(string.Format(Strings.MsgMAPISendError, result));
            }
            catch (Exception e)
            {
                Services.Communications.Error(string.Format(Strings.MsgMAPISendError, e.Message));
            }
            finally
            {
                Marshal.DestroyStructure(recipients, typeof(MapiRecipDesc));
                Marshal.DestroyStructure(files, typeof(MapiFileDesc));
                Marshal.FreeHGlobal(recipients);
                Marshal.FreeHGlobal(files);
            }
        }
    }
}
