/*
 * Runs Module1.mxj on the given native product manager from a separate STA thread and blocks the
 * constructor until that call returns; a null manager pointer skips the call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Welvidex.Protection.Native;

internal class ProductsXmlLoaderCs
{
	private unsafe WelvidexApplicationProductManager* m_pProductsManager;

	public unsafe ProductsXmlLoaderCs(WelvidexApplicationProductManager* pProductsManager)
	{
		m_pProductsManager = pProductsManager;
		Thread thread = new Thread(LoadXML);
		// The apartment state has to be set before Start, because it cannot be changed once the
		// thread is running.
		thread.SetApartmentState(ApartmentState.STA);
		thread.Start();
		thread.Join();
		GC.KeepAlive(this);
	}

	private unsafe void LoadXML()
	{
		WelvidexApplicationProductManager* pProductsManager = m_pProductsManager;
		if (pProductsManager != null)
		{
			Module1.mxj(pProductsManager);
		}
		GC.KeepAlive(this);
	}
}
