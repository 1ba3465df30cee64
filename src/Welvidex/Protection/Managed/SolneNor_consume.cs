/*
 * Defines a floating-license data type whose constructor sets its three flags, a handler that runs
 * a native XML load or save on a dedicated thread, and a type that outside code cannot create.
 * XmlHandlerCs does all its work inside its constructor: the mode picks LoadXML or SaveXML, and
 * the constructor blocks until that thread ends.
 */
namespace Welvidex.Protection.Managed {
    using System;

    public class CloudFloatingLicenseDataCs : global::Welvidex.Protection.Managed.CryptlexLicenseDataCs {
        public bool enabled;
        public bool active;
        public bool fetched;
        public CloudFloatingLicenseDataCs() {
            // ctorSucceeded is set only after every field is assigned, so Dispose(true) runs only when
            // an exception escapes the constructor.
            bool ctorSucceeded = false;
            try {
                this.enabled = true;
                this.active = false;
                this.fetched = true;
                ctorSucceeded = true;
            }
            finally {
                if (!ctorSucceeded) {
                    this.Dispose(true);
                }
            }
        }
    }
}
internal class XmlHandlerCs {
    /// <summary>
    /// Native pointer supplied by the caller and passed unchanged to NativeXmlData; this class
    /// never frees it.
    /// </summary>
    private unsafe global::IXMLData* m_pData;
    public unsafe XmlHandlerCs(global::IXMLData* pData, global::XmlHandlerCs.Mode mode) {
        this.m_pData = pData;
        System.Threading.Thread thread;
        System.Threading.ThreadStart threadStart = null;
        if (mode == XmlHandlerCs.Mode.Load) {
            threadStart = new System.Threading.ThreadStart(this.LoadXML);
        } else if (mode == XmlHandlerCs.Mode.Save) {
            threadStart = new System.Threading.ThreadStart(this.SaveXML);
        }
        // Any other mode value leaves threadStart null, so no thread starts and the data is never
        // touched.
        if (threadStart != null) {
            thread = new System.Threading.Thread(threadStart);
            thread.IsBackground = true;
            // The apartment state must be set before Start; the native XML call then runs in a
            // single-threaded apartment.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            // Join makes the constructor synchronous, so m_pData is only used while the caller is
            // still waiting.
            thread.Join();
        }
        // Keeps this object reachable until the worker thread has finished with m_pData.
        global::System.GC.KeepAlive(this);
    }
    private unsafe void LoadXML() {
        global::NativeXmlData.LoadFromXml(this.m_pData);
        global::System.GC.KeepAlive(this);
    }
    private unsafe void SaveXML() {
        global::NativeXmlData.SaveToXml(this.m_pData);
        global::System.GC.KeepAlive(this);
    }
    internal enum Mode {
        Load,
        Save
    }
}
namespace Welvidex.Protection.Managed {
    using System;

    internal class NamedUserServicePal {
        /// <summary>
        /// Private and empty, so no code outside this class can create an instance.
        /// </summary>
        private NamedUserServicePal() {
        }
    }
}
