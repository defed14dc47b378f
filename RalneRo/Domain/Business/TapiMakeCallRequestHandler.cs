/*
 * Registers the program with Windows TAPI as a recipient of assisted-telephony make-call requests
 * and turns each request into a MakeCallRequested event carrying the destination number. Enable
 * initializes the line application on first use (lineInitializeEx, then registration for MAKECALL)
 * and sets the MAKECALL priority to 1, while Disable sets it back to 0. TAPI then calls
 * LineCallbackImpl, which fetches the pending request into a pinned buffer, reads its destination
 * address and raises the event. The delegate in _lineCallbackImpl and the handle in _hLineApp are
 * shared between initialization and the callback.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace RalneRo.Domain.Business
{
    public class TapiMakeCallRequestHandler
    {
        /// <summary>
        /// Fixes the length of each char array in linereqmakecall_tag, and so the size of the
        /// buffer handed to lineGetRequest.
        /// </summary>
        private const long TAPIMAXDESTADDRESSSIZE = 80;
        /// <summary>
        /// Message value the callback compares with dwMessage to pick out request notifications.
        /// </summary>
        private const int LINE_REQUEST = 17;
        private readonly string _appName;
        /// <summary>
        /// Set only after both lineInitializeEx and the MAKECALL registration succeed; Enable uses
        /// it to initialize once, and Disable uses it to skip TAPI calls before that.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Keeps the delegate passed to unmanaged TAPI reachable for the lifetime of this object,
        /// so the garbage collector does not reclaim it while TAPI can still call it.
        /// </summary>
        private LineCallback _lineCallbackImpl;
        /// <summary>
        /// Filled by lineInitializeEx and then passed to the registration, to lineGetRequest in the
        /// callback and to lineShutdown on failure.
        /// </summary>
        private IntPtr _hLineApp = IntPtr.Zero;

        [DllImport("tapi32.dll", SetLastError = true)]
        static extern LineErrReturn lineInitializeEx(
            out IntPtr hLineApp,
            IntPtr hAppHandle,
            LineCallback lCallBack,
            string lpszFriendlyAppName,
            out uint lpdwNumDevices,
            ref uint pdwAPIVersion,
            ref LINEINITIALIZEEXPARAMS pLineInitializeExParams
            );

        [DllImport("tapi32.dll")]
        static extern LineErrReturn lineGetRequest(
            IntPtr hLineApp,
            IntPtr dwRequestMode,
            IntPtr lpRequestBuffer);

        [DllImport("tapi32.dll")]
        static extern LineErrReturn lineRegisterRequestRecipient(
            IntPtr hLineApp,
            IntPtr dwRegistrationInstance,
            LINEREQUESTMODE dwRequestMode,
            int bEnable);

        [DllImport("tapi32.dll")]
        static extern LineErrReturn lineShutdown(IntPtr hLineApp);

        /// <summary>
        /// Enable and Disable call this with the running AppDomain's friendly name, not _appName,
        /// and a priority of 1 or 0 for MAKECALL.
        /// </summary>
        [DllImport("tapi32.dll")]
        static extern LineErrReturn lineSetAppPriority(
            string lpszAppFilename,
            IntPtr dwMediaMode,
            IntPtr lpExtensionID,
            LINEREQUESTMODE dwRequestMode,
            string lpszExtensionName,
            int dwPriority
            );

        /// <summary>
        /// Must match the signature of the callback TAPI invokes; the message and device are
        /// 32-bit, while the instance and the three parameters are pointer-sized.
        /// </summary>
        private delegate void LineCallback(Int32 hDevice, Int32 dwMessage, IntPtr dwInstance, IntPtr dwParam1, IntPtr dwParam2, IntPtr dwParam3);

        /// <summary>
        /// Result codes of the TAPI calls; every value other than LINE_OK is turned into a
        /// Win32Exception carrying that code.
        /// </summary>
        public enum LineErrReturn : uint
        {
            LINE_OK = 0x00000000,
            ALLOCATED = 0x80000001, BADDEVICEID = 0x80000002, BEARERMODEUNAVAIL = 0x80000003,
            CALLUNAVAIL = 0x80000005, COMPLETIONOVERRUN = 0x80000006, CONFERENCEFULL = 0x80000007,
            DIALBILLING = 0x80000008, DIALDIALTONE = 0x80000009, DIALPROMPT = 0x8000000A,
            DIALQUIET = 0x8000000B, INCOMPATIBLEAPIVERSION = 0x8000000C, INCOMPATIBLEEXTVERSION = 0x8000000D,
            INIFILECORRUPT = 0x8000000E, INUSE = 0x8000000F, INVALADDRESS = 0x80000010,
            INVALADDRESSID = 0x80000011, INVALADDRESSMODE = 0x80000012, INVALADDRESSSTATE = 0x80000013,
            INVALAPPHANDLE = 0x80000014, INVALAPPNAME = 0x80000015, INVALBEARERMODE = 0x80000016,
            INVALCALLCOMPLMODE = 0x80000017, INVALCALLHANDLE = 0x80000018, INVALCALLPARAMS = 0x80000019,
            INVALCALLPRIVILEGE = 0x8000001A, INVALCALLSELECT = 0x8000001B, INVALCALLSTATE = 0x8000001C,
            INVALCALLSTATELIST = 0x8000001D, INVALCARD = 0x8000001E, INVALCOMPLETIONID = 0x8000001F,
            INVALCONFCALLHANDLE = 0x80000020, INVALCONSULTCALLHANDLE = 0x80000021, INVALCOUNTRYCODE = 0x80000022,
            INVALDEVICECLASS = 0x80000023, INVALDEVICEHANDLE = 0x80000024, INVALDIALPARAMS = 0x80000025,
            INVALDIGITLIST = 0x80000026, INVALDIGITMODE = 0x80000027, INVALDIGITS = 0x80000028,
            INVALEXTVERSION = 0x80000029, INVALGROUPID = 0x8000002A, INVALLINEHANDLE = 0x8000002B,
            INVALLINESTATE = 0x8000002C, INVALLOCATION = 0x8000002D, INVALMEDIALIST = 0x8000002E,
            INVALMEDIAMODE = 0x8000002F, INVALMESSAGEID = 0x80000030, INVALPARAM = 0x80000032,
            INVALPARKID = 0x80000033, INVALPARKMODE = 0x80000034, INVALPOINTER = 0x80000035,
            INVALPRIVSELECT = 0x80000036, INVALRATE = 0x80000037, INVALREQUESTMODE = 0x80000038,
            INVALTERMINALID = 0x80000039, INVALTERMINALMODE = 0x8000003A, INVALTIMEOUT = 0x8000003B,
            INVALTONE = 0x8000003C, INVALTONELIST = 0x8000003D, INVALTONEMODE = 0x8000003E,
            INVALTRANSFERMODE = 0x8000003F, LINEMAPPERFAILED = 0x80000040, NOCONFERENCE = 0x80000041,
            NODEVICE = 0x80000042, NODRIVER = 0x80000043, NOMEM = 0x80000044,
            NOREQUEST = 0x80000045, NOTOWNER = 0x80000046, NOTREGISTERED = 0x80000047,
            OPERATIONFAILED = 0x80000048, OPERATIONUNAVAIL = 0x80000049, RATEUNAVAIL = 0x8000004A,
            RESOURCEUNAVAIL = 0x8000004B, REQUESTOVERRUN = 0x8000004C, STRUCTURETOOSMALL = 0x8000004D,
            TARGETNOTFOUND = 0x8000004E, TARGETSELF = 0x8000004F, UNINITIALIZED = 0x80000050,
            USERUSERINFOTOOBIG = 0x80000051, REINIT = 0x80000052, ADDRESSBLOCKED = 0x80000053,
            BILLINGREJECTED = 0x80000054, INVALFEATURE = 0x80000055, NOMULTIPLEINSTANCE = 0x80000056,
            INVALAGENTID = 0x80000057, INVALAGENTGROUP = 0x80000058, INVALPASSWORD = 0x80000059,
            INVALAGENTSTATE = 0x8000005A, INVALAGENTACTIVITY = 0x8000005B, DIALVOICEDETECT = 0x8000005C
        }

        /// <summary>
        /// Initialize uses only USEHIDDENWINDOW, under which TAPI delivers its messages by calling
        /// the supplied callback function.
        /// </summary>
        public enum LINEINITIALIZEEXOPTION
        {
            LINEINITIALIZEEXOPTION_USEHIDDENWINDOW = 0x00000001,
            LINEINITIALIZEEXOPTION_USEEVENT = 0x00000002,
            LINEINITIALIZEEXOPTION_USECOMPLETIONPORT = 0x00000003
        }

        /// <summary>
        /// Passed by reference to lineInitializeEx; Initialize sets all three size fields to this
        /// struct's marshaled size so TAPI knows how much memory the caller supplied.
        /// </summary>
        public struct LINEINITIALIZEEXPARAMS
        {
            public UInt32 dwTotalSize;
            public UInt32 dwNeededSize;
            public UInt32 dwUsedSize;
            public UInt32 dwOptions;
            public IntPtr hEvent;
            public UInt32 dwCompletionKey;
        }

        internal struct LINEEXTENSIONID
        {
            internal UInt32 dwExtensionID0;
            internal UInt32 dwExtensionID1;
            internal UInt32 dwExtensionID2;
            internal UInt32 dwExtensionID3;
        }

        /// <summary>
        /// Only MAKECALL is used: for registration, for the priority calls and as the filter in the
        /// callback.
        /// </summary>
        enum LINEREQUESTMODE : uint
        {
            MAKECALL = 0x00000001,
            MEDIACALL = 0x00000002,
            DROP = 0x00000004
        }

        /// <summary>
        /// Managed view of the make-call request buffer: four fixed arrays of
        /// TAPIMAXDESTADDRESSSIZE chars each, with only szDestAddress read by the callback.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        struct linereqmakecall_tag
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)TAPIMAXDESTADDRESSSIZE)]
            public char[] szDestAddress;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)TAPIMAXDESTADDRESSSIZE)]
            public char[] szAppName;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)TAPIMAXDESTADDRESSSIZE)]
            public char[] szCalledParty;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)TAPIMAXDESTADDRESSSIZE)]
            public char[] szComment;
        }

        /// <summary>
        /// Only stores the friendly name and creates the callback delegate; no TAPI call happens
        /// until Enable.
        /// </summary>
        public TapiMakeCallRequestHandler(string appName)
        {
            _appName = appName;

            _lineCallbackImpl = new LineCallback(LineCallbackImpl);
        }

        private void Initialize()
        {
            uint apiVersion = 0x00020000; // 2.0
            uint numDevs;
            LINEINITIALIZEEXPARAMS initExParams = new LINEINITIALIZEEXPARAMS();
            // dwTotalSize tells TAPI the size of the structure the caller allocated; the needed
            // and used sizes are set to the same value.
            initExParams.dwTotalSize = (uint)Marshal.SizeOf(initExParams);
            initExParams.dwNeededSize = initExParams.dwTotalSize;
            initExParams.dwUsedSize = initExParams.dwTotalSize;
            initExParams.hEvent = IntPtr.Zero;
            initExParams.dwOptions = (uint)LINEINITIALIZEEXOPTION.LINEINITIALIZEEXOPTION_USEHIDDENWINDOW;
            // On failure nothing has been opened yet, so the exception is thrown without a
            // shutdown and _initialized stays false.
            LineErrReturn result = lineInitializeEx(out _hLineApp, IntPtr.Zero, _lineCallbackImpl, _appName, out numDevs, ref apiVersion, ref initExParams);
            if (result != LineErrReturn.LINE_OK)
            {
                throw new Win32Exception((int)result);
            }

            // Request messages are only sent to this line application after it signs up for
            // MAKECALL; a failure here shuts the line application down and throws before
            // _initialized is set, so the next Enable runs the whole initialization again.
            result = lineRegisterRequestRecipient(_hLineApp, IntPtr.Zero, LINEREQUESTMODE.MAKECALL, 1);
            if (result != LineErrReturn.LINE_OK)
            {
                lineShutdown(_hLineApp);
                throw new Win32Exception((int)result);
            }

            _initialized = true;
        }

        /// <summary>
        /// May be called repeatedly: initialization runs until it succeeds once, and the priority
        /// call runs on every call and throws Win32Exception on a TAPI error.
        /// </summary>
        public void Enable()
        {
            if (!_initialized)
            {
                Initialize();
            }
            LineErrReturn result = lineSetAppPriority(AppDomain.CurrentDomain.FriendlyName, IntPtr.Zero, IntPtr.Zero, LINEREQUESTMODE.MAKECALL, null, 1);
            if (result != LineErrReturn.LINE_OK)
            {
                throw new Win32Exception((int)result);
            }
        }

        /// <summary>
        /// Lowers the MAKECALL priority to 0 but leaves the line application initialized and
        /// registered, so a later Enable skips Initialize and only raises the priority again.
        /// </summary>
        public void Disable()
        {
            if (!_initialized)
            {
                return; // No work to do
            }
            LineErrReturn result = lineSetAppPriority(AppDomain.CurrentDomain.FriendlyName, IntPtr.Zero, IntPtr.Zero, LINEREQUESTMODE.MAKECALL, null, 0);
            if (result != LineErrReturn.LINE_OK)
            {
                throw new Win32Exception((int)result);
            }
        }

        /// <summary>
        /// Raised from LineCallbackImpl with a null sender, so handlers run inside the TAPI
        /// callback.
        /// </summary>
        public event EventHandler<MakeCallRequestArgs> MakeCallRequested;

        void LineCallbackImpl(
            Int32 hDevice,
            Int32 dwMessage,
            IntPtr dwInstance,
            IntPtr dwParam1,
            IntPtr dwParam2,
            IntPtr dwParam3)
        {
            // Only LINE_REQUEST messages for MAKECALL are handled; every other message is ignored.
            if (dwMessage == LINE_REQUEST && dwParam1.ToInt32() == (int)LINEREQUESTMODE.MAKECALL)
            {
                string numberToCall = null;
                // The buffer is sized to the marshaled request struct and pinned so its address
                // stays fixed while lineGetRequest writes into it and PtrToStructure reads it
                // back.
                byte[] reqMakeCallBuffer = new byte[Marshal.SizeOf(typeof(linereqmakecall_tag))];
                GCHandle hReqMakeCallBuffer = GCHandle.Alloc(reqMakeCallBuffer, GCHandleType.Pinned);
                try
                {
                    // dwParam1 carries the request mode of the notification and is passed on
                    // unchanged as the mode to fetch.
                    LineErrReturn getReqRes = lineGetRequest(
                        _hLineApp,
                        dwParam1,
                        hReqMakeCallBuffer.AddrOfPinnedObject());

                    if (getReqRes != LineErrReturn.LINE_OK)
                    {
                        // This runs inside a callback invoked by unmanaged TAPI, where no caller
                        // could catch an exception, so a request that can't be fetched is dropped.
                        return;
                    }

                    linereqmakecall_tag lineReqMakeCall = (linereqmakecall_tag)Marshal.PtrToStructure(
                        hReqMakeCallBuffer.AddrOfPinnedObject(),
                        typeof(linereqmakecall_tag));

                    // The fixed-size array is padded with NUL characters; Trim('\0') strips them
                    // from both ends, so "555" followed by 77 NULs becomes "555", while a NUL in
                    // the middle would remain.
                    numberToCall = new string(lineReqMakeCall.szDestAddress).Trim('\0');
                }
                finally
                {
                    // Runs on the early return as well, so the pin is always released.
                    hReqMakeCallBuffer.Free();
                }

                // The event is raised only after the buffer is freed and only when the request was
                // fetched, so numberToCall is set by this point.
                if (MakeCallRequested != null)
                {
                    MakeCallRequested(null, new MakeCallRequestArgs(numberToCall));
                }
            }
        }
    }

    /// <summary>
    /// Immutable carrier of the trimmed destination address taken from one make-call request.
    /// </summary>
    public class MakeCallRequestArgs : EventArgs
    {

        private readonly string _number;

        public MakeCallRequestArgs(string number)
        {
            _number = number;
        }

        public string NumberToCall
        {
            get { return _number; }
        }
    }

}
