using System;
using System.IO;
using System.Text;

partial class MainCanvas
{
	// n = slot (0-1 manual, 2 auto); s != 0 also uploads the save to the game server
	public byte saveGame(int n, int s)
	{
		string path = TUFile.getPath("save" + n + ".dat");
		try
		{
			using (FileStream fs = new FileStream(path + ".tmp", FileMode.Create))
			{
				DataOutputStream dos = new DataOutputStream(fs);
				foreach (MTP m in this.getSaveAry())
				{
					this.SPWrite(dos, m);
				}
				dos.flush();
				dos.close();
			}
			File.Delete(path);
			File.Move(path + ".tmp", path);
		}
		catch (Exception)
		{
			return 0;
		}
		if (s != 0 && this.postNet("save", new J_String(n.ToString()), File.ReadAllBytes(path)) == 0)
		{
			return 0;
		}
		this.m_lSaveDT = this.m_la[0];
		return 1;
	}
	
	// A damaged or missing file leaves the game as it is and gives 0.
	public byte loadGame(int n)
	{
		MTP[] a = this.getSaveAry();
		foreach (MTP m in a)
		{
			m.sb = m.sb == null ? null : new sbyte[0];
			m.sw = m.sw == null ? null : new short[0];
			m.sdw = m.sdw == null ? null : new int[0];
			m.sqw = m.sqw == null ? null : new long[0];
		}
		try
		{
			byte[] b = File.ReadAllBytes(TUFile.getPath("save" + n + ".dat"));
			DataInputStream dis = new DataInputStream(new MemoryStream(b));
			int total = 0;
			foreach (MTP m in a)
			{
				total += this.SPRead(dis, m);
			}
			if (total != b.Length || a[0].sb.Length != 18 || a[1].sw.Length != 6 || a[2].sdw.Length != 18 || a[3].sqw.Length != 13 || a[4].sb.Length != a[1].sw[0] * a[1].sw[1])
			{
				return 0;
			}
		}
		catch (Exception)
		{
			return 0;
		}
		this.setMapSize((int)a[1].sw[0], (int)a[1].sw[1]);
		this.setSaveAry(a);
		this.setMapIdxAll();
		for (int i = 0; i < (int)StBuild.size(); i++)
		{
			if (StBuild.isValid(i) != 0)
			{
				this.addBlockP((int)StBuild.m_my[i] / 5, (int)StBuild.m_mx[i] / 5, 8);
			}
		}
		this.m_iBeforeYear = 0;
		this.putDT();
		this.m_lSaveDT = this.m_la[0];
		this.setFund();
		this.renewBlockSize(0);
		return 1;
	}
	
	public byte login()
	{
		this.m_bLogin = (int)this.postNet("login", null, null);
		return (byte)this.m_bLogin;
	}
	
	// Posts the header (ID, password, cmd), a NUL and the data; 1 when the server answers 200.
	public unsafe byte postNet(string cmd, J_String prm, byte[] data)
	{
		J_String h = null;
		fixed (sbyte* apl = this.toSByteZ("rail"), c = this.toSByteZ(cmd))
		{
			this.getPostHed(ref h, apl, c, prm);
		}
		try
		{
			HttpConnection hc = new HttpConnection(TUFile.m_sURL);
			hc.setRequestMethod("POST");
			DataOutputStream dos = hc.openDataOutputStream();
			sbyte[] b = h.getBytes();
			dos.write(b, 0, b.Length);
			dos.writeByte(0);
			if (data != null)
			{
				dos.write((sbyte[])(Array)data, 0, data.Length);
			}
			dos.flush();
			this.saveGameNet_read_close(hc);
			return (byte)(hc.getResponseCode() == 200 ? 1 : 0);
		}
		catch (Exception)
		{
			return 0;
		}
	}
	
	public sbyte[] toSByteZ(string s)
	{
		return (sbyte[])(Array)Encoding.ASCII.GetBytes(s + "\0");
	}
	
