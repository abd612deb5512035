/*
 * Empty Body subclass that carries no data beyond its type.
 */
namespace ClientCommon.CommandBody
{
	public class CostumeCollectionApplyCommandBody : Body
	{
	}
}
