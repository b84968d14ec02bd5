/*
 * Holds a three-component float vector with getters and an in-place cross product.
 */
using System;

public class Vector3D
{
	private float m_fX;
	private float m_fY;
	private float m_fZ;
	
	public Vector3D(float x, float y, float z)
	{
		this.m_fX = x;
		this.m_fY = y;
		this.m_fZ = z;
	}
	
	// this = this x v
	public void cross(Vector3D v)
	{
		// x and y go to temporaries because the z line still reads the old m_fX and m_fY.
		float x = this.m_fY * v.m_fZ - this.m_fZ * v.m_fY;
		float y = this.m_fZ * v.m_fX - this.m_fX * v.m_fZ;
		this.m_fZ = this.m_fX * v.m_fY - this.m_fY * v.m_fX;
		this.m_fX = x;
		this.m_fY = y;
	}
	
	public float getX()
	{
		return this.m_fX;
	}
	
	public float getY()
	{
		return this.m_fY;
	}
	
	public float getZ()
	{
		return this.m_fZ;
	}
}
