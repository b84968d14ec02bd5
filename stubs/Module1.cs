// Stand-in for the Win32 and OpenGL functions that the original C++ program imported (winmm, gdi32, opengl32).
// timeGetTime does the real work; the OpenGL context and GDI calls are plain stand-ins that draw nothing.
using System;

public static class Module1
{
	public static unsafe void* g_hRC;
	
	private static readonly System.Diagnostics.Stopwatch m_sw = System.Diagnostics.Stopwatch.StartNew();
	
	public static uint timeGetTime()
	{
		return (uint)m_sw.ElapsedMilliseconds;
	}
	
	public static unsafe int wglMakeCurrent(HDC__* dc, void* rc)
	{
		return 1;
	}
	
	public static unsafe HDC__* CreateCompatibleDC(HDC__* dc)
	{
		return null;
	}
	
	public static unsafe void* SelectObject(HDC__* dc, void* o)
	{
		return null;
	}
	
	public static unsafe int StretchBlt(HDC__* d, int x, int y, int w, int h, HDC__* s, int sx, int sy, int sw, int sh, uint rop)
	{
		return 0;
	}
	
	public static unsafe int DeleteDC(HDC__* dc)
	{
		return 1;
	}
}
