using System;

public class J_String
{
	public J_String() { }
	public J_String(J_String s)
	{
		throw new NotImplementedException();
	}
	
	public J_String(sbyte[] a, int off, int len)
	{
		throw new NotImplementedException();
	}
	
	public unsafe J_String(sbyte* s)
	{
		throw new NotImplementedException();
	}
	
	public J_String(string s)
	{
		throw new NotImplementedException();
	}
	
	public unsafe void op_Assign(sbyte* s)
	{
		throw new NotImplementedException();
	}
	
	public sbyte[] getBytes()
	{
		throw new NotImplementedException();
	}
	
	public override string ToString()
	{
		throw new NotImplementedException();
	}
}
