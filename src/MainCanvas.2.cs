using System;

partial class MainCanvas
{
	public void setFund()
	{
		throw new NotImplementedException();
	}
	
	public Primitive createPrimitive(int t, int p)
	{
		throw new NotImplementedException();
	}
	
	public int putDT()
	{
		throw new NotImplementedException();
	}
	
	public void createTimeString(ref J_String a, int y, int mo, int d, int h)
	{
		throw new NotImplementedException();
	}
	
	public void createTimeString(ref J_String a, int y, int mo, int d)
	{
		throw new NotImplementedException();
	}
	
	public void createTimeString(ref J_String a, int y, int mo)
	{
		throw new NotImplementedException();
	}
	
	public void putDiaData(sbyte[] data, int off)
	{
		throw new NotImplementedException();
	}
	
	public void putCoordinateR()
	{
		throw new NotImplementedException();
	}
	
	public void checkFunctionKey()
	{
		throw new NotImplementedException();
	}
	
	public void putMap3D()
	{
		throw new NotImplementedException();
	}
	
	public byte saveGame(int n, int s)
	{
		throw new NotImplementedException();
	}
	
	public int takeTrain_main(int by, int bx, int l, int t)
	{
		throw new NotImplementedException();
	}
	
	public J_String getStationName(int my, int mx)
	{
		throw new NotImplementedException();
	}
	
	public void putTrainRS(int n)
	{
		throw new NotImplementedException();
	}
	
	public void putTrainList()
	{
		throw new NotImplementedException();
	}
	
	public void putStationState(int iWnd)
	{
		throw new NotImplementedException();
	}
	
	public void putFormState(int iWnd)
	{
		throw new NotImplementedException();
	}
}
