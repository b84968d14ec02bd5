/*
 * Declares an empty struct with no fields or members.
 */
using System;

public struct HBITMAP__
{
}
