using UnityEngine;

/// <summary>
/// Diamond cost to open the given socket.
/// </summary>
public class BeadSocketExtendRecipe 
{
	public BeadSocketExtendRecipe (int nSocketId, int nUnOwnDia)
	{
		SocketId = nSocketId;
		UnOwnDia = nUnOwnDia;
	}

	/// <summary>
	/// socket index
	/// </summary>
	public int SocketId
	{
		get;
		private set;
	}


	/// <summary>
	/// unOwn diamond
	/// </summary>
	public int UnOwnDia
	{
		get;
		private set;
	}
}
