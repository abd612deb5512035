/*
 * Empty abstract base; its protected constructor permits only subclass instantiation.
 */
using UnityEngine;

public abstract class CItem
{
	protected CItem()
	{}

}