	// The saved records in setSaveAry's order.
	public MTP[] getSaveAry()
	{
		return new MTP[]
		{
			new MTP("m_sba", this.m_sba),
			new MTP("m_swa", this.m_swa),
			new MTP("m_sdwa", this.m_sdwa),
			new MTP("m_la", this.m_la),
			new MTP("m_sbaMapTyp", this.m_sbaMapTyp),
			new MTP("Block.m_sw", Block.m_sw),
			new MTP("BuyTrainClr", this.BuyTrainClr),
			new MTP("Bunki.m_sbaDia", Bunki.m_sbaDia),
			new MTP("Bunki.m_z", Bunki.m_z),
			new MTP("Bunki.m_y", Bunki.m_y),
			new MTP("Bunki.m_x", Bunki.m_x),
			new MTP("Bunki.m_my", Bunki.m_my),
			new MTP("Bunki.m_mx", Bunki.m_mx),
			new MTP("Station.m_y", Station.m_y),
			new MTP("Station.m_x", Station.m_x),
			new MTP("Station.m_PDH", Station.m_PDH),
			new MTP("Station.m_PDO", Station.m_PDO),
			new MTP("Station.m_PLM", Station.m_PLM),
			new MTP("Station.m_PTM", Station.m_PTM),
			new MTP("Station.m_sName", Station.m_sName),
			new MTP("Train.m_n", Train.m_n),
			new MTP("Train.m_rc", Train.m_rc),
			new MTP("Train.m_rs", Train.m_rs),
			new MTP("Train.m_re", Train.m_re),
			new MTP("Train.m_NF", Train.m_NF),
			new MTP("Train.m_NP", Train.m_NP),
			new MTP("Train.m_aSS", Train.m_aSS),
			new MTP("Train.m_aPaH", Train.m_aPaH),
			new MTP("Train.m_aPaO", Train.m_aPaO),
			new MTP("Train.m_aMS", Train.m_aMS),
			new MTP("Train.m_SP", Train.m_SP),
			new MTP("Train.m_Typ", Train.m_Typ),
			new MTP("Train.m_Clr", Train.m_Clr),
			new MTP("Train.m_IncomeD", Train.m_IncomeD),
			new MTP("Train.m_IncomeM", Train.m_IncomeM),
			new MTP("Train.m_IncomeY", Train.m_IncomeY),
			new MTP("Train_rs.m_ac", Train_rs.m_ac),
			new MTP("Train_rs.m_ari", Train_rs.m_ari),
			new MTP("Train_rs.m_arp", Train_rs.m_arp),
			new MTP("Train_rs.m_gym", Train_rs.m_gym),
			new MTP("Train_rs.m_az", Train_rs.m_az),
			new MTP("Train_rs.m_ay", Train_rs.m_ay),
			new MTP("Train_rs.m_ax", Train_rs.m_ax),
			new MTP("Rail.m_iFZ", Rail.m_iFZ),
			new MTP("Rail.m_iFY", Rail.m_iFY),
			new MTP("Rail.m_iFX", Rail.m_iFX),
			new MTP("Rail.m_iTZ", Rail.m_iTZ),
			new MTP("Rail.m_iTY", Rail.m_iTY),
			new MTP("Rail.m_iTX", Rail.m_iTX),
			new MTP("Rail.m_iHS", Rail.m_iHS),
			new MTP("Rail.m_iSS", Rail.m_iSS),
			new MTP("Rail.m_iSE", Rail.m_iSE),
			new MTP("Form.m_st", Form.m_st),
			new MTP("Form.m_ari", Form.m_ari),
			new MTP("Form.m_arp", Form.m_arp),
			new MTP("Form.m_DD", Form.m_DD),
			new MTP("FoBuild.m_fo", FoBuild.m_fo),
			new MTP("FoBuild.m_ri", FoBuild.m_ri),
			new MTP("FoBuild.m_fz", FoBuild.m_fz),
			new MTP("FoBuild.m_fy", FoBuild.m_fy),
			new MTP("FoBuild.m_fx", FoBuild.m_fx),
			new MTP("FoBuild.m_tz", FoBuild.m_tz),
			new MTP("FoBuild.m_ty", FoBuild.m_ty),
			new MTP("FoBuild.m_tx", FoBuild.m_tx),
			new MTP("FoBuild.m_gym", FoBuild.m_gym),
			new MTP("StBuild.m_st", StBuild.m_st),
			new MTP("StBuild.m_my", StBuild.m_my),
			new MTP("StBuild.m_mx", StBuild.m_mx),
			new MTP("StBuild.m_gym", StBuild.m_gym),
			new MTP("Building.m_type", Building.m_type),
			new MTP("Building.m_my", Building.m_my),
			new MTP("Building.m_mx", Building.m_mx),
			new MTP("Building.m_id", Building.m_id),
			new MTP("Heisoku.m_ti", Heisoku.m_ti),
			new MTP("Heisoku.m_si0", Heisoku.m_si0),
			new MTP("Heisoku.m_si1", Heisoku.m_si1),
			new MTP("Antenna.m_t", Antenna.m_t),
			new MTP("Antenna.m_z", Antenna.m_z),
			new MTP("Antenna.m_y", Antenna.m_y),
			new MTP("Antenna.m_x", Antenna.m_x),
			new MTP("Signal.m_st", Signal.m_st),
			new MTP("Road.m_sb", Road.m_sb),
			new MTP("Road.m_my", Road.m_my),
			new MTP("Road.m_mx", Road.m_mx),
			new MTP("Road.m_vy", Road.m_vy),
			new MTP("Road.m_vx", Road.m_vx)
		};
	}
}
