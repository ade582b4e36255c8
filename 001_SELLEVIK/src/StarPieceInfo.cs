/*
 * Holds a paid and a free count, both starting at zero and freely settable; no total is kept.
 */
using UnityEngine;


public class StarPieceInfo {

	private int payment_num;
	private int free_num;

	public StarPieceInfo(){
		payment_num = 0;
		free_num = 0;
	}


	public  int PaymentNum{
		get{ return payment_num; }
		set{ payment_num = value; }
	}

	public  int FreeNum{
		get{ return free_num; }
		set{ free_num = value; }
	}
	

	public void DumpLog()
	{
	}
}
