/*
 * Runs a native XML load or save on a separate STA background thread and blocks the caller until
 * it finishes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

internal class XmlHandlerCs
{
	internal enum Mode
	{
		Load,
		Save
	}

	private unsafe IXMLData* m_pData;

	public unsafe XmlHandlerCs(IXMLData* pData, Mode mode)
	{
		m_pData = pData;
		Thread thread;
		ThreadStart threadStart = null;
		switch (mode)
		{
		case Mode.Load:
			threadStart = LoadXML;
			break;
		case Mode.Save:
			threadStart = SaveXML;
			break;
		}
		// Mode values other than Load and Save leave threadStart null, so nothing runs.
		if (threadStart != null)
		{
			thread = new Thread(threadStart);
			thread.IsBackground = true;
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// Join makes the constructor wait, so the worker uses m_pData only while construction
			// is in progress.
			thread.Join();
		}
		GC.KeepAlive(this);
	}

	private unsafe void LoadXML()
	{
		Module1.kga(m_pData);
		GC.KeepAlive(this);
	}

	private unsafe void SaveXML()
	{
		Module1.kfz(m_pData);
		GC.KeepAlive(this);
	}
}
