using System;

public class Vector3D
{
	public Vector3D(float x, float y, float z)
	{
		throw new NotImplementedException();
	}
	
	public void cross(Vector3D v)
	{
		throw new NotImplementedException();
	}
	
	public float getX()
	{
		throw new NotImplementedException();
	}
	
	public float getY()
	{
		throw new NotImplementedException();
	}
	
	public float getZ()
	{
		throw new NotImplementedException();
	}
}
