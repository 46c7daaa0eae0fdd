using System;
using System.Windows.Forms;

/// <summary>
/// Summary description for FindAEPPC.
/// </summary>
public delegate void FindAEPPCDelegate(
	String StaID,
	String MachID,
	String MPID,
	String CustID,
	String SampleDesc);
