/*
 * Runs a native product-manager call on a separate single-threaded-apartment thread and waits for
 * it to finish. The constructor stores the pointer, then starts LoadXML on that thread and joins
 * it.
 */
#pragma warning disable IDE1006

#pragma warning disable CA1401
#pragma warning disable CS1480

#nullable enable
#nullable disable warnings

using System;

namespace vc.cppcli.attributes.ay {
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute
        : Attribute
    {
        public CppInlineNamespaceAttribute(string namespaceName)
        {
        }
    }
}

namespace vc.cppcli.modopts.ay {
    internal class IsChar16_t
    {
        public IsChar16_t()
        {
        }
    }

    internal class IsChar32_t
    {
        public IsChar32_t()
        {
        }
    }
}

namespace Welvidex.Protection.Native {
    using System.Threading;

    internal unsafe class ProductsXmlLoaderCs
    {
        private WelvidexApplicationProductManager* m_pProductsManager;

        /// <param name="pProductsManager">Objet de type WelvidexApplicationProductManager</param>
        public unsafe ProductsXmlLoaderCs(WelvidexApplicationProductManager* pProductsManager)
        {
            m_pProductsManager = pProductsManager;
            // LoadXML reads m_pProductsManager, so the field must be set before the thread starts.
            Thread thread = new Thread(new ThreadStart(LoadXML));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join blocks until LoadXML ends, so the work is complete before the constructor
            // returns.
            thread.Join();
            GC.KeepAlive(this);
        }

        private unsafe void LoadXML()
        {
            WelvidexApplicationProductManager* pProductsManager = m_pProductsManager;
            // With a null pointer, LoadXML does nothing and the constructor still returns
            // normally.
            if (pProductsManager != null)
            {
                Module1.nne(pProductsManager);
            }
            // Keeps this object reachable until the native call has returned.
            GC.KeepAlive(this);
        }
    }
}
