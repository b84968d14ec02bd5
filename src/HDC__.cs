/*
 * Declares an empty struct; Graphics.m_hDC holds a pointer to it, which putMap3D hands to
 * wglMakeCurrent.
 */
using System;

public struct HDC__
{
}
