/*
 * Bundles four Primitive references, all public and left null by this class until assigned.
 */
using System;

public class Model
{
	public Primitive m_prTN;
	public Primitive m_prTP;
	public Primitive m_prQN;
	public Primitive m_prQP;
}
