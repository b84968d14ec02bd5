using System;

// 16 fields of 256 bytes each, filled by MainCanvas.division
public unsafe struct FieldBuffer
{
	public fixed sbyte m_sb[4096];
}
