/*
 * Pairs a socket id with the HeroBead placed in it; both are fixed at construction because the
 * setters are private.
 */
using UnityEngine;

public class BeadSocket 
{	
	public BeadSocket (int nSocketId, HeroBead heroBead)
	{
		SocketId = nSocketId;
		this.HeroBead = heroBead;
	}

    /// <summary>
    /// 무늬코드
    /// </summary>
    public int SocketId
    {
        get;
        private set;
    }

    /// <summary>
    /// 보석객체
    /// </summary>
    public HeroBead HeroBead
    {
        get;
        private set;
    }
}
